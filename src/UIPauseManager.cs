/*
 * Drives the pause menu. When its camera is shown, it displays the current game missions and sound
 * toggle states. It also pages through help screens, with currentHelpScreen as the shared index.
 * ShowFirstScreen sets that index to zero, Next resumes the game past the last page, and Previous
 * disables its own button on reaching page zero. The remaining buttons forward to GameCycle,
 * MusicManager and FXManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPauseManager : MonoBehaviour {
	
	[System.Serializable]
	public class HelpScreen {
		public string spriteName;
		public string dialog;
	}
	
	public List<UIMission> missions;
	public List<HelpScreen> helpScreens;
	public UIImageToggleButton fxButton, musicButton;
	public UISprite helpSprite;
	public UILabel helpDialog;
	public UIButton previousBtn;
	
	private int currentHelpScreen;
	
	private void OnCameraChanged(GameObject go){
		if (gameObject != go)
			return;

		List<Mission> gameMissions = GameManager.Missions;
		for (int i = 0; i < gameMissions.Count; i++)
			missions[i].Mission = gameMissions[i];
		
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();	
	}
	
	private void ShowFirstScreen(){	
		// With no help screens, the index, sprite, dialog and buttons are left as they were.
		if (helpScreens.Count < 1) return;
		
		currentHelpScreen = 0;
		helpSprite.spriteName = helpScreens[currentHelpScreen].spriteName;
		helpDialog.text = helpScreens[currentHelpScreen].dialog;
		previousBtn.isEnabled = false;
	}
	
	private void Resume(){
		GameCycle.ResumeGame();
	}
	
	private void Next(){
		previousBtn.isEnabled = true;
		
		// On the last page, Next resumes the game instead of advancing; for example, with 3
		// screens, index 2 resumes.
		if (currentHelpScreen + 1 == helpScreens.Count){
			GameCycle.ResumeGame();
			return;
		}
		
		currentHelpScreen++;
		helpSprite.spriteName = helpScreens[currentHelpScreen].spriteName;
		helpDialog.text = helpScreens[currentHelpScreen].dialog;
	}
	
	private void Previous(){
		currentHelpScreen--;
		helpSprite.spriteName = helpScreens[currentHelpScreen].spriteName;
		helpDialog.text = helpScreens[currentHelpScreen].dialog;
		if (currentHelpScreen == 0)
			previousBtn.isEnabled = false;
	}
	
	private void Back(){
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();
		
		int i;
		List<Mission> gameMissions = GameManager.Missions;
		// Unlike OnCameraChanged, Back also hides the slots beyond the mission count.
		for (i = 0; i < gameMissions.Count; i++)
			missions[i].Mission = gameMissions[i];
		
		for (; i < missions.Count; i++)
			missions[i].HideMission();
	}
	
	private void Restart(){
		GameCycle.ResetGame();
	}
	
	private void QuitGame(){
		GameCycle.QuitGame();
		Application.LoadLevel("MainMenuScene");
	}

	private void ToggleMusic()
	{
		MusicManager.ToggleOnOff();
	}

	private void ToggleSound()
	{
		FXManager.ToggleOnOff();
	}
}
