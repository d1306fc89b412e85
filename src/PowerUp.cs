/*
 * Applies drink-bottle effects to all characters and tracks the cold-water consumable. A cold
 * bottle sets every character's motor speed magnitude to its SlowFactor for SlowTime, then back to
 * 1. An energy bottle turns off food waste and disables the health component for FrenzyTime. Cold
 * water is a one-shot flag set when the item is used and consumed by UnderColdWater.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PowerUp : MonoBehaviour
{

	public Health health;
	public CharacterSelector selector;

	public event Action<Bottle> OnBottleTaken;
	public event Action<Bottle> OnBottleEffectBegan;
	public event Action<Bottle> OnBottleEffectEnded;

	public event Action OnColdWaterBegan;
	public event Action OnColdWaterEnded;

	void Awake()
	{
		// A game reset reruns Start, clearing the flag and renewing the item subscription.
		GameCycle.OnGameReset += OnGameReset;

		item = (ConsumableItem)Inventory.GetItem("coldWater");
	}

	void Start()
	{
		// Assigning the field skips the setter, so a reset raises no OnColdWaterEnded.
		coldWater = false;

		if (item != null)
		{
			// Removing before adding keeps one subscription, as Start runs again on every reset.
			item.OnUsed -= ColdWaterUsed;
			item.OnUsed += ColdWaterUsed;
		}
	}

	void OnDestroy()
	{
		GameCycle.OnGameReset -= OnGameReset;

		if (item != null)
			item.OnUsed -= ColdWaterUsed;
	}

	private bool coldWater;
	private bool ColdWater
	{
		get
		{
			return coldWater;
		}
		set
		{
			// Events fire only on a real change, e.g. setting true twice raises OnColdWaterBegan
			// once.
			if (coldWater == value)
				return;

			coldWater = value;

			if (coldWater && OnColdWaterBegan != null)
				OnColdWaterBegan();

			if (!coldWater && OnColdWaterEnded != null)
				OnColdWaterEnded();
		}
	}

	private ConsumableItem item;

	public void OnColdBottleHit(ColdDrinkBottle bottle)
	{
		if (OnBottleTaken != null)
			OnBottleTaken(bottle);

		// Each bottle starts its own coroutine, so with overlapping bottles the first to finish
		// sets speeds back to 1.
		StartCoroutine(UnderSlowEffect(bottle));
	}

	IEnumerator UnderSlowEffect(ColdDrinkBottle bottle)
	{
		selector.characters.ForEach(
			delegate(Character character)
			{
				// Applies to every character in the selector, not only the active one.
				character.Motor.SpeedMagnitude = bottle.SlowFactor;
			}
		);

		if (OnBottleEffectBegan != null)
			OnBottleEffectBegan(bottle);

		yield return new UnityEngine.WaitForSeconds(bottle.SlowTime);

		selector.characters.ForEach(
			delegate(Character character)
			{
				character.Motor.SpeedMagnitude = 1;
			}
		);

		if (OnBottleEffectEnded != null)
			OnBottleEffectEnded(bottle);

	}

	public void OnEnergyBottleHit(EnergyDrinkBottle bottle)
	{
		if (OnBottleTaken != null)
			OnBottleTaken(bottle);

		StartCoroutine(UnderFrenzyEffect(bottle));
	}

	IEnumerator UnderFrenzyEffect(EnergyDrinkBottle bottle)
	{
		selector.characters.ForEach(
			delegate(Character character)
			{
				character.FoodTrigger.NoWaste = true;
			}
		);

		if (OnBottleEffectBegan != null)
			OnBottleEffectBegan(bottle);

		//Avoid waste lifebar
		health.enabled = false;

		yield return new UnityEngine.WaitForSeconds(bottle.FrenzyTime);

		selector.characters.ForEach(
			delegate(Character character)
			{
				character.FoodTrigger.NoWaste = false;
			}
		);

		if (OnBottleEffectEnded != null)
			OnBottleEffectEnded(bottle);

		//Reeable waste lifebar
		health.enabled = true;
	}

	public bool UnderColdWater()
	{
		// Returns whether cold water was active and always clears it, so after one use the first
		// call returns true and raises OnColdWaterEnded, and later calls return false.
		bool ret = coldWater;
		ColdWater = false; //Turn off coldWater
		return ret;
	}

	void ColdWaterUsed()
	{
		ColdWater = true;
	}

	void OnGameReset()
	{
		Start();
	}
}
