/*
 * Owns every Item under its object, indexes them by id and saves their state to an XML file through
 * the nested Data class. The items are gathered and their saved state restored when the inventory
 * awakes, or earlier, when another script asks for an item first. An item that changes calls
 * ItemUpdated, which saves every item and raises OnItemsUpdated.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
	static Inventory _instance;

	private Dictionary<string, Item> itemDictionary;
	private List<Item> allItems;

	public static event Action OnItemsUpdated;

	public static List<Item> Items
	{
		get
		{
			if(Instance == null)
				return new List<Item>();

			return Instance.allItems;
		}
	}

	static Inventory Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Inventory)FindObjectOfType(typeof(Inventory));

				// Scripts ask for their items in Awake, which may come before this one's.
				if(_instance != null)
					_instance.Init();
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		Init();
	}

	void Init()
	{
		if(allItems != null)
			return;

		allItems = GetComponentsInChildren<Item>().ToList();
		// ToDictionary throws if two items share an id.
		itemDictionary = allItems.ToDictionary(item => item.ID);

		Load();
	}

	public static Item GetItem(string id)
	{
		Item item;

		if(Instance == null || !Instance.itemDictionary.TryGetValue(id, out item))
			return null;

		return item;
	}

	public static List<Item> GetItems(Item.Category type)
	{
		if(Instance == null)
			return new List<Item>();

		return Instance.allItems.FindAll(item => item.Type == type);
	}

	public static void ItemUpdated(Item item)
	{
		if(Instance == null)
			return;

		Instance.Save();

		if(OnItemsUpdated != null)
			OnItemsUpdated();
	}

	void Load()
	{
		// Every saved id must match a child item; an unknown id throws KeyNotFoundException.
		foreach(Item.Data data in Data.Load().items)
			itemDictionary[data.ID].Restore(data);
	}

	public void Save()
	{
		List<Item.Data> items = new List<Item.Data>();

		// Writes every item, replacing the whole file.
		foreach(Item item in allItems)
			items.Add(item.Save());

		Data.Save(items);
	}

	public class Data : PersistentData
	{
		public Data() : base(fileName)
		{
			items = new List<Item.Data>();
		}

		public Data(List<Item.Data> items) : base(fileName)
		{
			this.items = items;
		}

		public static Data Load()
		{
			Data d = (Data)new Data().ReadXML();

			if(d == null)
				return new Data();

			return d;
		}

		public static void Save(List<Item.Data> items)
		{
			new Data(items).WriteXML();
		}

		static string fileName = "Inventory.xml";

		public List<Item.Data> items;
	}
}
