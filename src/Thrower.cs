/*
 * Base for objects that throw food on a timer, with speed and spin scaled by a slow factor. It
 * follows the game cycle: it runs only in normal mode, stops at game over and reruns the subclass
 * Start on reset. Changing SlowFactor rescales the throw speed and spin from the inspector values.
 * Each real change in speed raises OnVelocityChanged with the ratio of new speed to old.
 */
using System;
using UnityEngine;

public abstract class Thrower : MonoBehaviour {
  public bool waitTimer;
  public float velocityMagnitude;
  public float torqueMagnitude;

  protected float timer;
  protected float _spawnRate;

  protected float _velocityMagnitude;
  protected float _torqueMagnitude;

  protected float _slowFactor;
  protected float _frenzyFactor;
  protected float _rateFactor;

  public event Action<float> OnVelocityChanged;

  public float SlowFactor {
    get {
      return _slowFactor;
    }
    set {
      if (_slowFactor == value) {
        return;
      }

      _slowFactor = value;
      // Always scales from the inspector value, not the current one, so repeated factors do not
      // compound: velocityMagnitude 10 with factor 0.5 gives 5.
      VelocityMagnitude = velocityMagnitude*_slowFactor;
      _torqueMagnitude = torqueMagnitude*_slowFactor;
    }
  }

  public virtual float FrenzyFactor {
    get {
      return _frenzyFactor;
    }
    set {
      if (_frenzyFactor == value) {
        return;
      }

      _frenzyFactor = value;
    }
  }

  protected abstract float SpawnRate { get; }

  protected float VelocityMagnitude {
    get {
      return _velocityMagnitude;
    }
    set {
      if (_velocityMagnitude == value) {
        return;
      }

      // The event gets the new speed divided by the old one, so listeners can rescale what is
      // already moving: a change from 10 to 5 sends 0.5.
      var lastVelocity = _velocityMagnitude;
      _velocityMagnitude = value;

      if (OnVelocityChanged != null) {
        OnVelocityChanged(_velocityMagnitude/lastVelocity);
      }
    }
  }

  protected virtual bool WaitTimer {
    get {
      return waitTimer;
    }
  }

  protected abstract void Start();

  protected virtual void Awake() {
    GameCycle.OnGameInit+=OnGameInit;
    GameCycle.OnGameReset+=OnGameReset;
    GameCycle.OnGameOver+=OnGameOver;
  }

  protected virtual void OnDestroy() {
    GameCycle.OnGameInit-=OnGameInit;
    GameCycle.OnGameReset-=OnGameReset;
    GameCycle.OnGameOver-=OnGameOver;
  }

  private void OnGameInit(GameMode mode) {
    // Any other game mode switches the thrower off for that game.
    enabled = mode==GameMode.Normal;
  }

  private void OnGameReset() {
    // A reset reruns the subclass setup, because Start is only called again here.
    Start();
  }

  private void OnGameOver() {
    enabled = false;
  }
}
