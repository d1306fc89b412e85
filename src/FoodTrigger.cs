/*
 * Applies the result of food reaching or missing this character. Eaten food raises Health
 * satisfaction by its normal or favourite amount. Wasted food lowers it unless NoWaste is set. A
 * pepper lowers it and makes the motor run for the pepper's SpicyTime, and is ignored while the
 * PowerUp reports cold water. Each outcome is announced through events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FoodTrigger : MonoBehaviour
{
	public event System.Action<Food, bool> OnFoodTaken;
	public event System.Action<Food, bool> OnFoodWasted;

	public event System.Action OnPepperTaken;
	public event System.Action OnPepperEffectBegan;
    public event System.Action OnPepperEffectEnded;
    public event System.Action OnPepperAvoided;

	public Health health;
    public PowerUp powerUp;

	public MovementMotor motor;

    public AI ai;

	public ParticleSystem pepperFX;

	public List<Food.Kind> favouriteFoods;

    private bool noWaste;
    public bool NoWaste
    {
        get { return noWaste; }
        set{ noWaste = value; }
    }

	Coroutine currentCoroutine;

	public List<Food.Kind> FavouriteFoods
	{
		get { return favouriteFoods; }
		set { favouriteFoods = value; }
	}

	public void OnTrigger(Food food)
	{		
		switch (food.Type)
		{
			case Food.Kind.Pepper:
				PepperHit((Pepper) food);
				break;
			default:
				FoodTaken(food);
			break;
		}

	}

    public void OnFoodNotTaken(Food food)
    {
        if (noWaste)
            return;
        
        bool isFavouriteFood = IsFavouriteFood(food);
        health.DecreaseSatisfaction(isFavouriteFood ? food.FavouriteSatisfaction : food.Satisfaction);
        // Wasting a favourite food also makes the character start leaving.
        if (isFavouriteFood) ai.Exit();

        if (OnFoodWasted != null)
            OnFoodWasted(food, isFavouriteFood);
    }

    public void OnPepperNotTaken()
    {
        if (OnPepperAvoided != null) 
            OnPepperAvoided();
    }

	void FoodTaken(Food food)
	{
		bool isFavouriteFood = IsFavouriteFood(food);		
		health.IncreaseSatisfaction(isFavouriteFood ? food.FavouriteSatisfaction : food.Satisfaction);

        if (OnFoodTaken != null)
			OnFoodTaken(food, isFavouriteFood);
	}

	void PepperHit(Pepper pepper)
	{
        if (powerUp.UnderColdWater())
            return;
        
        health.DecreaseSatisfaction(pepper.SpicySatisfaction);
		
        if (OnPepperTaken != null) 
			OnPepperTaken();

        // Stopping by name before restarting means a second pepper restarts the timer rather than
        // running two effects. StopCoroutine with a string only stops coroutines started with the
        // string overload, which is why the start call uses the name.
        StopCoroutine("UnderPepperEffect");

        currentCoroutine = StartCoroutine("UnderPepperEffect", pepper.SpicyTime);
	}

	bool IsFavouriteFood(Food food)
	{
		// favouriteFoods must not be null, or this throws for every food.
		return favouriteFoods.Contains(food.Type);
	}

	/// <summary>
	/// Runs, shows the effect, waits, then walks and stops, clears and hides the particles. A
	/// coroutine stopped mid-wait skips this cleanup, but the one that replaces it runs it when its
	/// own wait ends.
	/// </summary>
	IEnumerator UnderPepperEffect(float seconds)
	{
		motor.Run();
		
        if (OnPepperEffectBegan != null) 
			OnPepperEffectBegan();
        
        pepperFX.gameObject.SetActiveRecursively(true);

		yield return new WaitForSeconds(seconds);

		motor.Walk();

        pepperFX.Stop();
        pepperFX.Clear();
        pepperFX.gameObject.SetActiveRecursively(false);

        if (OnPepperEffectEnded != null)
			OnPepperEffectEnded();
	}
}
