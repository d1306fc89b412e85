/*
 * Base for coroutine-driven animations: subclasses step every delta seconds, set done when
 * finished and support Skip.
 */
using UnityEngine;
using System.Collections;

public abstract class IAnimation
{
	public int updateSeconds = 0;
	protected float delta = 0.02f;
	
	protected bool done = false;

	public bool Done
	{
		get { return done; }
	}

	protected IAnimation()
	{
	}

	public abstract IEnumerator Animate();

	public abstract void Skip();
}
