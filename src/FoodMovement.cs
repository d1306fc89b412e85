/*
 * Component that looks up its own Transform once and then reuses the stored reference.
 */
using UnityEngine;

public class FoodMovement : MonoBehaviour
{
	protected Transform _cachedTransform;
	
	public Transform cachedTransform
	{
		get
		{
			// The lookup runs only on first access; later reads return the stored field.
			if (_cachedTransform == null) {
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	
	public void Slow(bool slow)
	{
	}
}
