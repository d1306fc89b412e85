/*
 * Shows power-up visuals in answer to GameManager and GameCycle events: a frozen overlay for cold
 * drinks, a gold overlay for other bottles and fire particles for the pepper effect. Overlays fade
 * in through an iTween colour tween when an effect begins and fade out when it ends, then an
 * oncomplete callback deactivates them. Game init, game over and character changes switch the
 * effects off at once.
 */
using UnityEngine;

public class PowerUpFXController : MonoBehaviour {

	public GameObject frozen;
	public GameObject gold;
	public GameObject fire;

	public float timeToFade = 1;

	private Material frozenMaterial;
	private Material goldMaterial;
	private ParticleSystem fireParticle;

	void Awake()
	{
		GameManager.OnBottleEffectBegan += OnBottleEffectBegan;
		GameManager.OnBottleEffectEnded += OnBottleEffectEnded;
		GameManager.OnPepperEffectBegan += OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded += OnPepperEffectEnded;
		GameManager.OnCharacterChange += OnCharacterChange;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameOver += OnGameOver;

		// The frozen overlay edits sharedMaterial, so its alpha changes reach every renderer using
		// that asset, while renderer.material gives the gold overlay its own instance.
		frozenMaterial = frozen.renderer.sharedMaterial;
		goldMaterial = gold.renderer.material;
		fireParticle = fire.GetComponentInChildren<ParticleSystem>();
	}

	void Start()
	{
		// Only the frozen overlay is hidden here; gold and fire keep their scene state until
		// OnGameInit.
		frozen.active = false;
	}

	void OnDestroy()
	{
		GameManager.OnBottleEffectBegan -= OnBottleEffectBegan;
		GameManager.OnBottleEffectEnded -= OnBottleEffectEnded;
		GameManager.OnPepperEffectBegan -= OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded -= OnPepperEffectEnded;
		GameManager.OnCharacterChange -= OnCharacterChange;
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameOver -= OnGameOver;
	}

	void OnFrozenFadeOutCompleted()
	{
		frozen.active = false;
	}

	void OnGoldFadeOutCompleted()
	{
		gold.active = false;
	}

	void OnBottleEffectBegan(Bottle bottle)
	{
		if (bottle.type == Bottle.Kind.ColdDrink) {

			// Alpha starts at 0 before activation so the overlay fades in from invisible.
			frozenMaterial.color = new Color (1, 1, 1, 0);
			frozen.active = true;
			iTween.ColorTo(frozen, iTween.Hash("name", "frozen", "a", 1f, "time", timeToFade)); // fade in to 1

		} else if (bottle.type == Bottle.Kind.EnergyDrink) {

			// The energy drink tints gold with red and blue full and green zero, while other kinds
			// use white; both start transparent.
			goldMaterial.color = new Color (1, 0, 1, 0);
			gold.active = true;
			iTween.ColorTo(gold, iTween.Hash("name", "gold", "a", 1f, "time", timeToFade)); // fade in to 1

		} else {

			goldMaterial.color = new Color (1, 1, 1, 0);
			gold.active = true;
			iTween.ColorTo(gold, iTween.Hash("name", "gold", "a", 1f, "time", timeToFade)); // fade in to 1
		}
	}

	void OnBottleEffectEnded(Bottle bottle)
	{
		if (bottle.type == Bottle.Kind.ColdDrink) {

			// iTween calls OnFrozenFadeOutCompleted on this object by name when the fade ends, so
			// renaming that method stops the overlay from being hidden.
			iTween.ColorTo(frozen, iTween.Hash("name", "frozen", "a", 0f, "time", timeToFade,
				"oncompletetarget", gameObject, "oncomplete", "OnFrozenFadeOutCompleted")); // fade out to 0

		} else {

			// Every non-cold bottle fades the gold overlay, matching the begin handler.
			iTween.ColorTo(gold, iTween.Hash("name", "gold", "a", 0f, "time", timeToFade,
				"oncompletetarget", gameObject, "oncomplete", "OnGoldFadeOutCompleted")); // fade out to 0
		}
	}

	void OnPepperEffectBegan()
	{
		fire.active = true;
		fireParticle.Play();
	}

	void OnPepperEffectEnded()
	{
		fireParticle.Stop();
		fire.active = false;
	}

	void OnGameInit(GameMode mode)
	{
		fireParticle.Stop();
		fire.active = false;
		frozen.active = false;
		gold.active = false;
	}

	void OnGameOver()
	{
		fire.active = false;
		fireParticle.Stop();
		frozen.active = false;
		gold.active = false;
	}

	void OnCharacterChange()
	{
		// Switching character ends the fire effect at once.
		OnPepperEffectEnded();
	}
}
