/*
 * Runs the missions screen. Start, tutorial and story buttons pick a game mode. On a first game
 * the story is shown before play; otherwise the game starts at once. When the screen appears it
 * shows the completed count and fills the mission slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICurrentMissionsManager : MonoBehaviour {
	public UILabel totalMissions;
	public List<UIMission> missions;
	public GameContentManager contentManager;
	
	private GameMode modeSelected;
	
	public GameMode ModeSelected
	{
		get { return modeSelected; }
	}
	
	private void OnStartClicked() {
		OnStartGameButton(GameMode.Equip);
	}
	
	private void OnTutorialClicked() {
		OnStartGameButton(GameMode.Tutorial);
	}
	
	private void OnStoryClicked() {
		// Equip mode is stored so play can begin with the equip screen after the story.
		modeSelected = GameMode.Equip;
		
		if(Profile.FirstGame)
			Profile.FirstGame = false;

		contentManager.ChangeToStory();
	}

	private void OnStartGameButton(GameMode gameMode) {
		modeSelected = gameMode;

		if(Profile.FirstGame) {
			Profile.FirstGame = false;
			contentManager.ChangeToStory();
		}
		else {
			GameCycle.InitGame(modeSelected);
		}
	}
	
	private void OnCameraChanged(GameObject go) {
		int i = 0;
		
		if(gameObject != go)
			return;
		
		List<Mission> activeMissions = MissionManager.ActiveMissions;

		List<Mission> allMissions = MissionManager.AllMissions;
		
		int countCompleted = 0;
		foreach(Mission mission in allMissions)
			if(mission.Completed)
				countCompleted++;

		// Shows completed over total, such as "3/10".
		totalMissions.text = countCompleted + "/" + allMissions.Count;
		
		// Assumes no more active missions than slots; slots left over are hidden below.
		for(i = 0; i < activeMissions.Count; i++) {
			missions[i].Mission = activeMissions[i];
		}
		
		for(; i < missions.Count; i++) {
			missions[i].HideMission();
		}
	}
}
