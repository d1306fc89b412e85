/*
 * Keeps the in-game HUD in step with game events. Awake subscribes handlers to static events of
 * GameManager, MissionManager, CollectableManager and GameCycle, and OnDestroy removes the same
 * ones. Score, time and coin handlers write to every label in their arrays, while the life,
 * satisfaction, freeze and collectable handlers swap sprite names, colors and visibility.
 * Completed missions are queued, and Update shows them one at a time on a bar that a tween toggles
 * out and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHUDManager : MonoBehaviour {
	
	public UILabel[] score;
	
	public UILabel[] time;
	
	public UILabel[] coins;
	
	public UISprite[] health;
	
	public UILabel missionAcomplished;
	public UISprite missionIcon;
	public Transform missionCompletedBarTransform;
	public TweenPosition missionCompletedBar;
	/// <summary>
	/// Missions waiting for the bar; Update takes the next one only once currentMission is null
	/// again.
	/// </summary>
	private Queue<Mission> queuedMissions;
	private Mission currentMission;
	private Vector3 startingPosition;
	public float timeToRetract;
	private float startingTime;
	/// <summary>
	/// False while the bar is out; true after Update has toggled it back and is waiting for the
	/// retract tween to finish.
	/// </summary>
	private bool retracted;
	
	public UISlider energy;
	public UISprite energyOutline;
	
	public GameObject pointsToCollectableBar;
	public UILabel pointsToCollectable;
	public UISprite collectableIcon;

    public List<UIHUDConsumableItemButton> consumableItemButtons;
    private List<ConsumableItem> consumableItems;

    public List<ConsumableItem> ConsumableItems
    {
        // Until Start assigns the field, the getter returns a fresh empty list that is not stored,
        // so items added to that list are not kept.
        get { return consumableItems ?? new List<ConsumableItem>(); }
        set { consumableItems = value; }
    }

	private string healthOnName = "hud_lifeOn";
	private string healthOffName = "hud_lifeOff";
	private string greenBorder = "hud_lifeBarBorderGreen";
	private string redBorder = "hud_lifeBarBorderRed";
	
	public GameObject hourglass;
	public Color freezeColor, normalColor;
	
	private void Awake(){
		GameManager.OnTimerUpdated += OnTimerUpdated;
		GameManager.OnScoreUpdated += OnScoreUpdated;
		GameManager.OnCoinsUpdated += OnCoinsUpdated;
		GameManager.OnSatisfactionUpdated += OnSatisfactionUpdated;
		GameManager.OnLifeUpdated += OnLifeUpdated;
		GameManager.OnTimeFreezeBegan += OnTimeFreezeBegan;
		GameManager.OnTimeFreezeEnded += OnTimeFreezeEnded;
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		CollectableManager.OnCollectableAlmostCompleted += OnCollectableAlmostCompleted;
		CollectableManager.OnCollectableCompleted += OnCollectableCompleted;
		GameCycle.OnGameReset += OnGameReset;
		GameCycle.OnGameOver += OnGameOver;
	}
	
	private void Start () {
		StopAllCoroutines();
		queuedMissions = new Queue<Mission>();
		startingPosition = missionCompletedBar.transform.localPosition;
		time[0].color = normalColor;
		hourglass.active = false;
		currentMission = null;
        consumableItems = new List<ConsumableItem>();
	}
	
	private void OnDestroy () {
		GameManager.OnTimerUpdated -= OnTimerUpdated;
		GameManager.OnScoreUpdated -= OnScoreUpdated;
		GameManager.OnCoinsUpdated -= OnCoinsUpdated;
		GameManager.OnSatisfactionUpdated -= OnSatisfactionUpdated;
		GameManager.OnLifeUpdated -= OnLifeUpdated;
		GameManager.OnTimeFreezeBegan -= OnTimeFreezeBegan;
		GameManager.OnTimeFreezeEnded -= OnTimeFreezeEnded;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
		CollectableManager.OnCollectableAlmostCompleted -= OnCollectableAlmostCompleted;
		CollectableManager.OnCollectableCompleted -= OnCollectableCompleted;
		GameCycle.OnGameReset -= OnGameReset;
		GameCycle.OnGameOver -= OnGameOver;
	}
	
	private void Update () {
		if (queuedMissions.Count > 0 && currentMission == null){
			currentMission = queuedMissions.Dequeue();
			startingTime = Time.time;
			retracted = false;
			
			missionIcon.spriteName = currentMission.Icon;
			missionAcomplished.text = currentMission.Description;
			// Each mission toggles the bar twice, once here and once on retract;
			// DontRequireReceiver lets the message go unhandled without an error.
			missionCompletedBar.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
		}
		
		if (currentMission == null)
			return;
		
		// For example, with timeToRetract 3 and a tween duration of 0.5, the bar is toggled back
		// at 3s and startingTime moves 0.5s later. At 3.5s the mission clears and the next queued
		// one can show.
		if (Time.time - startingTime > timeToRetract){
			if (!retracted) {
				missionCompletedBar.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
				startingTime += missionCompletedBar.duration;
				retracted = true;
			} else {
				currentMission = null;
				retracted = false;
			}
		}
	}
	
	private void OnCameraChanged(GameObject go){
		if (gameObject == go)
		{
			// Redraws lives from GameManager.Lives; for example, 2 lives lights icons 0 and 1 and
			// dims the rest.
			for (int i = 0; i < health.Length; i++)
            		health[i].spriteName = GameManager.Lives > i ? healthOnName : healthOffName;
			
			UpdateConsumables();
		}
	}
	
	private void OnTimeFreezeBegan(){
		time[0].color = freezeColor;
		hourglass.active = true;
	}
	
	private void OnTimeFreezeEnded(){
		time[0].color = normalColor;
		hourglass.active = false;
	}
	
	private void OnGameReset(){
		StopAllCoroutines();
		queuedMissions = new Queue<Mission>();
		currentMission = null;
	}
	
	private void OnGameOver(){
		missionCompletedBar.enabled = false;
		missionCompletedBar.position = startingPosition;
	}
	
	private void OnTimerUpdated(int time){
		foreach (UILabel label in this.time)
			label.text = string.Empty + time + "m";
	}
	
	private void OnScoreUpdated(int score){
		foreach (UILabel label in this.score)
			label.text = string.Empty + score;
	}
	
	private void OnCoinsUpdated(int coins){
		foreach (UILabel label in this.coins)
			label.text = string.Empty + coins;
	}
	
	private void OnLifeUpdated(int newHealth){
		// The fourth icon is switched on only once lives exceed three, and nothing here switches
		// it off again.
		if (newHealth > 3)
			health[3].gameObject.active = true;
		
		for (int i = 0; i < health.Length; i++)
			health[i].spriteName = i < newHealth ? healthOnName : healthOffName;
	}
	
	private void OnSatisfactionUpdated(float newValue){
		// The border changes only when the value crosses 0.25, using the old slider value before
		// it is overwritten. For example, 0.3 to 0.2 turns it red, while 0.2 to 0.1 leaves it
		// unchanged.
		if (energy.sliderValue < 0.25f && newValue >= 0.25f)
			energyOutline.spriteName = greenBorder;
		
		else if (energy.sliderValue >= 0.25f && newValue < 0.25f)
			energyOutline.spriteName = redBorder;
		
		energy.sliderValue = newValue;
	}
	
	private void OnCollectableAlmostCompleted(Collectable collectable, int remaining){
		// The icon is set only when the bar first appears; later calls just update the remaining
		// count.
		if (!pointsToCollectableBar.active){
			collectableIcon.spriteName = collectable.Icon;
			pointsToCollectableBar.SetActiveRecursively(true);
		}
		pointsToCollectable.text = remaining.ToString();
	}
	
	private void OnCollectableCompleted(Collectable completed){
		if (pointsToCollectableBar.active)
			pointsToCollectableBar.SetActiveRecursively(false);
	}
	
	private void OnMissionCompleted(Mission mission){
		queuedMissions.Enqueue(mission);
	}

    public void UpdateConsumables(UIHUDConsumableItemButton itemToRemove = null)
    {
        if (itemToRemove != null)
        {
            consumableItems.Remove(itemToRemove.Item);
        }

        foreach (UIHUDConsumableItemButton itemButton in consumableItemButtons)
        {
            itemButton.Hide();
        }

        // Items map to buttons by index, so there must be at least as many buttons as items;
        // surplus buttons stay hidden.
        for (int i = 0; i < consumableItems.Count; i++)
        {
            consumableItemButtons[i].Activate(consumableItems[i]);
        }
    }
	
	private void Pause(){
		GameCycle.PauseGame();
	}
}
