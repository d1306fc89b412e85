/*
 * Drives the in-game screens from GameCycle events and the Escape key. Each lifecycle event shows
 * or hides the background and pushes, pops or replaces entries on the inherited screen stack. For
 * example, starting a game pops the missions screen before showing the equip, in-game or tutorial
 * screen, and game over pops the in-game screen before showing results. Update maps Escape to an
 * action chosen by the current screen name. It also exposes a static jump event that is raised
 * with true on press and false on release.
 */
using UnityEngine;

public class GameContentManager : ContentManager {
	public GameObject pause;
	public GameObject currentMissions;
	public GameObject inGame;
	public GameObject equips;
	public GameObject collectables;
	public GameObject store;
	public GameObject results;
	public GameObject tutorial;
	public GameObject story;
	
	public static event System.Action<bool> OnJumpButton;

	/// <summary>
	/// Callers get an empty array rather than null when nobody is subscribed.
	/// </summary>
	public static System.Delegate[] JumpButtonHandlers() {
		return OnJumpButton != null ? OnJumpButton.GetInvocationList() : new System.Delegate[0];
	}

	#region U3D
	protected override void Awake() {
		base.Awake();

		// Every screen must be listed here to receive OnCameraChanged from ChangeTo.
		cameras.Add(pause);
		cameras.Add(currentMissions);
		cameras.Add(inGame);
		cameras.Add(results);
		cameras.Add(equips);
		cameras.Add(collectables);
		cameras.Add(store);
		cameras.Add(tutorial);
		cameras.Add(story);

		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameResumed += OnGameResumed;
		GameCycle.OnGameOver += OnGameOver;
		GameCycle.OnGamePaused += OnGamePaused;
		GameCycle.OnGameReset += OnGameReset;
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameResumed -= OnGameResumed;
		GameCycle.OnGameOver -= OnGameOver;
		GameCycle.OnGamePaused -= OnGamePaused;
		GameCycle.OnGameReset -= OnGameReset;
	}

	void Update () {
		// GetKey stays true while the key is held, so blockInput limits each press to one action;
		// it clears only on a frame without Escape.
		if(Input.GetKey(KeyCode.Escape)) {
			if(blockInput)
				return;

			if(currentScreen == "HUD") {
				GameCycle.PauseGame();
			}
			else if(currentScreen == "Pause") {
				GameCycle.ResumeGame();
			}
			else if(currentScreen == "Results") {
				GameCycle.QuitGame();
				Application.LoadLevel("MainMenuScene");
			}
			else if(currentScreen == "Store" || currentScreen == "Upgrades" || currentScreen == "Consumables" || currentScreen == "Coins") {
				store.GetComponent<UIStoreManager>().ResetCheckbox();
				Back();
			}
			else if(currentScreen == "Popup") {
				// Needs currentStack set by SetScreen or ContentStack; the screen name is then
				// forced back to "Store".
				currentStack.Back();
				currentScreen = "Store";
			}
				
			blockInput = true;
		}
		else blockInput = false;
	}
	#endregion
	
	#region Internal
	private void ChangeToPause() {
		ChangeTo(pause);
	}

	private void ChangeToCurrentMissions() {
		ChangeTo(currentMissions);
	}
	
	public void ChangeToInGame() {
		background.Deactivate();
			
		ChangeTo(inGame);
	}
	
	public void ChangeToStory() {
		background.Deactivate();
		
		ChangeTo(story);
	}

	private void ChangeToEquips() {
		ChangeTo(equips);
	}

	private void ChangeToCollectables() {
		ChangeTo(collectables);
	}

	private void ChangeToStore() {
		ChangeTo(store);
	}

	private void ChangeToResults() {
		ChangeTo(results);
	}
	
	private void ChangeToTutorial() {
		background.Deactivate();
		ChangeTo(tutorial);
	}
	#endregion
	
	#region Handlers
	private void OnGameLoaded() {
		Show();
		ChangeToCurrentMissions();
	}
	
	private void OnGameInit(GameMode gameMode) {
		background.Deactivate();
		// Removes the missions screen so that the chosen game screen replaces it instead of
		// stacking on top.
		screens.Pop();
		
		switch(gameMode) {
			case GameMode.Equip: ChangeToEquips(); break;
			case GameMode.Normal: ChangeToInGame(); break;
			case GameMode.Tutorial: ChangeToTutorial(); break;
			default: break;
		}
	}
	
	private void OnGameResumed() {
		background.Deactivate();

		// Pops the pause screen and returns to the in-game screen beneath it.
		Back();
	}
	
	private void OnGameOver() {
		Show();
		
		// Replaces the in-game screen with results, so Back from results does not return to play.
		screens.Pop();
		ChangeToResults();
	}
	
	private void OnGamePaused() {		
		Show();
		
		ChangeToPause();
	}
	
	private void OnGameReset() {
		// Clearing first makes the missions screen the new root of the stack.
		screens.Clear();
		ChangeToCurrentMissions();
	}

	private void JumpPress() {
		if(OnJumpButton != null)
			OnJumpButton(true);
	}
	
	private void JumpRelease() {
		if(OnJumpButton != null)
			OnJumpButton(false);
	}
	
	public void SetScreen(string name, ContentStack stack = null) {
		currentScreen = name;
		currentStack = stack;
	}
	#endregion
}
