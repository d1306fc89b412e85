/*
 * Base class for an item of the store. It holds localization keys, a sprite name and its category,
 * and hands the price and the payment to a paired handler component. Subclasses check their own
 * limits in Buy before calling the base, and change their state in Bought before calling the base,
 * which tells Inventory so the item is saved. The nested Data class carries the id and category for
 * saving to XML; each subclass's Data extends it.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Item : MonoBehaviour
{
	public string id;
	public string title;
	public string description;
	public string spriteName;
	public ItemHandler handler;

	public enum Category
	{
		Permanent,
		Consumable,
		Upgradable,
		Equippable,
		Coins
	}

	/// <summary>
	/// Subclasses set this in Awake.
	/// </summary>
	protected Category type;

	public string ID
	{
		get
		{
			return id;
		}
	}

	public Category Type
	{
		get
		{
			return type;
		}
	}

	public string Title
	{
		get
		{
			// title and description hold localization keys, not display text.
			return Localization.instance.Get(title);
		}
	}

	public string Description
	{
		get
		{
			return Localization.instance.Get(description);
		}
	}

	public string Price
	{
		get
		{
			return handler.Price;
		}
	}

	public string SpriteName
	{
		get
		{
			return spriteName;
		}
	}

	protected virtual void Awake()
	{
	}

	public virtual Store.Status Buy()
	{
		return handler.Buy();
	}

	public virtual void Bought()
	{
		Inventory.ItemUpdated(this);
	}

	public virtual Data Save()
	{
		return new Data(id, type);
	}

	public virtual void Restore(Data data)
	{
		id = data.ID;
	}

	/// <summary>
	/// The subclasses' Data are listed so an Inventory file can hold any of them.
	/// </summary>
	[XmlInclude(typeof(PermanentItem.Data))]
	[XmlInclude(typeof(ConsumableItem.Data))]
	[XmlInclude(typeof(UpgradableItem.Data))]
	[XmlInclude(typeof(EquippableItem.Data))]
	public class Data
	{
		private string id;
		private Category type;

		public Data() { }

		public Data(string id, Category type)
		{
			this.id = id;
			this.type = type;
		}

		[XmlAttribute("id")]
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

		public Category Type
		{
			get
			{
				return type;
			}

			set
			{
				type = value;
			}
		}
	}
}
