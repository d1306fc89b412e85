/*
 * Plays sound effects in response to static game and mission events, finding clips by name in a
 * dictionary built from the inspector list. One-shot effects rotate through audioSources. Looping
 * effects such as walking or running rotate through loopedAudioSources and are stopped by matching
 * the clip each source holds. The static IsOn and ToggleOnOff switch all one-shot sources between
 * silent and the first source's starting volume. Awake builds the dictionary and registers every
 * handler, and OnDestroy removes those handlers again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FXManager : MonoBehaviour 
{
	[Serializable]
	public class AudioInformation
	{
		public string name;
		public AudioClip audioClip;
	}
	
	public List<AudioSource> audioSources;
	public List<AudioSource> loopedAudioSources;
	public List<AudioInformation> audios;

	Dictionary<string, AudioClip> audioDictionary;
	int index;
	int loopedIndex;
	
	float initialVolume;

	static FXManager _instance;
	/// <summary>
	/// Returns the instance set in Awake, or searches the scene when none is cached; the result may
	/// still be null.
	/// </summary>
	static FXManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (FXManager)FindObjectOfType(typeof(FXManager));
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		index = 0;
		loopedIndex = 0;
		
		// Needs at least one entry in audioSources; this volume is the level ToggleOnOff restores.
		initialVolume = audioSources[0].volume;
		
		audioDictionary = new Dictionary<string, AudioClip>();
		foreach (AudioInformation info in audios)
		{
			// Dictionary.Add throws on a repeated name, so every name in audios must be unique.
			audioDictionary.Add(info.name, info.audioClip);
		}

		// These handlers sit on static events, so OnDestroy must remove each one to keep a
		// destroyed object from being called.
		GameManager.OnPepperEffectBegan += OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded += OnPepperEffectEnd;
		GameManager.OnFoodTaken += OnPlayerEat;
		GameManager.OnBottleTaken += OnPlayerDrink;
		GameManager.OnCoinsUpdated += OnCoinCollected;
		GameManager.OnPepperTaken += OnPlayerEatPepper;
		GameManager.OnSatisfactionFull += OnCharacterChange;
		GameManager.OnGUIButton += OnGUIButtonPressed;
		GameCycle.OnGameQuit += OnGameQuit;
		MissionManager.OnPartialMissionCompleted += OnPartialMissionCompleted;
		MissionManager.OnMissionCompleted += OnMissionCompleted;
	}
	
	void OnDestroy()
	{
		GameManager.OnPepperEffectBegan -= OnPepperEffectBegan;
		GameManager.OnPepperEffectEnded -= OnPepperEffectEnd;
		GameManager.OnFoodTaken -= OnPlayerEat;
		GameManager.OnBottleTaken -= OnPlayerDrink;
		GameManager.OnCoinsUpdated -= OnCoinCollected;
		GameManager.OnPepperTaken -= OnPlayerEatPepper;
		GameManager.OnSatisfactionFull -= OnCharacterChange;
		GameManager.OnGUIButton -= OnGUIButtonPressed;
		GameCycle.OnGameQuit -= OnGameQuit;
		MissionManager.OnPartialMissionCompleted -= OnPartialMissionCompleted;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
	}

	public static bool IsOn()
	{
		if (Instance == null)
			return false;

		bool on = true;
		foreach (AudioSource audioSource in Instance.audioSources)
		{
			// True only if every source is audible; an empty list yields true.
			on = on && audioSource.volume != 0;
		}

		return on;
	}
	
	public static void ToggleOnOff()
	{
		if (Instance == null)
			return;
		
		foreach (AudioSource audioSource in Instance.audioSources)
		{
			// Flips between silent and the starting level: with initialVolume 0.8, a source at 0.8
			// becomes 0 and one at 0 becomes 0.8.
			audioSource.volume = Instance.initialVolume - audioSource.volume;
		}
	}

	void PlayFX(string fx) 
	{
		if(audioDictionary.ContainsKey(fx))
		{
			audioSources[index].PlayOneShot(audioDictionary[fx]);
			// Advances round robin: with three sources the index runs 0, 1, 2, 0.
			index = (index + 1) % audioSources.Count;
		}
		else
		{
			Debug.LogWarning("FXManager::PlayFX: Key " + fx + " not found!");
		}
	}
	
	void PlayContinuousFX(string name) 
	{
		if(audioDictionary.ContainsKey(name))
		{
			// Replaces the clip on the next looped source in rotation even if that source is still
			// playing something else.
			loopedAudioSources[loopedIndex].clip = audioDictionary[name];
			loopedAudioSources[loopedIndex].Play();
			loopedIndex = (loopedIndex + 1) % loopedAudioSources.Count;
		}
		else
		{
			Debug.LogWarning("FXManager::PlayContinuousFX: Key " + name + " not found!");
		}
	}
	
	void StartWalkingSound()
	{
		foreach(AudioSource source in loopedAudioSources)
		{
			// Indexing the dictionary throws if no walk clip is registered; if any looped source
			// already plays it, nothing new starts.
			if(source.isPlaying && source.clip == audioDictionary["walk"])
				return;
		}
		
		PlayContinuousFX("walk");
	}
	
	void StopWalkingSound()
	{
		foreach(AudioSource source in loopedAudioSources)
		{
			if(source.isPlaying && source.clip == audioDictionary["walk"])
				source.Stop();
		}
	}
	
	void StartRunningSound()
	{
		foreach(AudioSource source in loopedAudioSources)
		{
			if(source.isPlaying && source.clip == audioDictionary["run"])
				return;
		}

		PlayContinuousFX("run");
	}
	
	void StopRunningSound()
	{
		foreach(AudioSource source in loopedAudioSources)
		{
			if(source.isPlaying && source.clip == audioDictionary["run"])
				source.Stop();
		}
	}
	
	void HandleSwipe(Vector2 fingerPos)
	{
		PlayFX("swipe");
	}
	
	void OnPepperEffectBegan()
	{
		StartWalkingSound();
	}
	
	void OnPepperEffectEnd()
	{
		StopWalkingSound();
	}
	
	void OnGUIButtonPressed()
	{
		PlayFX("button");
	}
	
	void OnPlayerWalking()
	{
		StopRunningSound();
		StartWalkingSound();
	}
	
	void OnPlayerRunning()
	{
		StopWalkingSound();
		StartRunningSound();
	}
	
	void OnPlayerEat(Food food, bool discovery)
	{
		PlayFX("eat");
	}
	
	void OnPlayerDrink(Bottle bottle)
	{
		PlayFX("drink");
	}
	
	void OnPlayerEatPepper()
	{
		PlayFX("pepperburn");
	}
	
	void OnCombo()
	{
		PlayFX("combo");
	}
	
	void OnCoinCollected(int coins)
	{
		PlayFX("coins");
	}
	
	void OnSpecialDrink()
	{
		PlayFX("drink");
	}
	
	void OnGoalReached()
	{
		PlayFX("goal");
	}
	
	void OnGoalFailed()
	{
		PlayFX("fail");
	}
	
	void OnCharacterChange()
	{
		PlayFX("characterchange");
	}
		
	void OnMissionCompleted(Mission mission)
	{
		PlayFX("mission");
	}

	void OnPartialMissionCompleted(Mission mission)
	{
		PlayFX("mission_partial");
	}
	
	void OnGameQuit()
	{
		foreach (AudioSource source in loopedAudioSources)
			source.Stop();
	}
}
