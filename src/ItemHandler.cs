/*
 * Sells its item: holds the price and takes the payment. This base sells for coins, spending the
 * price from the Wallet; InAppItem sells for money through InAppPurchase. UpgradableItem changes
 * the price with each level.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour
{
	public Item item;
	public string price;

	public Item Parent
	{
		get
		{
			return item;
		}
	}

	public string Price
	{
		get
		{
			return price;
		}

		set
		{
			price = value;
		}
	}

	public virtual Store.Status Buy()
	{
		if(!Wallet.UseCoins(int.Parse(price)))
			return Store.Status.NotEnoughCoins;

		return Store.Status.BuySuccesfull;
	}
}
