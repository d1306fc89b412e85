/*
 * One receiver of a SignalSender: the object to tell, the message to send it and the delay before
 * sending. SendWithDelay runs as a coroutine on the sender.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReceiverItem {
  public GameObject receiver;
  public string action = "OnSignal";
  public float delay;

  public ReceiverItem(GameObject go) {
    receiver = go;
  }

  public IEnumerator SendWithDelay(MonoBehaviour sender) {
    yield return new WaitForSeconds(delay);

    // A receiver destroyed during the delay gets nothing.
    if (receiver) {
      receiver.SendMessage(action);
    }
  }

  public IEnumerator SendWithDelay(MonoBehaviour sender, object val) {
    yield return new WaitForSeconds(delay);

    if (receiver) {
      receiver.SendMessage(action, val);
    }
  }
}
