/*
 * Scales this object by the screen aspect relative to 0.5625, then resizes the listed panels' clip
 * ranges and shifts them down by offsets proportional to that scale.
 */
using UnityEngine;

public class FitToScreenSize : MonoBehaviour
{
    public UIPanel[] draggablePanels;

    private float yPos;
    private float ySize;
    private float xSize;

    //--------------------------/
    //------ Built-in -------- /
    //------------------------/
    void Awake()
    {
        // For 768x1024 the value is 0.75 / 0.5625 = 1.333, giving yPos 99, ySize 126, xSize 234,
        // clip range (0, -276, 1004, 924) and a downward shift of 162; Abs makes the offsets grow
        // for narrower screens too.
        float value = ((float)Screen.width / Screen.height) / 0.5625f;
        Vector3 scale = new Vector3(value, value, 1f);

        transform.localScale = scale;

        yPos =     Mathf.Abs(297 * (value - 1));
        ySize =    Mathf.Abs(378 * (value - 1));
        xSize =    Mathf.Abs(702 * (value - 1));

        Vector4 ranges = new Vector4(0, -375 + yPos, 770 + xSize, 1050 - ySize);
        float lastY = Mathf.Abs(486 * (value - 1));

        foreach (UIPanel panel in draggablePanels)
        {
            panel.clipRange = ranges; 
            
            Vector3 pos = new Vector3(0, panel.transform.localPosition.y - lastY, 0);
            
            panel.transform.localPosition = pos;
        }
    }
    //--------- End --------- /
}
