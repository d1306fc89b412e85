/*
 * Destroys this object on touching the player or anything on the "Bound" layer. If
 * ignoreTopTrigger is set, food that has not been touched passes through the top trigger.
 */
using UnityEngine;

public class DestroyObjectOnTrigger : MonoBehaviour {
  public bool ignoreTopTrigger;

  void OnTriggerEnter(Collider other) {
    // Colliders on neither the Bound layer nor tagged Player are ignored.
    if (LayerMask.LayerToName(other.gameObject.layer)!="Bound"&&
        !other.CompareTag("Player")) {
      return;
    }

    if (ignoreTopTrigger&&other.CompareTag("TopTrigger")) {
      var food = GetComponent<Food>();

      // Destroy object only if it has been touch
      if (food&&!food.touched) {
        return;
      }
    }

    Spawner.Destroy(gameObject);
  }
}
