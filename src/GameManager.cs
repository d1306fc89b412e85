/*
 * Runs the match economy: a countdown that repeats every timeOut seconds, score, coins and food
 * counts, and a tip bonus. These are exposed through static properties and republished as static
 * events. It follows GameCycle events to enable itself in normal mode, reinitialise on reset and
 * pay coins into Wallet at game over. Other objects call its static report methods for food,
 * bottles, peppers and lives, which mostly just raise the matching event. Static members do
 * nothing or return defaults when no instance exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public int timeOut;
	/// <summary>
	/// Coins awarded by TimeoutMark, indexed by mark; copied into gameTips each start so tip growth
	/// does not change this list.
	/// </summary>
	public List<int> tips = new List<int> { 20, 15, 10, 5, 0};
	public float increaseTips;
	
	public float secondsOnTimeFreeze;
	
	private int score;
	private int foods;
	private int coins;
	
	private float timer;
	private float freezeTimer;
	
	private List<Mission> missions;
	private List<int> gameTips;
	
	private ConsumableItem item;
	
	/// <summary>
	/// Set only while a tip bottle's effect coroutine runs; while set, each taken food also pays
	/// tip or favouriteTip coins.
	/// </summary>
	private bool underTips;
	private int favouriteTip;
	private int tip;
	
	private int matchDuration;

	public static event Action<int> OnCoinsUpdated;
	public static event Action<int> OnScoreUpdated;
	public static event Action<int> OnTimerUpdated;
	public static event Action<int> OnLifeUpdated;
	public static event Action<float> OnSatisfactionUpdated;
	public static event Action OnSatisfactionFull;
	public static event Action OnSatisfactionFullBonus;
	public static event Action<Bottle> OnBottleTaken;
	public static event Action<Bottle> OnBottleEffectBegan;
	public static event Action<Bottle> OnBottleEffectEnded;
	public static event Action OnPepperTaken;
	public static event Action OnPepperEffectBegan;
	public static event Action OnPepperEffectEnded;
	public static event Action OnPepperAvoided;
	public static event Action<Food, bool> OnFoodTaken;
	public static event Action<Food, bool> OnFoodWasted;
	public static event Action OnTimeFreezeBegan;
	public static event Action OnTimeFreezeEnded;
	public static event Action OnColdWaterBegan;
	public static event Action OnColdWaterEnded;
	public static event Action OnSpecialMenuBegan;
	public static event Action OnSpecialMenuEnded;
	public static event Action OnGUIButton;
	public static event Action OnCharacterChange;

	private static GameManager _instance;
	private static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}

			return _instance;
		}
	}
	
	public static int Score
	{
		get
		{
			if (Instance == null) return 0;
			
			return Instance.score;
		}
		
		set
		{
			if (Instance == null) return;
			
			if (Instance.score == value) return;
			
			Instance.score = value;
			
			if (OnScoreUpdated != null) OnScoreUpdated(Instance.score);
		}
	}

	public static int Foods
	{
		get
		{
			if (Instance == null) return 0;

			return Instance.foods;
		}

		set
		{
			if (Instance == null) return;
			
			if (Instance.foods == value) return;
			
			Instance.foods = value;
		}
	}
	
	public static int Coins
	{
		get
		{
			if (Instance == null) return 0;
			
			return Instance.coins;
		}
		
		set
		{
			if (Instance == null) return;
			
			if (Instance.coins == value) return;
			
			Instance.coins = value;
			
			if (OnCoinsUpdated != null) OnCoinsUpdated(Instance.coins);
		}
	}
	
	public static int Lives
	{
		get
		{
			if (Instance == null) return 0;
			
			return Player.Health.Lives;
		}
	}
	
	public static float Timer
	{
		get
		{
			if (Instance == null) return 0;
			
			return Instance.timer;
		}
		
		set
		{
			if (Instance == null) return;
			
			float oldTimer = Instance.timer;
			
			Instance.timer = value;
			
			// Events fire only when the whole-second part changes; (int) truncates toward zero, so
			// going from 0.5 to -0.2 fires nothing. A drop from 10.02 to 9.98 reports
			// CeilToInt(9.98) = 10 and adds one second to MatchDuration; resetting upward reports
			// without counting.
			if ((int)Instance.timer != (int)oldTimer)
			{
				if (OnTimerUpdated != null)
					OnTimerUpdated(Mathf.CeilToInt(Instance.timer));
				
				if (Instance.timer < oldTimer)
					MatchDuration++;
			}
		}
	}
	
	public static float FreezeTimer
	{
		get
		{
			if (Instance == null) return 0;
			
			return Instance.freezeTimer;
		}
		
		set
		{
			if (Instance == null) return;
			
			float oldFreezeTimer = Instance.freezeTimer;
			
			Instance.freezeTimer = value;
			
			// Begin and end events fire only when the value crosses zero, not on every decrement.
			if (oldFreezeTimer <= 0 && Instance.freezeTimer > 0)
				if (OnTimeFreezeBegan != null) OnTimeFreezeBegan();
			
			if (oldFreezeTimer > 0 && Instance.freezeTimer <= 0)
				if (OnTimeFreezeEnded != null) OnTimeFreezeEnded();
		}
	}
	
	public static List<Mission> Missions
	{
		get
		{
			// A fresh empty list, not shared, when there is no instance.
			if (Instance == null) return new List<Mission>();
			
			return Instance.missions;
		}
	}
	
	public static int MatchDuration
	{
		get
		{
			if (Instance == null) return 0;

			return Instance.matchDuration;
		}
		
		set
		{
			Instance.matchDuration = value;
		}
	}
	
	private void Awake ()
	{
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
		GameCycle.OnGameOver += OnGameOver;

		item = Inventory.GetItem("timeFreeze") as ConsumableItem;
	}
	
	private void Start ()
	{
		score = 0;
		foods = 0;
		coins = 0;
		
		freezeTimer = 0;
		// Set through the property so OnTimerUpdated publishes the starting value.
		Timer = timeOut;
		
		Clean();
		
		missions = MissionManager.ActiveMissions;
		gameTips = new List<int>(tips);
		
		if (item != null)
		{
			// Removing before adding keeps a single subscription, since a reset calls Start again.
			item.OnUsed -= TimeFreeze;
			item.OnUsed += TimeFreeze;
		}
	}
	
	private void Update ()
	{
		// While time freeze runs, only the freeze timer counts down and the main timer holds.
		if (FreezeTimer > 0)
		{
			FreezeTimer -= Time.deltaTime;
		}
		else
        {
            Timer -= Time.deltaTime;
		}

		// At timeout: a bonus event if satisfaction is full, the player's timeout handling, tip
		// growth, then a fresh countdown.
		if (timer <= 0)
		{
			if (Player.Health.Satisfaction >= Player.Health.MaxSatisfaction &&
				OnSatisfactionFullBonus != null) OnSatisfactionFullBonus();
			
			Player.Health.OnTimeOut();
			
			ChangeTips();
			
			Timer = timeOut;
		}
	}
	
	private void OnDestroy ()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
		GameCycle.OnGameOver -= OnGameOver;

		if (item != null)
			item.OnUsed -= TimeFreeze;
	}

	private void OnGameInit (GameMode mode)
	{
		// Update runs only in normal mode, and current values are republished so listeners start
		// in sync.
		enabled = mode == GameMode.Normal;
		
		if (OnScoreUpdated != null) OnScoreUpdated(Score);
		if (OnLifeUpdated != null) OnLifeUpdated(Lives);
		if (OnCoinsUpdated != null) OnCoinsUpdated(Coins);
		
		MatchDuration = 0;
	}

	private void OnGameOver ()
	{
		print("MatchTime = " + MatchDuration);

		enabled = false;
		
		// Coins earned this match are deposited before the spawner is cleared.
		Wallet.AddCoins(coins);
		
		Clean();
	}
	
	private void OnGameReset ()
	{
		// Reset reuses Start, zeroing counters and timers.
		Start();
	}

	public static void SatisfactionUpdated (float satisfaction)
	{
		if (Instance == null) return;
		
		if (OnSatisfactionUpdated != null) OnSatisfactionUpdated(satisfaction);
	}
	
	public static void SatisfactionFull ()
	{
		if (Instance == null) return;
		
		if (OnSatisfactionFull != null) OnSatisfactionFull();
	}
	
	public static void LifeUpdated (int lives)
	{
		if (Instance == null) return;
		
		if (OnLifeUpdated != null) OnLifeUpdated(lives);
		
		// Reaching zero lives ends the game after GameCycle's delay.
		if (lives == 0) GameCycle.GameOver(true);
	}
	
	public static void TimeoutMark (int mark)
	{
		if (Instance == null) return;
		
		// Out-of-range marks snap to the ends: with five entries, 7 uses index 4 and -1 uses index
		// 0.
		mark = Mathf.Clamp(mark, 0, Instance.gameTips.Count-1);

		Coins += Instance.gameTips[mark];
	}

	public static void FoodTaken (Food food, bool isFavourite)
	{
		if (Instance == null) return;
		
		// Tip coins are paid only during a tip bottle effect; score uses the favourite value when
		// isFavourite is true.
		if (Instance.underTips) Coins += (isFavourite) ? Instance.favouriteTip : Instance.tip;
		
		Score += isFavourite ? food.FavouriteScore : food.Score;
		
		// Foods goes through its setter, which raises no event.
		Foods++;

		if (OnFoodTaken != null) OnFoodTaken(food, isFavourite);
	}
	
	public static void FoodWasted (Food food, bool isFavourite)
	{
		if (Instance == null) return;
		
		if (OnFoodWasted != null) OnFoodWasted(food, isFavourite);
	}
	
	public static void PepperTaken ()
	{
		if (Instance == null) return;
		
		if (OnPepperTaken != null) OnPepperTaken();
	}
	
	public static void PepperEffectBegan ()
	{
		if (Instance == null) return;
		
		if (OnPepperEffectBegan != null) OnPepperEffectBegan();
	}
	
	public static void PepperEffectEnded ()
	{
		if (Instance == null) return;
		
		if (OnPepperEffectEnded != null) OnPepperEffectEnded();
	}
	
	public static void PepperAvoided ()
	{
		if (Instance == null) return;
		
		if (OnPepperAvoided != null) OnPepperAvoided();
	}

	public static void BottleTaken (Bottle bottle)
	{
		if (Instance == null) return;
		
		Score += bottle.Score;
		
		if (OnBottleTaken != null) OnBottleTaken(bottle);
	}
	
	public static void BottleEffectBegan (Bottle bottle)
	{
		if (Instance == null) return;
		
		if (OnBottleEffectBegan != null) OnBottleEffectBegan(bottle);
	}
	
	public static void BottleEffectEnded (Bottle bottle)
	{
		if (Instance == null) return;
		
		if (OnBottleEffectEnded != null) OnBottleEffectEnded(bottle);
	}
	
	public static void ColdWaterBegan ()
	{
		if (Instance == null) return;
		
		if (OnColdWaterBegan != null) OnColdWaterBegan();
	}

	public static void ColdWaterEnded ()
	{
		if (Instance == null) return;

		if (OnColdWaterEnded != null) OnColdWaterEnded();
	}
	
	public static void SpecialMenuBegan ()
	{
		if (Instance == null) return;

		if (OnSpecialMenuBegan != null) OnSpecialMenuBegan();
	}

	public static void SpecialMenuEnded ()
	{
		if (Instance == null) return;

		if (OnSpecialMenuEnded != null) OnSpecialMenuEnded();
	}
	
	/// <summary>
	/// Called by TipBottle directly rather than through a BottleTrigger; it raises OnBottleTaken
	/// but adds no score.
	/// </summary>
	public static void OnTipBottleTrigger (TipBottle bottle)
	{
		if (Instance == null) return;
		
		// The bottle's values, already doubled at max upgrade, are stored before the effect
		// starts.
		Instance.tip = bottle.Tip;
		Instance.favouriteTip = bottle.FavouriteTip;
		
		if (OnBottleTaken != null) OnBottleTaken(bottle);
		
		Instance.StartCoroutine(Instance.UnderTipEffect(bottle));
	}
	
	public static void GUIButtonOK ()
	{
		if (OnGUIButton != null) OnGUIButton();
	}
	
	public static void CharacterChange ()
	{
		if (OnCharacterChange != null) OnCharacterChange();
	}
	
	private System.Collections.IEnumerator UnderTipEffect (TipBottle bottle)
	{
		underTips = true;
		
		if (OnBottleEffectBegan != null) OnBottleEffectBegan(bottle);

		// The effect lasts TipTime seconds of scaled time, taken from the bottle's upgrade level.
		yield return new WaitForSeconds(bottle.TipTime);
		
		underTips = false;
		
		if (OnBottleEffectEnded != null) OnBottleEffectEnded(bottle);
	}
	
	private void ChangeTips ()
	{
		for (int i=0; i<gameTips.Count; i++)
		{
			// Each tip grows by the increaseTips fraction, truncated: 15 with 0.1 gives 16 (16.5
			// cut), and 0 stays 0.
			gameTips[i] = (int)(gameTips[i] * (1+increaseTips));
		}
	}
	
	private void TimeFreeze ()
	{
		// Setting the property fires OnTimeFreezeBegan when the freeze starts from zero; using it
		// again during a freeze only restarts the count.
		FreezeTimer = secondsOnTimeFreeze;
	}
	
	private void Clean ()
	{
		Spawner.Clear();
	}
}
