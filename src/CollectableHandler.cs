/*
 * Base progress tracker paired with a collectable; reports zero progress unless a subclass
 * overrides it.
 */
using UnityEngine;

public class CollectableHandler : MonoBehaviour
{
	public Collectable collectable;

	public virtual float Progress
	{
		get
		{
			return 0f;
		}
	}
}
