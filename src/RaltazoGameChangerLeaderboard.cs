/*
 * Answers Leaderboard requests for the leaderboard named scoreLeaderboard by sending scores and
 * page navigation to GCManager; requests for any other name are ignored.
 */
using UnityEngine;

public class RaltazoGameChangerLeaderboard : MonoBehaviour 
{
	public string scoreLeaderboard = "Score";

	void Start()
	{
		Leaderboard.OnOpen += OnOpen;
	    Leaderboard.OnReportScore += OnReportScore;
	}
	
	void OnDestroy()
	{
		Leaderboard.OnOpen -= OnOpen;
	    Leaderboard.OnReportScore -= OnReportScore;
	}
    
	void OnReportScore (string leaderboardName, long score)
	{
		if(leaderboardName.Equals(scoreLeaderboard))
		{
			GCManager.SetGameScore((int)score);
		}
	}
	
	void OnOpen (string leaderboardName)
	{
		if(leaderboardName.Equals(scoreLeaderboard))
		{
			// Raising DidOpen first fires Leaderboard.OnLeaderboardOpened, which
			// GameChangerManager uses to disable NGUI before the page opens.
			Leaderboard.DidOpen();
			GCManager.GoToPage(GCManager.PageName.LeaderBoard_Page);
		}
	}
}
