/*
 * Helpers that activate or deactivate a transform tree while skipping chosen objects, and that
 * switch mouse and touch input for the NGUI camera.
 */
using UnityEngine;

public static class RaltazoUtils {
  public static void SetActiveRecursivelyIgnore(Transform parent, int[] ignoreList, bool state) {
    for (int i = 0; i < ignoreList.Length; i++) {
      // A match skips the whole subtree under that object, not just the object itself.
      if (ignoreList[i] == parent.GetInstanceID()) {
        return;
      }
    }

    parent.gameObject.active = state;

    for (int i = 0; i < parent.childCount; i++) {
      SetActiveRecursivelyIgnore(parent.GetChild(i), ignoreList, state);
    }
  }

  public static void EnableNgui(bool enable) {
    // The camera is found by the "2D UI" layer, so exactly that layer name must exist.
    var uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D UI")).GetComponent<UICamera>();
    uiCamera.useMouse = enable;
    uiCamera.useTouch = enable;
  }
}
