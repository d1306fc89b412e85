/*
 * Keeps the player's score statistics on one scene object and exposes them through static
 * properties that return defaults when no instance exists. Setters for the numeric stats and the
 * latest-score list store the value and raise a matching event only when it changes. At game over
 * the handler reads the final score and food count from GameManager, updates the stats, and writes
 * them out through the nested Data class, which reads and writes an XML file via its
 * PersistentData base. Loading happens in Awake and only when the load flag is set.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class Profile : MonoBehaviour 
{
	public bool load;
	int bestScore;
	int totalScore = 0;
	
	bool firstGame;
	bool firstNotification;

	int mostFoodTaken;
	int totalFoodTaken;
	int numberOfGames;
	List<int> latestScores;

	/// <summary>
	/// Raised by the setters below with the new value, only when it differs from the stored one.
	/// </summary>
	public static event Action<int> OnNewBestScore;
	public static event Action<int> OnUpdateTotalScore;
	public static event Action<int> OnNewMostFoodTaken;
	public static event Action<int> OnUpdateTotalFoodTaken;
	public static event Action<List<int>> OnUpdateLatestScores;
	public static event Action<int> OnUpdateNumberOfGames;

	public static int BestScore 
	{
		get 
		{ 
			if (Instance == null) 
				return 0;
 
			return Instance.bestScore; 
		}
		set 
		{
			if (Instance == null) 
				return;
				
			if (Instance.bestScore == value) 
				return;
			
			Instance.bestScore = value; 
			if(OnNewBestScore != null) 
				OnNewBestScore(Instance.bestScore);
		}
	}
	
	public static int TotalScore 
	{
		get 
		{ 
			if (Instance == null) 
				return 0;
 
			return Instance.totalScore; 
		}
		set 
		{
			if (Instance == null) 
				return;
				
			if (Instance.totalScore == value) 
				return;
			
			Instance.totalScore = value; 
			if(OnUpdateTotalScore != null) 
				OnUpdateTotalScore(Instance.totalScore);
		}
	}


	public static bool FirstGame 
	{
		get 
		{ 
			if (Instance == null)
				return true;
			
			return Instance.firstGame; 
		}
		set 
		{
			if (Instance == null) 
				return;
			// Unlike the other setters, this one saves at once and raises no event, even when the
			// value is unchanged.
			Instance.firstGame = value; 
			Instance.Save();
		}
	}
	
	public static bool FirstNotification 
	{
		get 
		{ 
			if (Instance == null)
				return true;
			
			return Instance.firstNotification; 
		}
		set 
		{
			if (Instance == null) 
				return;
			
			// Kept in memory only; Awake resets it to true and Save does not write it, so it is
			// not carried across sessions.
			Instance.firstNotification = value; 
		}
	}


	public static int MostFoodTaken 
	{
		get 
		{ 
			if (Instance == null) 
				return 0;
 
			return Instance.mostFoodTaken; 
		}
		set 
		{
			if (Instance == null) 
				return;

			if (Instance.mostFoodTaken == value) 
				return;
			
			Instance.mostFoodTaken = value; 
			if(OnNewMostFoodTaken != null) 
				OnNewMostFoodTaken(Instance.mostFoodTaken);
		}
	}
	
	public static int TotalFoodTaken 
	{
		get 
		{ 
			if (Instance == null) 
				return 0;
 
			return Instance.totalFoodTaken; 
		}
		set 
		{
			if (Instance == null) 
				return;
				
			if (Instance.totalFoodTaken == value) 
				return;
			
			Instance.totalFoodTaken = value; 
			if(OnUpdateTotalFoodTaken != null) 
				OnUpdateTotalFoodTaken(Instance.totalFoodTaken);
		}
	}

	public static int NumberOfGames 
	{
		get 
		{ 
			if (Instance == null) 
				return 0;
 
			return Instance.numberOfGames; 
		}
		set 
		{
			if (Instance == null) 
				return;
				
			if (Instance.numberOfGames == value) 
				return;
			
			Instance.numberOfGames = value; 
			if(OnUpdateNumberOfGames != null) 
				OnUpdateNumberOfGames(Instance.numberOfGames);
		}
	}

	public static List<int> LatestScores 
	{
		get 
		{ 
			if (Instance == null) 
				return null;

			return Instance.latestScores; 
		}
		set 
		{
			if (Instance == null) 
				return;

			// Compares references, so assigning the same list after changing its contents raises
			// no event.
			if (Instance.latestScores == value)
				return;
			
			Instance.latestScores = value; 
			if(OnUpdateLatestScores != null) 
				OnUpdateLatestScores(Instance.latestScores);
		}
	}
	
	public class Data : PersistentData 
	{
		static string fileName = "Profile.xml";
		
	   	int bestScore = 0;
		int totalScore = 0;
		bool firstGame = true;
		int mostFoodTaken;
		int totalFoodTaken;
		int numberOfGames;
		List<int> latestScores;
		
		public static Profile.Data Load()
		{
			// When ReadXML yields null, a fresh Data is used instead, with zero scores, firstGame
			// true and no score list.
			Profile.Data profile = (Profile.Data)new Profile.Data().ReadXML();
			
			if(profile == null)
				profile = new Profile.Data();
			
			return profile;
		}
		
		public Data() : base(fileName) 
		{
			bestScore = 0;
			totalScore = 0;
		}

		public Data(int bestScore, 
		            int totalScore, 
		            bool firstGame,
		            int mostFoodTaken,
		            int totalFoodTaken,
		            int numberOfGames,
		            List<int> latestScores) : base(fileName) 
		{
			this.bestScore = bestScore;
			this.totalScore = totalScore;
			this.firstGame = firstGame;
			this.mostFoodTaken = mostFoodTaken;
			this.totalFoodTaken = totalFoodTaken;
			this.numberOfGames = numberOfGames;
			this.latestScores = latestScores;
		}

		public int BestScore
		{
			get { return bestScore; }
			set { bestScore = value; }
		}

		public int TotalScore
		{
			get { return totalScore; }
			set { totalScore = value; }
		}
		
		public bool FirstGame 
		{
			get { return firstGame; }
			set { firstGame = value; }
		}

		public int MostFoodTaken 
		{
			get { return mostFoodTaken; }
			set { mostFoodTaken = value; }
		}

		public int TotalFoodTaken 
		{
			get { return totalFoodTaken; }
			set { totalFoodTaken = value; }
		}

		public int NumberOfGames
		{
			get { return numberOfGames; }
			set { numberOfGames = value; }
		}

		public List<int> LatestScores
		{
			get { return latestScores; }
			set { latestScores = value; }
		}

		public static void Save(int bestScore, 
		                        int totalScore, 
		                        bool firstGame,
		                        int mostFoodTaken,
		                        int totalFoodTaken,
		                        int numberOfGames,
		                        List<int> latestScores)
		{
			// Builds a throwaway Data holding the given values only to write them out through
			// WriteXML.
			new Data(bestScore, totalScore, firstGame, mostFoodTaken, 
			         totalFoodTaken, numberOfGames, latestScores).WriteXML();
		}
		
		public static void Clear()
		{
			// A fresh Data is enough for deletion, since every instance uses the same static file
			// name.
			new Data().DeleteXML();
		}
	}
	

	
	void Awake() 
	{
		GameCycle.OnGameOver += OnGameOver;
		// Set before Load because it is not part of the saved data.
		firstNotification = true;
		Load();
	}
	
	void OnDestroy() 
	{
		GameCycle.OnGameOver -= OnGameOver;
	}
	
	void OnGameOver()
	{
		int score = GameManager.Score;
		int foodTaken = GameManager.Foods;

		if (latestScores == null)
		{
			latestScores = new List<int>();
		}
		// The newest score goes first; once the list passes 100 entries, RemoveAt(100) drops the
		// 101st and oldest, keeping at most 100.
		latestScores.Insert(0, score);
		if (latestScores.Count > 100)
		{
			latestScores.RemoveAt(100);
		}

		// Compares against the field but assigns through the property so OnNewBestScore fires for
		// a new record.
		if(score > bestScore) 
			BestScore = score;
		
		// Goes through the property, so OnUpdateTotalScore fires unless score is 0 and the total
		// stays the same.
		TotalScore = TotalScore + score;

		if(foodTaken > mostFoodTaken) 
			MostFoodTaken = foodTaken;
		
		TotalFoodTaken = TotalFoodTaken + foodTaken;

		// The latest-score list is changed in place, so no OnUpdateLatestScores event fires for
		// it; Save then writes all stats.
		Save();
	}
	
	void Load() 
	{
		// With load unset, the fields keep their defaults: zero scores, firstGame false and no
		// score list.
		if(!load)
			return;
	
		Profile.Data data = Profile.Data.Load();
		bestScore = data.BestScore;
		totalScore = data.TotalScore;
		firstGame = data.FirstGame;
		mostFoodTaken = data.MostFoodTaken;
		totalFoodTaken = data.TotalFoodTaken;
		numberOfGames = data.NumberOfGames;
		latestScores = data.LatestScores;
	}
	
	/// <summary>
	/// Writes every stat except firstNotification; both FirstGame's setter and OnGameOver call
	/// this.
	/// </summary>
	public void Save() 
	{
		Profile.Data.Save(bestScore,
		                  totalScore,
		                  firstGame,
		                  mostFoodTaken,
		                  totalFoodTaken,
		                  numberOfGames,
		                  latestScores);
	}
	
	public void Clear() 
	{
		// Deletes the saved file only; the values held in memory are left as they are.
		Profile.Data.Clear();
	}
	
	static Profile _instance;
	/// <summary>
	/// Cached after the first lookup; Awake doesn't set it, so the first access searches the scene.
	/// </summary>
	static Profile Instance 
	{
		get 
		{ 
			if(_instance == null) 
				_instance = (Profile) FindObjectOfType(typeof(Profile));
			
			return _instance;
		}
	}
}
