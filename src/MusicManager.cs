/*
 * Plays background music through one AudioSource, driven by static game-cycle events and by static
 * wrappers that do nothing when no instance exists. A single named track plays on loop. At game
 * start in normal mode, one track is picked at random from a base soundtrack plus those of
 * completed soundtrack collectables. The source pauses and resumes with the game, and ToggleOnOff
 * switches its volume between zero and the level read in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MusicManager : MonoBehaviour
{
	[Serializable]
	public class AudioInformation
	{
		public string name;
		public AudioClip audioClip;
	}
	
	public AudioSource audioSource;
	public List<AudioInformation> musics;
	
	Dictionary<string, AudioClip> musicDictionary;
	
	int index;
	float initialVolume;
	
	string activeMusic;
	
	static MusicManager _instance;
	static MusicManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (MusicManager)FindObjectOfType(typeof(MusicManager));
			return _instance;
		}
	}
	
	void Awake() 
	{	
		_instance = this;
		index = 0;
		
		initialVolume = audioSource.volume;
		
		musicDictionary = new Dictionary<string, AudioClip>();
		foreach (AudioInformation info in musics)
		{
			musicDictionary.Add(info.name, info.audioClip);
		}

		GameCycle.OnGameQuit += OnGameQuit;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGamePaused += OnGamePaused;
		GameCycle.OnGameResumed += OnGameResumed;
	}
	
	
	void Update()
	{
	}
	
	void OnDestroy()
	{
		GameCycle.OnGameQuit -= OnGameQuit;
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGamePaused -= OnGamePaused;
		GameCycle.OnGameResumed -= OnGameResumed;
	}

	public static bool IsOn()
	{
		if (Instance == null)
			return false;
			
		return Instance.audioSource.volume != 0;
	}
	
	public static void ToggleOnOff()
	{
		if (Instance == null)
			return;
		
		// Swaps between 0 and the starting level, e.g. 0.6 to 0 and back to 0.6.
		Instance.audioSource.volume = Instance.initialVolume - Instance.audioSource.volume;
	}

	public static void PlayMusicStatic(string name)
	{
		if (Instance == null)
			return;

		Instance.PlayMusic(name);
	}

	public static void StopStatic()
	{
		if (Instance == null)
			return;
		
		Instance.Stop();
	}

	void PlayMusic(string name)
	{
		activeMusic = name;
		enabled = false;

		audioSource.loop = true;		
		audioSource.Stop();
		// A name missing from the dictionary leaves the source stopped, yet it is still recorded
		// as active.
		if (musicDictionary.ContainsKey(activeMusic))
		{
			audioSource.clip = musicDictionary[activeMusic];
			audioSource.Play();
		}
	}
	
	List<string> playList;
	void PlayMusic(List<string> playList)
	{
		// Stores the list and enables the component with looping off, without starting any clip
		// here.
		audioSource.loop = false;		
		audioSource.Stop();
		this.playList = playList;
		enabled = true;
	}
	
	void Stop()
	{
		audioSource.Stop();
	}

	string NextMusic()
	{
		// The index grows without bound and wraps by modulo: with two entries, successive calls
		// return entries 0, 1, 0.
		return playList[index++ % playList.Count];
	}

	void HandleScreenManagerOnScreenChanged (string previous, string current)
	{
	}
	
	void OnGameLoaded()
	{
		List<string> playList = new List<string>();
		playList.Add ("play");

		List<Collectable> soundtracks = CollectableManager.Collectables(Collectable.Category.Soundtrack);
		foreach (Collectable collectable in soundtracks)
		{
			if (!collectable.Completed)
				continue;

			// Every completed collectable in the Soundtrack category is assumed to be a
			// SoundtrackCollectable; the cast throws otherwise.
			SoundtrackCollectable asSoundtrack = (SoundtrackCollectable)collectable;
			playList.Add(asSoundtrack.Soundtrack);
		}
		
		// More than one entry means at least one soundtrack was unlocked; otherwise only the
		// looping play track runs.
		if (playList.Count > 1)
		{
			PlayMusic(playList);
		}
		else
		{
			PlayMusic("play");
		}
	}
	
	void OnGameInit(GameMode mode)
	{
		List<string> playList = new List<string>();
		playList.Add("soundtrack1");
		
		List<Collectable> soundtracks = CollectableManager.Collectables(Collectable.Category.Soundtrack);
		foreach (Collectable collectable in soundtracks)
		{
			if (!collectable.Completed)
				continue;
			
			SoundtrackCollectable asSoundtrack = (SoundtrackCollectable)collectable;
			playList.Add(asSoundtrack.Soundtrack);
		}
			
		if (mode == GameMode.Normal)
			PlayMusic(playList[UnityEngine.Random.Range(0, playList.Count)]);
	}
	
	void OnGameQuit()
	{
		Stop();
	}
	
	void OnGamePaused()
	{
		audioSource.Pause();
	}
	
	void OnGameResumed()
	{
		audioSource.Play();
	}
}
