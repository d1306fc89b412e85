/*
 * Models a stackable item that is bought one unit at a time up to maxQuantity and spent through
 * Use. Buy checks the cap before deferring to Item's own checks, and Bought adds a unit. Use
 * removes a unit, notifies Inventory and fires OnUsed. Save and Restore copy the count and the cap
 * through the nested Data snapshot.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class ConsumableItem : Item
{
	public int quantity = 0;
	public int maxQuantity = 99;

	public int Quantity
	{
		get{ return quantity; }
	}
	
	public int MaxQuantity
	{
		get{ return maxQuantity; }
	}
	
	/// <summary>
	/// Handlers run at most once, because Use clears the event after firing it, so listeners must
	/// subscribe again before each use.
	/// </summary>
	public event Action OnUsed;
	
	protected override void Awake()
	{
		type = Category.Consumable;
	}
	
	public override Store.Status Buy()
	{
		if(quantity == maxQuantity)
			return Store.Status.ConsumableAtMaxQuantity;
		
		return base.Buy ();
	}
	
	public override void Bought ()
	{
		quantity++;
		base.Bought();
	}
	
	public void Use()
	{
		// With no units left, Use returns here before clearing, so OnUsed keeps its handlers for a
		// later use.
		if(quantity <= 0)
			return;
		
		quantity--;
		
		Inventory.ItemUpdated(this);
		
		if(OnUsed != null)
			OnUsed();
		
		OnUsed = null;
	}

	public override Item.Data Save ()
	{
		return new Data(id, type, quantity, maxQuantity);
	}

	public override void Restore (Item.Data d)
	{
		// A Data of another type makes this cast throw InvalidCastException.
		var data = (ConsumableItem.Data)d;

		id = data.ID;
		quantity = data.Quantity;
		maxQuantity = data.MaxQuantity;
	}

	public class Data : Item.Data
	{
		private int quantity;
		private int maxQuantity;

		public Data () {}
		public Data(string id, Category type, int quantity, int maxQuantity) : base(id, type) 
		{
			this.quantity = quantity;
			this.maxQuantity = maxQuantity;
		}

		public int Quantity
		{
			set{ this.quantity = value; }
			get{ return quantity; }
		}

		public int MaxQuantity
		{
			set{ this.maxQuantity = value; }
			get{ return maxQuantity; }
		}
	}
}
