/*
 * A serializable key and string value pair, used to store a dictionary as a list.
 */
using UnityEngine;

[System.Serializable]
public class KeyValueData {
  private string key;
  private string val;

  public KeyValueData() {
  }

  public KeyValueData(string key, string val) {
    this.key = key;
    this.val = val;
  }

  public string Key {
    get {
      return key;
    }

    set {
      key = value;
    }
  }

  public string Value {
    get {
      return val;
    }

    set {
      val = value;
    }
  }
}
