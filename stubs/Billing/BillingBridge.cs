// Stand-in for the store platform's billing (the phone store's in-app purchase service and its plug-in
// bridge behind InAppPurchase). There is no payment service here: every purchase request is answered
// unpaid, as a failed purchase, so no item is ever paid for. Put one on an object of the scene.
using UnityEngine;

public class BillingBridge : MonoBehaviour
{
	void OnEnable()
	{
		InAppPurchase.OnPurchase += OnPurchase;
	}

	void OnDisable()
	{
		InAppPurchase.OnPurchase -= OnPurchase;
	}

	void OnPurchase(InAppItem item)
	{
		InAppPurchase.PurchaseFailed(item.Parent.ID + ": no payment service");
	}
}
