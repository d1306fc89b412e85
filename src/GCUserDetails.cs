/*
 * Holds one process-wide player record, reached through GetInstance, which game code fills with
 * setters and reads back as strings. Most numeric Set methods add to running totals instead of
 * replacing them. SaveUserData writes the login and counter values to PlayerPrefs, and RetriveData
 * reads them back under the same keys. The shown balance, e-mail, display name and game details
 * are not stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class GCUserDetails
{
	public string userAvtar;
	public string userMailId=string.Empty;
	public string gcPoints="0";
	public string gcNewPoints="0";
	public Dictionary<string,string> inAppDetails;
	
	public bool isLoggedIn=false,termsAccepted=false,skipLogin=false;
	public int displayCurrency=0;
	
	private string _name=string.Empty;
	private string gcName=string.Empty;
	private string gcSessionKey=string.Empty;
	private int score=0,tallyScore=0,gameCurrency=0,currencySpent=0;
	private float minutesSpent=0,dollarSpent=0;
	private GameDetails currentGameDetails;

	private GCUserDetails(){ }

	private static GCUserDetails instance=null;
	
	/// <summary>
	/// Creates the record on the first call and returns that same object afterward; the private
	/// constructor leaves this as the only way to get one.
	/// </summary>
	public static GCUserDetails GetInstance()
	{
		if(instance==null)
			instance = new GCUserDetails();
		
		return instance;
	}
	
	void Update(){ }

	//Sets the store links, cover art for a game
	public void SetGameDetails(string androidLink, string iosLink, string highScore,string currency,string iconLink)
	{
		// Replaces all game details at once; before the first call the struct holds default null
		// strings, so the getters below return null.
		currentGameDetails=new GameDetails();
		currentGameDetails.androidLink=androidLink;
		currentGameDetails.iosLink=iosLink;
		currentGameDetails.highScore=highScore;
		currentGameDetails.gameCurrency=currency;
		currentGameDetails.iconLink=iconLink;
	}

	//Get the store link of the game based user's platform
	public string GetGameLink(platform p)
	{
		if(p==platform.android)
			return currentGameDetails.androidLink;
		return currentGameDetails.iosLink;
	}
	
	public string GetGameIconLink()
	{	return currentGameDetails.iconLink;}

	public string GetHighScore()
	{
		return currentGameDetails.highScore;
	}

	public void SetName(string firstname)
	{
		_name=firstname;
	}
	
	public string GetName()
	{
		return _name;
	}
	
	public void SetGCLoginName(string loginName)
	{
		gcName=loginName;
	}
	
	public string GetGCLoginName()
	{
		return gcName;
	}
	
	public void SetSessionKey(string sessionKey)
	{
		gcSessionKey=sessionKey;
	}
	
	public string GetSessionKey()
	{
		return gcSessionKey;
	}
	
	public void SetEmail(string email)
	{
		userMailId=email;
	}
	
	public string GetScore()
	{
		return score.ToString();
	}
	
	public void SetScore(int pt)
	{
		score=pt;
	}

	public string GetTallyScore()
	{
		return tallyScore.ToString();
	}
	
	/// <summary>
	/// Adds instead of setting: calls with 5 and then 3 give a tally of 8 until ResetTally.
	/// </summary>
	public void SetTallyScore(int pt)
	{
		tallyScore+=pt;
	}

	//Gives the currency earned within a game
	public string GetGameCurrency()
	{
		return gameCurrency.ToString();
	}

	public string GetCurrency()
	{
		return displayCurrency.ToString();
	}
	
	/// <summary>
	/// Earning 10 raises both the shown balance and the earned total by 10.
	/// </summary>
	public void SetCurrency(int pt)
	{
		displayCurrency+=pt;
		gameCurrency+=pt;
	}
	
	public string GetCurrencySpent()
	{
		return currencySpent.ToString();
	}
	
	/// <summary>
	/// Spending 4 after earning 10 leaves displayCurrency at 6 and currencySpent at 4, while
	/// gameCurrency stays 10.
	/// </summary>
	public void SetCurrencySpent(int pt)
	{
		displayCurrency-=pt;
		currencySpent+=pt;
	}
	
	public string GetMinutes()
	{
		return minutesSpent.ToString();
	}
	
	public void SetMinutesSpent(float mts)
	{
		minutesSpent+=mts;
	}
	
	public string GetDollars()
	{
		return (dollarSpent).ToString();
	}
	
	public void SetDollars(float dlrs)
	{
		dollarSpent+=dlrs;
	}
	
	/// <summary>
	/// Clears only the per-session tallies; score, currency counters and login values are kept.
	/// </summary>
	public void ResetTally()
	{
		dollarSpent=0;
		minutesSpent=0;
		tallyScore=0;
		gcNewPoints="0";
	}
	
	public void ResetCurrency()
	{
		gameCurrency=0;
	}
	
	public void ResetSpentCurrency()
	{	
		currencySpent=0;
	}
	
	public void SaveUserData()
	{
		PlayerPrefs.SetString("GCUserName", gcName);
		PlayerPrefs.SetString("GCPassword", gcSessionKey);
		PlayerPrefs.SetInt("GCScore", score);
		PlayerPrefs.SetFloat("GCMinutes", minutesSpent);
		PlayerPrefs.SetFloat("GCDollars", dollarSpent);
		PlayerPrefs.SetInt("GameCurrency", gameCurrency);
		PlayerPrefs.SetInt("GameCurrencySpent", currencySpent);
		PlayerPrefs.SetInt("TallyInt", tallyScore);
		
		// Writes the values set above to disk now.
		PlayerPrefs.Save();
	}
	
	public void RetriveData()
	{ 
		// Keys that were never saved read back as an empty string or zero, the same as the field
		// defaults.
		gcName=PlayerPrefs.GetString("GCUserName");
		gcSessionKey=PlayerPrefs.GetString("GCPassword");
		score=PlayerPrefs.GetInt("GCScore");
		minutesSpent=PlayerPrefs.GetFloat("GCMinutes");
		dollarSpent=PlayerPrefs.GetFloat("GCDollars");
		gameCurrency=PlayerPrefs.GetInt("GameCurrency");
		currencySpent=PlayerPrefs.GetInt("GameCurrencySpent");
		tallyScore=PlayerPrefs.GetInt("TallyInt");
		
	}

	public enum platform{android, ios};

	private struct GameDetails
	{
		public string name; public string androidLink; public string iosLink; public string highScore; public string gameCurrency; public string iconLink;
	}
};
