// Store and inventory (issue 3): jobs S1 to S5 and the item side of G9, then the faults the buying rests on.
// Each test builds its scene in code, as the game's scenes hold it, and drives it with the NGUI messages.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StoreTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test saves into its own fresh temporary
	/// folder. The constructor hands that folder to Host, Reload reuses it, and S5 looks there for
	/// the saved xml files.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// One-pixel textures that S3 compares by reference with the material's mainTexture, to tell
	/// which restaurant background is showing.
	/// </summary>
	readonly Texture2D hall = new Texture2D(1, 1), terrace = new Texture2D(1, 1);
	readonly Material material = new Material();

	public StoreTests()
	{
		Host.Reset(dir);
	}

	public void Dispose()
	{
		// Resets Host with no folder before this test's folder is deleted with everything in it.
		Host.Reset();
		if(Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// The game's objects: Wallet, Store, InAppPurchase, the billing stand-in and an Inventory with one item of each kind.
	void BuildGame()
	{
		// The root stays inactive while components and children are added and wired. It is
		// activated only at the end, so their Awake and OnEnable run with every field already set.
		var game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<Wallet>();
		game.AddComponent<Store>();
		game.AddComponent<InAppPurchase>();
		game.AddComponent<BillingBridge>();
		var inventory = Child(game, "Inventory").AddComponent<Inventory>().gameObject;
		// Price 10 and quantity 2 of at most 3, so one purchase fills it; S2 relies on this and
		// the fault test checks it.
		var consumable = AddItem<ConsumableItem, ItemHandler>(inventory, "timeFreeze", "10");
		consumable.quantity = 2;
		consumable.maxQuantity = 3;
		var upgrade = AddItem<UpgradableItem, ItemHandler>(inventory, "coldDrinkBottle", "20");
		// Level 0 costs 20 and level 1 costs 40, and maxLevel 2 makes the second upgrade the last;
		// S2 reads "40" after one purchase.
		upgrade.prices = new[] { "20", "40" };
		upgrade.maxLevel = 2;
		// The hall is free and already owned, so its row shows an equip button; the terrace costs
		// 50 and starts unowned.
		AddItem<EquippableItem, ItemHandler>(inventory, "hall", "0").purchased = true;
		AddItem<EquippableItem, ItemHandler>(inventory, "terrace", "50");
		// The coin pack is the only item with an InAppItem handler. Its price is the "0.99" text
		// on the coins tab, and completing it adds 500 coins in S4.
		AddItem<CoinsItem, InAppItem>(inventory, "pack01", "0.99").coins = 500;
		// The selector pairs each restaurant id with its texture; S3 reads the chosen one back
		// from the shared material.
		var background = Child(game, "Background").AddComponent<BackgroundSelector>();
		background.material = material;
		background.backgrounds = new System.Collections.Generic.List<BackgroundSelector.Background> {
			new BackgroundSelector.Background { id = "hall", texture = hall },
			new BackgroundSelector.Background { id = "terrace", texture = terrace } };
		game.SetActive(true);
	}

	/// <summary>
	/// Puts item T and its handler H on one child named after the id and links them both ways.
	/// Title, description and sprite derive from the id: "timeFreeze" gives "timeFreeze title",
	/// "timeFreeze text" and "timeFreezeIcon", which S1 reads back from the store row.
	/// </summary>
	static T AddItem<T, H>(GameObject inventory, string id, string price) where T : Item where H : ItemHandler
	{
		var go = Child(inventory, id);
		var item = go.AddComponent<T>();
		item.id = id;
		item.title = id + " title";
		item.description = id + " text";
		item.spriteName = id + "Icon";
		item.handler = go.AddComponent<H>();
		item.handler.item = item;
		item.handler.price = price;
		return item;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		// A null parent leaves the object at the scene root, as BuildStore does for its top
		// objects.
		go.transform.parent = parent ? parent.transform : null;
		return go;
	}

	// A UI object with T, every label, sprite and object field of T filled with a child of its own.
	static T Widget<T>(GameObject parent, string name) where T : MonoBehaviour
	{
		var go = Child(parent, name);
		var script = go.AddComponent<T>();
		// Only public instance fields are visited, and fields of other types keep their defaults.
		// A label array gets a single label, which S1 and S3 read as equipButtonLabel[0].
		foreach(FieldInfo f in typeof(T).GetFields())
		{
			if(typeof(UIWidget).IsAssignableFrom(f.FieldType))
				f.SetValue(script, Child(go, f.Name).AddComponent(f.FieldType));
			else if(f.FieldType == typeof(GameObject))
				f.SetValue(script, Child(go, f.Name));
			else if(f.FieldType == typeof(UILabel[]))
				f.SetValue(script, new[] { Child(go, f.Name).AddComponent<UILabel>() });
		}
		return script;
	}

	/// <summary>
	/// Each tab gets its own grid named after the row type, for example
	/// StoreConsumableItemInfoGrid, with a draggable panel on the grid. One prefab serves for even
	/// and odd rows alike and lives under the inactive Prefabs root.
	/// </summary>
	static UIStoreManager.StoreItemFactory Factory<T>(GameObject ui, GameObject prefabs) where T : MonoBehaviour
	{
		var grid = Widget<UIGrid>(ui, typeof(T).Name + "Grid");
		var prefab = Widget<T>(prefabs, typeof(T).Name).gameObject;
		return new UIStoreManager.StoreItemFactory { evenPrefab = prefab, oddPrefab = prefab, parent = grid.transform,
			grid = grid, panel = grid.gameObject.AddComponent<UIDraggablePanel>() };
	}

	// The main menu with its store screen, as the menu scene holds them; the store is shown as its button does.
	UIStoreManager BuildStore()
	{
		// Kept inactive, so the row prefabs under it never run their own scripts.
		var prefabs = Child(null, "Prefabs");
		prefabs.SetActive(false);
		var menu = Child(null, "Menu");
		// The menu stays inactive until every screen and camera is wired. It is then activated and
		// given a frame before ChangeToStore, and another frame before the tests read the rows.
		menu.SetActive(false);
		var content = menu.AddComponent<MenuContentManager>();
		var store = Widget<UIStoreManager>(menu, "Store");
		var ui = store.gameObject;
		store.fromMenu = true;
		store.checkbox = Child(ui, "Tab").AddComponent<UICheckbox>();
		// The tabs' grids lie on the store's screen, which the menu activates with all it holds.
		var screen = Screen(ui, "StoreScreen");
		ui.AddComponent<ContentSwitcher>().screen = screen;
		store.consumableItemFactory = Factory<StoreConsumableItemInfo>(screen.gameObject, prefabs);
		store.upgradableItemFactory = Factory<StoreUpgradeItemInfo>(screen.gameObject, prefabs);
		store.equippableItemFactory = Factory<StoreEquippableItemInfo>(screen.gameObject, prefabs);
		store.coinsItemFactory = Factory<StoreCoinsItemInfo>(screen.gameObject, prefabs);
		var stack = ui.AddComponent<ContentStack>();
		// The stack's main screen and its single popup screen; the info popup for a chosen item
		// sits on the popup screen.
		stack.mainScreen = Screen(ui, "Main");
		var popup = Screen(ui, "Popup");
		stack.screens = new[] { popup };
		store.popUp = Widget<StorePopUpInfo>(popup.gameObject, "Info");
		// The menu's other destinations get cameras with screens built like the store's.
		content.mainMenu = Camera(menu, "MainMenu");
		content.store = ui;
		content.collectables = Camera(menu, "Collectables");
		content.loading = Camera(menu, "Loading");
		menu.SetActive(true);
		Host.Frame();
		menu.SendMessage("ChangeToStore");
		Host.Frame();
		return store;
	}

	static ContentController Screen(GameObject parent, string name)
	{
		var screen = Child(parent, name).AddComponent<ContentController>();
		// Both lists share one empty array, so the controller exempts no child from being shown or
		// hidden.
		screen.dontActivate = screen.dontDeactivate = new Transform[0];
		return screen;
	}

	// A menu screen's camera, whose switcher shows its screen when the menu changes to it.
	static GameObject Camera(GameObject parent, string name)
	{
		var go = Child(parent, name);
		go.AddComponent<ContentSwitcher>().screen = Screen(go, name + "Screen");
		return go;
	}

	static T Info<T>(UIStoreManager store, string id) where T : MonoBehaviour
	{
		// Searches inactive rows too, and Single throws when no row, or more than one, carries the
		// id. The Item property is read by reflection because the row type is known here only as a
		// MonoBehaviour.
		return store.GetComponentsInChildren<T>(true).Single(i => ((Item)typeof(T).GetProperty("Item").GetValue(i)).ID == id);
	}

	static T Get<T>(string id) where T : Item
	{
		// The cast throws when the id belongs to an item of another kind.
		return (T)Inventory.GetItem(id);
	}

	void Reload()
	{
		// Acts as a restart: the scene is rebuilt on the same save folder, so whatever a test
		// reads afterwards came from the saved files.
		Host.Reset(dir);
		BuildGame();
	}

	[Fact]
	public void S1_StoreListsItemsOnTheirTabs()
	{
		BuildGame();
		// 70 coins, so the coins label reads "70".
		Wallet.AddCoins(70);
		var store = BuildStore();

		Assert.Equal("70", store.coinsLabel.text);
		Assert.Equal("CONSUMABLES", store.tabLabel.text);
		var consumable = Info<StoreConsumableItemInfo>(store, "timeFreeze");
		Assert.Equal(new[] { "timeFreeze title", "timeFreeze text", "10", "x2" },
			new[] { consumable.titleLabel.text, consumable.descriptionLabel.text, consumable.priceLabel.text, consumable.quantityLabel.text });
		Assert.Equal("timeFreezeIcon", consumable.sprite.spriteName);
		var upgrade = Info<StoreUpgradeItemInfo>(store, "coldDrinkBottle");
		Assert.Equal("20", upgrade.priceLabel.text);
		// The upgrade starts at level 0, shown as an empty level bar.
		Assert.Equal(0f, upgrade.levelSprite.fillAmount);
		Assert.Equal("50", Info<StoreEquippableItemInfo>(store, "terrace").priceLabel.text);
		Assert.Equal("equip", Info<StoreEquippableItemInfo>(store, "hall").equipButtonLabel[0].text);
		Assert.Equal("0.99", Info<StoreCoinsItemInfo>(store, "pack01").priceLabel.text);
		Assert.Equal(5, Inventory.Items.Count);
		// Equippables come back in the order BuildGame added them.
		Assert.Equal(new[] { "hall", "terrace" }, Inventory.GetItems(Item.Category.Equippable).Select(i => i.ID));

		// Each entry holds a message and the tab title it should show, split at the colon.
		// Consumables come last, so the loop ends on the first tab again.
		foreach(var tab in new[] { "ShowThirdScreen:UPGRADES", "ShowFourthScreen:RESTAURANT", "ShowFifthScreen:COINS", "ShowSecondScreen:CONSUMABLES" })
		{
			store.SendMessage(tab.Split(':')[0]);
			Assert.Equal(tab.Split(':')[1], store.tabLabel.text);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void S2_BuyWithCoinsChangesItemsAndIsSaved()
	{
		BuildGame();
		Wallet.AddCoins(100);
		var store = BuildStore();

		// Buy sent to a row opens the popup for that item; Buy sent to the store confirms it.
		Info<StoreConsumableItemInfo>(store, "timeFreeze").SendMessage("Buy");
		Assert.Equal("timeFreeze title", store.popUp.titleLabel.text);
		Assert.Equal("10", store.popUp.price.text);
		store.SendMessage("Buy");
		Host.Frame();
		// 100 - 10 = 90 coins, and the quantity goes from 2 to its maximum of 3.
		Assert.Equal(90, Wallet.CurrentCoins);
		Assert.Equal(3, Get<ConsumableItem>("timeFreeze").Quantity);
		Assert.Equal("x3", Info<StoreConsumableItemInfo>(store, "timeFreeze").quantityLabel.text);

		// The upgrades tab, and its checkbox showing the tab's grid as NGUI does.
		store.SendMessage("ShowThirdScreen");
		NGUITools.SetActive(store.upgradableItemFactory.grid.gameObject, true);
		Info<StoreUpgradeItemInfo>(store, "coldDrinkBottle").SendMessage("Buy");
		store.SendMessage("Buy");
		Host.Frame();
		// The upgrade costs 20, so 90 - 20 = 70. Level 0 becomes 1, and the row now shows the next
		// price, 40.
		Assert.Equal(70, Wallet.CurrentCoins);
		Assert.Equal(1, Get<UpgradableItem>("coldDrinkBottle").Level);
		Assert.Equal("40", Info<StoreUpgradeItemInfo>(store, "coldDrinkBottle").priceLabel.text);

		// Buying also works without the UI: the terrace takes 70 - 50 = 20.
		Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(Get<EquippableItem>("terrace")));
		Assert.Equal(20, Wallet.CurrentCoins);
		Assert.Empty(Host.Exceptions);

		Reload();
		Assert.Equal(20, Wallet.CurrentCoins);
		Assert.Equal(3, Get<ConsumableItem>("timeFreeze").Quantity);
		Assert.Equal(1, Get<UpgradableItem>("coldDrinkBottle").Level);
		// The price follows the restored level: level 1 picks the second entry of prices, 40.
		Assert.Equal("40", Get<UpgradableItem>("coldDrinkBottle").Price);
		Assert.True(Get<EquippableItem>("terrace").Purchased);
	}

	[Fact]
	public void S3_SelectingARestaurantEquipsItAndChangesTheBackground()
	{
		BuildGame();
		// Equipped before the store is built, so the background already shows the hall when the
		// menu opens.
		Get<EquippableItem>("hall").Equip();
		Get<EquippableItem>("terrace").Purchased = true;
		var store = BuildStore();
		Assert.Same(hall, material.mainTexture);

		// Select on an owned restaurant equips it; the test expects the other one to be unequipped
		// and the background swapped.
		Info<StoreEquippableItemInfo>(store, "terrace").SendMessage("Select");
		Host.Frame();

		Assert.True(Get<EquippableItem>("terrace").Equipped);
		Assert.False(Get<EquippableItem>("hall").Equipped);
		Assert.Same(terrace, material.mainTexture);
		Assert.Equal("in use", Info<StoreEquippableItemInfo>(store, "terrace").equipButtonLabel[0].text);
		Assert.Equal("equip", Info<StoreEquippableItemInfo>(store, "hall").equipButtonLabel[0].text);
		// Clearing the texture means the check after Reload shows the rebuilt selector applied the
		// saved terrace itself.
		material.mainTexture = null;
		Reload();
		Assert.False(Get<EquippableItem>("hall").Equipped);
		Assert.Same(terrace, material.mainTexture);
	}

	[Fact]
	public void S4_CoinPackIsUnpaidThroughTheBillingStandInAndPaysOnlyWhenATestAnswersPaid()
	{
		BuildGame();
		var store = BuildStore();

		// With no coins, buying the pack through the popup leaves the wallet at 0 and logs a
		// failure that names the item.
		Info<StoreCoinsItemInfo>(store, "pack01").SendMessage("Buy");
		store.SendMessage("Buy");
		Host.Frame();
		Assert.Equal(0, Wallet.CurrentCoins);
		Assert.Contains(Debug.Logs, l => l.StartsWith("Purchase Failed pack01"));

		// The test stands where the platform would be, and answers paid.
		UnityEngine.Object.FindObjectOfType<BillingBridge>().enabled = false;
		// With the bridge component turned off just above, this handler completes the purchase at
		// once when OnPurchase fires.
		Action<InAppItem> pay = item => InAppPurchase.PurchaseCompleted(item);
		InAppPurchase.OnPurchase += pay;
		try
		{
			var status = Store.BuyItem(Get<CoinsItem>("pack01"));
			// BuyItem reports WaitingForInApp even though the handler already completed the
			// purchase inside the call, so the 500 coins are there on return.
			Assert.Equal(Store.Status.WaitingForInApp, status);
		}
		finally
		{
			// The event is static, so the handler has to come off before the next step, which buys
			// with nobody subscribed.
			InAppPurchase.OnPurchase -= pay;
		}
		Assert.Equal(500, Wallet.CurrentCoins);

		// With no billing listening at all, the purchase is not available.
		Store.BuyItem(Get<CoinsItem>("pack01"));
		Assert.Contains("Error NotAvailable", Debug.Logs);
		Assert.Equal(500, Wallet.CurrentCoins);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void S5_ProfileWalletInventoryAndCollectablesSurviveAReload()
	{
		// Builds the same scene twice, before and after the reset. The Keep root stays inactive
		// until the profile's load flag and the collectable's handler links are set.
		Action build = () =>
		{
			BuildGame();
			var keep = Child(null, "Keep");
			keep.SetActive(false);
			keep.AddComponent<Profile>().load = true;
			var fact = Child(Child(keep, "Collectables").AddComponent<CollectableManager>().gameObject, "fact1").AddComponent<FactCollectable>();
			fact.id = "fact1";
			fact.handler = Child(fact.gameObject, "Handler").AddComponent<CollectableHandler>();
			fact.handler.collectable = fact;
			keep.SetActive(true);
		};
		build();
		Profile.BestScore = 42;
		Profile.LatestScores = new System.Collections.Generic.List<int> { 42, 7 };
		// Scores and collectables are saved by explicit calls; coins and the bought item are
		// expected to be saved without one.
		UnityEngine.Object.FindObjectOfType<Profile>().Save();
		Wallet.AddCoins(30);
		// 30 - 10 = 20 coins, and timeFreeze goes from 2 to 3.
		Store.BuyItem(Get<ConsumableItem>("timeFreeze"));
		CollectableManager.AllCollectables[0].completed = true;
		UnityEngine.Object.FindObjectOfType<CollectableManager>().Save();

		Host.Reset(dir);
		build();

		// All four save files must be in the test's folder; the second argument names the missing
		// one in the failure message.
		foreach(var file in new[] { "Profile.xml", "Wallet.xml", "Inventory.xml", "Collectables.xml" })
			Assert.True(File.Exists(Path.Combine(dir, file)), file);
		Assert.Equal(42, Profile.BestScore);
		Assert.Equal(new[] { 42, 7 }, Profile.LatestScores);
		Assert.Equal(20, Wallet.CurrentCoins);
		Assert.Equal(3, Get<ConsumableItem>("timeFreeze").Quantity);
		Assert.True(CollectableManager.AllCollectables[0].Completed);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void G9_UsedConsumableDropsAndStaysDroppedAfterReload()
	{
		BuildGame();
		var used = 0;
		// The counter shows that Use raises OnUsed once. The quantity drops from 2 to 1, and
		// Reload finds 1 again, so the use was saved.
		Get<ConsumableItem>("timeFreeze").OnUsed += () => used++;
		Get<ConsumableItem>("timeFreeze").Use();
		Assert.Equal(1, used);
		Assert.Equal(1, Get<ConsumableItem>("timeFreeze").Quantity);
		Reload();
		Assert.Equal(1, Get<ConsumableItem>("timeFreeze").Quantity);
	}

	[Fact]
	public void Faults_NotEnoughCoinsTopLevelAndFullQuantityChangeNothing()
	{
		BuildGame();
		Wallet.AddCoins(15);
		var consumable = Get<ConsumableItem>("timeFreeze");
		var upgrade = Get<UpgradableItem>("coldDrinkBottle");
		var terrace = Get<EquippableItem>("terrace");
		// 15 coins fall short of the terrace's 50 and the upgrade's 20.
		Assert.Equal(Store.Status.NotEnoughCoins, Store.BuyItem(terrace));
		Assert.Equal(Store.Status.NotEnoughCoins, Store.BuyItem(upgrade));
		// Level 2 and quantity 3 are the items' maxima. The consumable's price of 10 fits within
		// the 15 coins, so only its full quantity refuses it.
		upgrade.Level = 2;
		consumable.quantity = 3;
		Assert.Equal(Store.Status.UpgradeAtMaxLevel, Store.BuyItem(upgrade));
		Assert.Equal(Store.Status.ConsumableAtMaxQuantity, Store.BuyItem(consumable));

		Assert.Equal(15, Wallet.CurrentCoins);
		Assert.False(terrace.Purchased);
		Assert.Equal(2, upgrade.Level);
		Assert.Equal(3, consumable.Quantity);
		// Refused purchases and direct field writes alone leave no inventory save.
		Assert.False(File.Exists(Path.Combine(dir, "Inventory.xml")));
	}
}
