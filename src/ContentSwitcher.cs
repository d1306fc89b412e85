/*
 * Shows its screen only while this object is the one passed to OnCameraChanged, or at all times
 * when alwaysOn is set, and hides it when a tab closes.
 */
using UnityEngine;

public class ContentSwitcher : MonoBehaviour
{
    public ContentController screen;
    public bool alwaysOn = false;

	//--------------------------/
	//------ My Methods ------ /
	//------------------------/
    void OnCameraChanged(GameObject go)
    {
        bool state = (gameObject == go) || alwaysOn;

        if (screen.gameObject.active == state)
            return;

        if (state)
            screen.Activate();
        else
            screen.Deactivate();
    }

    void OnTabClosed()
    {
        screen.Deactivate();
    }
	//--------- End --------- /
}
