/*
 * Sends game events to analytics: purchases of upgrades or coin packs, the match duration at game
 * over, and the match time when the satisfaction bar fills. Handlers are subscribed to static
 * events in Awake and removed in OnDestroy, so a destroyed instance does not stay registered. Each
 * event carries one string key and value, with false as its last argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalitycsManager : MonoBehaviour
{
    static AnalitycsManager _instance;
    public List<int> ranges;

    /// <summary>
    /// Finds the scene's instance on first use; it stays null if none exists.
    /// </summary>
    static AnalitycsManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = (AnalitycsManager)FindObjectOfType(typeof(AnalitycsManager));

           return _instance;
        }
    }

    void Awake()
    {
        Store.OnItemBought += OnItemBought;
        GameCycle.OnGameOver += OnGameOver;
        GameManager.OnSatisfactionFull += OnSatisfactionFull;
    }

	// Use this for initialization
	void Start () {
        // Makes the ranges list start at 0, so [10, 50] becomes [0, 10, 50]; ranges needs at least
        // one entry for this check.
        if(ranges[0] != 0)
            ranges.Insert(0,0);
	}

    void OnDestroy()
    {
        Store.OnItemBought -= OnItemBought;
        GameCycle.OnGameOver -= OnGameOver;
        GameManager.OnSatisfactionFull -= OnSatisfactionFull;
    }

    void OnGameOver()
    {
        Dictionary<string, string> eventDict = new Dictionary<string, string>()
        {
            { "Seconds", GameManager.MatchDuration.ToString()}
        };
        
        Analitycs.LogEvent("Match Duration",
               eventDict,
               false);
    }

    void OnSatisfactionFull()
    {
        Dictionary<string, string> eventDict = new Dictionary<string, string>()
        {
            { "Seconds from init", GameManager.MatchDuration.ToString()}
        };
        
        Analitycs.LogEvent("Satisfaction Bar Filled",
               eventDict,
               false);
    }
    
    void OnItemBought(Item item)
    {
        // Only upgradable items and coin packs are logged; every other category is ignored.
        switch(item.Type)
        {
            case Item.Category.Upgradable:
            LogUpgradePurchased(item);
            break;
            case Item.Category.Coins:
            LogCoinsPurchased(item);
            break;
            default:
            break;
        }
    }

    void LogUpgradePurchased(Item item)
    {
        Dictionary<string, string> eventDict = new Dictionary<string, string>()
        {
            { "Item", item.ID }
        };

        Analitycs.LogEvent("Upgrade purchased",
               eventDict,
               false);
    }

    void LogCoinsPurchased(Item item)
    {
        Dictionary<string, string> eventDict = new Dictionary<string, string>()
        {
            { "Item", item.ID }
        };

        Analitycs.LogEvent("Coins Pack purchased",
               eventDict,
               false);
    }
}
