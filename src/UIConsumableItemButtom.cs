/*
 * Lets the player pick one consumable before a run. Activate binds the button to an item and shows
 * either its quantity or its price. A click uses owned stock or buys through the manager. If coins
 * run short, a popup pauses time and offers the coin pack, and a successful pack purchase retries
 * the click.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIConsumableItemButtom : MonoBehaviour {
	public UIEquipsManager manager;
	public UIButton button;
	public UILabel description;
	public UISprite icon;
	public GameObject[] priceInfo;
	
	private ConsumableItem item;
	
	private bool selected = false;
	private bool usable = false;

	private InAppItem coinPack;
	private string message = "You don't have enough coins to buy this item. Do you want to buy the coin pack?";

	public bool Selected {
		get{ return selected; }
	}
	
	public ConsumableItem Item {
		get { return item; }
	}
	
	void Start() {
		coinPack = (InAppItem)Inventory.GetItem("pack01").handler;
	}
	
	public bool Activate(ConsumableItem item) {
		selected = false;

		this.item = item;
		if(!this.item) {
			Hide();
			return false;
		}
		
		// Only "extraChance" is used at once on click; the others are collected later as selected.
		usable = item.ID == "extraChance";
		
		if(description) {
			// An owned item shows "x3", for example; one with no stock shows its price, such as
			// "$50".
			description.text = item.Quantity > 0 ? "x" + item.Quantity : "$" + item.Price;
		}
		
		if(icon) {
			icon.spriteName = item.SpriteName;
		}
		
		Show();

		return true;
	}
	
	public void Show() {
		button.gameObject.SetActiveRecursively(true);
		button.isEnabled = true;
	}

	public void Hide() {
		button.gameObject.SetActiveRecursively(false);
		button.isEnabled = false;
	}
	
	public void Reset() {
		selected = false;
		usable = false;
	}
	
	void OnClick() {
		// Disabled first so repeated clicks cannot trigger a second purchase while the popup or
		// buy is pending.
		button.isEnabled = false;

		// Price is a string and must parse as an integer.
		if(item.Quantity <= 0 && !Wallet.HasCoins(int.Parse(item.Price))) {
			Popup.ShowMessage("Store", message, new List<Popup.Button>() { new Popup.Button("Confirm", Confirmed), new Popup.Button("Cancel", Canceled) });
			Time.timeScale = 0;
			return;
		}
		
		if(item.Quantity <= 0 && !manager.Buy(item))
			return;
			
		selected = true;

		if(usable && item) {
			item.Use();
		}
		
		foreach(GameObject priceInfoObject in priceInfo) {
			priceInfoObject.active = false;
		}
	}
	
	private void Confirmed() {
		Time.timeScale = 1;

		// After a successful pack purchase the click runs again.
		if(coinPack.Buy() == Store.Status.BuySuccesfull) {
			OnClick();
		}
		else button.isEnabled = true;
	}
	
	private void Canceled() {
		Time.timeScale = 1;
		button.isEnabled = true;
	}
}
