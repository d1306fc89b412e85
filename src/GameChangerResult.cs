using UnityEngine;

public class GameChangerResult : MonoBehaviour
{
    public UILabel valueLabel;

    private GCUserDetails instance;
    private string points;

    private float lastTime;

    private void Update()
    {
        if (Time.time < lastTime + 1)
            return;

        lastTime++;

        points = instance.gcNewPoints;
        valueLabel.text = points;
    }

    public void Enable()
    {
        gameObject.SetActiveRecursively(true);

        instance = GCUserDetails.GetInstance();

        points = instance.gcNewPoints;
        valueLabel.text = points;

        lastTime = Time.time;
    }
}
