/*
 * Holds a key string set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class RaltazoFlurry : MonoBehaviour
{
	public string key;
}
