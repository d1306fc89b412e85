/*
 * Holds the chosen player index on a scene object found on first use. NextPlayer and
 * PreviousPlayer wrap around within maxPlayers.
 */
using UnityEngine;

public class PlayerSelection : MonoBehaviour {
  static PlayerSelection _instance;
  public int playerSelected;
  public int maxPlayers = 4;

  static PlayerSelection Instance {
    get {
      if (_instance == null) {
        _instance =(PlayerSelection)FindObjectOfType(typeof(PlayerSelection));
      }

      return _instance;
    }
  }

  public static int PlayerSelected {
    get {
      // With no PlayerSelection in the scene it reads as -1, and writes are ignored.
      if (!Instance) {
        return -1;
      }

      return Instance.playerSelected;
    }

    set {
      if (Instance) {
        Instance.playerSelected = value;
      }
    }
  }

  public static void NextPlayer() {
    Instance.playerSelected++;
    // Wraps forward: with maxPlayers 4, index 3 becomes 0.
    Instance.playerSelected%=Instance.maxPlayers;
  }

  public static void PreviousPlayer() {
    Instance.playerSelected--;
    if (Instance.playerSelected<0) {
      // Wraps backward: index 0 becomes maxPlayers-1, so 3 for 4 players.
      Instance.playerSelected = Instance.maxPlayers-1;
    }
  }
}
