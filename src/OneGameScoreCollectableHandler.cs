/*
 * Counts foods taken during one game and completes its collectable once the target is reached. It
 * sends a notice each time few foods remain, and the count restarts on every game reset.
 */
using UnityEngine;

public class OneGameScoreCollectableHandler : CollectableHandler
{
	public int foods;
	public int remainingFoodsToNotification;

	int count;

	void Awake()
	{
		GameCycle.OnGameReset += OnGameReset;
	}

	void OnEnable()
	{
		GameManager.OnFoodTaken += OnFoodTaken;
	}

	// Use this for initialization
	void Start ()
	{
		count = 0;
	}

	void OnDisable()
	{
		GameManager.OnFoodTaken -= OnFoodTaken;
	}

	void OnDestroy()
	{
		GameCycle.OnGameReset -= OnGameReset;
	}

	void OnGameReset()
	{
		Start();
	}

	void OnFoodTaken(Food food, bool isFavourite)
	{
		count++;

		if(foods <= count)
			collectable.OnCompleted();
		else
			if(Remaining() <= remainingFoodsToNotification)
				collectable.OnAlmostCompleted(Remaining());
	}

	int Remaining()
	{
		return foods - count;
	}
}
