/*
 * Drops a prefab from above so it lands where the player's character will be after fallTime,
 * spawning on its own timer. Each wasted favourite food raises the rate factor by
 * increaseFallRate, and spawning pauses while the frenzy factor is above 1.
 */
using UnityEngine;

public class Falling : Thrower
{
	public float spawnRate;
	public float fallTime;
	public float increaseFallRate;
	public GameObject prefab;

	public Transform leftBound;
	public Transform rightBound;

	private float RateFactor {
		get {
			return _rateFactor;
		}
		set {
			// The effective rate is spawnRate times RateFactor, recomputed only on change, e.g.
			// 0.5 with factor 1.2 gives 0.6 per second.
			if (_rateFactor == value)
				return ;

			_rateFactor = value;

			_spawnRate = SpawnRate * _rateFactor;
		}
	}

	protected override float SpawnRate {
		get {
			return spawnRate;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		GameManager.OnFoodWasted += OnFoodWasted;

		enabled = false;
	}

	protected override void Start ()
	{
		// Resetting to 1 on every Start drops increases from earlier wasted food.
		RateFactor = 1;
		SlowFactor = 1;
		FrenzyFactor = 1;

		timer = WaitTimer ? 1f / _spawnRate : 0f;
	}

	void Update ()
	{
		// This objects can't be wasted on frenzy mode
		if (_frenzyFactor > 1f)
			return;

		timer -= Time.deltaTime;
		// Uses <= where the cannons use <, so a timer of exactly zero spawns here.
		if (timer <= 0f) {
			Fall ();
			timer += 1f / _spawnRate;
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();

		GameManager.OnFoodWasted -= OnFoodWasted;
	}
	
	private void Fall ()
	{
		MovementMotor motor = Player.Character.Motor;
		if (!motor)
			return;
		
		Vector3 pos = motor.cachedTransform.position;
		float left = leftBound.position.x;
		float right = rightBound.position.x;
		
		// Distance the character covers during fallTime, reduced modulo one full back-and-forth
		// trip, e.g. speed 4, fallTime 3 and width 10 give 12 % 20 = 12.
		float t = fallTime * motor.Speed % (2 * Mathf.Abs(right - left));
		
		// Start position
		pos.x = motor.MovementDirection == Vector3.right ? pos.x : left - Mathf.Abs(left - pos.x);
		pos.x += t;
		
		// Reboud in the limits
		while (true) {
			if (pos.x < left)
				pos.x = left + Mathf.Abs(left - pos.x);
			
			else if (pos.x > right)
				pos.x = right - Mathf.Abs(pos.x - right);
			
			else
				break;
		}
		
		// Places the spawn high enough that falling at _velocityMagnitude takes about fallTime to
		// reach the character, plus a fixed 1.2.
		pos.y += fallTime * _velocityMagnitude + 1.2f; 
		// Zero z keeps the object in the play plane.
		pos.z = 0;
		
		Quaternion rotation = Quaternion.Euler (Random.value * 360f, Random.value * 360f, Random.value * 360f);
		GameObject obj = Spawner.Spawn (prefab, pos, rotation);
		
		VelocityMovement movement = obj.GetComponent<VelocityMovement> ();
		if (movement)
			movement.Register (this);
		
		Vector3 torque = new Vector3(Random.value, Random.value, Random.value);
		obj.rigidbody.AddTorque(torque.normalized * _torqueMagnitude);
		
		obj.rigidbody.AddForce(-Vector3.up * _velocityMagnitude, ForceMode.VelocityChange);
	}

	private void OnFoodWasted (Food food, bool isFavourite)
	{
		// Only waste of a favourite food speeds up falling.
		if (isFavourite)
			RateFactor += increaseFallRate;
	}
}
