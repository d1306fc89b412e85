/*
 * Asks GCManager for a notification at start. While showNotification is set, it draws a
 * full-screen image button that opens the notification URL. The flag is cleared once
 * NotificationOutSideGC returns 0.
 */
using UnityEngine;

public class GCTestNotification : MonoBehaviour
{

    void Start()
    {
        GCManager.MakeCall(GCManager.APICall.ShowNotification);
    }

    void Update()
    {

    }

    void OnGUI()
    {

        if (GCManager.showNotification)
        {
            if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), GCInfo._notifImage))
            {
               Application.OpenURL(GCInfo._notifyURL);
                
            }
        }

        if (GCManager.showNotification)
        {

            if (GCInfo.NotificationOutSideGC() == 0)
            {

                GCManager.showNotification = false;
                GCInfo.crossPromoShown = true;
            }

        }

    }

}
