/*
 * Scene singleton that applies bottle effects to the world. A cold drink scales gravity and sets
 * SlowFactor on the food cannon, bottle cannon and pepper falling for SlowTime; an energy drink
 * sets FrenzyFactor on the food cannon and pepper falling for FrenzyTime. Gravity is global, so
 * the value saved in Awake is restored on destroy.
 */
using UnityEngine;
using System.Collections;

public class Scenery : MonoBehaviour
{
	public Cannon foodCannon;
	public Cannon bottleCannon;
	public Falling pepperFalling;
	
	private Vector3 gravity;

	private static Scenery _instance;
	private static Scenery Instance {
		get {
			if (_instance == null) {
				_instance = (Scenery) FindObjectOfType(typeof(Scenery));
			}
			
			if (_instance == null) {
				print ("Scenery not loaded.");
			}
			
			return _instance;
		}
	}
	
	void Awake ()
	{
		gravity = Physics.gravity;
	}

	void OnDestroy()
	{
		Physics.gravity = gravity;
	}
	
	public static void OnBottleTrigger (Bottle bottle)
	{
		if (Instance == null)
			return;
		
		// Other bottle kinds are ignored, and each cast needs the object to be of the matching
		// subclass.
		switch (bottle.Type) {
		case (Bottle.Kind.ColdDrink):
			Instance.OnColdBottleHit ((ColdDrinkBottle)bottle);
			break;
		case (Bottle.Kind.EnergyDrink):
			Instance.OnEnergyBottleHit ((EnergyDrinkBottle)bottle);
			break;
		}
	}
	
	private void OnColdBottleHit(ColdDrinkBottle bottle)
	{
		StartCoroutine (UnderSlowEffect (bottle));
	}
	
	private void OnEnergyBottleHit(EnergyDrinkBottle bottle)
	{
		StartCoroutine (UnderFrenzyEffect (bottle));
	}
	
	IEnumerator UnderSlowEffect(ColdDrinkBottle bottle)
	{
		// Gravity scales with the square of the factor, e.g. 0.5 gives a quarter; a throw whose
		// speed is also scaled by the factor then follows the same curve at that fraction of the
		// pace.
		Physics.gravity = gravity * bottle.SlowFactor * bottle.SlowFactor;
		foodCannon.SlowFactor = bottle.SlowFactor;
		bottleCannon.SlowFactor = bottle.SlowFactor;
		pepperFalling.SlowFactor = bottle.SlowFactor;
		
		// With overlapping bottles the first coroutine to finish restores gravity and factors.
		yield return new WaitForSeconds (bottle.SlowTime);
		
		Physics.gravity = gravity;
		foodCannon.SlowFactor = 1;
		bottleCannon.SlowFactor = 1;
		pepperFalling.SlowFactor = 1;
	}

	IEnumerator UnderFrenzyEffect(EnergyDrinkBottle bottle)
	{
		// The bottle cannon keeps its normal rate during frenzy.
		foodCannon.FrenzyFactor = bottle.FrenzyFactor;
		pepperFalling.FrenzyFactor = bottle.FrenzyFactor;

		yield return new WaitForSeconds (bottle.FrenzyTime);

		foodCannon.FrenzyFactor = 1;
		pepperFalling.FrenzyFactor = 1;
	}
}
