/*
 * Turns on all colliders on this object when enabled, and turns them off again once duration
 * seconds of game time have passed.
 */
using UnityEngine;
using System.Linq;

public class DisableColliderTimed : MonoBehaviour {
  public float duration = 0.1f;

  float timer;

  void OnEnable() {
    GetComponents<Collider>().ToList().ForEach(m => m.enabled = true);
    timer = duration;
  }

  void OnDisable() {
    GetComponents<Collider>().ToList().ForEach(m => m.enabled = false);
  }

  void Update() {
    timer-=Time.deltaTime;

    if (timer<0) {
      // Disabling the component triggers OnDisable, which turns the colliders off.
      enabled = false;
    }
  }
}
