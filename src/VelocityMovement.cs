/*
 * Scales this rigidbody's velocity whenever the Thrower it was registered with reports a change.
 */
using UnityEngine;

public class VelocityMovement : MonoBehaviour
{
	private Thrower parent;
	
	protected Transform _cachedTransform;
	public Transform cachedTransform // for performance reasons
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;

			return _cachedTransform;
		}
	}
	
	public void Register (Thrower parent)
	{
		this.parent = parent;
		
		if (parent) parent.OnVelocityChanged += OnVelocityChanged;
	}
	
	private void OnDisable ()
	{
		// Disabling unsubscribes, so Register must run again before scaling resumes.
		if (parent) parent.OnVelocityChanged -= OnVelocityChanged;
	}
	
	private void OnVelocityChanged (float ratio)
	{
		// A ratio of 0.5 halves speed and keeps direction.
		rigidbody.velocity = rigidbody.velocity * ratio;
	}
}
