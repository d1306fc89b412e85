/*
 * Handles sound effects and music in one component, looking up effect and music clips by name in
 * two dictionaries built in Awake from inspector lists. One-shot effects rotate through
 * fxAudioSources and looping walk and run effects through fxloopedAudioSources. Music plays on a
 * single source that switches only when a different track name is requested. Static wrappers
 * forward to the scene instance and return quietly when none exists. Game events drive the
 * effects, while load and quit switch between the play and menu tracks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundController : MonoBehaviour 
{
	public List<AudioSource> fxAudioSources;
	public List<AudioSource> fxloopedAudioSources;
	public AudioSource musicAudioSource;
	public List<AudioInformation> fx;
	public List<AudioInformation> music;
	
	int index;
	int indexLooped;
	Dictionary<string, AudioClip> fxDictionary;
	Dictionary<string, AudioClip> musicDictionary;
	
	static SoundController _instance;
	[System.Serializable]
	public class AudioInformation
	{
		public string Name;
		public AudioClip audioClip;
	}
	
	static SoundController Instance 
	{
		get 
		{ 
			// Falls back to a scene search when nothing is cached and prints a message when none
			// is found, so callers still need their own null check.
			if(_instance == null) 
				_instance = (SoundController) FindObjectOfType(typeof(SoundController));
			
			if(_instance == null)
				print("SoundController not loaded");
			
			return _instance;
		}
	}
	
	void Awake() 
	{
		_instance = this;
		index = 0;
		
		fxDictionary = new Dictionary<string, AudioClip>();
		musicDictionary = new Dictionary<string, AudioClip>();
		foreach(AudioInformation info in fx)
		{
			// Add throws on a repeated Name, in either list.
			fxDictionary.Add(info.Name, info.audioClip);
		}
		foreach(AudioInformation info in music)
		{
			musicDictionary.Add(info.Name, info.audioClip);
		}
		
		GameManager.OnGUIButton += OnGUIButtonPressed;
		GameManager.OnPepperEffectBegan += OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded += OnPepperEffectEnd;
		GameManager.OnFoodTaken += OnPlayerEat;
		GameManager.OnCoinsUpdated +=OnCoinCollected;
		GameManager.OnPepperTaken += OnPlayerEatPepper;
		GameManager.OnSatisfactionFull += OnCharacterChange;
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameQuit += OnGameQuit;
		
		// Starts the menu track at once, before any screen or cycle event arrives.
		HandleScreenManagerOnScreenChanged("mainmenu");
	}
	
	void OnDestroy()
	{
		GameManager.OnGUIButton -= OnGUIButtonPressed;
		GameManager.OnPepperEffectBegan -= OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded -= OnPepperEffectEnd;
		GameManager.OnFoodTaken -= OnPlayerEat;
		GameManager.OnCoinsUpdated -=OnCoinCollected;
		GameManager.OnPepperTaken -= OnPlayerEatPepper;
		GameManager.OnSatisfactionFull -= OnCharacterChange;
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameQuit -= OnGameQuit;
	}
	
	public static void PlayMusic(string name)
	{
		if (Instance == null)
			return;
		
		Instance.playMusic(name);
	}
	
	public static void PlayFX(string name) 
	{
		if(Instance == null)
			return;
		
		Instance.playFX(name);
	}
	
	public static void PlayContinuousFX(string name)
	{
		if (Instance == null)
			return;
		
		Instance.playContinuousFX(name);
	}

	public static void ToggleMusic(bool enable)
	{
		
	}
	
	public static void ToggleSound(bool enable)
	{
		
	}

	void playFX(string name) 
	{
		if(fxDictionary.ContainsKey(name))
		{
			fxAudioSources[index].PlayOneShot(fxDictionary[name]);
			// Round robin: with two sources the index runs 0, 1, 0.
			index = (index + 1) % fxAudioSources.Count;
		}
		else
		{
			Debug.LogError("SoundController.playFX: Key " + name + " not found!");
		}
	}
	
	void playContinuousFX(string name)
	{
		print ("Playing continuous sfx " + name);
		if(fxDictionary.ContainsKey(name))
		{
			fxloopedAudioSources[indexLooped].clip = fxDictionary[name];
			fxloopedAudioSources[indexLooped].Play();
			// indexLooped is never reset in Awake and starts at the field default of 0; the next
			// looped source is overwritten even if it is still playing.
			indexLooped = (indexLooped + 1) % fxloopedAudioSources.Count;
		}
		else
		{
			Debug.LogError("SoundController.playFX: Key " + name + " not found!");
		}
	}
	
	void playMusic(string name)
	{
		// Repeating the current name does nothing, so a playing track is not restarted, e.g. when
		// OnGameQuit asks for menu while menu already plays.
		if(activeMusic == name)
			return;
		
		// Recorded before the lookup, so a missing name leaves silence and a second request for
		// the same name is also ignored.
		activeMusic = name;
		
		musicAudioSource.Stop();
		
		if(musicDictionary.ContainsKey(name))
		{
			musicAudioSource.clip = musicDictionary[name];
			musicAudioSource.Play();
		}
	}
	
	string activeMusic = "??????????";
	
	void startWalkingSound()
	{
		foreach(AudioSource source in fxloopedAudioSources)
		{
			 // Throws KeyNotFoundException if fx has no walk entry; returns early when a looped
			 // source already plays it, so walking never stacks.
			 if(source.isPlaying && source.clip == fxDictionary["walk"])
				return;
		}
		
		playContinuousFX("walk");	
	}
	
	void stopWalkingSound()
	{
		foreach(AudioSource source in fxloopedAudioSources)
		{
			 // Stops every looped source playing the walk clip, not only the first.
			 if(source.isPlaying && source.clip == fxDictionary["walk"])
				source.Stop();
		}
	}
	
	void startRunningSound()
	{
		foreach(AudioSource source in fxloopedAudioSources)
		{
			 if(source.isPlaying && source.clip == fxDictionary["run"])
				return;
		}
		
		playContinuousFX("run");	
	}
	
	void stopRunningSound()
	{
		foreach(AudioSource source in fxloopedAudioSources)
		{
			 if(source.isPlaying && source.clip == fxDictionary["run"])
				source.Stop();
		}
	}

	void HandleSwipe(Vector2 fingerPos)
	{
		playFX("swipe");
	}
	
	void OnPepperEffectBegan()
	{
		startWalkingSound();
	}
	
	void OnPepperEffectEnd()
	{
		stopWalkingSound();
	}
	
	void HandleScreenManagerOnScreenChanged (string screen)
	{
		if(screen == "mainmenu") 
			playMusic("menu");
	}
	
	void OnGUIButtonPressed()
	{
		playFX("button");
	}

	void OnPlayerWalking()
	{
		stopRunningSound();
		startWalkingSound();
	}
	
	void OnPlayerRunning()
	{
		stopWalkingSound();
		startRunningSound();
	}
	
	void OnPlayerEat(Food food, bool isFavourite)
	{
		playFX("eat");
	}
	
	void OnPlayerEatPepper()
	{
		playFX("pepperburn");
	}
	
	void OnCombo()
	{
		playFX("combo");
	}
	
	void OnCoinCollected(int coins) 
	{
		playFX("coins");
	}
	
	void OnSpecialDrink()
	{
		playFX("drink");
	}
	
	void OnGoalReached()
	{
		playFX("goal");
	}
	
	void OnGoalFailed()
	{
		playFX("fail");
	}
	
	void OnGameLoaded()
	{
		playMusic("play");
	}
	
	void OnCharacterChange()
	{
		playFX("characterchange");
	}
	
	void OnGameQuit()
	{
		playMusic("menu");
		
		// Also silences every looped effect, whatever clip it holds.
		foreach (AudioSource source in fxloopedAudioSources)
			source.Stop();
	}
}
