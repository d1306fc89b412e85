/*
 * A pack of coins sold for money: its handler is an InAppItem. Once the purchase is paid, Bought
 * adds the pack's coins to the Wallet as bought coins.
 */
using UnityEngine;

public class CoinsItem : Item
{
	public int coins;

	public int Coins
	{
		get
		{
			return coins;
		}
	}

	protected override void Awake()
	{
		type = Category.Coins;
	}

	public override void Bought()
	{
		Wallet.BuyCoins(coins);

		base.Bought();
	}
}
