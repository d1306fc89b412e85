/*
 * Tracks satisfaction and lives for a round. Food calls raise or lower satisfaction, and after
 * loseSatisfactionTime seconds without food it drains at loseSatisfaction per second. OnTimeOut
 * grades satisfaction against the waypoints, may take a life, raises every waypoint by
 * increaseWaypoints, and resets satisfaction and the timer. Start restores lives and waypoints and
 * runs again on game reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Health : MonoBehaviour {
    
    public event System.Action<int> OnLifeDecreased;
    public event System.Action<int> OnLifeUpdated;
    public event System.Action<float> OnSatisfactionUpdated;
    public event System.Action OnSatisfactionFull;
    public event System.Action<int> OnTimeoutMark;

	public List<int> satisfactionWaypoints;

    public int lives = 3;
	public int Lives { get { return lives; } }
	/// <summary>
	/// The cap is the last entry of the working copy, so waypoints need at least one entry in
	/// ascending order.
	/// </summary>
	public int MaxSatisfaction{ get { return waypoints[waypoints.Count - 1]; } }

	public float increaseWaypoints;
	public float loseSatisfactionTime;
	public float loseSatisfaction;

	float satisfaction = 0;
	List<int> waypoints;
	
	float timer;

    int initialLives;

	ConsumableItem item;

	public float Satisfaction
	{
		get{ return satisfaction; }
		set
		{
			// Values are clamped to 0..MaxSatisfaction, and only a real change raises the events.
			// OnSatisfactionFull fires only on the change that reaches the cap, not again while it
			// stays there.
			float newSatisfaction = Mathf.Clamp(value, 0, MaxSatisfaction);

			if (satisfaction == newSatisfaction)
				return;

			satisfaction = newSatisfaction;

			if (OnSatisfactionUpdated != null)
				OnSatisfactionUpdated(SatisfactionPercent());

			if (satisfaction == MaxSatisfaction && OnSatisfactionFull != null)
				OnSatisfactionFull();
		}
	}

	void Awake()
	{
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
        GameCycle.OnGameOver += OnGameOver;

        initialLives = lives;
        // Using the extra-chance item adds a life through ExtraChance.
        item = (ConsumableItem)Inventory.GetItem("extraChance");
    }

	void Start()
	{
		// The inspector list is copied so that the scaling in OnTimeOut does not change it, and a
		// reset starts again from the original values.
		waypoints = new List<int>(satisfactionWaypoints); 

		timer = 0;
		satisfaction = 0;
		lives = initialLives;

        if(item != null)
        {
            // Removing before adding keeps a single subscription when Start runs again on reset.
            item.OnUsed -= ExtraChance;
		    item.OnUsed += ExtraChance;
        }
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. Once the idle time passes
		// loseSatisfactionTime, satisfaction drops by loseSatisfaction every second.
		timer += Time.deltaTime;

		if (timer > loseSatisfactionTime)
		{
			Satisfaction -= loseSatisfaction * Time.deltaTime;
		}
	}

	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
        GameCycle.OnGameOver -= OnGameOver;
    }

	public void ExtraChance()
	{
		IncreaseLife();
	}

	public void OnTimeOut()
	{
		// With waypoints [10,20,30], a satisfaction of 5 costs a life and marks -1, 25 marks 1,
		// and 30 marks 2 through the cap check on the first pass.
		if (Satisfaction < waypoints[0])
			DecreaseLife();

		for(int i = 0; i < waypoints.Count; ++i)
		{	
			if(Satisfaction < waypoints[i] && OnTimeoutMark != null)
			{
				OnTimeoutMark(i - 1);
                break;
			}

			if (Satisfaction >= MaxSatisfaction && OnTimeoutMark != null)
			{
				OnTimeoutMark(waypoints.Count - 1);
				break;
			}
		}

		for (int i = 0; i < waypoints.Count; ++i)
		{
			// The int cast truncates. With increaseWaypoints 0.1, 20 becomes 22, but 5 becomes
			// 5.5, truncated back to 5.
			waypoints[i] = (int) (waypoints[i] * (1 + increaseWaypoints));
		}

		timer = 0;
		// Setting satisfaction through the property notifies listeners of the drop to zero.
		Satisfaction = 0;
	}

	public void DecreaseSatisfaction(int amount)
	{
		Satisfaction -= amount;
	}

	public void DecreaseSatisfaction(float percent)
	{
		// Takes a fraction of the cap; for example 0.1 with a cap of 30 removes 3.
		Satisfaction -= percent * MaxSatisfaction;
	}

	public void IncreaseSatisfaction(int amount)
	{
		// Resetting the timer means eating postpones the drain by another loseSatisfactionTime.
		timer = 0;
		Satisfaction += amount;
	}

	void DecreaseLife()
	{
		lives--;

        if (OnLifeUpdated != null)
			OnLifeUpdated(lives);

        if (OnLifeDecreased != null)
            OnLifeDecreased(lives);
	}

	void IncreaseLife()
	{
		lives++;

        if (OnLifeUpdated != null)
            OnLifeUpdated(lives);
	}
	
	float SatisfactionPercent()
	{
		// Each band between consecutive waypoints, starting from 0, gets an equal share of the
		// meter. With [10,20,30] and satisfaction 15, the bands give 33.3 + 16.7 + 0 = 50, which
		// returns 0.5.
		const float divider = 100;

		float percent = 0;

		float multiplier = divider / waypoints.Count;

		List<int> wp = new List<int>();
		wp.Add(0);
		wp.AddRange(waypoints);

		for (int i = 1; i < wp.Count; ++i)
		{
			percent += Mathf.InverseLerp(wp[i - 1], wp[i], satisfaction) * multiplier;
		}

		return percent / divider;
	}

	void OnGameInit(GameMode mode)
	{
		// Enabling and disabling the component starts and stops the FixedUpdate drain.
		enabled = true;
	}

	void OnGameReset()
	{
		Start();
	}

    void OnGameOver()
    {
        enabled = false;
    }
}
