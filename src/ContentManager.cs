/*
 * Tracks which screen is showing as a stack of screen objects and tells listeners whenever it
 * changes. ChangeTo pushes a screen, sends OnCameraChanged to every registered screen so each can
 * check whether it is the one now shown, and then raises OnScreenChanged with the previous and new
 * screen names. Back pops one level and returns to the screen below it. Subclasses fill the
 * cameras list and read currentScreen and currentStack in their Escape handling. ContentStack's
 * static event keeps those two fields up to date.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentManager : MonoBehaviour {
	public ContentController background;
	
	/// <summary>
	/// Every screen object that receives OnCameraChanged; subclasses fill it in Awake.
	/// </summary>
	protected List<GameObject> cameras;
	protected Stack<GameObject> screens;
	protected GameObject currentActiveScreen;
	protected GameObject previousActiveScreen;
	protected ContentStack currentStack;
	
	protected bool blockInput = false;
	
	/// <summary>
	/// Screen name compared against literals by subclasses on Escape; set from the screen's
	/// controller name or from ContentStack.
	/// </summary>
	protected string currentScreen = string.Empty;
	
	public static event System.Action<string, string> OnScreenChanged;

	#region U3D
	protected virtual void Awake() {
		screens = new Stack<GameObject>();
		cameras = new List<GameObject>();
		
		ContentStack.OnScreenChangedStack += ChangeCurrentScreen;
	}

	protected virtual void OnDestroy() {
		ContentStack.OnScreenChangedStack -= ChangeCurrentScreen;
	}
	
	/// <summary>
	/// Raising a change to null reports the current screen as left, with an empty new name.
	/// </summary>
	void OnDisable() {
		ScreenChanged();
	}
	#endregion
	
	#region Internal
	protected void ChangeTo(GameObject camera) {
		// A screen already in the stack is not pushed again, so Back can re-show the screen below:
		// with stack [missions, pause], Back pops pause and ChangeTo(missions) leaves the stack as
		// [missions].
		if(!screens.Contains(camera))
			screens.Push(camera);
		
		foreach(GameObject go in cameras)
			go.SendMessage("OnCameraChanged", camera, SendMessageOptions.DontRequireReceiver);
		
		ScreenChanged(camera);
	}
	 
	protected void Back() {
		// The root screen is never popped, so Peek below always has an element.
		if(screens.Count <= 1)
			return;
		
		if(currentActiveScreen != null)
			currentActiveScreen.SendMessage("OnTabClosed", SendMessageOptions.DontRequireReceiver);

		screens.Pop();
		
		ChangeTo(screens.Peek());
	}
	
	protected void Close() {
		previousActiveScreen = currentActiveScreen;
		
		if(background)
			background.Deactivate();
		
		if(currentActiveScreen == null)
			return;
		
		currentActiveScreen.SendMessage("OnTabClosed", SendMessageOptions.DontRequireReceiver);
		currentActiveScreen = null;
		
		if(OnScreenChanged != null)
			OnScreenChanged(previousActiveScreen.name, string.Empty);
	}
	
	protected void Show() {
		if(background)
			background.Activate();
	}
	
	protected void Exit() {
		if(OnScreenChanged != null && currentActiveScreen != null)
			OnScreenChanged(currentActiveScreen.name, string.Empty);
		
		Application.Quit();
	}
	
	private void ScreenChanged() {
		ScreenChanged(null);
	}
	
	/// <summary>
	/// Each non-null screen object must carry a ContentSwitcher. The reported names are those of
	/// its screen controller's object, or empty when it has none.
	/// </summary>
	private void ScreenChanged(GameObject camera) {
		previousActiveScreen = currentActiveScreen;
		currentActiveScreen = camera;
		
		ContentController controller;
		
		string previous = string.Empty;
		if(previousActiveScreen != null) {
			controller = previousActiveScreen.GetComponent<ContentSwitcher>().screen;
			if(controller)
				previous = controller.gameObject.name;
		}
		
		currentScreen = string.Empty;
		if(currentActiveScreen != null) {
			controller = currentActiveScreen.GetComponent<ContentSwitcher>().screen;
			if(controller)
				currentScreen = controller.gameObject.name;
		}
		
		if(OnScreenChanged != null)
			OnScreenChanged(previous, currentScreen);
	}
	
	private void ChangeCurrentScreen(ContentStack stack, string current) {
		currentScreen = current;
		currentStack = stack;
	}
	#endregion
}
