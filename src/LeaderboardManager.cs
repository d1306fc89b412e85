/*
 * Reports each new best score from Profile to the leaderboard entry named "Score". It subscribes
 * in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {
  static LeaderboardManager _instance;

  static LeaderboardManager Instance {
    get {
      if (_instance == null) {
        _instance =(LeaderboardManager)FindObjectOfType(typeof(LeaderboardManager));
      }

      return _instance;
    }
  }

  void Awake() {
    Profile.OnNewBestScore+=OnNewBestScore;
  }

  void OnDestroy() {
    Profile.OnNewBestScore-=OnNewBestScore;
  }

  void OnNewBestScore(int score) {
    Leaderboard.ReportScore("Score",score);
  }
}
