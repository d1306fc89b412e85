// Stand-in for the NGUI plug-in's tweens: UITweener, TweenColor, TweenPosition and TweenAlpha.
// Written from their callers: an enabled tween moves its value from `from` to `to` (or back) over
// `duration` seconds in Update and disables itself at the end. UI tweens run on unscaled time, so
// they still move while the game is paused (Time.timeScale 0).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	int mDir = 1;

	/// <summary>Plays forward (from -> to) or in reverse (to -> from) from where the tween stands.</summary>
	public void Play(bool forward)
	{
		mDir = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction and shows that value.</summary>
	public void Reset()
	{
		mFactor = mDir > 0 ? 0f : 1f;
		OnUpdate(mFactor);
	}

	/// <summary>Plays the other way: back if it went (or is going) forward, else forward.</summary>
	public void Toggle()
	{
		mDir = (mFactor > 0f && mDir > 0) ? -1 : 1;
		enabled = true;
	}

	void Update()
	{
		mFactor = duration > 0f ? mFactor + mDir * Time.unscaledDeltaTime / duration : (mDir > 0 ? 1f : 0f);
		bool finished = mDir > 0 ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		OnUpdate(mFactor);
		if (finished)
			enabled = false;
	}

	/// <summary>Shows the value at factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>Gets the tween of type T on go (adding one) and starts it from the start, forward.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.mDir = 1;
		tween.enabled = true;
		return tween;
	}

	protected static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
}

/// <summary>Tweens the colour of the widget on its object (kept here when there is none).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	Color mColor = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; else mColor = value; }
	}

	protected override void OnUpdate(float f)
	{
		color = new Color(Lerp(from.r, to.r, f), Lerp(from.g, to.g, f), Lerp(from.b, to.b, f), Lerp(from.a, to.a, f));
	}

	/// <summary>Tweens go's colour from its current colour to `color` over duration.</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = Begin<TweenColor>(go, duration);
		tc.from = tc.color;
		tc.to = color;
		return tc;
	}
}

/// <summary>Tweens the local position of its object.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float f)
	{
		position = new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f));
	}
}

/// <summary>Tweens the alpha of the widget on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { return GetComponent<UIWidget>().alpha; }
		set { GetComponent<UIWidget>().alpha = value; }
	}

	protected override void OnUpdate(float f)
	{
		alpha = Lerp(from, to, f);
	}
}
