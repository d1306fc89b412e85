/*
 * Holds a lazily found scene instance of itself, looked up with FindObjectOfType on first access.
 */
using UnityEngine;

public class GameConsumable : MonoBehaviour
{
	private static GameConsumable _instance;
	private static GameConsumable Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameConsumable)) as GameConsumable;
			}

			return _instance;
		}
	}
}
