/*
 * Switches a transform subtree on or off, skipping listed subtrees and handing any nested
 * ContentController its own Activate or Deactivate.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
    public static void SetActiveRecursivelyIgnore(Transform current, Transform[] ignoreList, bool state)
    {
        foreach (Transform ignore in ignoreList)
        {
            // A match skips this node together with all its children.
            if (current == ignore)
                return;
        }

        ContentController contentController = current.GetComponent<ContentController>();

        if (contentController)
        {
            if (state)
                contentController.Activate();
            else
                contentController.Deactivate();

            // The controller handles its own children, so the recursion stops here.
            return;
        }

        current.gameObject.active = state;

        foreach (Transform child in current)
            SetActiveRecursivelyIgnore(child, ignoreList, state);
    }
}
