/*
 * Builds and runs the store screen. On Start and after each successful purchase, it destroys all
 * spawned item rows and respawns one per Inventory item through the factory for that item's
 * category, keeping only the selected tab's rows active. Tab methods set the label, selected
 * category and scroll position. ShowPopup and Back switch between the list and the item popup
 * through whichever content manager Awake picked by fromMenu. Wallet and Inventory events refresh
 * the coin label and, while the screen is shown, the item list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIStoreManager : MonoBehaviour {
	
	/// <summary>
	/// Spawns rows under parent, alternating prefabs by a running count: the first row uses
	/// evenPrefab, the second oddPrefab. Reset restarts the count so a rebuilt list starts on
	/// evenPrefab again.
	/// </summary>
	[Serializable]
	public class StoreItemFactory{
		public GameObject oddPrefab;
		public GameObject evenPrefab;
		public Transform parent;
		public UIDraggablePanel panel;
		public UIGrid grid;
		
		private int count = 0;
		 
		public GameObject Create(){
			GameObject spawned = Spawner.Spawn(GetPrefab(), Vector2.zero, Quaternion.identity, parent);
			// Scale and local position are reset after spawning; the grid moves the rows later,
			// once repositionNow is set.
			spawned.transform.localScale = Vector3.one;
			spawned.transform.localPosition = Vector3.zero;
			spawned.name = "Item";
			return spawned;
		}
		
		public void Reset(){
			count = 0;
		}
		
		private GameObject GetPrefab(){
			return count++ % 2 == 0 ? evenPrefab : oddPrefab;
		}
	}
	
	public StoreItemFactory coinsItemFactory, upgradableItemFactory, consumableItemFactory, equippableItemFactory;
	public UILabel tabLabel, coinsLabel;
	public UICheckbox checkbox;
	public StorePopUpInfo popUp;
	public Item selectedItem;
	
	private List<StoreItemFactory> factories;
	private List<GameObject> upgrades, consumables, equippables, coins;
	private Item.Category selectedTab;
	
	public bool fromMenu;
	
	private MenuContentManager menuContentManager;
	private GameContentManager gameContentManager;
	
	private bool screenIsActive;
	
	private void Awake(){
		upgrades = new List<GameObject>();
		consumables = new List<GameObject>();
		equippables = new List<GameObject>();
		coins = new List<GameObject>();
		
		// Held together so grid repositioning and count resets can be applied to all four
		// factories at once.
		factories = new List<StoreItemFactory> {
			coinsItemFactory, upgradableItemFactory, consumableItemFactory, equippableItemFactory
		};
		
		// fromMenu must be set before Awake runs; only the matching content manager is looked up,
		// and the other stays null.
		if (fromMenu)
			menuContentManager = (MenuContentManager)FindObjectOfType(typeof(MenuContentManager));
		
		else
			gameContentManager = (GameContentManager)FindObjectOfType(typeof(GameContentManager));
		
		Inventory.OnItemsUpdated += OnItemsUpdated;
		Wallet.OnCoinsUpdated += UpdateCoins;
	}
	
	private void OnDestroy(){
		Inventory.OnItemsUpdated -= OnItemsUpdated;
		Wallet.OnCoinsUpdated -= UpdateCoins;
	}
	
	private void Start(){
		selectedTab = Item.Category.Consumable;
		PopulateStore();
		// After the grids reposition the freshly spawned rows, every grid object is deactivated.
		factories.ForEach(f => f.grid.repositionNow = true);
		factories.ForEach(f => f.grid.gameObject.SetActiveRecursively(false));
		
		UpdateCoins(Wallet.CurrentCoins);
	}
	
	private void OnCameraChanged(GameObject go){
		// Cleared on every camera change, so inventory updates rebuild the list only while this
		// screen is the one shown.
		screenIsActive = false;
		
		if (gameObject != go)
			return;
		
		screenIsActive = true;
		ShowSecondScreen();
	}
	
	private void ShowSecondScreen(){
		tabLabel.text = "CONSUMABLES";
		selectedTab = Item.Category.Consumable;
		consumableItemFactory.panel.ResetPosition();
	}
	
	private void ShowThirdScreen(){
		tabLabel.text = "UPGRADES";
		selectedTab = Item.Category.Upgradable;
		upgradableItemFactory.panel.ResetPosition();
	}
	
	private void ShowFourthScreen(){
		tabLabel.text = "RESTAURANT";
		selectedTab = Item.Category.Equippable;
		equippableItemFactory.panel.ResetPosition();
	}
	
	private void ShowFifthScreen(){
		tabLabel.text = "COINS";
		selectedTab = Item.Category.Coins;
		coinsItemFactory.panel.ResetPosition();
	}
	
	private void UpdateCoins(int coins){
		coinsLabel.text = coins.ToString();
	}
	
	public void ShowPopup(Item item){
		selectedItem = item;
		
		// A null item only clears the selection, and no popup is shown.
		if (selectedItem == null)
			return;
		
		popUp.Item = selectedItem;
		
		GetComponent<ContentStack>().ShowFirstScreenAccumulative();
		
		if (fromMenu)
			menuContentManager.SetScreen("Popup", GetComponent<ContentStack>());
		
		else
			gameContentManager.SetScreen("Popup", GetComponent<ContentStack>());
	}
	
	private void Buy(){
		Store.Status status = Store.BuyItem (selectedItem);
		
		// Any status other than success sends Back, which closes the popup without rebuilding.
		if (status != Store.Status.BuySuccesfull){
			SendMessage("Back");
			return;
		}
		
		PopulateStore();
		// After rebuilding, the current tab's method is run again by message so its label and
		// scroll position reset.
		switch (selectedTab){
		case Item.Category.Upgradable:
			SendMessage("ShowThirdScreen");
			break;
		case Item.Category.Consumable:
			SendMessage("ShowSecondScreen");
			break;
		case Item.Category.Equippable:
			SendMessage("ShowFourthScreen");
			break;
		case Item.Category.Coins:
			SendMessage("ShowFifthScreen");
			break;
		default:
			return;
		}
		
		factories.ForEach(f => f.grid.repositionNow = true);
	}
	
	private void Back(){
		selectedItem = null;
		
		if (fromMenu)
			menuContentManager.SetScreen("Store", null);
		
		else
			gameContentManager.SetScreen("Store", null);
	}
	
	public void ResetCheckbox(){
		checkbox.isChecked = true;
	}
	
	public void UnselectAll(){
		// Only equippable rows carry a selection; rows without the info component are skipped.
		foreach (GameObject go in equippables){
			StoreEquippableItemInfo info = go.GetComponent<StoreEquippableItemInfo>();
			if (info)
				info.Unselect();
		}
	}
	
	private void Clear(){
		foreach (GameObject go in upgrades)
			Spawner.Destroy(go);
		foreach (GameObject go in consumables)
			Spawner.Destroy(go);
		foreach (GameObject go in equippables)
			Spawner.Destroy(go);
		foreach (GameObject go in coins)
			Spawner.Destroy(go);
		// The lists are emptied after destroying, so later passes do not touch despawned rows.
		upgrades.Clear();
		consumables.Clear();
		equippables.Clear();
		coins.Clear();
		factories.ForEach(f => f.Reset());
	}

	private void OnItemsUpdated(){
		if (screenIsActive)
			PopulateStore();
	}
	
	private void PopulateStore(){
		// Clear runs first so rows are never duplicated, and the factory counts restart the
		// even/odd alternation from the top.
		Clear();
		
		foreach (Item item in Inventory.Items)
			CreateItem(item);
		
		factories.ForEach(f => f.grid.repositionNow = true);
	}
	
	private void CreateItem(Item item){
		switch (item.Type){
		case Item.Category.Upgradable:
			CreateUpgradableItem(item);
			break;
		case Item.Category.Consumable:
			CreateConsumableItem(item);
			break;
		case Item.Category.Equippable:
			CreateEquippableItem(item);
			break;
		case Item.Category.Coins:
			CreateCoinsItem(item);
			break;
		default:
			return;
		}
	}
	
	private void CreateUpgradableItem(Item item){
		GameObject go = upgradableItemFactory.Create();
		StoreUpgradeItemInfo info = go.GetComponent<StoreUpgradeItemInfo>();
		
		info.Store = this;
		info.Item = item;
		
		// Rows outside the selected tab are created inactive; for example, on the Consumable tab,
		// new upgrade rows start hidden.
		if (selectedTab != Item.Category.Upgradable)
			go.SetActiveRecursively(false);
		
		upgrades.Add(go);
	}
	
	private void CreateConsumableItem(Item item){
		GameObject go = consumableItemFactory.Create();
		StoreConsumableItemInfo info = go.GetComponent<StoreConsumableItemInfo>();
		
		info.Store = this;
		info.Item = item;
		
		if (selectedTab != Item.Category.Consumable)
			go.SetActiveRecursively(false);
		
		consumables.Add(go);
	}
	
	private void CreateEquippableItem(Item item){
		GameObject go = equippableItemFactory.Create();
		StoreEquippableItemInfo info = go.GetComponent<StoreEquippableItemInfo>();
		
		info.Store = this;
		info.Item = item;
		
		if (selectedTab != Item.Category.Equippable)
			go.SetActiveRecursively(false);
		
		equippables.Add(go);
	}

	private void CreateCoinsItem(Item item){
		GameObject go = coinsItemFactory.Create();
		StoreCoinsItemInfo info = go.GetComponent<StoreCoinsItemInfo>();
		
		info.Store = this;
		info.Item = item;
		
		if (selectedTab != Item.Category.Coins)
			go.SetActiveRecursively(false);
		
		coins.Add(go);
	}
}
