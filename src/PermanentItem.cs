/*
 * Models a one-time purchase. Bought sets purchased before running Item's own Bought, and Save and
 * Restore move the flag through the nested Data, which subclasses such as EquippableItem extend.
 */
using UnityEngine;
using System.Xml.Serialization;

public class PermanentItem : Item
{
	public bool purchased = false;

	public bool Purchased
	{
		set{ this.purchased = value; }
		get{ return purchased; }
	}

	protected override void Awake()
	{
		type = Category.Permanent;
	}

	public override void Bought ()
	{
		purchased = true;
		
		base.Bought();
	}

	public override Item.Data Save ()
	{
		return new Data(id, type, purchased);
	}

	public override void Restore (Item.Data d)
	{
		// A Data of another type makes this cast throw InvalidCastException.
		var data = (PermanentItem.Data)d;

		id = data.ID;
		purchased = data.Purchased;
	}

	public class Data : Item.Data
	{
		private bool purchased;

		public Data () {}
		public Data(string id, Category type, bool purchased) : base(id, type)
		{
			this.purchased = purchased;
		}

		public bool Purchased
		{
			set{ this.purchased = value; }
			get{ return purchased; }
		}
	}
}
