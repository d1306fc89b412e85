/*
 * Static relay between game code and a platform leaderboard handler. Open and ReportScore raise
 * OnOpen and OnReportScore for a handler to act on. That handler reports back through DidOpen,
 * DidClose and Error, which raise the opened, closed and error events. Every call does nothing
 * unless a Leaderboard component exists in the scene, whatever listeners are attached.
 */
using System;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
	public enum Exception
	{
		NotAvailable,
		NotAuthorized,
		ReportScoreFailed,
		NotFoundId
	}

	public static event Action OnLeaderboardOpened;
	public static event Action OnLeaderboardClosed;

	public static event Action<string> OnOpen;
	public static event Action<Exception> OnError;
	public static event Action<string, long> OnReportScore;

	private static Leaderboard _instance;
	
	/// <summary>
	/// Returns the cached component, or searches the scene when nothing is cached, as when a call
	/// comes before Awake.
	/// </summary>
	private static Leaderboard Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Leaderboard)GameObject.FindObjectOfType(typeof(Leaderboard));
			}
			
			return _instance;
		}
	}
		
	void Awake()
	{
		_instance = this;
	}	
	
	public static void Open(string leaderboardName)
	{
		if(Instance == null)
			return;
		
		if(OnOpen != null)
			OnOpen(leaderboardName);
	}
    
	public static void ReportScore(string leaderboardName, long score)
	{
		if(Instance == null)
			return;
		
		if(OnReportScore != null)
			OnReportScore(leaderboardName, score);
	}
	
	public static void DidOpen()
	{
		if(Instance == null)
			return;
		
		if(OnLeaderboardOpened != null)
			OnLeaderboardOpened();
	}
	
	public static void DidClose()
	{
		if(Instance == null)
			return;
		
		if(OnLeaderboardClosed != null)
			OnLeaderboardClosed();
	}
	
	public static void Error(Exception exception)
	{
		if(Instance == null)
			return;
		
		if(OnError != null)
			OnError(exception);
	}	
}
