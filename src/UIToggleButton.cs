/*
 * NGUI button that keeps an on/off state and flips it on each click while enabled. It shows
 * onSprite or offSprite on its target and sends the new state to eventReceiver through
 * SendMessage. Like UIButton, its enabled state is its collider's enabled flag, but a disabled
 * button is darkened rather than set to a fixed color.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIToggleButton : UIButtonColor
{
	/// <summary>
	/// Sticks the state of the button in between presses.
	/// </summary>
	public bool startsOn = true;
	public UISprite target;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public string onSprite;
	public string offSprite;
	
	bool mIsOn = true;
	
	/// <summary>
	/// Whether the toggle button is active.
	/// </summary>
	public bool isOn { get { return mIsOn; } set { Set(value); } }
	
	protected override void Start ()
	{
		base.Start();
		// A button whose collider starts off snaps straight to the darkened color.
		if (!isEnabled) UpdateColor(false, true);
		if (eventReceiver == null) eventReceiver = gameObject;
		if (target == null) target = GetComponentInChildren<UISprite>();
		// Inverting mIsOn first means the change-only branch of Set sees startsOn as a new state
		// and applies it.
		mIsOn = !startsOn;
		Set(startsOn);
	}
	
	#region Event listeners
	
	void OnClick ()
	{
		if (enabled) isOn = !isOn;
	}
	
	#endregion
	
	#region Enabling button
	
	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return c && c.enabled;
		}
		set
		{
			Collider c = collider;
			
			if (!c) return;
			
			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateColor(value, false);
			}
		}
	}
	
	void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = defaultColor;
			
			// Red, green and blue are scaled by 0.65 and alpha is kept, so (1, 0.8, 0.4) becomes
			// (0.65, 0.52, 0.26).
			if (!shouldBeEnabled)
			{
				c.r *= 0.65f;
				c.g *= 0.65f;
				c.b *= 0.65f;
			}
			
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
	
	#endregion
	
	void Set (bool state)
	{
		if (!mStarted)
		{
			mIsOn = state;
			startsOn = state;
			
			if (target != null) 
			{
				target.spriteName = state ? onSprite : offSprite;
			}
		}
		else if (mIsOn != state)
		{
			mIsOn = state;

			if (target != null) 
			{
				target.spriteName = mIsOn ? onSprite : offSprite;
			}
			
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				// DontRequireReceiver keeps SendMessage from logging an error when no component
				// has the named method.
				eventReceiver.SendMessage(functionName, mIsOn, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
