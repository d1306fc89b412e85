/*
 * A collectable carrying fact text, tagged as a Fact in Awake.
 */
using UnityEngine;

public class FactCollectable : Collectable 
{
	public string fact;

	public string Fact
	{
		get
		{
			return fact;
		}
	}

	protected void Awake()
	{
		type = Category.Fact;
	}
}
