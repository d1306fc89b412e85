/*
 * Keeps the player's coin balance and running totals in one scene component, reached through
 * static methods. Each change to the balance raises OnCoinsUpdated with the new balance and then
 * writes all counters to Wallet.xml through the nested Data, which Awake reads back. While no
 * Wallet is in the scene, every static call does nothing or returns 0 or false.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class Wallet : MonoBehaviour 
{
	public class Data : PersistentData 
	{
		private static string fileName = "Wallet.xml";
		public int currentCoins;
		public int totalCoins;
		public int coinsSpent;
		public int coinsCollected;
		public int coinsBought;
		public int coinsAdvertisement;
		
		public Data() : base(fileName)
		{
			currentCoins = 0;
			totalCoins = 0;
			coinsSpent = 0;
			coinsCollected = 0;
			coinsBought = 0;
			coinsAdvertisement = 0;
		}
		/// <summary>
		/// Because Data is nested, it can read the wallet's private counters directly.
		/// </summary>
		public Data(Wallet w) : base (fileName)
		{
			currentCoins = w.currentCoins;
			totalCoins = w.totalCoins;
			coinsSpent = w.coinsSpent;
			coinsCollected = w.coinsCollected;
			coinsBought = w.coinsBought;
			coinsAdvertisement = w.coinsAdvertisement;
		}
		
		public static Data Load()
		{	
			Data d = (Data)new Data().ReadXML();
			// When nothing can be read, a zeroed wallet is used instead.
			if (d == null)
			{
				return new Data();	
			}
			return d;
		}
		
		public static void Save(Wallet wallet)
		{
			new Data(wallet).WriteXML();
		}
		
		public static void Clear()
		{
			new Data().DeleteXML();
		}	
	}
	
	public int currentCoins = 0;
	
	private int totalCoins = 0;
	private int coinsSpent = 0;
	private int coinsCollected = 0;
	private int coinsBought = 0;
	private int coinsAdvertisement = 0;
	
	public static event Action<int> OnCoinsUpdated;
	
	private static Wallet _instance;
	private static Wallet Instance {
		get {
            if(_instance == null)
            {
               _instance = (Wallet)GameObject.FindObjectOfType(typeof(Wallet));
            }
            return _instance;
        }
    }

	static bool createFromFile = false;
	
	void Awake()
	{
		// When createFromFile is set, fixed starting values replace whatever is saved.
		if (createFromFile)
		{
			Create();
		}
		else
		{
			Load();	
		}
	}
	
	public static int CurrentCoins
	{
		get
		{
			if(Instance == null)
				return 0;
			
			return Instance.currentCoins;
		}
	}
	
	public static void AddCoins(int coins)
	{
		if(Instance == null)
			return;
		
		Instance.currentCoins += coins;
		Instance.totalCoins += coins;
		
		if(OnCoinsUpdated != null)
			OnCoinsUpdated(Instance.currentCoins);
		
		Instance.Save();
	}
	
	public static bool HasCoins(int coins)
	{
		if(Instance == null)
			return false;
			
		// A request for zero or a negative amount always passes.
		return Instance.currentCoins >= coins;
	}
	
	public static bool UseCoins(int coins)
	{
		if(Instance == null)
			return false;

		// With a balance of 50, UseCoins(80) returns false and changes nothing. UseCoins(30)
		// leaves 20, adds 30 to coinsSpent, raises the event with 20 and saves.
		if(!HasCoins(coins))
			return false;
		
		Instance.currentCoins -= coins;
		Instance.coinsSpent += coins;
		
		if(OnCoinsUpdated != null)
			OnCoinsUpdated(Instance.currentCoins);
		
		Instance.Save();
		
		return true;
	}
	
	public static void BuyCoins(int coins)
	{
		if(Instance == null)
			return;

		Instance.coinsBought += coins;
		// AddCoins then raises the balance and the total, fires the event and saves once for both
		// counters.
		AddCoins(coins);
	}

	private void Create()
	{
		currentCoins = 10000;
		totalCoins = 3000;
		coinsSpent = 1000;
		coinsCollected = 3000;
		coinsBought = 0;
		coinsAdvertisement = 0;
	}
	
	public void Load()
	{
		Data d = Data.Load();
		this.currentCoins = d.currentCoins;
		this.totalCoins = d.totalCoins;
		this.coinsSpent = d.coinsSpent;
		this.coinsCollected = d.coinsCollected;
		this.coinsBought = d.coinsBought;
		this.coinsAdvertisement = d.coinsAdvertisement;
	}
	
	public void Save()
	{
		Data.Save(this);
	}
	
	public void Clear()
	{
		// Deletes the saved file only; the counters in memory keep their values.
		Data.Clear();
	}
}
