/*
 * Sends the character running along -z when enabled and reports the start of the exit. Once it
 * passes the exit marker's z it disables itself, and OnDisable reports the end of the exit.
 */
using UnityEngine;

public class ExitMoveController : MonoBehaviour {

	public Transform exit;
	public MovementMotor motor;
    public AI ai;

	void OnEnable ()
	{
		motor.MovementDirection = -Vector3.forward;
		motor.Run();

        ai.BeginExit();
	}

	void Update ()
	{
		if (motor.cachedTransform.position.z < exit.position.z)
            enabled = false;
	}

    void OnDisable()
    {
        ai.EndExit();
    }
}
