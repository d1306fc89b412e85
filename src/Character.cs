/*
 * Groups one character's AI, food trigger and motor so that callers such as CharacterSelector
 * reach them through one component.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public AI ai;
	public FoodTrigger foodTrigger;
	public MovementMotor motor;

	public AI AI 
	{
		get { return ai; }
	}
	
	public FoodTrigger FoodTrigger
	{
		get { return foodTrigger; }
	}

	public MovementMotor Motor
	{
		get{ return motor; }
	}
}
