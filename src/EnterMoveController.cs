/*
 * Places the character just outside the left or right marker, picked at random, and starts it
 * walking inward. It then disables itself, so it runs again only each time it is re-enabled.
 */
using UnityEngine;

public class EnterMoveController : MonoBehaviour {

	public Transform left;	
	public Transform right;	

	public MovementMotor motor;

	void OnEnable()
	{
		// The even or odd test on 0..99 gives a 50/50 choice of side.
		bool enterFromLeft = Random.Range(0, 100) % 2 == 0;
		motor.cachedTransform.position = enterFromLeft ? this.left.position + 2 * Vector3.left : this.right.position + 2 * Vector3.right;
		motor.MovementDirection = enterFromLeft ? Vector3.right : Vector3.left;
		motor.Walk();
		enabled = false;
	}
}
