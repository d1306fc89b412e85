/*
 * A mission that tracks whether it is completed, with a title and icon taken from its parent
 * MissionGroup. Subclasses call OnCompleted or OnPartialCompleted to tell MissionManager. Save and
 * Restore move id and completed through the XML-serializable Data class. Subclasses can store
 * extra values in Data.Attributes, which are kept as a KeyValueData list for the XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Mission : MonoBehaviour {
  /// <summary>
  /// XML form of a mission, with the id written as an attribute. The dictionary is ignored, and its
  /// KeyValueList copy is stored instead.
  /// </summary>
  public class Data {
    string id;
    bool completed;
    List<KeyValueData> list;
    Dictionary<string, string> attributes;

    public Data() {
    }

    public Data(string id, bool completed) {
      ID = id;
      Completed = completed;
    }

    public Data(string id,
                bool completed,
                Dictionary<string, string> attributes)
      : this(id,completed) {
      Attributes = attributes;
    }

    [XmlAttribute("id")]
    public string ID {
      get {
        return id;
      }

      set {
        id = value;
      }
    }

    public bool Completed {
      get {
        return completed;
      }

      set {
        completed = value;
      }
    }

    public List<KeyValueData> KeyValueList {
      get {
        return list;
      }

      set {
        list = value;
      }
    }

    [XmlIgnore]
    public Dictionary<string, string> Attributes {
      get {
        if (attributes!=null) {
          return attributes;
        }

        // Built once from the list, so KeyValueList must be set before the first read. A duplicate
        // key makes Dictionary.Add throw.
        attributes = new Dictionary<string, string>();
        foreach (var data in list) {
          attributes.Add(data.Key, data.Value);
        }

        return attributes;
      }

      set {
        attributes = value;
        // Setting the dictionary replaces the list, so both forms always match after a set.
        list = new List<KeyValueData>();
        foreach (var kv in attributes) {
          list.Add(new KeyValueData(kv.Key,kv.Value));
        }
      }
    }
  }

  /// <summary>
  /// Ranks run from 1 to 5. Their names are shown in the title.
  /// </summary>
  public enum Rank {
    Novice = 1,
    Regular = 2,
    Advanced = 3,
    Expert = 4,
    Master = 5
  }

  public string id;
  public string description;
  public Rank level;

  public bool completed;

  MissionGroup missionGroup;
  protected Transform _cachedTransform;

  public string ID {
    get {
      return id;
    }
  }

  public string Title {
    get {
      return GetTitle();
    }
  }

  public string Icon {
    get {
      return GetIcon();
    }
  }

  public string Description {
    get {
      return GetDescription();
    }
  }

  public Rank Level {
    get {
      return level;
    }
  }

  public bool Completed {
    get {
      return completed;
    }
  }

  public Transform cachedTransform {
    get {
      if (_cachedTransform==null) {
        _cachedTransform = transform;
      }

      return _cachedTransform;
    }
  }

  void Awake() {
    // The mission object must sit directly under an object that has a MissionGroup.
    missionGroup = cachedTransform.parent.GetComponent<MissionGroup>();
  }

  protected void OnCompleted() {
    // Disabled first, so the mission stops running before the manager is told.
    enabled = false;
    completed = true;
    MissionManager.OnCompleted(this);
  }

  protected void OnPartialCompleted() {
    MissionManager.OnPartialCompleted(this);
  }

  public virtual void Init() {
  }

  /// <summary>
  /// The base saves only id and completed. Subclasses with progress override this and Restore.
  /// </summary>
  public virtual Data Save() {
    return new Data(id, completed);
  }

  public virtual void Restore(Data data) {
    id = data.ID;
    completed = data.Completed;
  }

  protected string GetTitle() {
    // The group title "Bones" at level Expert gives "Bones - Expert" once localized.
    var title = Localization.instance.Get(missionGroup.Title);
    title+=" - ";
    title+=level.ToString();
    return title;
  }

  protected string GetDescription() {
    return Localization.instance.Get(description);
  }

  protected string GetIcon() {
    return missionGroup.Icon;
  }
}
