/*
 * The handler of an item sold for money. Its price is the money price. Buy asks InAppPurchase for
 * the purchase and answers WaitingForInApp; the store platform answers later through InAppPurchase,
 * and Store completes the item when the purchase is paid.
 */
using UnityEngine;

public class InAppItem : ItemHandler
{
	public override Store.Status Buy()
	{
		InAppPurchase.Purchase(this);

		return Store.Status.WaitingForInApp;
	}
}
