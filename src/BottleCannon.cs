/*
 * Throws drink bottles at a rate chosen by the level of the "drinkFrenzy" upgrade item. It starts
 * disabled, and once enabled its Update counts a timer down and throws one bottle each time the
 * timer drops below zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BottleCannon : Cannon
{

	/// <summary>
	/// Indexed by item level, so the level must stay within 0 to 4 for these five entries.
	/// </summary>
	public List<float> spawnRates = new List<float>() { 0.08f, 0.12f, 0.16f, 0.20f, 0.24f };

	private UpgradableItem item;

	protected override float SpawnRate {
		get {
			if (item == null)
				return spawnRates[0];

			return spawnRates[item.Level];
		}
	}

	protected override bool WaitTimer {
		get {
			if (item == null)
				return base.WaitTimer;

			// At the maximum level the first throw always waits one full interval.
			return item.Level == item.MaxLevel || base.WaitTimer;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		item = Inventory.GetItem("drinkFrenzy") as UpgradableItem;

		enabled = false;
	}

	protected override void Start ()
	{
		cachedTransform.position = point.Position;
		
		foreach (ManagedObject obj in managedObjects)
			obj.Reset ();
		
		SlowFactor = 1;
		FrenzyFactor = 1;

		// With WaitTimer true the first throw waits one interval, e.g. a rate of 0.2 gives 5
		// seconds; otherwise it fires on the first Update.
		timer = WaitTimer ? 1f / _spawnRate : 0f;
	}

	void Update ()
	{
		timer -= Time.deltaTime;
		if (timer < 0f) {
			Throw (Select ());
			// Adding the interval rather than resetting keeps the overshoot, so the average gap
			// stays 1/_spawnRate.
			timer += 1f / _spawnRate;
		}
	}
}
