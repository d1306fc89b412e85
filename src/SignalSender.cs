/*
 * Sends a signal to a set of receivers, each by a coroutine started on the sender. When onlyOnce
 * is set, only the first send goes out until Reset is called.
 */
using UnityEngine;

[System.Serializable]
public class SignalSender {
  public ReceiverItem[] receivers;
  public bool onlyOnce;

  bool hasFired;

  public SignalSender(GameObject go, bool onlyOnce) {
    receivers = new ReceiverItem[1];
    receivers[0] = new ReceiverItem(go);
    
    this.onlyOnce = onlyOnce;
  }

  public SignalSender(ReceiverItem receiver, bool onlyOnce) {
    receivers = new ReceiverItem[1];
    receivers[0] = receiver;

    this.onlyOnce = onlyOnce;
  }

  public SignalSender(ReceiverItem[] receivers, bool onlyOnce) {
    this.receivers = receivers;
    this.onlyOnce = onlyOnce;
  }

  public void SendSignals(MonoBehaviour sender) {
    // Skips only when onlyOnce is set and a signal has already gone out.
    if (!hasFired||!onlyOnce) {
      for (int i = 0; i < receivers.Length; i++) {
        // An inactive sender starts no coroutines, yet hasFired is still set below.
        if (sender.gameObject.active) {
          sender.StartCoroutine(receivers[i].SendWithDelay(sender));
        }
      }

      hasFired = true;
    }
  }

  public void SendSignals(MonoBehaviour sender, object val) {
    if (!hasFired||!onlyOnce) {
      for (int i = 0; i < receivers.Length; i++) {
        if (sender.gameObject.active) {
          sender.StartCoroutine(receivers[i].SendWithDelay(sender, val));
        }
      }

      hasFired = true;
    }
  }

  /// <summary>
  /// Lets an onlyOnce sender fire again.
  /// </summary>
  public void Reset() {
    hasFired = false;
  }
}
