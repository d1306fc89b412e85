/*
 * Keeps a shared material's main texture in step with whichever equippable inventory item is
 * equipped. Awake builds an id-to-background lookup, subscribes to inventory updates and applies
 * the current state once, and OnDestroy removes the subscription.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class BackgroundSelector : MonoBehaviour
{
	[Serializable]
	public class Background
	{
		public string id;
		public Texture texture;
	}

	public List<Background> backgrounds;

	public Material material;

	private Dictionary<string, Background> backgroundDictionary;

	void Awake()
	{
		Inventory.OnItemsUpdated += OnBackgroundUpdated;

		// ToDictionary throws if two backgrounds share the same id.
		backgroundDictionary = backgrounds.ToDictionary(b => b.id, b => b);

		OnBackgroundUpdated();
	}

	void OnDestroy()
	{
		Inventory.OnItemsUpdated -= OnBackgroundUpdated;
	}

	void OnBackgroundUpdated()
	{
		List<Item> equippables = Inventory.GetItems(Item.Category.Equippable);

		EquippableItem current = null;
		// Every item in the Equippable category must be an EquippableItem, since the direct cast
		// throws otherwise.
		foreach (Item item in equippables) {
			if ((current = (EquippableItem)item).Equipped)
				break;
		}

		// When nothing is equipped, the loop leaves current holding the last item it visited, so
		// Equipped is checked again; an empty list leaves it null.
		if (current == null || !current.Equipped)
			return;

		// The indexer throws if the equipped item's ID has no background entry, and the texture is
		// only assigned when it differs.
		if (material.mainTexture != backgroundDictionary[current.ID].texture)
			material.mainTexture = backgroundDictionary[current.ID].texture;
	}
}
