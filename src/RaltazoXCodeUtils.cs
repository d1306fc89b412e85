/*
 * Gives the iOS screen size in scaled units, using a native window scale that is fetched once and
 * cached. Other platforms get a scale of 1 and the raw pixel size.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class RaltazoXcodeUtils
{
	[DllImport ("__Internal")]
	static extern private float _GetWindowScale();
	
	/// <summary>
	/// The value -1 marks the scale as not yet read from native code.
	/// </summary>
	private static float windowScale = -1;
	
	public static float WindowScale
	{
		get
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
				return 1f;
			
			if(windowScale == -1f)
			{
				windowScale = _GetWindowScale();
			}
			
			return windowScale;
		}
	}
	
	public static Vector2 ScreenSize
	{
		get
		{
			if(Application.platform != RuntimePlatform.IPhonePlayer)
				return new Vector2(Screen.width , Screen.height);
			
			// With a scale of 2, a screen of 1536 by 2048 pixels gives 768 by 1024.
			return new Vector2(Screen.width / WindowScale, Screen.height / WindowScale);
		}
	}
}
