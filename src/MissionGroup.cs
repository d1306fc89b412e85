/*
 * Gives a mission group a title key and an icon name, which its child missions use.
 */
using UnityEngine;

public class MissionGroup : MonoBehaviour {
  public string title;
  public string icon;

  public string Title {
    get {
      return title;
    }
  }

  public string Icon {
    get {
      return icon;
    }
  }
}
