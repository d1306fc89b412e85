// Stand-in for the Unity engine: keyboard, mouse and touch input and the screen size, all set by
// the host (the example or a test) instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }

		// Host side. A key stays held until released.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if(pressed)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		// Pressing gives GetMouseButtonDown and releasing GetMouseButtonUp for the current frame.
		public static void SetMouseButton(int button, bool pressed)
		{
			if(pressed && !held[button])
				down[button] = true;
			if(!pressed && held[button])
				up[button] = true;
			held[button] = pressed;
		}

		// A click's release this frame, whether or not the press was set.
		public static void MouseUp(int button)
		{
			held[button] = false;
			up[button] = true;
		}

		// The touches of the current frame only.
		public static void SetTouches(params Touch[] current) { touches = current; }

		internal static void EndFrame()
		{
			for(int i = 0; i < 3; i++)
				down[i] = up[i] = false;
			touches = new Touch[0];
		}

		internal static void ResetState()
		{
			EndFrame();
			keys.Clear();
			for(int i = 0; i < 3; i++)
				held[i] = false;
			mousePosition = Vector3.zero;
			Screen.width = 960;
			Screen.height = 640;
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
