// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUIStyle, GUIContent, GUILayoutUtility,
// GUIUtility, Event), headless. Nothing is rendered: every draw call of a frame's OnGUI pass is recorded
// (kind, rect on screen, text, texture name) for the host to read, a button or toggle under the point the
// host clicked answers true once, and a text or password field returns what the host typed into it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		// One element drawn in a frame; rect is in screen (GUI) coordinates, scroll views applied.
		public class Record
		{
			public string kind, text, texture, controlName;
			public Rect rect;

			public override string ToString()
			{
				return kind + " (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ")"
					+ (text != null ? " \"" + text + "\"" : "") + (texture != null ? " [" + texture + "]" : "")
					+ (!string.IsNullOrEmpty(controlName) ? " name=" + controlName : "");
			}
		}

		struct Scroll { public Vector2 offset; public Rect? clip; }

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static List<Record> drawing = new List<Record>();
		static List<Record> lastFrame = new List<Record>();
		static Vector2? queuedClick, frameClick;
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static readonly Stack<Scroll> scrolls = new Stack<Scroll>();
		static Vector2 offset;
		static Rect? clip;
		static string nextControlName = "", focused = "";
		static bool focusedDrawn, clicked, focusTaken;

		// What the last completed frame drew, in drawing order.
		public static List<Record> LastFrame { get { return lastFrame; } }

		// True when the last frame drew a text containing s, or a texture named s.
		public static bool Drawn(string s) { return Find(s) != null; }

		public static Record Find(string s)
		{
			return lastFrame.Find(r => r.text != null && r.text.Contains(s) || r.texture == s);
		}

		// A tap at (x, y) in GUI coordinates (top-left origin), seen by the next frame's OnGUI pass.
		public static void Click(float x, float y) { queuedClick = new Vector2(x, y); }

		// Taps the centre of the first button or toggle of the last frame whose text contains s or whose
		// texture is named s; false when there is none.
		public static bool Click(string s)
		{
			Record r = lastFrame.Find(b => (b.kind == "Button" || b.kind.StartsWith("Toggle")) && (b.text != null && b.text.Contains(s) || b.texture == s));
			if(r == null)
				return false;
			Click(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2);
			return true;
		}

		// The text or password field named controlName (by SetNextControlName), or an unnamed one whose
		// current text is controlName, returns text the next time it is drawn, and takes the focus.
		public static void Type(string controlName, string text) { typed[controlName] = text; }

		internal static void BeginFrame()
		{
			drawing = new List<Record>();
			frameClick = queuedClick;
			queuedClick = null;
			clicked = frameClick.HasValue;
			focusTaken = false;
			scrolls.Clear();
			offset = Vector2.zero;
			clip = null;
			color = Color.white;
			matrix = Matrix4x4.identity;
			nextControlName = "";
			focusedDrawn = false;
		}

		internal static void EndFrame()
		{
			lastFrame = drawing;
			frameClick = null;
			// A tap outside every field takes the focus away, as does a frame without the focused field.
			if(!focusedDrawn || clicked && !focusTaken)
				focused = "";
		}

		internal static void ResetState()
		{
			BeginFrame();
			lastFrame = new List<Record>();
			queuedClick = frameClick = null;
			typed.Clear();
			focused = "";
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static string GetNameOfFocusedControl() { return focused; }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", position, text, style.normal.background);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if(image != null)
				Draw("Texture", position, null, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			DrawTexture(position, image);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Clicked(Draw("Button", position, null, image));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Clicked(Draw("Button", position, text, style.normal.background));
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Record r = Draw(value ? "Toggle on" : "Toggle off", position, text, value ? style.onNormal.background : style.normal.background);
			return Clicked(r) ? !value : value;
		}

		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text, -1, style); }

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			return Field("TextArea", position, text, maxLength, style, '\0');
		}

		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style)
		{
			return PasswordField(position, password, maskChar, -1, style);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return Field("PasswordField", position, password, maxLength, style, maskChar);
		}

		// Content drawn until EndScrollView is moved by position's corner less the scroll position and
		// viewRect's corner, and clipped to position.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrolls.Push(new Scroll { offset = offset, clip = clip });
			Rect area = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			clip = clip.HasValue ? Intersect(clip.Value, area) : area;
			offset = new Vector2(area.x - scrollPosition.x - viewRect.x, area.y - scrollPosition.y - viewRect.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Scroll s = scrolls.Pop();
			offset = s.offset;
			clip = s.clip;
		}

		static string Field(string kind, Rect position, string text, int maxLength, GUIStyle style, char mask)
		{
			string name = TakeName();
			string key = name != "" ? name : text;
			string value;
			if(key != null && typed.TryGetValue(key, out value))
			{
				typed.Remove(key);
				text = maxLength >= 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value;
				focused = name;
				focusTaken = true;
			}
			Record r = Draw(kind, position, mask == '\0' ? text : new string(mask, text.Length), style.normal.background, name);
			if(r != null && Hit(r))
			{
				frameClick = null;
				focused = name;
				focusTaken = true;
			}
			if(name != "" && name == focused)
				focusedDrawn = true;
			return text;
		}

		static string TakeName()
		{
			string name = nextControlName;
			nextControlName = "";
			return name;
		}

		static Record Draw(string kind, Rect position, string text, Texture image, string name = null)
		{
			if(name == null && (kind == "Button" || kind.StartsWith("Toggle")))
				name = TakeName();
			Rect r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if(clip.HasValue && Intersect(clip.Value, r).width <= 0)
				return null;
			Record rec = new Record { kind = kind, rect = r, text = text, texture = image != null ? image.name : null, controlName = name };
			drawing.Add(rec);
			return rec;
		}

		static bool Hit(Record r)
		{
			if(!frameClick.HasValue)
				return false;
			Vector2 p = frameClick.Value;
			return Inside(r.rect, p) && (!clip.HasValue || Inside(clip.Value, p));
		}

		static bool Clicked(Record r)
		{
			if(r == null || !Hit(r))
				return false;
			frameClick = null;
			return true;
		}

		static bool Inside(Rect r, Vector2 p)
		{
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
			float w = Math.Min(a.x + a.width, b.x + b.width) - x, h = Math.Min(a.y + a.height, b.y + b.height) - y;
			return w > 0 && h > 0 ? new Rect(x, y, w, h) : new Rect(x, y, 0, 0);
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState(), onNormal = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public float fixedWidth;
		public bool wordWrap;
		public RectOffset padding = new RectOffset();
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUILayoutUtility
	{
		// The size the text takes in the style without a font: 7 by 16 pixels a character, lines
		// wrapped at fixedWidth when the style wraps, plus the padding.
		public static Rect GetRect(GUIContent content, GUIStyle style)
		{
			const float charWidth = 7f, lineHeight = 16f;
			float inner = style.fixedWidth - style.padding.left - style.padding.right;
			int lines = 0, longest = 0;
			foreach(string line in (content.text ?? "").Split('\n'))
			{
				longest = Math.Max(longest, line.Length);
				lines += style.wordWrap && inner > 0 ? Math.Max(1, (int)Math.Ceiling(line.Length * charWidth / inner)) : 1;
			}
			float width = style.fixedWidth > 0 ? style.fixedWidth : longest * charWidth + style.padding.left + style.padding.right;
			return new Rect(0, 0, width, lines * lineHeight + style.padding.top + style.padding.bottom);
		}
	}

	public class GUIUtility
	{
		// Turns GUI.matrix by angle degrees (clockwise on screen) about pivot.
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			float c = (float)Math.Cos(angle * Math.PI / 180), s = (float)Math.Sin(angle * Math.PI / 180);
			Matrix4x4 m = GUI.matrix, r = m;
			float tx = pivot.x - c * pivot.x + s * pivot.y, ty = pivot.y - s * pivot.x - c * pivot.y;
			r.m00 = c * m.m00 - s * m.m10; r.m01 = c * m.m01 - s * m.m11; r.m02 = c * m.m02 - s * m.m12; r.m03 = c * m.m03 - s * m.m13 + tx;
			r.m10 = s * m.m00 + c * m.m10; r.m11 = s * m.m01 + c * m.m11; r.m12 = s * m.m02 + c * m.m12; r.m13 = s * m.m03 + c * m.m13 + ty;
			GUI.matrix = r;
		}
	}

	public enum EventType { Layout, Repaint }

	// Each frame has one OnGUI pass, which both handles the host's click and paints.
	public class Event
	{
		public EventType type = EventType.Repaint;

		public static Event current = new Event();
	}
}
