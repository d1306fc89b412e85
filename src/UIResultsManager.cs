/*
 * Plays the end-of-game results screen. When its camera becomes active, it builds IAnimation
 * objects for score, best score, coins, total coins, missions and accumulated collectables, and
 * starts each as a coroutine. Update waits until all of them report Done, then shows the normal
 * buttons, hides the skip buttons and disables itself. Before that, a player who is not logged in
 * may get a one-time login prompt that pauses time. The animated flag keeps the sequence from
 * restarting until a game reset calls Start again.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class UIResultsManager : MonoBehaviour {
	
	public LabelAnimation score;
	public NewRecordAnimation bestScore;
	public LabelAnimation combo, coins, totalCoins;
	public ProgressBarAnimation accumulated;
	public MissionAnimation missions;
	public GameChangerResult gcResult;
	
	public List<GameObject> buttons;
	public List<GameObject> skipButtons;
	
	private List<IAnimation> animations;
	
	private int collectableIndex;
	private float collectableProgress;
	
	private bool animated;

	private void Awake(){
		GameCycle.OnGameReset += OnGameReset;
	}
	
	private void OnDestroy(){
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	private void OnCameraChanged(GameObject go){
		if (gameObject != go || animated)
			return;
		
		StopAllCoroutines();
		
		// Hides mission slots from index 2 down to the mission count: with one mission, slots 2
		// and 1 are hidden; with three, none are.
		for (int i = 2; i >= GameManager.Missions.Count; i--){
			missions.missions[i].HideMission();
		}
		
		if (GCUserDetails.GetInstance().isLoggedIn)
		{
			gcResult.Enable();
		}
		
		if (animated)
			return;
		
		foreach (GameObject skipButton in skipButtons)
			skipButton.SetActiveRecursively(true);
		
		foreach (GameObject button in buttons)
			button.SetActiveRecursively(false);
		
		// Resets to normal speed so the animations are neither slowed nor frozen.
		Time.timeScale = 1;
		
		animations = new List<IAnimation>();
		animations.Add(score.Update(0, GameManager.Score));
		// On a new record the best-score animation runs; otherwise the label gets the stored best
		// score directly.
		if (GameManager.Score >= Profile.BestScore)
			animations.Add(bestScore.Update(Profile.BestScore, Profile.BestScore));
		else
			bestScore.label.text = Profile.BestScore.ToString();
		animations.Add(coins.Update(0, GameManager.Coins));
		animations.Add(totalCoins.Update(0, Wallet.CurrentCoins));
		animations.Add(missions.Update(GameManager.Missions, MissionManager.ActiveMissions));
		animations.Add(accumulated.Update(AccumulatedManager.Collectables));
		StartCoroutine(Animate());
	}
	
	private void Start(){
		accumulated.Init(AccumulatedManager.Index, AccumulatedManager.Collectables);
		missions.Init(MissionManager.ActiveMissions);
		// Update stays off until Animate turns it on, because animations is not built before then.
		animated = enabled = false;
	}
	
	private void Update () {
		if (!animations.All(a => a.Done))
			return;
		
		if (GCUserDetails.GetInstance().isLoggedIn)
		{
			gcResult.Enable();
		}
		else if (Profile.FirstNotification)
		{
			string title = "Warning";
			string message = "You must be logged in to acquire GameChange points. Would you like to log in?";
			List<Popup.Button> popupButtons = new List<Popup.Button>();
			popupButtons.Add(new Popup.Button("Yes", Confirmed));
				popupButtons.Add(new Popup.Button("No", Canceled));
			
			Popup.ShowMessage(title, message, popupButtons);
						Profile.FirstNotification = false;
			// Time stops while the login popup is open; Canceled restores it, while Confirmed
			// leaves it at zero.
			Time.timeScale = 0.0f;	

		}
		
		foreach (GameObject go in skipButtons)
			go.SetActiveRecursively(false);
		
		foreach (GameObject go in buttons)
			go.SetActiveRecursively(true);
		
		enabled = false;
	}
	
	private void Facebook(){
		Social.Show("FacebookOnResults");
	}
	
	private void Rank(){
		
		Leaderboard.Open("Score");
	}
	
	private void Twitter(){
		Social.Show("TwitterOnResults");
	}
	
	private void Quit(){
		GameCycle.QuitGame();
		Application.LoadLevel("MainMenuScene");
	}
	
	private void PlayAgain(){
		GameCycle.ResetGame();
	}
	
	private void Skip(){
		StopAllCoroutines();
		
		foreach (IAnimation anim in animations)
			anim.Skip();
	}
	private void Confirmed()
	{
		GCManager.GoToPage(GCManager.PageName.Login_Page);
		
	}
	void Canceled()
	{
		Time.timeScale = 1.0f;
	}

	private IEnumerator Animate(){
		animated = enabled = true;
		
		foreach (IAnimation anim in animations)
			StartCoroutine(anim.Animate());
		
        yield return null;
	}
	
	private void OnGameReset(){
		Start();
	}
}
