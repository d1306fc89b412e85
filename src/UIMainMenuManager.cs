/*
 * Fills the main menu's options screen and handles its buttons. It shows active missions, a
 * completed-of-total mission count and the sound toggle states, then asks the MenuContentManager
 * found in Awake to switch screens. Music, sound and quit just forward to their managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainMenuManager : MonoBehaviour {
	public List<UIMission> missions;
	public UIImageToggleButton fxButton, musicButton;
	public UILabel totalMissions;
	private MenuContentManager menuContentManager;
	private UICamera nguiCamera;

	private void Awake()
	{
		menuContentManager = (MenuContentManager)FindObjectOfType(typeof(MenuContentManager));
	}

	private void ToggleMusic()
	{
		MusicManager.ToggleOnOff();
	}

	private void ToggleSound()
	{
		FXManager.ToggleOnOff();
	}

	private void ShowFirstScreen(){
		int i = 0;

		List<Mission> activeMissions = MissionManager.ActiveMissions;
		// Fills one slot per active mission, then hides the rest; for example, 2 missions and 3
		// slots hides slot 2.
		for (i = 0; i < activeMissions.Count; i++)
			missions[i].Mission = activeMissions[i];
		
		for (; i < missions.Count; i++)
			missions[i].HideMission();

		int completed = 0;
		foreach (Mission mission in MissionManager.AllMissions)
			if (mission.Completed)
				completed++;
		
		totalMissions.text = completed + "/" + MissionManager.AllMissions.Count;		
		fxButton.isOn = FXManager.IsOn();
		musicButton.isOn = MusicManager.IsOn();
		
		menuContentManager.SetScreen("Options", GetComponent<ContentStack>());
	}

	private void Close()
	{
		Application.Quit();
	}

	private void ShowSecondScreen() {

        menuContentManager.SetScreen("Credits", GetComponent<ContentStack>());
    }
}
