// The in-game scene of the round tests: the example's scene with missions of the tests' own.
using UnityEngine;

// A mission of the tests (the project has none of its own): taking `foods` foods in one round.
public class FoodMission : Mission
{
	public int foods;
	int count;

	void OnEnable() { GameManager.OnFoodTaken += OnFoodTaken; }

	void OnDisable() { GameManager.OnFoodTaken -= OnFoodTaken; }

	public override void Init() { count = 0; }

	void OnFoodTaken(Food food, bool favourite)
	{
		if(++count >= foods)
			OnCompleted();
		else
			OnPartialCompleted();
	}
}

public class RoundScene : InGameScene
{
	protected override Mission AddMission(GameObject holder, int index)
	{
		FoodMission mission = holder.AddComponent<FoodMission>();
		mission.foods = 2 + 2 * index;
		mission.description = "Eat " + mission.foods + " foods";
		return mission;
	}

	public new RoundScene Activate()
	{
		base.Activate();
		return this;
	}
}
