// Stand-in for the NGUI plug-in's widgets and helpers: UIWidget, UILabel, UISprite, UIFilledSprite,
// UISlider, UICheckbox, UIPanel, UIGrid, UIDraggablePanel, UICamera, UIPopupList and NGUITools.
// Nothing is drawn: widgets keep the state the game scripts set and read, written from their callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the drawable widgets: a tint whose alpha is the widget's opacity.</summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>Snaps the widget to whole pixels: position and scale rounded (scale at least one pixel).</summary>
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Round(p.x), Round(p.y), p.z);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Max(1f, Round(s.x)), Mathf.Max(1f, Round(s.y)), 1f);
	}

	static float Round(float v) { return (float)System.Math.Round(v); }
}

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp(value, 0f, 1f); }
	}
}

/// <summary>A checkbox (or tab) that keeps its state.</summary>
public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIPanel : MonoBehaviour
{
	/// <summary>Clipping area: centre x, y and size x, y.</summary>
	public Vector4 clipRange;
}

/// <summary>Lays its active children out in cells, row by row (maxPerLine 0: a single row), when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

/// <summary>A scrollable panel; ResetPosition scrolls it back to where it started (position and clip centre).</summary>
public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStartPosition;
	Vector4 mStartClip;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mHasStart)
			return;
		mHasStart = true;
		mStartPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			mStartClip = panel.clipRange;
	}

	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipRange = new Vector4(mStartClip.x, mStartClip.y, panel.clipRange.z, panel.clipRange.w);
	}
}

/// <summary>NGUI's event camera; the host sends the UI messages (OnClick, OnHover, OnPress) itself. It keeps its input switches.</summary>
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}

/// <summary>A drop-down list; a new selection is sent as functionName(string) to eventReceiver.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value)
				return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public static class NGUITools
{
	/// <summary>Activating turns on the object and all its children; deactivating turns off the object only.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state)
			go.SetActiveRecursively(true);
		else
			go.SetActive(false);
	}

	/// <summary>The first active camera that draws the given layer, or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if ((cam.cullingMask & mask) != 0)
				return cam;
		}
		return null;
	}
}
