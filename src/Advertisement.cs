/*
 * Relays screen changes to advertising listeners. One Advertisement component subscribes to the
 * screen-change events of ContentManager and ContentStack. On each change it hides the call point
 * named after the previous screen and shows the one named after the current screen, by raising the
 * static OnHide and OnShow events. Show(string) stores the last shown name, which the
 * parameterless Show and Hide reuse. The helpers below turn a Position into top-left pixel
 * coordinates and pick a Size from the display width.
 */
using UnityEngine;
using System;

public class Advertisement : MonoBehaviour {

	private static Advertisement _instance;
	
	public string currentScreen;
	
	private string callPoint;
	
	[Serializable]
	public class Banner {
		
		public string callPoint;
		public Position position;
		
		/// <summary>
		/// Always reports Auto, whatever the banner's settings.
		/// </summary>
		public Size size
		{
			get{ return Size.Auto; }
		}
	}
	
	[Serializable]
	public class Offer {
		public string callPoint;
	}
	
	[Serializable]
	public class Button {
		public string callPoint;
		public Position position;
		public Vector2 offset;
	}
	
	public enum Position {
		TopLeft,
		TopCenter,
		TopRight,
		Centered,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
	
	public enum Size {
		Auto,
		Small,
		Medium,
		Large
	}
	
	public static event Action<string> OnShow;
	public static event Action<string> OnHide;
	
	/// <summary>
	/// Searches the scene on first use and caches the result; stays null when no component exists,
	/// and then Show and the parameterless Hide do nothing.
	/// </summary>
	private static Advertisement Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (Advertisement)FindObjectOfType(typeof(Advertisement));
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		// Setting the instance here skips the scene search. DontDestroyOnLoad keeps these
		// subscriptions live across scene loads until OnDestroy removes them.
		_instance = this;
		ContentManager.OnScreenChanged += ScreenChanged;
		ContentStack.OnScreenChanged += ScreenChanged;
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy()
	{
		ContentManager.OnScreenChanged -= ScreenChanged;
		ContentStack.OnScreenChanged -= ScreenChanged;
	}
	
	public static void ScreenChanged(string previous, string current)
	{
		// Only the empty string is skipped; a null name does not equal it and is passed on.
		if (previous != string.Empty)
		{
			Hide(previous);
		}
		
		if (current != string.Empty)
		{
			Show(current);
		}	
	}
	
	public static void Show()
	{
		if (Instance == null)
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(Instance.callPoint))
		{
			Show(Instance.callPoint);
		}
	}
	
	public static void Hide()
	{
		if (Instance == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(Instance.callPoint))
		{
			Hide(Instance.callPoint);
		}
	}
	
	public static void Show(string callPoint)
	{
		if (Instance == null)
		{
			return;
		}
		
		Instance.callPoint = callPoint;
		Instance.currentScreen = callPoint;
		
		if (OnShow != null)
		{
		    OnShow(callPoint);
		}
	}
	
	public static void Hide(string callPoint)
	{
		// Unlike Show, this raises OnHide even when no Advertisement exists. It leaves the stored
		// call point unchanged, so a later parameterless Show shows it again.
		if (OnHide != null)
		{
	        OnHide(callPoint);
		}
	}

	public static Vector2 PositionToVector2 (Position p, Vector2 size)
	{
		int w = Screen.width;
		int h = Screen.height;
		
		w = DisplayMetricsAndroid.WidthPixels;
		h = DisplayMetricsAndroid.HeightPixels;
		
		Vector2 position = Vector2.zero;

		// Coordinates start at the top-left, with y growing downward. On a 1080x1920 display,
		// BottomCenter for a 320x50 size gives ((1080-320)/2, 1920-50) = (380, 1870).
		switch (p)
		{
			case Position.TopLeft:
				position = new Vector2(0,0);
				break;
			case Position.TopCenter:
				position = new Vector2((w - size.x)/2,0);
				break;
			case Position.TopRight:
				position = new Vector2(w - size.x,0);
				break;
			
			case Position.Centered:
				position = new Vector2((w - size.x)/2,(h - size.y)/2);
				break;
			
			case Position.BottomLeft:
				position = new Vector2(0,h - size.y);
				break;
			case Position.BottomCenter:
				position = new Vector2((w - size.x)/2,h - size.y);
				break;
			
			case Position.BottomRight:
				position = new Vector2(w - size.x, h - size.y);
				break;
			
		}
		return position;
	}

	public static Size AutoSize()
	{
		float w = 320;
		w = DisplayMetricsAndroid.WidthPixels;
		// Thresholds are inclusive: 480 gives Small, 720 gives Medium, 961 gives Large.
		if(w <= 480)
		{
			return Size.Small;
		}
		else if(w <= 960)
		{
			return Size.Medium;
		}
		else
		{
			return Size.Large;
		}
	}
}
