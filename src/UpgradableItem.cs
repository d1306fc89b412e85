/*
 * Models an item bought in levels up to maxLevel, with one price string per level in prices.
 * Setting Level also updates the handler's price, so Bought and Restore both go through the
 * property rather than the field.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UpgradableItem : Item
{
	public string[] prices; 
	
	public int level = 0;
	public int maxLevel = 5;
	
	public int Level 
	{ 
		set
		{
			level = value;
			// prices[level] is the cost of the next level, so prices needs at least maxLevel
			// entries, and at maxLevel the price shows 0. With maxLevel 5, buying at level 4 makes
			// level 5 and sets the price to "0".
			handler.Price = (level == maxLevel ? "0" : prices[level]);
		}
		get{ return level; } 
	}
	
	public int MaxLevel
	{
		get{ return maxLevel; }
	}

	protected override void Awake()
	{
		type = Category.Upgradable;
	}
	
	public override Store.Status Buy ()
	{
		if(level == maxLevel)
			return Store.Status.UpgradeAtMaxLevel;
		
		return base.Buy();
	}
	
	public override void Bought ()
	{
		Level++;
        
        base.Bought();
	}

	public override Item.Data Save ()
	{
		return new Data(id, type, level);
	}

	public override void Restore (Item.Data d)
	{
		var data = (UpgradableItem.Data)d;
		
		id = data.ID;
		Level = data.Level;
	}

	public class Data : Item.Data
	{
		private int level;
		
		public Data () { }
		public Data(string id, Category type, int level) : base(id, type)
		{
			this.level = level;
		}

		public int Level
		{
			set{ this.level = value; }
			get{ return level; }
		}
	}
}
