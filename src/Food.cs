/*
 * Thrown food items and the trigger components that report where they end up. Food holds score and
 * satisfaction values with favourite variants. FoodAtPlayer hands the food to the FoodTrigger of a
 * tagged collider. FoodWasted and PepperAvoided tell the player's FoodTrigger when touched food
 * reaches a given layer. Pepper adds an upgrade-scaled spicy effect.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	public Kind type;
	public int score;
	public int favouriteScore;
	public int satisfaction;
	public int favouriteSatisfaction;
	
	public TrailRenderer trail;
	
	[HideInInspector]
	public bool touched;
	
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

	public int FavouriteScore
	{
		get
		{
			return favouriteScore;
		}
	}
	
	public int Satisfaction
	{
		get
		{
			return satisfaction;
		}
	}

	public int FavouriteSatisfaction
	{
		get
		{
			return favouriteSatisfaction;
		}
	}
	
	/// <summary>
	/// Write-only; turning touched on enables the trail, and the setter never turns the trail off.
	/// </summary>
	public bool Touched
	{
		set
		{
			if (value != touched)
			{
				touched = value;
				if (touched) trail.enabled = true;
			}
		}
	}
		
	/// <summary>
	/// Re-enabling resets gravity and the touched flag so the item starts fresh.
	/// </summary>
	private void OnEnable ()
	{
		rigidbody.useGravity = true;
		touched = false;
	}

	public enum Kind
	{
		Burrito,
		Nacho,
		Taco,
		Pepper,
		Coconut
	}
}

[RequireComponent(typeof(Food))]
public class FoodAtPlayer : MonoBehaviour
{
	public Food food;
	public string targetTag;

	private void OnTriggerEnter (Collider target)
	{
		if (!target.CompareTag(targetTag)) return;
		
		FoodTrigger trigger = target.GetComponent<FoodTrigger>();
		
		if (trigger) trigger.OnTrigger(food);
	}
}

[RequireComponent(typeof(Food))]
public class FoodWasted : MonoBehaviour
{
	public Food food;
	public string targetLayer;

	private void OnTriggerEnter (Collider target)
	{
		if (LayerMask.LayerToName(target.gameObject.layer) != targetLayer) return;
		
		// Only food that was touched, with a live player character, counts as wasted.
		if (food.touched && Player.Character != null)
			Player.Character.FoodTrigger.OnFoodNotTaken(food);
	}
}

public class Pepper : Food
{
	public System.Collections.Generic.List<float> spicyTimes = new System.Collections.Generic.List<float> { 2, 4, 6, 8, 10 };
	public float spicySatisfaction;
	private UpgradableItem item;
	
	public float SpicyTime
	{
		get
		{
			if (item == null) return spicyTimes[0];
			return spicyTimes[item.Level];
		}
	}
	
	public float SpicySatisfaction
	{
		get
		{
			if (item == null) return spicySatisfaction;
			// Halved at max level, so a spicySatisfaction of 4 becomes 2; SpicyTime likewise comes
			// from spicyTimes indexed by level.
			return spicySatisfaction * ((item.Level == item.MaxLevel) ? .5f : 1f);
		}
	}
	
	private void Awake ()
	{
		item = Inventory.GetItem("pepperTolerance") as UpgradableItem;
	}
	
	private void OnEnable ()
	{
		touched = false;
	}
}

[RequireComponent(typeof(Food))]
public class PepperAvoided : MonoBehaviour
{
	public Food food;
	public string targetLayer;

	private void OnTriggerEnter (Collider target)
	{
		if (LayerMask.LayerToName(target.gameObject.layer) != targetLayer) return;
		
		if (food.touched && Player.Character != null)
			Player.Character.FoodTrigger.OnPepperNotTaken();
	}
}
