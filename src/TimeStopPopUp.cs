/*
 * Stops game time while active; disabling restores a time scale of 1.
 */
using UnityEngine;

public class TimeStopPopUp : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 0;   
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
}
