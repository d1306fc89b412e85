/*
 * Runs item purchases. BuyItem asks the item for a Status and, on success, calls Bought and raises
 * OnItemBought. Purchases paid through InAppPurchase finish in OnPurchaseCompleted, which does the
 * same for the in-app item's parent. Cancellations, failures and errors are only logged. Handlers
 * are attached in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System;

public class Store : MonoBehaviour
{
	public enum Status 
	{
		BuySuccesfull,
		NotEnoughCoins,
		UpgradeAtMaxLevel,
		ConsumableAtMaxQuantity,
		WaitingForInApp,
		Error
	}

	public static event Action<Item> OnItemBought;
	
	private static Store _instance;
	private static Store Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Store)GameObject.FindObjectOfType(typeof(Store));
			}
			
			return _instance;
		}
	}

	void Awake()
	{
		InAppPurchase.OnError += OnError;
		InAppPurchase.OnPurchaseCompleted += OnPurchaseCompleted;
		InAppPurchase.OnPurchaseCancelled += OnPuchaseCancelled;
		InAppPurchase.OnPurchaseFailed += OnPuchaseFailed;
	}
	
	void OnDestroy()
	{
		InAppPurchase.OnError -= OnError;
		InAppPurchase.OnPurchaseCompleted -= OnPurchaseCompleted;
		InAppPurchase.OnPurchaseCancelled -= OnPuchaseCancelled;
		InAppPurchase.OnPurchaseFailed -= OnPuchaseFailed;
	}
	
	void OnPurchaseCompleted (InAppItem inAppItem)
	{
		var item = inAppItem.Parent;
		
		// Nothing is granted when the in-app item has no parent item.
		if(!item)
			return;

		item.Bought();
		
		if(OnItemBought != null)
			OnItemBought(item);
	}
	
	void OnPuchaseCancelled (string error)
	{
		Debug.Log ("Purchase Cancelled " + error);
	}
	
	void OnPuchaseFailed (string error)
	{
		Debug.Log("Purchase Failed " + error);
	}
	
	void OnError (InAppPurchase.Exception e)
	{
		Debug.Log("Error " + e);
	}	

	public static Status BuyItem(Item item)
	{
		if(Instance == null)
			return Status.Error; 

		Status s = item.Buy();
		
		// Any other status, including WaitingForInApp, leaves the item unchanged and fires no
		// event; the caller reads the returned status.
		if(s == Status.BuySuccesfull)
		{
			item.Bought();
			
			if(OnItemBought != null)
				OnItemBought(item);
		}

		return s;
	}
}
