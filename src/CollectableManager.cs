/*
 * Owns every Collectable under its object, indexes them by id and saves their state to an XML file
 * through the nested Data class. Awake gathers the collectables, disables them, restores saved
 * state, then subscribes to the game cycle. Collectables are enabled when a game loads. State is
 * saved at game over, and again on unload after the collectables are disabled. Completion notices
 * from collectables pass through the static methods to the public events, which fire only while an
 * instance exists.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;


public class CollectableManager : MonoBehaviour
{
	static CollectableManager _instance;
	public bool load = true;

	private Dictionary<string, Collectable> collectableDictionary;
	private List<Collectable> allCollectables;

	public static event Action<Collectable, int> OnCollectableAlmostCompleted;
	public static event Action<Collectable>      OnCollectableCompleted;

	public static List<Collectable> AllCollectables
	{
		get
		{
			if(Instance == null)
				return new List<Collectable>();

			return Instance.allCollectables;
		}
	}

	static CollectableManager Instance
	{
		get
		{
			if(_instance == null)
				_instance = (CollectableManager)FindObjectOfType(typeof(CollectableManager));
			
			return _instance;
		}
	}

	void Awake()
	{
		// Set directly so the static accessors find this instance without a lookup.
		_instance = this;

		allCollectables = GetComponentsInChildren<Collectable>().ToList();
		// They stay disabled until a game loads, which also turns off each handler so no progress
		// counts between games.
		allCollectables.ForEach(c => c.enabled = false);
		// ToDictionary throws if two collectables share an id.
		collectableDictionary = allCollectables.ToDictionary(collectable => collectable.ID);

		Load();

		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameOver += OnGameOver;
		GameCycle.OnGameUnloaded += OnGameUnloaded;
	}

	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameOver -= OnGameOver;
		GameCycle.OnGameUnloaded -= OnGameUnloaded;
	}

	public static List<Collectable> Collectables(Collectable.Category type)
	{
		if(Instance == null)
			return new List<Collectable>();

		return Instance.allCollectables.FindAll(c => c.Type == type);
	}

	public static void OnCompleted(Collectable collectable)
	{
		if(Instance == null)
			return;

		if(OnCollectableCompleted != null)
			OnCollectableCompleted(collectable);
	}

	public static void OnAlmostCompleted(Collectable collectable, int remaining)
	{
		if(Instance == null)
			return;

		if(OnCollectableAlmostCompleted != null)
			OnCollectableAlmostCompleted(collectable, remaining);
	}

	void OnGameOver()
	{
		Save();
	}

	void OnGameLoaded()
	{
		foreach(var collectable in allCollectables)
			collectable.enabled = true;
	}

	void OnGameUnloaded()
	{
		foreach(var collectable in allCollectables)
			if(collectable)
				collectable.enabled = false;

		Save();
	}

	void Load()
	{
		// With load false, saved state is ignored and collectables keep the values set in the
		// scene.
		if(!load)
			return;

		List<Collectable.Data> collectables = Data.Load().collectables;
		
		// A saved id that matches no child collectable is skipped.
		foreach(Collectable.Data data in collectables)
			if(collectableDictionary.ContainsKey(data.ID))
				collectableDictionary[data.ID].Restore(data);
	}

	public void Save()
	{
		List<Collectable.Data> collectables = new List<Collectable.Data>();

		// Writes every collectable, completed or not, replacing the whole file.
		foreach(Collectable collectable in collectableDictionary.Values)
			collectables.Add(collectable.Save());

		Data.Save(collectables);
	}

	public void Clear()
	{
		Data.Clear();
	}	

	/// <summary>
	/// Builds five placeholders per category, such as Wallpaper1 to Wallpaper5. Each gets a
	/// component found by the name WallpaperCollectable and a child holding a base handler, and its
	/// id, title and description are all set to the same name.
	/// </summary>
	void CreateObjects()
	{
		int itemNumbers = 5;
		
		List<string> collectableTypes = new List<string>{"Wallpaper", "Soundtrack", "Fact", "Picture"};
		
		for(int i = 0; i < collectableTypes.Count; i++)
		{
			GameObject parent = new GameObject(collectableTypes[i]);
			parent.transform.parent = transform;

			for(int j = 1; j < itemNumbers + 1; j++)
			{
				GameObject collectableHolder = new GameObject(collectableTypes[i] + j);
				collectableHolder.transform.parent = parent.transform;
				
				Collectable collectable		= (Collectable)collectableHolder.AddComponent(collectableTypes[i] + "Collectable");
				collectable.id 				= collectableTypes[i] + j;
				collectable.title			= collectableTypes[i] + j;
				collectable.description	= collectableTypes[i] + j;
				collectable.icon			= collectableTypes[i];
				
				GameObject handlerHolder = new GameObject("Handler");
				handlerHolder.transform.parent = collectableHolder.transform;
				
				CollectableHandler handler 	= handlerHolder.AddComponent<CollectableHandler>();
				collectable.handler			= handler;
				handler.collectable			= collectable;
			}
		}
	}

	public class Data : PersistentData
	{
		public Data() : base(fileName)
		{
			collectables = new List<Collectable.Data>();
		}

		public Data(List<Collectable.Data> collectables) : base(fileName)
		{
			this.collectables = collectables;
		}

		public static Data Load()
		{
			// When ReadXML yields null, an empty Data is returned so Load always has a list to
			// iterate.
			Data d = (Data)new Data().ReadXML();

			if(d == null)
				return new Data();

			return d;
		}

		public static void Save(List<Collectable.Data> collectables)
		{
			new Data(collectables).WriteXML();
		}

		public static void Clear()
		{
			new Data().DeleteXML();
		}

		/// <summary>
		/// Every Data instance reads and writes this same file.
		/// </summary>
		static string fileName = "Collectables.xml";

		public List<Collectable.Data> collectables;
	}
}
