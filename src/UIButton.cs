/*
 * NGUI button whose enabled state is its collider's enabled flag. While disabled, it ignores hover
 * and press and tints its tween target with disabledColor; enabling it tweens back to
 * defaultColor.
 */
using UnityEngine;

/// <summary>
/// Button that ignores hover and press while its collider is disabled and tints itself with the disabled color.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;
	
	protected override void OnEnable ()
	{
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}
	
	protected override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }
	protected override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }
	
	#region Enabling button
	
	public bool isEnabled
	{
		get
		{
			// A button with no collider counts as disabled, and the setter then does nothing.
			Collider c = collider;
			return c && c.enabled;
		}
		set
		{
			Collider c = collider;
			if (!c) return;
			
			// The color is only updated on a real change, so setting the same value twice starts
			// no new tween.
			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateColor(value, false);
			}
		}
	}
	
	public void UpdateColor (bool shouldBeEnabled, bool immediate) 
	{
		if (tweenTarget)
		{
			Color color = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, color);
			
			// Immediate mode snaps to the target color and stops the 0.15 second tween.
			if (immediate)
			{
				tc.color = color;
				tc.enabled = false;
			}
		}
	}

	#endregion
}
