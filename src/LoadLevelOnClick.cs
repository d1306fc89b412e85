using UnityEngine;

/// <summary>
/// Simple script that will load the specified level when something gets clicked on.
/// </summary>

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
    public string levelName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(levelName))
            Application.LoadLevel(levelName);
    }
}
