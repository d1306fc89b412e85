/*
 * Food launcher with a fixed spawn rate that can run a timed special menu. Using the "specialMenu"
 * consumable sets SpecialMenuTimer to favouriteFoodTime, and while it is positive Select throws
 * only the character's first favourite food. The timer's setter reports the start and end to
 * GameManager as it crosses zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodCannon : Cannon
{
	public float spawnRate;
	public float favouriteFoodTime;
	private ConsumableItem item;
	private float specialMenuTimer;
	
	protected override float SpawnRate {
		get {
			return spawnRate;
		}
	}
	
	public float SpecialMenuTimer {
		get {
		return specialMenuTimer;
		}
		set {
			// Notifications fire only when crossing zero, so the timer can keep falling below zero
			// each frame without repeating the end call.
			float lastValue = specialMenuTimer;
			specialMenuTimer = value;
			
			if (lastValue <= 0f && specialMenuTimer > 0f)
				GameManager.SpecialMenuBegan ();
			
			if (lastValue > 0f && specialMenuTimer <= 0f)
				GameManager.SpecialMenuEnded();
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		item = (ConsumableItem)Inventory.GetItem("specialMenu");

		enabled = false;
	}

	protected override void Start ()
	{
		cachedTransform.position = point.Position;
		
		foreach (ManagedObject obj in managedObjects)
			obj.Reset ();
		
		SlowFactor = 1;
		FrenzyFactor = 1;
		// Assigning the field skips the setter, so a reset raises no SpecialMenuEnded.
		specialMenuTimer = 0;

		timer = WaitTimer ? 1f / _spawnRate : 0f;

		if (item)
		{
			// Removing before adding keeps a single subscription when Start runs more than once.
			item.OnUsed -= SpecialMenu;
			item.OnUsed += SpecialMenu;
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		if (item)
			item.OnUsed -= SpecialMenu;
	}

	void Update ()
	{
		timer -= Time.deltaTime;
		// Goes through the property so the end of the special menu is reported.
		SpecialMenuTimer -= Time.deltaTime;
		if (timer < 0f) {
			Throw (Select ());
			timer += 1f / _spawnRate;
		}
	}

	void SpecialMenu()
	{
		SpecialMenuTimer = favouriteFoodTime;
	}
	
	protected override GameObject Select ()
	{
		if (specialMenuTimer <= 0f)
			return base.Select ();
		
		List<Food.Kind> foods = Player.Character.FoodTrigger.FavouriteFoods;
		if (foods.Count <= 0)
			return base.Select ();
		
		ManagedObject ret = null;
		foreach (ManagedObject obj in managedObjects) {
			Food food = obj.Prefab.GetComponent<Food>();
			// Only the first favourite counts, matched against the Food component on each prefab
			// in list order.
			if (food && food.Type == foods[0]) {
				ret = obj;
				break;
			}
		}
		
		// Falls back to normal selection when no prefab matches.
		if (ret == null)
			return base.Select ();
		
		// The counters still update, so normal selection resumes with this history.
		foreach (ManagedObject obj in managedObjects)
			obj.UpdateFrequency(ret.Prefab, forceFrequency, excludeFrequency);
		
		return ret.Prefab;
	}
}
