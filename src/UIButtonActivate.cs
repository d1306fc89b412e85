using UnityEngine;

/// <summary>
/// This script makes it possible for a UI widget to activate or deactivate some other object when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
