/*
 * Runs the main menu scene's screens. Awake replaces the base list with the four menu screens.
 * Start shows the background and the main menu and starts the menu music. Escape then quits,
 * returns to the main menu, or steps back within the current ContentStack, depending on the
 * current screen name. It limits this to one action per key press, as the game manager does.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuContentManager : ContentManager {
	public GameObject mainMenu;
	public GameObject store;
	public GameObject collectables;
	public GameObject loading;

	#region U3D
	protected override void Awake() {
		base.Awake();

		// Replaces the list created in the base Awake, leaving only these four screens as
		// OnCameraChanged receivers.
		cameras = new List<GameObject>();
		cameras.Add(mainMenu);
		cameras.Add(store);
		cameras.Add(collectables);
		cameras.Add(loading);
	}
	
	void Start () {
		ChangeToMainMenu();		
		MusicManager.PlayMusicStatic("menu");
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.Escape)) {
			if(blockInput)
				return;

			// Escape on the root menu quits the application.
			if(currentScreen == "MainMenu") {
				Application.Quit();
			}
			else if(currentScreen == "Store" || currentScreen == "Upgrades" || currentScreen == "Consumables" || currentScreen == "Coins") {
				store.GetComponent<UIStoreManager>().ResetCheckbox();
				ChangeToMainMenu();
			}
			else if(currentScreen == "Collectables" || currentScreen == "Facts" || currentScreen == "Pictures" || currentScreen == "SoundTracks" || currentScreen == "Wallpapers") {
				collectables.GetComponent<UICollectableManager>().ResetCheckbox();
				ChangeToMainMenu();
			}
			else if(currentScreen == "Popup") {
				currentStack.Back();
				currentScreen = "Store";
			}
			else if(currentScreen == "Options" || currentScreen == "Credits") {
				currentStack.Back();
			}

			blockInput = true;
		}
		else blockInput = false;
	}
	#endregion
	
	#region Internal
	private void ChangeToMainMenu() {
		Show();
		
		ChangeTo(mainMenu);
	}
	
	private void ChangeToStore() {
		ChangeTo(store);
	}
	
	private void ChangeToCollectables() {
		ChangeTo(collectables);
	}
	
	public void ChangeToLoading() {
		MusicManager.StopStatic();
		
		ChangeTo(loading);
	}
	
	public void SetScreen(string name, ContentStack stack = null) {
		currentScreen = name;
		currentStack = stack;
	}
	#endregion
}
