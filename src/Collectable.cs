/*
 * Base class for an unlockable reward. It holds localization keys, an icon name and a completed
 * flag, and hands progress tracking to a paired handler component. Enabling or disabling the
 * collectable does the same to its handler. The handler reports back through OnCompleted or
 * OnAlmostCompleted, which pass the notice on to CollectableManager. The nested Data class carries
 * the id, the completed flag and extra attributes for saving to XML and restoring.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collectable : MonoBehaviour
{
	public string id;
	public string title;
	public string icon;
	public string description;
	public bool completed;
	public CollectableHandler handler;

	public enum Category
	{
		Fact,
		Picture,
		Soundtrack,
		Wallpaper
	}

	/// <summary>
	/// Subclasses set this, as FactCollectable does in Awake; if left unset it reads as Fact, the
	/// enum's first value.
	/// </summary>
	protected Category type;

	public string ID
	{
		get
		{
			return this.id;
		}
	}

	public string Title
	{
		get
		{
			return GetTitle();
		}
	}

	public string Icon
    {
        get
        {
            return GetIcon();
        }
    }

	public string Description
    {
        get
        {
            return GetDescription();
        }
    }

	public bool Completed
	{
		get
		{
			return completed;
		}
	}

	public float Progress
	{
		get
		{
			return handler.Progress;
		}
	}

	public virtual Category Type
	{
		get
		{
			return type;
		}
	}

	void OnEnable()
	{
		// Assumes handler is assigned, while OnDisable checks it first.
		handler.enabled = true;
	}

	void OnDisable()
	{
		if(handler)
			handler.enabled = false;
	}

	public void OnCompleted()
	{
		// Disabling first also disables the handler, so it stops receiving progress events before
		// the manager is told.
		this.enabled = false;
		completed = true;
		
		CollectableManager.OnCompleted(this);
	}

	public void OnAlmostCompleted(int remaining)
	{
		CollectableManager.OnAlmostCompleted(this, remaining);
	}

	public virtual Data Save()
	{
		return new Data(id, completed);
	}

	public virtual void Restore(Data data)
	{
		id			= data.ID;
		completed	= data.Completed;
	}

	protected string GetTitle()
	{
		// title and description hold localization keys, not display text.
		return Localization.instance.Get(title);
	}

	protected string GetDescription()
	{
		return Localization.instance.Get(description);
	}

	protected string GetIcon()
	{
		return icon;
	}

	public class Data
	{
		public Data() { }
		
		public Data(string id, bool completed)
		{
			ID = id;
			Completed = completed;
		}

		public Data(string id, bool completed, Dictionary<string, string> attributes) : this(id, completed)
		{
			Attributes = attributes;
		}

		private string id;

		[System.Xml.Serialization.XmlAttribute("id")]
		public string ID
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		private bool completed;

		public bool Completed
		{
			get
			{
				return completed;
			}

			set
			{
				completed = value;
			}
		}

		private List<KeyValueData> list;

		/// <summary>
		/// This list is the serialized form of Attributes, which is excluded from XML because
		/// XmlSerializer cannot write a Dictionary.
		/// </summary>
		public List<KeyValueData> KeyValueList
		{
			get
			{
				return list;
			}

			set
			{
				list = value;
			}
		}

		private Dictionary<string, string> attributes;

		[System.Xml.Serialization.XmlIgnore]
		public Dictionary<string, string> Attributes
		{
			get
			{
				// On first read the dictionary is rebuilt from the list and cached; a duplicate
				// key in the list makes Add throw.
				if(attributes != null) 
					return attributes;

				attributes = new Dictionary<string, string>();

				foreach(KeyValueData data in list)
					attributes.Add(data.Key, data.Value);

				return attributes;
			}

			set
			{
				// Setting replaces both forms so the list written to XML matches the dictionary.
				attributes = value;

				list = new List<KeyValueData>();

				foreach(var pair in attributes)
					list.Add(new KeyValueData(pair.Key, pair.Value));
			}
		}
	}
}
