/*
 * Fits the left and right bounds, movement limits and spawn points to the camera's visible width
 * by casting rays through the bottom screen corners against the "ForAreaRaycast" layer and moving
 * only each transform's x.
 */
using UnityEngine;

public class DefineGameArea : MonoBehaviour
{
	public Camera gameCamera;
	public Transform leftBound;
	public Transform leftMovementLimit;
	public Transform leftSpawnPoint;
	public Transform rightBound;
	public Transform rightMovementLimit;
	public Transform rightSpawnPoint;

	void Awake ()
	{
		RaycastHit hit;

		// Vector3.zero is the bottom-left screen pixel and 1 << layer builds the mask; without a
		// hit the transforms keep their scene positions.
		if (Physics.Raycast(gameCamera.ScreenPointToRay(Vector3.zero), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("ForAreaRaycast"))) {

			// The bound sits 5 units outside the edge, the limit 1 unit inside and the spawn point
			// on it, e.g. a hit at x = -8 gives -13, -7 and -8.
			leftBound.position = new Vector3 (hit.point.x - 5f, leftBound.position.y, leftBound.position.z);
			leftMovementLimit.position = new Vector3 (hit.point.x + 1f, leftMovementLimit.position.y, leftMovementLimit.position.z);
			leftSpawnPoint.position = new Vector3 (hit.point.x, leftSpawnPoint.position.y, leftSpawnPoint.position.z);
		}

		if (Physics.Raycast(gameCamera.ScreenPointToRay(new Vector3(Screen.width, 0f, 0f)), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("ForAreaRaycast"))) {

			// Mirrors the left side with the signs of the offsets reversed.
			rightBound.position = new Vector3 (hit.point.x + 5f, rightBound.position.y, rightBound.position.z);
			rightMovementLimit.position = new Vector3 (hit.point.x - 1f, rightMovementLimit.position.y, rightMovementLimit.position.z);
			rightSpawnPoint.position = new Vector3 (hit.point.x, rightSpawnPoint.position.y, rightSpawnPoint.position.z);
		}
	}
}
