/*
 * When this food enters a trigger tagged targetTag, it tells that trigger's OpenMouthTrigger to
 * fire its bite event.
 */
using UnityEngine;

public class OpenMouth : MonoBehaviour {

    public string targetTag = "OpenMouthTrigger";

    void OnTriggerEnter(Collider target)
    {
        if (!target.CompareTag(targetTag))
            return;

        Food food = GetComponent<Food>();
        // Other food opens the mouth only after a drag has touched it; peppers, and objects
        // without Food, always do.
        if (food && food.type != Food.Kind.Pepper && !food.touched) return;
         
        OpenMouthTrigger trigger = target.GetComponent<OpenMouthTrigger>();
        if (trigger)
            trigger.OnTrigger();
    }

}
