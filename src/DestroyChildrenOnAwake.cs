/*
 * When delete is set, every child of this object is destroyed on Awake, after all of them are
 * first collected into a list.
 */
using System.Collections.Generic;

using UnityEngine;

public class DestroyChildrenOnAwake : MonoBehaviour
{
	public bool delete;
	
	private void Awake ()
	{
		if (!delete) return;
		
		List<GameObject> children = new List<GameObject>();
		
		foreach (Transform child in transform) children.Add(child.gameObject);
		
		children.ForEach(c => Destroy(c));
	}
}
