/*
 * On each enable, resets and then replays forward any tween on this object.
 */
using UnityEngine;

public class EnableTween : MonoBehaviour
{
    void OnEnable()
    {
        SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
    }
}
