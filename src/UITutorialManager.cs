/*
 * Defines GameMode and steps through the tutorial screens. When its camera is shown, the index
 * restarts at zero. Each Next shows the screen at the index and then advances it, so the call
 * after the last screen starts the game in Equip mode.
 */
using UnityEngine;
using System.Collections.Generic;

public enum GameMode {
	Equip,
	Normal,
	Tutorial
}

public class UITutorialManager : MonoBehaviour {
	
	private static UITutorialManager _instance;
	/// <summary>
	/// On first use, finds the scene's manager and caches it for later calls.
	/// </summary>
	private static UITutorialManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (UITutorialManager)FindObjectOfType(typeof(UITutorialManager));
			
			return _instance;
		}
	}
	
	[System.Serializable]
	public class TutorialScreen {
		public string spriteName;
		public string dialog;
	}
	
	public UISprite helpSprite;
	public UILabel tutorialDialog;
	public List<TutorialScreen> screens;
	
	private int currentTutorialScreen;
	
	private void OnCameraChanged(GameObject go){
		if (gameObject != go)
			return;
		
		currentTutorialScreen = 0;
		Next ();
	}
	
	private void Next() {
        if (currentTutorialScreen == screens.Count)
		{
			GameCycle.InitGame(GameMode.Equip);
            return;
        }
		
		helpSprite.spriteName = screens[currentTutorialScreen].spriteName;
		tutorialDialog.text = screens[currentTutorialScreen].dialog;
		
		currentTutorialScreen++;
    }
}
