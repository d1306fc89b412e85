/*
 * Owns every Mission under its object (each under a MissionGroup), in hierarchy order, and saves
 * their state to an XML file through the nested Data class. Awake gathers the missions, disables
 * them, restores saved state and picks the active ones: the first three not completed. The active
 * missions run (enabled, then Init) from the start of a normal game until game over, reset or
 * unload. A completed mission is saved and gives its place among the active ones to the next one
 * not completed, in a new list, so the list a round took at its start (GameManager.Missions) still
 * shows the round's missions. State is saved at game over and on unload too. Completion notices
 * pass through the static methods to the public events, which fire only while an instance exists.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;


public class MissionManager : MonoBehaviour
{
	static MissionManager _instance;
	public bool load = true;

	const int activeCount = 3;

	private Dictionary<string, Mission> missionDictionary;
	private List<Mission> allMissions;
	private List<Mission> activeMissions;

	public static event Action<Mission> OnMissionCompleted;
	public static event Action<Mission> OnPartialMissionCompleted;

	public static List<Mission> AllMissions
	{
		get
		{
			if(Instance == null)
				return new List<Mission>();

			return Instance.allMissions;
		}
	}

	public static List<Mission> ActiveMissions
	{
		get
		{
			if(Instance == null)
				return new List<Mission>();

			return Instance.activeMissions;
		}
	}

	static MissionManager Instance
	{
		get
		{
			if(_instance == null)
				_instance = (MissionManager)FindObjectOfType(typeof(MissionManager));

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		allMissions = GetComponentsInChildren<Mission>().ToList();
		allMissions.ForEach(m => m.enabled = false);
		missionDictionary = allMissions.ToDictionary(mission => mission.ID);

		Load();

		activeMissions = new List<Mission>();
		ReplaceCompleted();

		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameReset += OnGameReset;
		GameCycle.OnGameOver += OnGameOver;
		GameCycle.OnGameUnloaded += OnGameUnloaded;
	}

	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameReset -= OnGameReset;
		GameCycle.OnGameOver -= OnGameOver;
		GameCycle.OnGameUnloaded -= OnGameUnloaded;
	}

	public static void OnCompleted(Mission mission)
	{
		if(Instance == null)
			return;

		Instance.Save();
		Instance.ReplaceCompleted();

		if(OnMissionCompleted != null)
			OnMissionCompleted(mission);
	}

	public static void OnPartialCompleted(Mission mission)
	{
		if(Instance == null)
			return;

		if(OnPartialMissionCompleted != null)
			OnPartialMissionCompleted(mission);
	}

	void OnGameInit(GameMode mode)
	{
		// The equips and tutorial screens also init a game; only normal play runs the missions.
		foreach(Mission mission in activeMissions)
		{
			mission.enabled = mode == GameMode.Normal;

			if(mission.enabled)
				mission.Init();
		}
	}

	void OnGameReset()
	{
		Stop();
	}

	void OnGameOver()
	{
		Stop();
		Save();
	}

	void OnGameUnloaded()
	{
		Stop();
		Save();
	}

	void Stop()
	{
		foreach(Mission mission in allMissions)
			if(mission)
				mission.enabled = false;
	}

	/// <summary>
	/// Builds a new active list: each completed mission gives its slot to the next mission not
	/// completed and not active, so the others keep their places; free slots are filled the same
	/// way. With nothing left to take, a completed mission's slot is dropped.
	/// </summary>
	void ReplaceCompleted()
	{
		List<Mission> waiting = allMissions.FindAll(m => !m.Completed && !activeMissions.Contains(m));
		List<Mission> missions = new List<Mission>();

		foreach(Mission mission in activeMissions)
		{
			if(!mission.Completed)
				missions.Add(mission);
			else if(waiting.Count > 0)
			{
				missions.Add(waiting[0]);
				waiting.RemoveAt(0);
			}
		}

		missions.AddRange(waiting.Take(activeCount - missions.Count));
		activeMissions = missions;
	}

	void Load()
	{
		// With load false, saved state is ignored and missions keep the values set in the scene.
		if(!load)
			return;

		Mission mission;

		// Saved ids that match no child mission are skipped.
		foreach(Mission.Data data in Data.Load().missions)
			if(missionDictionary.TryGetValue(data.ID, out mission))
				mission.Restore(data);
	}

	public void Save()
	{
		Data.Save(allMissions.Select(mission => mission.Save()).ToList());
	}

	public class Data : PersistentData
	{
		public Data() : base(fileName)
		{
			missions = new List<Mission.Data>();
		}

		public Data(List<Mission.Data> missions) : base(fileName)
		{
			this.missions = missions;
		}

		public static Data Load()
		{
			Data d = (Data)new Data().ReadXML();

			if(d == null)
				return new Data();

			return d;
		}

		public static void Save(List<Mission.Data> missions)
		{
			new Data(missions).WriteXML();
		}

		static string fileName = "Missions.xml";

		public List<Mission.Data> missions;
	}
}
