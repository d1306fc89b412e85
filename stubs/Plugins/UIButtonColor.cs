// Stand-in for the NGUI plug-in's UIButtonColor: tints tweenTarget (default: its own object) with
// the hover and pressed colours on the OnHover/OnPress messages and back to its default colour,
// through TweenColor. Written from UIButton and UIToggleButton, which derive from it.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	/// <summary>True once Start has run.</summary>
	protected bool mStarted;
	bool mInit;
	bool mHighlighted;
	Color mDefaultColor;

	/// <summary>The target's colour when the button first came to life (OnEnable may read it before Start).</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	void Init()
	{
		if (mInit)
			return;
		mInit = true;
		if (tweenTarget == null)
			tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mDefaultColor = widget != null ? widget.color : Color.white;
	}

	protected virtual void Start()
	{
		Init();
		mStarted = true;
	}

	/// <summary>Coming back on, the button shows its default colour.</summary>
	protected virtual void OnEnable()
	{
		if (!mStarted)
			return;
		mHighlighted = false;
		TweenColor.Begin(tweenTarget, duration, mDefaultColor);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled)
			return;
		Init();
		mHighlighted = isOver;
		TweenColor.Begin(tweenTarget, duration, isOver ? hover : mDefaultColor);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled)
			return;
		Init();
		TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mDefaultColor));
	}
}
