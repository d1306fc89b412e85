using UnityEngine;

/// <summary>
/// Attaching this script to a button makes it swap between on and off sprites for its normal, hover and pressed states.
/// </summary>

[AddComponentMenu("NGUI/UI/Image Button")]
[ExecuteInEditMode]
public class UIImageToggleButton : MonoBehaviour
{
	/// <summary>
	/// Sticks the state of the button in between presses.
	/// </summary>
	
	public bool startsOn = true;

	public UISprite target;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public string onNormalSprite;
	public string onHoverSprite;
	public string onPressedSprite;
	public string offNormalSprite;
	public string offHoverSprite;
	public string offPressedSprite;
	
	bool mIsOn = true;
	bool mStarted = false;
	
    /// <summary>
    /// Whether the toggle button is active.
    /// </summary>

    public bool isOn { get { return mIsOn; } set { Set(value); } }
    
    protected void Start ()
    {
		if (eventReceiver == null) eventReceiver = gameObject;
        if (target == null) target = GetComponentInChildren<UISprite>();
		mIsOn = !startsOn;
		mStarted = true;
		Set(startsOn);
    }
	
#region Event listeners
	
	void OnClick ()
	{
		if (enabled) isOn = !isOn;
	}
	
	void OnHover (bool isOver)
	{
		if (target != null)
		{
			target.spriteName =  isOn ? (isOver ? onHoverSprite : onNormalSprite ) : (isOver ? offHoverSprite : offNormalSprite );
			target.MakePixelPerfect();
		}
	}

	void OnPress (bool pressed)
	{
		if (target != null)
		{
			target.spriteName = isOn ? (pressed ? onPressedSprite : onNormalSprite ) : (pressed ? offPressedSprite : offNormalSprite );
			target.MakePixelPerfect();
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
				target.spriteName = state ? onNormalSprite : offNormalSprite;
			}
		}
		else if (mIsOn != state)
		{
			mIsOn = state;

			if (target != null)
			{
				target.spriteName = mIsOn ? onNormalSprite : offNormalSprite;
			}
			
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mIsOn, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
