/*
 * Displays a points value from GCUserDetails and refreshes it about once a second after Enable.
 */
using UnityEngine;

public class GameChangerResult : MonoBehaviour
{
    public UILabel valueLabel;

    private GCUserDetails userDetails;
    private string points;

    private float lastTime;

    private void Update()
    {
        if (Time.time < lastTime + 1)
            return;

        // Update needs Enable to have run first, because userDetails is fetched only there.
        // Advancing lastTime by one rather than to Time.time lets a lag catch up one refresh per
        // frame: at lastTime 10 and time 13.5, three frames in a row refresh.
        lastTime++;

        points = userDetails.gcNewPoints;
        valueLabel.text = points;
    }

    public void Enable()
    {
        gameObject.SetActiveRecursively(true);

        userDetails = GCUserDetails.GetInstance();

        points = userDetails.gcNewPoints;
        valueLabel.text = points;

        lastTime = Time.time;
    }
}
