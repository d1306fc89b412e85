/*
 * Completes its collectable when the profile's total score reaches the interval's maximum, while
 * the handler is enabled.
 */
using UnityEngine;

public class TotalScoreCollectableHandler : CollectableHandler
{
	public Range interval;

	int total;

	void OnEnable()
	{
		Profile.OnUpdateTotalScore += OnUpdateTotalScore;
	}

	void OnDisable()
	{
		Profile.OnUpdateTotalScore -= OnUpdateTotalScore;
	}

	void OnUpdateTotalScore(int score)
	{
		// Keeps the latest total so Progress can report it.
		total = score;

		if(total >= interval.max)
			collectable.OnCompleted();
	}

	public override float Progress
	{
		get
		{
			return (total - interval.min)/(interval.max - interval.min);
		}
	}
}
