/*
 * Relays a mouth-trigger hit from OpenMouth to OnBite listeners such as CharacterAnimation.
 */
using UnityEngine;

public class OpenMouthTrigger : MonoBehaviour
{
	public event System.Action OnBite;

	public void OnTrigger()
	{
		if (OnBite != null)
			OnBite();
	}
}
