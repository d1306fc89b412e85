/*
 * When this renderer is seen by no camera, it hands the parent object to Spawner.Destroy.
 */
using UnityEngine;

public class DestroyObjectOnInvisible : MonoBehaviour {
  public GameObject parent;

  void OnBecameInvisible() {
    Spawner.Destroy(parent);
  }
}
