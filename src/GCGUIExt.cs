/*
 * Static helpers for Unity immediate-mode GUI that take rectangles in a fixed layout space and
 * draw them scaled to the current target size. Each helper turns x and width into pixels with
 * TARGET_WIDTH / MAX_WIDTH, and y and height with TARGET_HEIGHT / MAX_HEIGHT, before calling GUI,
 * GUILayoutUtility or GCGuiButton. Most helpers also set the font on the GUIStyle they are given
 * from getRightFont, which picks a size from the orientation and the screen size. Some also change
 * its hover background or alignment, so those changes stay on the caller's style object after the
 * call. They call GUI and Event.current, so they belong inside OnGUI. LabelAutoSize keeps the last
 * measured text block in the shared static contentRect from one call to the next.
 */
using UnityEngine;

public class GCGUIExt : ScriptableObject
{
	/// <summary>
	/// Last usable rectangle measured by LabelAutoSize, shared by every call to it; it is kept
	/// whenever a new measurement comes back shorter than 10 pixels.
	/// </summary>
	public static Rect contentRect;
	/// <summary>
	/// Private so the only instance comes from GetInstance.
	/// </summary>
	private GCGUIExt()
	{

	}
	private static GCGUIExt _instance = null;
	/// <summary>
	/// Lazily creates one ScriptableObject instance by type name on first use and returns that same
	/// object on later calls.
	/// </summary>
	public static GCGUIExt GetInstance()
	{
		if(_instance==null)
		{
			_instance = GCGUIExt.CreateInstance("GCGUIExt") as GCGUIExt;
		}
		return _instance;
	}

	/// <summary>
	/// Scales the layout rectangle, then draws only when its top-left or bottom-right corner lies
	/// inside the screen stretched upward by a margin; a rectangle with both of these corners
	/// outside is skipped even if its middle crosses the screen.
	/// </summary>
	public static void DrawTexture(Rect drawRect,Texture2D tex)
	{
		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);

		// The test area starts 50 layout units above the screen top and is 50 units taller, so a
		// texture whose top corner sits slightly above the screen still draws.
		Rect area = new Rect (0,-50f/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,Screen.width,Screen.height + 50f/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);
		if(area.Contains(new Vector2(drawRect1.x,drawRect1.y))||area.Contains(new Vector2(drawRect1.x+drawRect1.width, drawRect1.y+drawRect1.height)))
		GUI.DrawTexture (drawRect1, tex);
	}
	/// <summary>
	/// Fixed rectangle in layout units, meant to be scaled by the drawing helpers.
	/// </summary>
	public static Rect PortraitLogoRect()
	{
		return new Rect (70,232,645,129);
	}
	/// <summary>
	/// Draws a square texture rotated by _angle degrees about its own centre; the side comes from
	/// the width in portrait mode and from the height otherwise, so the image keeps its aspect
	/// whichever axis is scaled.
	/// </summary>
	public static void RotatingTexture(Rect drawRect,Texture2D tex,float _angle)
	{
		Vector2 center;
		int drawsize;
		Rect drawRect1;
		if(GCInfo.portraitMode)
		{
			drawsize = GCInfo.ConverterWidth(drawRect.width);
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawsize,drawsize	
		                           );

		}
		else
		{
			drawsize = GCInfo.ConverterHeight(drawRect.height);
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawsize,drawsize	
		                           );

		}

        // GUI.matrix is saved here and put back after drawing; without the restore, every later
        // GUI call in this OnGUI pass would also be rotated.
        Matrix4x4 savedMatrix = GUI.matrix;    
        center.x = drawRect1.x+drawRect1.width/2;    
        center.y = drawRect1.y+drawRect1.height/2;  
		// The pivot is the centre of the scaled square, so the texture spins in place instead of
		// swinging around its corner.
		GUIUtility.RotateAroundPivot(_angle,center);     
        GUI.DrawTexture(drawRect1, tex);       
        GUI.matrix = savedMatrix; 
	}

	/// <summary>
	/// Same scaling as DrawTexture, but with no on-screen test: it always draws.
	/// </summary>
	public static void DrawTextureNoBorder(Rect drawRect,Texture2D tex)
	{
		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);
		
		
			GUI.DrawTexture (drawRect1, tex);
	}

	/// <summary>
	/// Scales all four values by one axis factor so the drawn shape keeps the proportions of the
	/// layout rectangle. Portrait uses the width factor for the height too, and landscape uses the
	/// height factor for the width.
	/// </summary>
	public static void DrawTextureAspect(Rect drawRect,Texture2D tex)
	{
		Rect drawRect1;
		if(GCInfo.portraitMode)
			{
		 drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH);
			}
		else
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                      drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                      drawRect.width/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                      drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);			
		
		
		GUI.DrawTexture (drawRect1, tex);
	}

	/// <summary>
	/// Copies the active background onto the hover state so a hovered button looks pressed, sets
	/// the normal font and passes the scaled rect to GCGuiButton.Button, returning its result.
	/// </summary>
	public static bool Button(Rect drawRect,string name,GUIStyle style)
	{
		style.hover.background = style.active.background;
        style.font = getRightFont(FontType.Normal);

		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);

        return GCGuiButton.Button(drawRect1, name, style);
	}
	/// <summary>
	/// Like Button, but the scaled rect is a square: its side comes from width in portrait mode and
	/// from height otherwise. The tex argument is not read.
	/// </summary>
	public static bool AspectButton(Rect drawRect,string name,GUIStyle style,Texture2D tex)
	{
		style.hover.background = style.active.background;
        style.font = getRightFont(FontType.Normal);

		Rect drawRect1;
		if(GCInfo.portraitMode)
		{
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH);
		}
		else
		{
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);		
		
		}

        return GCGuiButton.Button(drawRect1, name, style);
	}

	/// <summary>
	/// Returns the exact square AspectButton would use for the same input, so callers can place
	/// other content next to it or test hits in pixel space.
	/// </summary>
	public static Rect GetAspectbuttonRect(Rect drawRect)
	{
		Rect drawRect1;
		if(GCInfo.portraitMode)
		{
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                      drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                      drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                      drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH);
		}
		else
		{
			drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
			                      drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                      drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
			                      drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);		
		
		}

		return drawRect1;
	}
	/// <summary>
	/// Same steps and result as Button.
	/// </summary>
	public static bool PopUpButton(Rect drawRect,string name,GUIStyle style)
	{
		style.hover.background = style.active.background;
        style.font = getRightFont(FontType.Normal);
        
        Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);

        return GCGuiButton.Button(drawRect1, name, style);
	}


	/// <summary>
	/// Standard GUI.Toggle on the scaled rect with the normal font; it returns the new on/off
	/// value, not whether it changed.
	/// </summary>
	public static bool Toggle(Rect drawRect,bool value, string name,GUIStyle style)
	{
		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);
		style.font = getRightFont (FontType.Normal);
		return GUI.Toggle (drawRect1, value, name, style);
	}

	/// <summary>
	/// Draws a checkbox at the left with the caption to its right. It returns true when the box was
	/// clicked this pass or when the mouse was released over the caption, so the caller flips the
	/// value itself.
	/// </summary>
	public static bool ToggleButton(Rect drawRect, bool value, string name, GUIStyle style)
	{
		// Sets alignment on the caller's style; the change stays after the call.
		style.alignment = TextAnchor.MiddleLeft;
		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);
		// The box is a square of 40 layout units, converted with ConverterWidth for both sides so
		// it stays square.
		Rect toggleRect = new Rect (drawRect1.x,
		                           drawRect1.y,
		                           GCInfo.ConverterWidth(40),
		                           GCInfo.ConverterWidth(40));

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.normal.textColor = Color.white;
		labelStyle.active.textColor = Color.red;
		labelStyle.hover.textColor = Color.red;
		labelStyle.font = getRightFont (FontType.Normal);

		// The caption is moved 50 units right of the box and 5 units down, both through
		// ConverterWidth.
		drawRect1.x = drawRect1.x + GCInfo.ConverterWidth(50);
		drawRect1.y = drawRect1.y + GCInfo.ConverterWidth(5);
		GUI.Label (drawRect1, name,labelStyle);
		// The background image follows the value passed in, loaded from Resources on each call.
		if(value)
			style.normal.background = Resources.Load("toggleOn") as Texture2D;
		else
			style.normal.background = Resources.Load("toggleOff") as Texture2D;
		// GUI.Toggle returns the new state, so a result different from value means a click on the
		// box; the label is a single space.
		bool toggled = GUI.Toggle (toggleRect, value, " ", style) != value;
		// The caption rect used here is the shifted one, so a click on the box itself is reported
		// only through toggled.
		return toggled || CheckHit (drawRect1);
	}

	public static bool ButtonSmall(Rect drawRect,string name,GUIStyle style)
	{
        style.font = getRightFont(FontType.Small);
		Rect drawRect1 = new Rect (drawRect.x/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.y/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT,
		                           drawRect.width/GCInfo.MAX_WIDTH*GCInfo.TARGET_WIDTH,
		                           drawRect.height/GCInfo.MAX_HEIGHT*GCInfo.TARGET_HEIGHT);

        return GCGuiButton.Button(drawRect1, name, style);
	}

	public static void Label(Rect drawRect,string name,GUIStyle style)
	{
        style.font = getRightFont(FontType.Normal);
        Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
    
		GUI.Label (drawRect1, name,style);
	}

	/// <summary>
	/// Draws a label that wraps within the scaled width and returns the height it used, converted
	/// back to layout units, so callers can stack blocks one under another.
	/// </summary>
	public static float LabelAutoSize(Rect drawRect, string name, GUIStyle style)
	{
        GUIContent gc = new GUIContent(name);
		style.font = getRightFont (FontType.Normal);
		// The height passed in is not scaled because it is replaced by the measured height below.
		Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height);
		// Fixing the width makes GetRect measure the wrapped text height for that width.
		style.fixedWidth = drawRect1.width;
		Rect preRect = contentRect;
		contentRect = GUILayoutUtility.GetRect (gc, style);
		// A measurement under 10 pixels is treated as unusable, and the previous contentRect is
		// reused instead.
		if (contentRect.height < 10)
		{
			contentRect = preRect;
		}
		drawRect1.height = contentRect.height;
		GUI.Label (drawRect1, name,style);

		// Converts pixels back to layout units and adds 5 percent for spacing; for example, 60
		// pixels with equal TARGET_HEIGHT and MAX_HEIGHT returns 63.
		return drawRect1.height / GCInfo.TARGET_HEIGHT * GCInfo.MAX_HEIGHT * 1.05f;
	}

	/// <summary>
	/// Plain label using the small font size.
	/// </summary>
	public static void LabelSmall(Rect drawRect,string name,GUIStyle style)
	{
        style.font = getRightFont(FontType.Small);
        Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);

		GUI.Label (drawRect1, name,style);
	}

	/// <summary>
	/// Draws an editable text area only when its centre lies in the stretched screen area.
	/// Otherwise the text comes back unchanged, so nothing can be edited off-screen.
	/// </summary>
	public static string TextArea(Rect drawRect,string name,GUIStyle style)
	{
        style.font = getRightFont(FontType.Normal);
        Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);

		Rect area = new	Rect (0, -50f / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH, Screen.width, Screen.height + 50f / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		if(area.Contains(drawRect1.center))
			return GUI.TextArea(drawRect1 ,name,style);
		else
			return name;
	}

	/// <summary>
	/// Text area limited to 35 characters that shows lable as placeholder text over it while it is
	/// empty and not focused.
	/// </summary>
	public static string TextAreaLabled(Rect drawRect,string name,string lable,GUIStyle style)
	{
		bool canLabled=true;
		style.font = getRightFont (FontType.Normal);
		Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);

		// The focus test works because the text area is given the name lable just below, so the
		// check matches from the next pass onward.
		if(GUI.GetNameOfFocusedControl() == lable || 0 < name.Length)
			canLabled = false;

		// Must come right before TextArea so the name is given to that control.
		GUI.SetNextControlName(lable);
		name = GUI.TextArea(drawRect1 ,name,35,style);

		// The placeholder is drawn after the field, so it lies on top of the empty box.
		if(canLabled)
			GUI.Label(drawRect1,lable,style);
		return name;
	}

	/// <summary>
	/// Masked password field with the same centre-in-area test as TextArea; off-screen it returns
	/// the text unchanged.
	/// </summary>
	public static string Password(Rect drawRect,string name,GUIStyle style)
	{
		style.font = getRightFont (FontType.Normal);
		Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		
		Rect area = new	Rect (0, -50f / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH, Screen.width, Screen.height + 50f / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		if(area.Contains(drawRect1.center))
        return GUI.PasswordField(drawRect1,name,'*',style);
		else
			return name;
	}

	/// <summary>
	/// Password field limited to 20 characters with placeholder text. Here the placeholder is drawn
	/// before the field, and the control name is set just before PasswordField so the focus check
	/// matches.
	/// </summary>
	public static string PasswordLabled(Rect drawRect,string name,string lable,GUIStyle style)
	{
		bool canLabled=true;
		style.font = getRightFont (FontType.Normal);
		Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		
		if(GUI.GetNameOfFocusedControl() == lable || 0 < name.Length)
			canLabled = false;
		
		

		if(canLabled)
			GUI.Label(drawRect1,lable,style);
		GUI.SetNextControlName(lable);
		
		return GUI.PasswordField(drawRect1,name,'*',20,style);
	}

	/// <summary>
	/// Same steps as TextArea, also with the normal font.
	/// </summary>
	public static string TextAreaSmall(Rect drawRect,string name,GUIStyle style)
	{
        style.font = getRightFont(FontType.Normal);
        Rect drawRect1 = new Rect(drawRect.x / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.y / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT,
								   drawRect.width / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH,
								   drawRect.height / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		
		Rect area = new	Rect (0, -50f / GCInfo.MAX_WIDTH * GCInfo.TARGET_WIDTH, Screen.width, Screen.height + 50f / GCInfo.MAX_HEIGHT * GCInfo.TARGET_HEIGHT);
		if(area.Contains(drawRect1.center))
			return GUI.TextArea(drawRect1 ,name,style);
		else
			return name;
	}

	/// <summary>
	/// Returns true only during the Repaint event of a frame where mouse button 0 was released
	/// inside area. Area is in screen pixels, so pass an already-scaled rect.
	/// </summary>
	public static bool CheckHit(Rect area)
	{
		// Input measures y from the bottom of the screen and GUI from the top, so y is flipped
		// before the test.
		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				
				if(area.Contains(mousePos))
				if(Input.GetMouseButtonUp(0) && Event.current.type == EventType.Repaint)
					return true;
				
		return false;
	}

	/// <summary>
	/// Selects between the two font size ladders in getRightFont.
	/// </summary>
	public enum FontType
	{
		Small,
		Normal,
	}

	/// <summary>
	/// Loads a font from Resources by bucket on each call. Portrait mode buckets on Screen.height
	/// at 640, 800, 1024 and 1280, and landscape on Screen.width at 480, 854, 1024 and 1280. Small
	/// is one step below Normal on each rung; for example, a landscape screen 1000 wide gives
	/// Ubuntu26 for Normal and Ubuntu22 for Small. The as-cast yields null if the asset is not a
	/// Font.
	/// </summary>
	public static Font getRightFont(FontType type)
	{
		if (GCInfo.portraitMode)
		{
			if (FontType.Normal == type)
			{
				if (Screen.height <= 640)
				{
					return Resources.Load("GcFonts/Ubuntu14") as Font;
				}
				else if (Screen.height > 640 && Screen.height <= 800)
				{
					return Resources.Load ("GcFonts/Ubuntu18") as Font;
				}
				else if (Screen.height > 800 && Screen.height <= 1024)
				{
					return Resources.Load("GcFonts/Ubuntu22") as Font;
				}
				else if (Screen.height > 1024 && Screen.height <= 1280)
				{
					return Resources.Load ("GcFonts/Ubuntu26") as Font;
				}
				else
				{
					return Resources.Load ("GcFonts/Ubuntu30") as Font;
				}
			}
			else
			{
				if (Screen.height <= 640)
				{
					return Resources.Load ("GcFonts/Ubuntu10") as Font;
				}
				else if (Screen.height > 640 && Screen.height <= 800)
				{
					return Resources.Load ("GcFonts/Ubuntu14") as Font;
				}
				else if (Screen.height > 800 && Screen.height <= 1024)
				{
					return Resources.Load ("GcFonts/Ubuntu18") as Font;
				}
				else if (Screen.height > 1024 && Screen.height <= 1280)
				{
					return Resources.Load ("GcFonts/Ubuntu22") as Font;
				}
				else
				{
					return Resources.Load ("GcFonts/Ubuntu26") as Font;
				}
			}
		
		}
		else
		{
			// Landscape sizes grow faster than portrait, from 14 to 38 for Normal against 14 to 30
			// in portrait.
			if (FontType.Normal == type)
			{
				if (Screen.width <= 480)
				{
					return Resources.Load("GcFonts/Ubuntu14") as Font;
				}
				else if (Screen.width > 480 && Screen.width <= 854)
				{
					return Resources.Load("GcFonts/Ubuntu20") as Font;
				}
				else if (Screen.width > 854 && Screen.width <= 1024)
				{
					return Resources.Load ("GcFonts/Ubuntu26") as Font;
				}
				else if (Screen.width > 1024 && Screen.width <= 1280)
				{
					return Resources.Load ("GcFonts/Ubuntu32") as Font;
				}
				else
				{
					return Resources.Load ("GcFonts/Ubuntu38") as Font;
				}
			}
			else
			{
				if (Screen.width <= 480)
				{
					return Resources.Load ("GcFonts/Ubuntu10") as Font;
				}
				else if (Screen.width > 480 && Screen.width <= 854)
				{
					return Resources.Load ("GcFonts/Ubuntu16") as Font;
				}
				else if (Screen.width > 854 && Screen.width <= 1024)
				{
					return Resources.Load ("GcFonts/Ubuntu22") as Font;
				}
				else if (Screen.width > 1024 && Screen.width <= 1280)
				{
					return Resources.Load ("GcFonts/Ubuntu28") as Font;
				}
				else
				{
					return Resources.Load ("GcFonts/Ubuntu34") as Font;
				}
			}
		}
	}
}
