/*
 * Facade between the game and the store platform's billing. Purchase raises OnPurchase, which the
 * platform bridge listens to; with no bridge listening the purchase is not available. The bridge
 * answers through PurchaseCompleted, PurchaseCancelled, PurchaseFailed and Error, which pass the
 * answer on to the public events while an instance exists.
 */
using System;
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
	public enum Exception
	{
		NotAvailable
	}

	public static event Action<InAppItem> OnPurchase;

	public static event Action<Exception> OnError;
	public static event Action<InAppItem> OnPurchaseCompleted;
	public static event Action<string> OnPurchaseCancelled;
	public static event Action<string> OnPurchaseFailed;

	private static InAppPurchase _instance;

	private static InAppPurchase Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (InAppPurchase)GameObject.FindObjectOfType(typeof(InAppPurchase));
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	public static void Purchase(InAppItem item)
	{
		if(Instance == null)
			return;

		if(OnPurchase == null)
		{
			Error(Exception.NotAvailable);
			return;
		}

		OnPurchase(item);
	}

	public static void PurchaseCompleted(InAppItem item)
	{
		if(Instance == null)
			return;

		if(OnPurchaseCompleted != null)
			OnPurchaseCompleted(item);
	}

	public static void PurchaseCancelled(string error)
	{
		if(Instance == null)
			return;

		if(OnPurchaseCancelled != null)
			OnPurchaseCancelled(error);
	}

	public static void PurchaseFailed(string error)
	{
		if(Instance == null)
			return;

		if(OnPurchaseFailed != null)
			OnPurchaseFailed(error);
	}

	public static void Error(Exception exception)
	{
		if(Instance == null)
			return;

		if(OnError != null)
			OnError(exception);
	}
}
