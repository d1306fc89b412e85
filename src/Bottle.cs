/*
 * Pickup bottles of three kinds whose effect values scale with the player's upgrade level. Each
 * subclass looks up its upgrade in Inventory on Awake. When a collider with targetTag enters its
 * trigger, the bottle reports itself. Cold-drink and energy bottles go to that collider's
 * BottleTrigger, if it has one, and then to Scenery. Tip bottles go straight to GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bottle : MonoBehaviour
{
	public string targetTag;
	public Kind type;
	public int score;
	
	public Kind Type
	{
		get
		{
			return type;
		}
	}
	
	public int Score
	{
		get
		{
			return score;
		}
	}

	public enum Kind
	{
		ColdDrink,
		EnergyDrink,
		Tip
	}
}

public class ColdDrinkBottle : Bottle
{
	public List<float> slowTimes = new List<float> { 2, 4, 6, 8, 10};
	public float slowFactor;
	/// <summary>
	/// Stays null when Inventory has no such item or it is not an UpgradableItem, so every getter
	/// checks it.
	/// </summary>
	private UpgradableItem item;
	
	public float SlowTime
	{
		get
		{
			// Without an upgrade item the first entry is used; otherwise the level indexes the
			// list, so level 2 with the default list gives 6 seconds.
			if (item == null) return slowTimes[0];
			return slowTimes[item.Level];
		}
	}
	
	public float SlowFactor
	{
		get
		{
			if (item == null) return slowFactor;
			// Doubled only at the maximum level; lower levels keep the inspector value.
			return slowFactor * ((item.Level == item.MaxLevel) ? 2f : 1f);
		}
	}
	
	private void Awake ()
	{
		item = Inventory.GetItem("coldDrinkBottle") as UpgradableItem;
	}
	
	private void OnTriggerEnter (Collider target)
	{
		if (!target.CompareTag(targetTag)) return;
		
		BottleTrigger trigger = target.GetComponent<BottleTrigger>();
		
		if (trigger) trigger.OnTrigger(this);
		
		Scenery.OnBottleTrigger(this);
	}
}

public class EnergyDrinkBottle : Bottle
{
	public List<float> frenzyTimes = new List<float> { 2, 4, 6, 8, 10};
	public float frenzyFactor;
	private UpgradableItem item;
	
	public float FrenzyTime
	{
		get
		{
			if (item == null) return frenzyTimes[0];
			return frenzyTimes[item.Level];
		}
	}
	
	public float FrenzyFactor
	{
		get
		{
			return frenzyFactor;
		}
	}
	
	private void Awake ()
	{
		item = Inventory.GetItem("energyDrinkBottle") as UpgradableItem;
	}
	
	private void OnTriggerEnter (Collider target)
	{
		if (!target.CompareTag(targetTag)) return;
		
		BottleTrigger trigger = target.GetComponent<BottleTrigger>();
		
		if (trigger) trigger.OnTrigger(this);
		
		Scenery.OnBottleTrigger(this);
	}
}

public class TipBottle : Bottle
{
	public int tip;
	public int favouriteTip; 
	public List<float> tipTimes = new List<float> { 2, 4, 6, 8, 10};
	private UpgradableItem item;
	
	public int Tip
	{
		get
		{
			if (item == null) return tip;
			// A tip of 5 becomes 10 at max level, and FavouriteTip follows the same rule.
			return tip * ((item.Level == item.MaxLevel) ? 2 : 1);
		}
	}
	
	public int FavouriteTip
	{
		get
		{
			if (item == null) return favouriteTip;
			return favouriteTip * ((item.Level == item.MaxLevel) ? 2 : 1);
		}
	}
	
	public float TipTime
	{
		get
		{
			if (item == null) return tipTimes[0];
			return tipTimes[item.Level];
		}
	}
	
	private void Awake ()
	{
		item = Inventory.GetItem("tipBottle") as UpgradableItem;
	}
	
	private void OnTriggerEnter (Collider target)
	{
		if (!target.CompareTag(targetTag)) return;
		
		GameManager.OnTipBottleTrigger(this);
	}
}
