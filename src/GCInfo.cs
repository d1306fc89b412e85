/*
 * Draws the game's modal dialogs and promotional notices with IMGUI, and scales layout coordinates
 * to the real screen. Start must run once to pick the orientation and load every style and
 * texture, and SetMaxValue must run before drawing to fix the virtual canvas (800x1280 or
 * 1280x800) and the centred 400x400 pop-up origin (_X, _Y). PopUp, ConfirmPopUp, Notification and
 * NotificationOutSideGC are then called on every GUI pass with rectangles laid out on that canvas
 * and handed to GCGUIExt. Each returns a small code that the caller polls to learn whether a
 * button was tapped. The Converter methods map canvas values onto TARGET_WIDTH/TARGET_HEIGHT.
 */
using UnityEngine;
using System;
public class GCInfo{
	/// <summary>
	/// Static initializers run once, when the class is first used, so these keep the screen size
	/// from that moment and do not follow later rotation.
	/// </summary>
	public static float TARGET_WIDTH = Screen.width;
	public static float TARGET_HEIGHT = Screen.height;
	/// <summary>
	/// Both stay zero until SetMaxValue runs, and the Converter methods divide by them.
	/// </summary>
	public static float MAX_WIDTH;
	public static float MAX_HEIGHT;
	public static bool _internetAvailable=true;
	public static string _dBugMsg="hi";
	public static  bool _isLoading=false;
	public static TabToShow  leaderTab=TabToShow.Leader;
	public static int removeAds=0;
	
	public enum TabToShow
	{
		Leader,Rewards
	}
	public static string _nextScene;


	
		
	public static GUIStyle _yesBtn;
	public static GUIStyle _noBtn;
	public static GUIStyle _text;
	public static GUIStyle _termText;
	
	public static GUIStyle _toggleText;
	
	
	public static GUIStyle _quit;
	public static GUIStyle textStyle;
	public static GUIStyle _notifStyle;
	
	public static GUIStyle _cross;
	public static Vector2 scrollPosition;
	
	
	public static Texture2D _bG;
	public static Texture2D _panel;
	public static  Texture2D _notifImage;
	public static Texture2D _termsImage;
	public static  Texture2D _popUp;
	static float panelHeight=0;
	
	public static bool portraitMode=false;
	
	/// <summary>
	/// Every member is static, so the class is only used through its type name.
	/// </summary>
	private GCInfo(){} //You cannot instantiate
	
	/// <summary>
	/// Orientation is chosen by comparing the two sides, and a square screen counts as portrait.
	/// Resources.Load yields null for a missing asset, and "as Texture2D" yields null for a
	/// non-texture, so a missing image leaves that style state without a background.
	/// </summary>
	public static void  Start (){
		
		if(Screen.width>Screen.height) {
			portraitMode=false;
		}
		else
			portraitMode=true;
		
		
		_noBtn=new GUIStyle();
		// The "_on" image is the resting look, and "_off" shows while the button is pressed or
		// hovered.
		_noBtn.normal.background=Resources.Load("GcLogin/Cancel_on")as Texture2D;		
		_noBtn.active.background=Resources.Load("GcLogin/Cancel_off")as Texture2D;
		_noBtn.hover.background=Resources.Load("GcLogin/Cancel_off")as Texture2D;
		
		
		_quit=new GUIStyle();
		_quit.normal.background=Resources.Load("GcLogin/ok_on")as Texture2D;		
		_quit.active.background=Resources.Load("GcLogin/ok_off")as Texture2D;
		_quit.hover.background=Resources.Load("GcLogin/ok_off")as Texture2D;
	
		_cross=new GUIStyle();
		_cross.normal.background=Resources.Load("GcLogin/cross")as Texture2D;
		
		
		
		
		//Labels
		_text=new GUIStyle ();
		_text.alignment= TextAnchor.MiddleCenter;
		_text.normal.textColor = Color.white;
		_text.active.textColor = Color.white;
		_text.padding.left = 5;
		_text.padding.right = 5;
		_text.wordWrap = true;
		
		_termText= new GUIStyle();
		_termText.alignment=TextAnchor.MiddleLeft;
		_termText.normal.textColor=Color.red;
		_termText.padding.left = 5;
		_termText.padding.right = 5;
		_termText.wordWrap = true;
		
		_toggleText=new GUIStyle();	
		_toggleText.alignment= TextAnchor.MiddleCenter;
		_toggleText.normal.textColor=Color.white;
		_toggleText.onNormal.textColor=Color.white;
		_toggleText.padding.left = 5;
		_toggleText.padding.right = 5;
		// normal and onNormal hold different images, so the toggle's background flips with its
		// checked state.
		_toggleText.normal.background=Resources.Load("toggleOff")as Texture2D;
		_toggleText.onNormal.background=Resources.Load("toggleOn")as Texture2D;
		_toggleText.wordWrap = true;
	
		textStyle = new GUIStyle ();
		textStyle.alignment =  TextAnchor.UpperLeft;
		textStyle.normal.textColor = Color.white;
		textStyle.wordWrap = true;
		
		
		// No background is set here; the notification methods assign _notifImage on each call.
		_notifStyle=new GUIStyle();
		//Labels
	
	
	

	//backroundimages
	_bG=Resources.Load("black")as Texture2D;		

	_popUp=Resources.Load("GcLogin/Login_bg")as Texture2D;
	_panel=Resources.Load("GcLogin/Notice_bg")as Texture2D;
	
	_termsImage=Resources.Load("GcLogin/Terms")as Texture2D;
	//backgorundimages
	}
	/// <summary>
	/// Covers the whole canvas with the black backdrop, then draws a 400x400 box. It returns 0 on
	/// the pass the OK button is tapped and 2 otherwise. The portrait coordinates centre the box on
	/// the 800x1280 canvas: (800-400)/2 = 200 and (1280-400)/2 = 440.
	/// </summary>
	public static int PopUp(string text){
			
		GCGUIExt.DrawTexture(new Rect(0,0,MAX_WIDTH,MAX_HEIGHT),_bG);
		
		
		if(portraitMode)
		{
			GCGUIExt.DrawTexture(new Rect(200,440,400,400),_popUp);
			GCGUIExt.Label(new Rect(200,440,400,300),text,GCInfo._text);
		
			if(GCGUIExt.PopUpButton(new Rect(276,720,248,70)," ",GCInfo._quit)){
				return 0;
			}
		}
		else
		{
			GCGUIExt.DrawTexture(new Rect(_X,_Y,400,400),_popUp);
			GCGUIExt.Label(new Rect(_X,_Y,400,300),text,GCInfo._text);
				// 76 + 248 + 76 = 400, so the OK button is centred in the box; the 310 offset
				// places it below the 300-high text area.
				float PosX=_X+76;
				float PosY=_Y+310;
			if(GCGUIExt.PopUpButton(new Rect(PosX,PosY,248,70)," ",GCInfo._quit)){
				return 0;
			}
		}
		return 2;
	}

	
	
	/// <summary>
	/// Returns 0 for OK, 1 for cancel and 2 when neither is tapped. OK is tested first, so a call
	/// yields only one code.
	/// </summary>
	public static int ConfirmPopUp(string text){
	
	GCGUIExt.DrawTexture(new Rect(0,0,MAX_WIDTH,MAX_HEIGHT),_bG);
	
		
		
		if(portraitMode){
			GCGUIExt.DrawTexture(new Rect(200,440,400,400),_popUp);
		GCGUIExt.Label(new Rect(200,440,400,300),text,GCInfo._text);
		
		if(GCGUIExt.PopUpButton(new Rect(225,743,160,50)," ",GCInfo._quit)){
				return 0;
			}
		if(GCGUIExt.PopUpButton(new Rect(410,743,160,50)," ",GCInfo._noBtn)){
				return 1;
			}
		}
		else{
			GCGUIExt.DrawTexture(new Rect(_X,_Y,400,400),_popUp);
			GCGUIExt.Label(new Rect(_X,_Y+10,400,300),text,GCInfo._text);
			
			// Offsets 25 and 25 + 185 = 210 put two 160-wide buttons in the 400-wide box with a 25
			// gap, ending at 370. The portrait values 225 and 410 are the same offsets from x =
			// 200.
			float PosX=_X+25;
			float PosY =_Y+318;
			if(GCGUIExt.PopUpButton(new Rect(PosX,PosY,160,50)," ",GCInfo._quit)){
			return 0;
			}
			if(GCGUIExt.PopUpButton(new Rect(PosX+185,PosY,160,50)," ",GCInfo._noBtn)){
			return 1;
			}
		}
		return 2;
	}
	
	
/// <summary>
/// Draws only while GCManager.currentPage is not None. It returns 0 when the cross is tapped and 1
/// otherwise, including when nothing was drawn.
/// </summary>
public static int  Notification(){
		
		
		if(GCManager.currentPage!= GCManager.PageName.None)
		{
			

			GCGUIExt.DrawTexture(new Rect(0,0,MAX_WIDTH,MAX_HEIGHT),_bG);
			
			if(portraitMode)
			{
				
				GCGUIExt.Label(new Rect(116,400,568,50),string.Empty,_text);				
				GCGUIExt.LabelSmall(new Rect(150,730,500,300),string.Empty,GCInfo._text);
				
				_notifStyle.normal.background=_notifImage;
				// In portrait, the image width is capped at the canvas width, the height shrinks by
				// the same factor and the rectangle is centred. For example, a 1000x600 image on
				// 800x1280 gives width 800 and xOffset 120, so the rect is (0, 400, 800, 480).
				// Tapping it opens _notifyURL.
				float width = _notifImage.width;
				float xOffset=0;	
				if( width > MAX_WIDTH){
					xOffset=_notifImage.height-_notifImage.height*MAX_WIDTH/width;
					width = MAX_WIDTH;
				}
				Rect btnrect = new Rect((MAX_WIDTH-(width))/2,( MAX_HEIGHT-(_notifImage.height-xOffset))/2,width, _notifImage.height-xOffset);
				
				if(GCGUIExt.Button(btnrect,string.Empty,_notifStyle)){
					Application.OpenURL(GCInfo._notifyURL);
				}
				//Back Button
				if(GCGUIExt.AspectButton(new Rect(720,26,64,64)," ",_cross,_cross.normal.background)){
					return 0;
				}
			}else
			{
				
				GCGUIExt.Label(new Rect(356,100,568,50),string.Empty,_text);				
				GCGUIExt.LabelSmall(new Rect(390,430,500,300),string.Empty,GCInfo._text);
				
				_notifStyle.normal.background=_notifImage;
				// Landscape mirrors the portrait logic by capping the height at MAX_HEIGHT instead
				// of the width.
				float height = _notifImage.height;
				float yOffset=0;	
				if( height > MAX_HEIGHT){
					yOffset=_notifImage.width-_notifImage.width*MAX_HEIGHT/height;
					height = MAX_HEIGHT;
				}
				Rect btnrect = new Rect((MAX_WIDTH-(_notifImage.width-yOffset))/2,( MAX_HEIGHT-(height))/2,_notifImage.width-yOffset, height);
				
				if(GCGUIExt.Button(btnrect,string.Empty,_notifStyle)){
					Application.OpenURL(GCInfo._notifyURL);
				}
				
				//Back Button
				if(GCGUIExt.AspectButton(new Rect(1200,26,64,64)," ",_cross,_cross.normal.background)){
					
					return 0;
				}
			}
			
			
		}
				
		return 1;
	
	}
	/// <summary>
	/// Same layout and return codes as Notification, but it draws only when GCManager.currentPage
	/// is None.
	/// </summary>
	public static int  NotificationOutSideGC(){
		
		
		if(GCManager.currentPage== GCManager.PageName.None)
		{
			

			GCGUIExt.DrawTexture(new Rect(0,0,MAX_WIDTH,MAX_HEIGHT),_bG);
			
			if(portraitMode)
			{
				
				GCGUIExt.Label(new Rect(116,400,568,50),string.Empty,_text);				
				GCGUIExt.LabelSmall(new Rect(150,730,500,300),string.Empty,GCInfo._text);
				
				_notifStyle.normal.background=_notifImage;
				float width = _notifImage.width;
				float xOffset=0;	
				if( width > MAX_WIDTH){
					xOffset=_notifImage.height-_notifImage.height*MAX_WIDTH/width;
					width = MAX_WIDTH;
				}
				Rect btnrect = new Rect((MAX_WIDTH-(width))/2,( MAX_HEIGHT-(_notifImage.height-xOffset))/2,width, _notifImage.height-xOffset);
				
				if(GCGUIExt.Button(btnrect,string.Empty,_notifStyle)){
					Application.OpenURL(GCInfo._notifyURL);
				}
				//Back Button
				if(GCGUIExt.AspectButton(new Rect(720,26,64,64)," ",_cross,_cross.normal.background)){
					return 0;
				}
			}else
			{
				
				GCGUIExt.Label(new Rect(356,100,568,50),string.Empty,_text);				
				GCGUIExt.LabelSmall(new Rect(390,430,500,300),string.Empty,GCInfo._text);
				
				_notifStyle.normal.background=_notifImage;
				float height = _notifImage.height;
				float yOffset=0;	
				if( height > MAX_HEIGHT){
					yOffset=_notifImage.width-_notifImage.width*MAX_HEIGHT/height;
					height = MAX_HEIGHT;
				}
				Rect btnrect = new Rect((MAX_WIDTH-(_notifImage.width-yOffset))/2,( MAX_HEIGHT-(height))/2,_notifImage.width-yOffset, height);
				
				if(GCGUIExt.Button(btnrect,string.Empty,_notifStyle)){
					Application.OpenURL(GCInfo._notifyURL);
				}
				
				//Back Button
				if(GCGUIExt.AspectButton(new Rect(1200,26,64,64)," ",_cross,_cross.normal.background)){
					
					return 0;
				}
			}
			
			
		}
				
		return 1;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Scales each value by its axis ratio. With an 800x1280 canvas and a 1080x1920 target, (200,
	/// 440, 400, 400) becomes (270, 660, 540, 600).
	/// </summary>
	public static Rect Converter(Rect drawRect){
		return new Rect(( drawRect.x/MAX_WIDTH)*TARGET_WIDTH,( drawRect.y/MAX_HEIGHT)*TARGET_HEIGHT,(drawRect.width/MAX_WIDTH)*TARGET_WIDTH, (drawRect.height/MAX_HEIGHT)*TARGET_HEIGHT);
	}
	
	
	
	
	/// <summary>
	/// The int cast drops the fraction, so 100.9 becomes 100.
	/// </summary>
	public static int ConverterHeight(float point){
		return (int)((point/MAX_HEIGHT)*TARGET_HEIGHT);
	}
	
	
	public static int ConverterWidth(float point){
		return (int)((point/MAX_WIDTH)*TARGET_WIDTH);
	}


	public static string testScrMsg;
	
	
	
	
	/// <summary>
	/// A screen at least as tall as wide, which Start marks portrait, gets the 800x1280 canvas; a
	/// wider one gets 1280x800.
	/// </summary>
	public static void SetMaxValue(){
		
		if(Screen.width<=Screen.height){
			GCInfo.MAX_WIDTH= 800;
			GCInfo.MAX_HEIGHT= 1280;
			
		}
		else{
			GCInfo.MAX_WIDTH= 1280;
			GCInfo.MAX_HEIGHT= 800;
		}
		
		// Centres the 400x400 pop-up on the canvas: landscape gives (440, 200) and portrait gives
		// (200, 440).
		_X=(MAX_WIDTH-400)/2;
		_Y=(MAX_HEIGHT-400)/2;
		
	}
	
	/// <summary>
	/// The link opened when a notification image is tapped; it must be set before a notification is
	/// shown.
	/// </summary>
	public static string _notifyURL;
	
	public static bool crossPromoShown=false;

	static float _X;
	static float _Y;
}
