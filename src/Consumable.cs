/*
 * Base for consumable components: it raises OnEnabled and OnDisabled whenever Unity enables or
 * disables it, and leaves empty virtual hooks for subclasses.
 */
using System;

using UnityEngine;

public class Consumable : MonoBehaviour
{
	protected ConsumableName consumableName;

	public event Action OnEnabled;
	public event Action OnDisabled;
	
	protected virtual void Awake () {}
	
	protected virtual void OnDestroy () {}
	
	protected virtual void OnEnable ()
	{
		if (OnEnabled != null) OnEnabled();
	}

	protected virtual void OnDisable ()
	{
		if (OnDisabled != null) OnDisabled();
	}
	
	protected virtual void OnGameReset () {}
	
	public void EnableMe ()
	{
		enabled = true;
	}
}
