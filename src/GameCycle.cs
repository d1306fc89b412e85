/*
 * Static game-state controller that drives pause, play and game-over through Time.timeScale and
 * broadcasts each transition as a static event. On start it raises OnGameLoaded, waits one frame
 * and pauses. InitGame then resumes time and records the start. GameOver stops play and raises
 * OnGameOver after an optional delay. Static entry points do nothing when no instance is in the
 * scene.
 */
using UnityEngine;
using System.Collections;

public class GameCycle : MonoBehaviour
{
	public float timeIncrease = 2;
	public float timeToGameOver = 3;
	
	private bool playing;
	private bool paused;
	
	private float timeScale = 1;
	private float startGameTime;
	private float lastGameTime;

	public static event System.Action OnGameLoaded;
	public static event System.Action<GameMode> OnGameInit;
	public static event System.Action<GameMode> OnGameModeChanged;
	public static event System.Action OnGamePaused;
	public static event System.Action OnGameResumed;
	public static event System.Action OnGameReset;
	public static event System.Action OnGameOver;
	public static event System.Action OnGameQuit;
	public static event System.Action OnGameUnloaded;

	private static GameCycle _instance;
	private static GameCycle Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameCycle)) as GameCycle;
			}

			return _instance;
		}
	}
	
	public static float Duration
	{
		get
		{
			if (Instance == null) return 0;
			
			// Time.time is scaled, so paused stretches are not counted; after game over the span
			// is frozen at lastGameTime.
			return (Instance.playing) ? Time.time - Instance.startGameTime :
										Instance.lastGameTime - Instance.startGameTime;
		}
	}

	private void OnEnable ()
	{
		timeScale = 1;
	}
	
	private IEnumerator Start ()
	{
		if (OnGameLoaded != null) OnGameLoaded();

		yield return null;

		Pause();
	}
	
	private void OnDestroy ()
	{
		// Restores the normal scale so a pause does not carry over after this object is gone.
		Time.timeScale = timeScale;
		
		if (OnGameUnloaded != null) OnGameUnloaded();
	}

	public static void InitGame (GameMode gameMode)
	{
		if (Instance == null) return;
		
		Instance.playing = true;
		
		Instance.startGameTime = Time.time;
		
		Instance.Play();
		
		if (OnGameInit != null) OnGameInit(gameMode);
	}
	
	public static void ResetGame ()
	{
		if (Instance == null) return;
		
		Instance.Pause();
		
		if (OnGameReset != null) OnGameReset();
	}
	
	public static void PauseGame ()
	{
		if (Instance == null) return;
		
		Instance.Pause();
		
		if (OnGamePaused != null) OnGamePaused();
	}
	
	public static void ResumeGame ()
	{
		if (Instance == null) return;
		
		Instance.Play();
		
		if (OnGameResumed != null) OnGameResumed();
	}
	
	public static void QuitGame ()
	{
		if (OnGameQuit != null) OnGameQuit();
	}

	public static void GameOver (bool wait)
	{
		if (Instance == null) return;
		
		Instance.playing = false;
		
		Instance.lastGameTime = Time.time;
		
		// With wait the delay is timeToGameOver seconds, otherwise zero.
		Instance.StartCoroutine(Instance.WaitAndGameOver((wait) ? Instance.timeToGameOver : 0));
	}
	
	public static void ChangeGameMode (GameMode gameMode)
	{
		if (Instance == null) return;
		
		if (OnGameModeChanged != null) OnGameModeChanged(gameMode);
	}

	private void Pause ()
	{
		Time.timeScale = 0;
		paused = true;
	}
	
	private void Play ()
	{
		Time.timeScale = timeScale;
		paused = false;
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time; afterwards time is left paused and the component disables
	/// itself before OnGameOver is raised.
	/// </summary>
	private IEnumerator WaitAndGameOver (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		Pause();

		playing = false;
		enabled = false;
		
		if (OnGameOver != null) OnGameOver();
	}
	
	private void OnApplicationPause ()
	{
		// Pauses only an active, unpaused game so OnGamePaused is not raised twice.
		if (playing && !paused) PauseGame();
	}
}
