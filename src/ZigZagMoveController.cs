/*
 * Keeps the character bouncing between two x bounds by flipping its movement direction when it
 * passes either one. The direction changes only outside the bounds.
 */
using UnityEngine;

public class ZigZagMoveController : MonoBehaviour {

	public Transform leftBound;
	public Transform rightBound;

	public MovementMotor motor;

	void Update ()
	{
		if (motor.cachedTransform.position.x > rightBound.position.x)
			motor.MovementDirection = Vector3.left;

		if (motor.cachedTransform.position.x < leftBound.position.x)
			motor.MovementDirection = Vector3.right;
	}
}
