/*
 * Scene singleton exposing the active character, the character list, health and power-up through
 * static properties, and wiring their events to GameManager's static handlers. Awake registers the
 * instance and subscribes, and OnDestroy removes the same handlers. The static getters return null
 * when no Player is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{

	public CharacterSelector selector;
	public Health health;
	public PowerUp powerUp;

	private static Player _instance;
	private static Player Instance {
		get {
			// The lookup covers access before Awake runs; while none is found it is retried, and a
			// message printed, on every access.
			if (_instance == null) {
				_instance = (Player)FindObjectOfType(typeof(Player));
			}

			if (_instance == null) {
				print ("Player not loaded.");
			}

			return _instance;
		}
	}

	public static Character Character {
		get {
			// Also returns null when the selector is unassigned.
			if (Instance == null || Instance.selector == null)
				return null;

			return Instance.selector.activeCharacter;
		}
	}

	public static List<Character> Characters {
		get {
			if (Instance == null || Instance.selector == null)
				return null;

			return Instance.selector.characters;
		}
	}

	public static Health Health {
		get {
			if (Instance == null)
				return null;
			return Instance.health;
		}
	}

	public static PowerUp PowerUp {
		get {
			if (Instance == null)
				return null;
			return Instance.powerUp;
		}
	}
	
	void Awake()
	{
		// The most recently awakened Player becomes the instance.
		_instance = this;

		// health and powerUp must be assigned, since their events are subscribed here.
		health.OnLifeUpdated += GameManager.LifeUpdated;
		health.OnTimeoutMark += GameManager.TimeoutMark;
		health.OnSatisfactionFull += GameManager.SatisfactionFull;
		health.OnSatisfactionUpdated += GameManager.SatisfactionUpdated;

		powerUp.OnBottleTaken += GameManager.BottleTaken;
		powerUp.OnBottleEffectBegan += GameManager.BottleEffectBegan;
		powerUp.OnBottleEffectEnded += GameManager.BottleEffectEnded;

		powerUp.OnColdWaterBegan += GameManager.ColdWaterBegan;
		powerUp.OnColdWaterEnded += GameManager.ColdWaterEnded;

		// Every character is subscribed, not only the active one, so events still reach
		// GameManager after the active character changes.
		foreach (Character character in selector.characters) {
			if (character == null || character.FoodTrigger == null)
				continue;

			character.FoodTrigger.OnFoodTaken += GameManager.FoodTaken;
			character.FoodTrigger.OnFoodWasted += GameManager.FoodWasted;
			character.FoodTrigger.OnPepperTaken += GameManager.PepperTaken;
			character.FoodTrigger.OnPepperEffectBegan += GameManager.PepperEffectBegan;
			character.FoodTrigger.OnPepperEffectEnded += GameManager.PepperEffectEnded;
			character.FoodTrigger.OnPepperAvoided += GameManager.PepperAvoided;
		}
	}

	void OnDestroy()
	{
		// Each subscription made in Awake is removed here one for one, so a handler added there
		// needs a matching removal.
		health.OnLifeUpdated -= GameManager.LifeUpdated;
		health.OnTimeoutMark -= GameManager.TimeoutMark;
		health.OnSatisfactionFull -= GameManager.SatisfactionFull;
		health.OnSatisfactionUpdated -= GameManager.SatisfactionUpdated;

		powerUp.OnBottleTaken -= GameManager.BottleTaken;
		powerUp.OnBottleEffectBegan -= GameManager.BottleEffectBegan;
		powerUp.OnBottleEffectEnded -= GameManager.BottleEffectEnded;
		
		powerUp.OnColdWaterBegan -= GameManager.ColdWaterBegan;
		powerUp.OnColdWaterEnded -= GameManager.ColdWaterEnded;

		// Skips the same null entries as Awake.
		foreach (Character character in Characters) {
			if (character == null || character.FoodTrigger == null)
				continue;

			character.FoodTrigger.OnFoodTaken -= GameManager.FoodTaken;
			character.FoodTrigger.OnFoodWasted -= GameManager.FoodWasted;
			character.FoodTrigger.OnPepperTaken -= GameManager.PepperTaken;
			character.FoodTrigger.OnPepperEffectBegan -= GameManager.PepperEffectBegan;
			character.FoodTrigger.OnPepperEffectEnded -= GameManager.PepperEffectEnded;
			character.FoodTrigger.OnPepperAvoided -= GameManager.PepperAvoided;
		}
	}
}
