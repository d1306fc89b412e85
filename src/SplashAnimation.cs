/*
 * Plays this object's tweens forward on enable and backward on FadeOut, using RequireReceiver so
 * that a missing tween is logged as an error.
 */
using UnityEngine;

public class SplashAnimation : MonoBehaviour
{
    private bool started = false;

	//--------------------------/
	//------ Built-in -------- /
	//------------------------/
    void OnEnable()
    {
        SendMessage("Reset", SendMessageOptions.RequireReceiver);
        SendMessage("Play", true, SendMessageOptions.RequireReceiver);
    }
    //--------- End --------- /

	//--------------------------/
	//------ My Methods ------ /
	//------------------------/
    void FadeOut()
    {
        SendMessage("Play", false, SendMessageOptions.RequireReceiver);
    }

    void Disable()
    {
        // The first Disable call on this instance only sets started, and every later call
        // deactivates the object; started is never cleared.
        if (!started)
        {
            started = true;
            return;
        }

        gameObject.active = false;
    }
    //--------- End --------- /
}
