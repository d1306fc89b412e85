/*
 * Fills the equip screen's buttons with the listed consumables when it appears. After time seconds
 * it passes the selected items to the HUD and starts a normal game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEquipsManager : MonoBehaviour {
	public UIHUDManager hudManager;
	public UILabel coinsLabel;
	public float time;
	
	public List<string> consumableItemIds;
	public List<UIConsumableItemButtom> consumableItemButtons;
	
	private void OnCameraChanged(GameObject go) {
		if(gameObject != go)
			return;
		
		coinsLabel.text = Wallet.CurrentCoins.ToString();
		
		int i = 0;
		// i is the next free button. An item that fails to activate does not use one: with ids a,
		// b, c and b missing, buttons 0 and 1 get a and c, and button 2 is hidden.
		for(int j = 0; j < consumableItemIds.Count; j++) {
			if(i >= consumableItemButtons.Count)
				break;
				
			UIConsumableItemButtom button = consumableItemButtons[i];
			ConsumableItem item = (ConsumableItem)Inventory.GetItem(consumableItemIds[j]);
		
			if(button.Activate(item))
				i++;
		}
		
		for(int j = i; j < consumableItemButtons.Count; j++) {
			consumableItemButtons[j].Hide();
		}
		
		StartCoroutine(CloseWindow(time));
	}

	private void Awake() {
		GameCycle.OnGameReset += OnGameReset;
	}

	private void OnDestroy() {	
		GameCycle.OnGameReset -= OnGameReset;
	}
	
	private void OnGameReset() {
		foreach(UIConsumableItemButtom button in consumableItemButtons)
			button.Reset();
	}
	
	private IEnumerator CloseWindow(float time) {
		yield return new WaitForSeconds(time);
		
		hudManager.ConsumableItems = ConsumableSelected();
		GameCycle.InitGame(GameMode.Normal);
	}
	
	public bool Buy(Item item) {
		Store.Status buyStatus = Store.BuyItem(item);
	
		bool succeeded = (buyStatus == Store.Status.BuySuccesfull);
	
		if(succeeded) {
			coinsLabel.text = Wallet.CurrentCoins.ToString();
		}
		
		return succeeded;
	}
	
	private List<ConsumableItem> ConsumableSelected() {
		List<ConsumableItem> items = new List<ConsumableItem>();
		
		// extraChance is left out because its button already used it on click.
		foreach(UIConsumableItemButtom button in consumableItemButtons)
			if(button.Selected && button.Item.ID != "extraChance")
				items.Add(button.Item);
		
		return items;
	}
}
