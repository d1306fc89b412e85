/*
 * Holds a character's movement state for other components to read and set: direction, target,
 * facing and speed. Speed stores an unscaled base and multiplies it by SpeedMagnitude. Setting the
 * base to exactly walkSpeed or runSpeed raises OnWalk or OnRun, which is how Walk and Run notify
 * the animation. Start sets the multiplier to 1. Each fixed step moves the rigidbody along the
 * direction at that speed.
 */
using UnityEngine;

public class MovementMotor : MonoBehaviour
{
	// Direction and target
	protected Vector3 movementDirection;
	protected Vector3 movementTarget;
	protected Vector3 facingDirection;

	// Speed (internal)
	protected float speed;
	/// <summary>
	/// Base speed before SpeedMagnitude is applied; the walkSpeed and runSpeed checks compare
	/// against this value.
	/// </summary>
	protected float speedWithoutSlow;
	protected float speedMagnitude;	

	protected Transform _cachedTransform;

	public float walkSpeed = 4;
	public float runSpeed = 8;

	public event System.Action OnWalk;
	public event System.Action OnRun;

	protected CapsuleCollider _col;

	public Vector3 MovementDirection
	{
		get{ return movementDirection; }
		set{ movementDirection = value; }
	}
	
	public Vector3 MovementTarget
	{
		get{ return movementTarget; }
		set{ movementTarget = value; }
	}

	public Vector3 FacingDirection
	{
		get{ return facingDirection; }
		set{ facingDirection = value; }
	}

	public float SpeedMagnitude
	{
		get{ return speedMagnitude; }
		set
		{	
			if(speedMagnitude == value)
				return;
			
			speedMagnitude = value;
			// Recomputes speed from the base; for example a base of 8 with magnitude 0.5 gives 4.
			speed = speedWithoutSlow * speedMagnitude;
		}
	}

	public float Speed
	{
		get{ return speed; }
		set
		{	
			// The check compares with the base. Before Start the multiplier is 0, so Walk stores the
			// base and fires OnWalk while speed stays 0 until Start sets the magnitude.
			if(speedWithoutSlow == value)
				return;
			
			speedWithoutSlow = value;
			speed = speedWithoutSlow * speedMagnitude;

			if (speedWithoutSlow == runSpeed && OnRun != null)
				OnRun();
			
			if (speedWithoutSlow == walkSpeed && OnWalk != null)
				OnWalk();
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;

			return _cachedTransform;
		}
	}
	
	public CapsuleCollider col { 
		get 
		{			
			if (_col == null)
				_col = collider as CapsuleCollider;
			
			return _col;
		}
	} 

	protected virtual void Start()
	{
		SpeedMagnitude = 1;
	}

	void FixedUpdate()
	{
		rigidbody.velocity = movementDirection * speed;
	}

	public float MovementMagnitude()
	{
		Vector3 moveDir = movementDirection;
		moveDir.y = 0f;

		// Ignores y. For example, direction (1,0,0) at speed 8 with walkSpeed 4 gives 2.
		return moveDir.magnitude * speed / walkSpeed;
	}

	public bool IsForward()
	{
		Vector3 intended = movementDirection * speed;
		Vector3 velocity = rigidbody.velocity;
		// Needs a rigidbody. The result is true unless the velocity points against the intended
		// direction; a zero vector normalizes to zero, giving a dot of 0 and so true.
		return Vector3.Dot(intended.normalized, velocity.normalized) >= 0;
	}

	public void Run()
	{
		Speed = runSpeed;
	}
	
	public void Walk()
	{
		Speed = walkSpeed;
	}

}
