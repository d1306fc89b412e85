/*
 * The button every GameChanger page draws through GCGUIExt: drawn with IMGUI in the given
 * rectangle and style, true on the pass it is clicked.
 */
using UnityEngine;

public class GCGuiButton
{
	public static bool Button(Rect drawRect, string name, GUIStyle style)
	{
		return GUI.Button(drawRect, name, style);
	}
}
