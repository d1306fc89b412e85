/*
 * A component whose Awake is empty, so it does nothing to its object.
 */
using UnityEngine;

public class DestroyObjectOnIOS : MonoBehaviour {
  void Awake() {
  }
}
