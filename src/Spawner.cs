/*
 * Creates and removes the objects of a round. Spawn clones a prefab at a position and rotation,
 * optionally under a parent, activates the clone and keeps it in the list of spawned objects.
 * Destroy removes an object, spawned or not, at the end of the frame. Clear removes everything
 * still spawned, which is how GameManager cleans the stage.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Spawner
{
	static List<GameObject> spawned = new List<GameObject>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Spawn(prefab, position, rotation, null);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);

		if(parent != null)
			go.transform.parent = parent;

		// A prefab kept inactive in the scene gives an inactive clone; the clone starts running here.
		go.SetActive(true);
		spawned.Add(go);

		return go;
	}

	public static void Destroy(GameObject go)
	{
		spawned.Remove(go);
		Object.Destroy(go);
	}

	public static void Clear()
	{
		// Objects already gone with their scene are skipped.
		foreach(GameObject go in spawned)
			if(go)
				Object.Destroy(go);

		spawned.Clear();
	}
}
