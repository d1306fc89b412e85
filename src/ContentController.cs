/*
 * Switches a screen and its child subtrees on or off through Tools, leaving out the subtrees
 * listed in dontActivate or dontDeactivate for that direction; enabling the object runs Activate.
 */
using UnityEngine;

public class ContentController : MonoBehaviour
{
    public Transform[] dontActivate;
    public Transform[] dontDeactivate;

    void OnEnable()
    {
        Activate();
    }

    public void Activate()
    {
        gameObject.active = true;

        foreach (Transform child in transform)
            Tools.SetActiveRecursivelyIgnore(child, dontActivate, true);
    }

    public void Deactivate()
    {
        foreach (Transform child in transform)
            Tools.SetActiveRecursivelyIgnore(child, dontDeactivate, false);

        gameObject.active = false;
    }
}
