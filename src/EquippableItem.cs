/*
 * Extends a permanent item with an equipped flag. Equip sets the flag and reports the item to
 * Inventory, and Save and Restore carry both purchased and equipped through the nested Data.
 */
using UnityEngine;
using System.Xml.Serialization;

public class EquippableItem : PermanentItem
{
	public bool equipped;

	public bool Equipped
	{
		set{ this.equipped = value; }
		get{ return equipped; }
	}

	protected override void Awake()
	{
		type = Category.Equippable;
	}
	
	public void Equip()
	{
		// Sets the flag and notifies Inventory even when the item is already equipped.
		equipped = true;
		
		Inventory.ItemUpdated(this);
	}

	public override Item.Data Save ()
	{
		return new Data(id, type, purchased, equipped);
	}

	public override void Restore (Item.Data d)
	{
		var data = (EquippableItem.Data)d;
		
		id = data.ID;
		purchased = data.Purchased;
		equipped = data.Equipped;
	}

	public class Data : PermanentItem.Data
	{
		private bool equipped;

		public Data () {}
		public Data(string id, Category type, bool purchased, bool equipped) : base(id, type, purchased) 
		{
			this.equipped = equipped;
		}

		public bool Equipped
		{
			set{ this.equipped = value; }
			get{ return equipped; }
		}
	}
}
