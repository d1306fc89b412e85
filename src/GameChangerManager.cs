/*
 * Bridges game events to GCManager. It hides NGUI while a leaderboard is open, turns wallet
 * balance changes into amounts earned or spent, and reports in-app purchase prices and the
 * end-of-game score and duration. Handlers are attached in Start and detached in OnDestroy, so the
 * static events stop calling this object once it is destroyed.
 */
using UnityEngine;

public class GameChangerManager : MonoBehaviour 
{	
	private int lastCoins = 0;

	void Start()
	{
		Leaderboard.OnLeaderboardOpened += OnLeaderboardOpened;
		Leaderboard.OnLeaderboardClosed += OnLeaderboardClosed;
		
		Wallet.OnCoinsUpdated += OnCoinsUpdated;
		InAppPurchase.OnPurchaseCompleted += OnPurchaseCompleted;
		
		GameCycle.OnGameOver += OnGameFinished;
		
		lastCoins = Wallet.CurrentCoins;
	}
	
	void OnDestroy()
	{
		Leaderboard.OnLeaderboardOpened -= OnLeaderboardOpened;
		Leaderboard.OnLeaderboardClosed -= OnLeaderboardClosed;
		
		Wallet.OnCoinsUpdated -= OnCoinsUpdated;
		InAppPurchase.OnPurchaseCompleted -= OnPurchaseCompleted;
		
		GameCycle.OnGameOver -= OnGameFinished;
	}
	
	void OnLeaderboardOpened()
	{
		RaltazoUtils.EnableNgui(false);
	}
	
	void OnLeaderboardClosed()
	{
		RaltazoUtils.EnableNgui(true);	
	}

	void OnCoinsUpdated (int coins)
	{
		// The difference from the previous balance picks the call: with lastCoins 100, a balance
		// of 130 reports 30 earned, and a later 110 reports 20 spent. An unchanged balance reports
		// nothing.
		if(coins > lastCoins)
		{
			GCManager.CurrencyUpdater(coins - lastCoins);
		}
		else if(coins < lastCoins)
		{
			GCManager.CurrencySpender(lastCoins - coins);
		}
		
		lastCoins = coins;
	}
	
	void OnPurchaseCompleted (InAppItem item)
	{	
		GCManager.TallyUpGCPoints(0, 0f, float.Parse(item.Price));
	}
	
	void OnGameFinished()
	{
		// Duration is divided by 60 before it is passed on, and the purchase amount is 0 here.
		GCManager.TallyUpGCPoints(GameManager.Score, GameCycle.Duration / 60f, 0f);
	}
}
