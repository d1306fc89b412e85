/*
 * Sends a bottle that reached this trigger to the matching PowerUp handler for its kind, ignoring
 * other kinds.
 */
using UnityEngine;

public class BottleTrigger : MonoBehaviour {

	public PowerUp powerUp;
    
    public void OnTrigger(Bottle bottle)
    {
        switch (bottle.Type)
        {
            case Bottle.Kind.ColdDrink:
                // The cast assumes Type matches the object's class; a mismatch throws
                // InvalidCastException.
                powerUp.OnColdBottleHit((ColdDrinkBottle)bottle);
                break;
            case Bottle.Kind.EnergyDrink:
                powerUp.OnEnergyBottleHit((EnergyDrinkBottle)bottle);
                break;
            default:
                break;
        }
    }

}
