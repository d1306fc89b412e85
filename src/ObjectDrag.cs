/*
 * Holds the rigidbody that DragObject pushes when this object's collider is swiped.
 */
using UnityEngine;

public class ObjectDrag : MonoBehaviour
{
	public Rigidbody parentRigidbody;
}
