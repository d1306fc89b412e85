/*
 * Schedules removal of objectToDestroy timeOut seconds after Awake, and can detach its children
 * first so they survive.
 */
using UnityEngine;

public class DestroyObjectTimed : MonoBehaviour {
  public GameObject objectToDestroy;
  public float timeOut = 1;
  public bool detachChildren;

  void Awake() {
    // timeOut is read once here, so changing it later has no effect.
    Invoke("DestroyNow",timeOut);
  }

  void DestroyNow() {
    if (detachChildren) {
      objectToDestroy.transform.DetachChildren();
    }

    Spawner.Destroy(objectToDestroy);
  }

  void OnCancel() {
    CancelInvoke("DestroyNow");
  }
}
