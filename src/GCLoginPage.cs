/*
 * Runs a login screen with two alternate panels, registration and password reset, chosen by the
 * registerPop and resetPop flags. On button presses, Draw starts GCManager API calls and sets a
 * pending flag (loginClick, registerClick, resetClick) that blocks further input on that panel.
 * Update polls GCManager's completion flags each frame, clears the pending flag, and closes the
 * panel when the reply reports success. Registration passes through an age confirmation popup
 * before the call is sent. A successful login moves to the games list page, and while a login is
 * pending a dimmed overlay with a spinner covers the screen.
 */
using UnityEngine;


public class GCLoginPage : ScriptableObject {

	Texture2D bgImage;
	Texture2D logo;
	Texture2D loginForm;
	
	Rect logoRect=GCGUIExt.PortraitLogoRect();
	
	Rect loginFormRect= new Rect(70, 475, 660, 568);
	Rect loginNameRect= new Rect(125, 595, 550, 80);
	Rect loginPassRect= new Rect(125, 780, 550, 80);
        Rect loginBtnRect= new Rect(470,945,212,68);
		Rect regBtnRect = new Rect(115,945,200,50);
		
	Rect backBtnRect=new Rect(555,1185,171,72);
	
	Texture2D registerForm;
	Texture2D resetForm;
	
	Rect regFormRect=new Rect(70,475,660,568);
	Rect regEmailRect= new Rect(190,520,385,80);
	Rect regNameRect=new Rect(190,650,385,80);
	Rect regPassRect=new Rect(190,780,385,80);
	Rect regConfirmRect=new Rect(190,910,385,80);
	
	Rect regOkBtnRect=new Rect(125,1075,212,68);
        Rect regTermsRect= new Rect(400,1095,660,30);
        Rect regTermsLinkRect= new Rect(400,1125,660,30);
	
	Rect resetPassBtn=new Rect(480,1060,300,50);
	
	GUIStyle loginButton;
	GUIStyle skipButton;
	GUIStyle textStyle;
	GUIStyle noBtn;
	GUIStyle okBtn;
	GUIStyle textMiddle;
	GUIStyle textTerms;
	GUIStyle textTermsgray;
	GUIStyle backButton;
	GUIStyle registerStyle;
	
	GUIStyle resetStyle;
	
	private string uName;
	private string uPassword = string.Empty;
	
	private string rName=string.Empty;
	private string rPassword=string.Empty;
	private string rConfirm= string.Empty;
	private string rEmail=string.Empty;
	
	private string uEmail=string.Empty;
	
	Rect resetMessageRect;
	Rect resetOk;
	
	/// <summary>
	/// Pending-request flags, set when a call is sent and cleared by Update when GCManager reports
	/// completion.
	/// </summary>
	bool loginClick;
	bool registerClick;
	
	bool popUp;
	/// <summary>
	/// loginStatus is set by Update after a successful login and used once in Draw to change page.
	/// </summary>
	bool loginStatus;
	/// <summary>
	/// registerPop and resetPop choose the visible panel; inside the register panel, the form is
	/// hidden while termsPop or confirmAge is set.
	/// </summary>
	bool registerPop;
	bool termsPop;
	bool resetPop;
	bool resetClick;
	
	/// <summary>
	/// Side length of the square loading spinner drawn during login.
	/// </summary>
	int loadimagedimension=68;
	Rect rotateRect;
	
	bool confirmAge;
	
	public void Start()
	{

		//Loading of textures..All done within the function call...
		
		bgImage=Resources.Load("GcLogin/BG") as Texture2D;
		logo = Resources.Load("GcLogin/GC_logo") as Texture2D;
		
		loginForm= Resources.Load("GcLogin/Login_box") as Texture2D;
		registerForm=Resources.Load("GcLogin/RegisterBox") as Texture2D;
		resetForm=Resources.Load("GcLogin/Reset_box") as Texture2D;
		
		loginButton= new GUIStyle();
		loginButton.normal.background=Resources.Load("GcLogin/Login_on") as Texture2D;
		loginButton.active.background= Resources.Load("GcLogin/Login_off") as Texture2D;
		
		loginButton.hover.background= Resources.Load("GcLogin/Login_off") as Texture2D;
		
		skipButton=new GUIStyle();
		skipButton.normal.background= Resources.Load("GcLogin/Register_off") as Texture2D;
		skipButton.active.background= Resources.Load("GcLogin/Register_on") as Texture2D;

		skipButton.hover.background = Resources.Load("GcLogin/Register_on") as Texture2D;

		textStyle= new GUIStyle();
		textStyle.normal.textColor=new Color(1.0f,0.83f,0.75f);
		textStyle.hover.textColor=new Color(1.0f,0.83f,0.75f);
		textStyle.active.textColor=new Color(1.0f,0.83f,0.75f);
		
		textStyle.alignment=TextAnchor.MiddleLeft;

		textMiddle=new GUIStyle();
		textMiddle.normal.textColor=new Color(1.0f,0.83f,0.75f);
		textMiddle.hover.textColor=new Color(1.0f,0.83f,0.75f);
		textMiddle.active.textColor=new Color(1.0f,0.83f,0.75f);
		
		textMiddle.alignment=TextAnchor.MiddleCenter;

		textMiddle.padding.left=5;
		textMiddle.padding.right=5;		

		textMiddle.wordWrap=true;

		
		textTerms=new GUIStyle();
		textTerms.normal.textColor=Color.red;
		textTerms.hover.textColor=new Color(1.0f,0.83f,0.75f);
		textTerms.active.textColor=new Color(1.0f,0.83f,0.75f);
		textTerms.alignment=TextAnchor.MiddleCenter;
		textTerms.padding.left=5;
		textTerms.padding.right=5;		
		textTerms.wordWrap=true;

		textTermsgray=new GUIStyle();
		textTermsgray.normal.textColor=Color.gray;
		textTermsgray.alignment=TextAnchor.MiddleCenter;
		textTermsgray.padding.left=5;
		textTermsgray.padding.right=5;		
		textTermsgray.wordWrap=true;
		
		noBtn=new GUIStyle();
		noBtn.normal.background=Resources.Load("GcLeader/Back_on") as Texture2D;
		noBtn.active.background=Resources.Load("GcLeader/Back_off") as Texture2D;
		
		noBtn.hover.background=Resources.Load("GcLeader/Back_off") as Texture2D;

		okBtn=new GUIStyle();
		okBtn.normal.background=Resources.Load("GcLogin/ok_on") as Texture2D;
		okBtn.active.background=Resources.Load("GcLogin/ok_off") as Texture2D;
		
		okBtn.hover.background=Resources.Load("GcLogin/ok_off") as Texture2D;
		
		registerStyle=new GUIStyle();
		registerStyle.normal.background=Resources.Load("GcLogin/Register") as Texture2D;
		registerStyle.active.background=Resources.Load("GcLogin/Register_h") as Texture2D;

		registerStyle.hover.background = Resources.Load("GcLogin/Register_h") as Texture2D;

		resetStyle=new GUIStyle();
		resetStyle.normal.background=Resources.Load("GcLogin/resetpassword_h") as Texture2D;
		resetStyle.active.background=Resources.Load("GcLogin/resetpassword") as Texture2D;

		resetStyle.hover.background = Resources.Load("GcLogin/resetpassword") as Texture2D;

		backButton= new GUIStyle();
		backButton.normal.background=Resources.Load("GcLeader/Back_on") as Texture2D;
		backButton.active.background=Resources.Load("GcLeader/Back_off") as Texture2D;
		
		backButton.hover.background=Resources.Load("GcLeader/Back_off") as Texture2D;
		
		SetRect();

		// Clears any loading indicator left over from the previous page.
		GCManager.loading = false;

		// Centres the spinner horizontally at (MAX_WIDTH - 68) / 2, 300 below the logo's top; it
		// uses logoRect, so it must follow SetRect, and it is not recomputed if SetRect runs
		// again.
		rotateRect = new Rect((GCInfo.MAX_WIDTH-loadimagedimension)/2,logoRect.y+300,loadimagedimension,loadimagedimension);
		
		// The name field starts filled with the stored login name.
		uName = GCUserDetails.GetInstance().GetGCLoginName();
	}

	public void SetRect(){
		// Each branch reassigns every layout rect and reloads the background and logo for the
		// orientation; the reset panel reuses the login form's rect.
		if(GCInfo.portraitMode){
			logoRect=GCGUIExt.PortraitLogoRect();
			loginFormRect= new Rect(70, 475, 660, 568);
			resetMessageRect= new Rect(120,575,640,150);
			loginNameRect= new Rect(125, 595, 550, 80);
			loginPassRect= new Rect(125, 780, 550, 80);
		
			loginBtnRect= new Rect(470,945,212,68);
		
			resetOk = new Rect(294, 940, 212, 68);

			regBtnRect = new Rect(115,970,178,33);
		backBtnRect=new Rect(20,20,171,72);
		regFormRect=new Rect(70,475,660,568);
	
		regEmailRect= new Rect(190,520,385,80);
		regNameRect=new Rect(190,650,385,80);
		regPassRect=new Rect(190,780,385,80);
		regConfirmRect=new Rect(190,910,385,80);
	
	
		regOkBtnRect=new Rect(294,1000,212,68);
		regTermsRect= new Rect(50,1075,700,50);
		regTermsLinkRect= new Rect(50,1110,700,50);
		resetPassBtn=new Rect(236,1080,328,33);	
			

			bgImage = Resources.Load("GcLogin/BG") as Texture2D;
			logo = Resources.Load("GcLogin/GC_logo") as Texture2D;
			
		}
		else{
			logoRect= new Rect(28,149,510,509);
			loginFormRect= new Rect(580,80,660,568);
			resetMessageRect= new Rect(610,190,600,150);
			loginNameRect= new Rect(645,205,550,80);
			loginPassRect= new Rect(645, 390, 550, 80);
			
			loginBtnRect= new Rect(980,546,212,68);
			
			resetOk = new Rect(815, 540, 212, 68);

			regBtnRect= new Rect(630,570,178,33);
			backBtnRect=new Rect(20,706,171,71);
			regFormRect=new Rect(580,80,660,568);
			
			regEmailRect= new Rect(700,115,385,80);
			regNameRect=new Rect(700,250,385,80);
			regPassRect=new Rect(700,375,385,80);
			regConfirmRect=new Rect(700,505,385,80);
			
			
			regOkBtnRect=new Rect(804,600,212,68);
			regTermsRect= new Rect(550,700,700,50);
			regTermsLinkRect= new Rect(550,740,700,50);
			resetPassBtn=new Rect(750,720,328,33);
			
			bgImage = Resources.Load("GcLogin/BGL") as Texture2D;
			logo = Resources.Load("GcLogin/GC_logoL") as Texture2D;

		}
	}

public void  Update () {
		// loginAPIDone is cleared here so each reply is handled once; loginClick is cleared
		// whether or not the login succeeded, which removes the spinner and re-enables the
		// buttons.
		if(GCManager.loginAPIDone)
		{
			if(GCUserDetails.GetInstance().isLoggedIn)
				loginStatus=true;
			
			loginClick=false;
			GCManager.loginAPIDone=false;
		}
		
		// While a reset request is pending, the name and e-mail fields are blanked every frame;
		// the panel closes only if the reply message contains "Sent", otherwise it stays open with
		// input re-enabled.
		if(resetClick)
		{
			uName=string.Empty;
			uEmail=string.Empty;
			if(GCManager.resetAPIDone) 
			{
				resetClick=false;
				if(GCManager.errorMsg.Contains("Sent")) 
				resetPop=false;		
			
			}
		}
		
		// The register panel closes only on the exact reply "Successfully Registered";
		// registerClick is cleared either way.
		if(registerClick&& GCManager.registerAPIDone)
		{
			if(GCManager.errorMsg=="Successfully Registered") 
				registerPop=false;
			
			registerClick=false;
		}
}

	/// <summary>
	/// Requests a password reset for the entered e-mail address.
	/// </summary>
	private void Reset(){
		resetClick=true;
		// The address goes into the argument array before Update begins blanking uEmail.
		string[] strings = {uEmail};
		GCManager.MakeCall(GCManager.APICall.ResetPassword, strings);
	}

	/// <summary>
	/// Sends e-mail, name, password and confirmation in that order with single sign-on off; the
	/// caller sets registerClick and the loading flag before calling.
	/// </summary>
	private void Register(){
		GCManager.singleSignOn = false;
		string[] strings = {rEmail,rName,rPassword,rConfirm};
		GCManager.MakeCall(GCManager.APICall.RegisterUser, strings);
	}

		public void Draw()
		{
			GCGUIExt.DrawTexture(new Rect(0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), bgImage);
			
			GCGUIExt.DrawTexture(logoRect, logo);
			
			// Exactly one of three panels is drawn: the login form when neither popup flag is set,
			// otherwise the register panel, otherwise the reset panel.
			if (!registerPop && !resetPop)
		{
				GCGUIExt.DrawTexture(loginFormRect, loginForm);
			uName=GCGUIExt.TextAreaLabled(loginNameRect,uName,"USER NAME",textStyle);
			uPassword=GCGUIExt.PasswordLabled(loginPassRect,uPassword,"PASSWORD",textStyle);
			

			if(GCGUIExt.Button(loginBtnRect," ",loginButton))
			{
				// loginClick stops a second login while one is pending and also makes the
				// register, reset and back buttons below ignore presses.
				if(!loginClick)
				{
					loginClick=true;
					GCManager.singleSignOn=false;
					string[] str = { uName, uPassword };
					GCManager.MakeCall(GCManager.APICall.LoginUser,str);
				}
				
			}
				
				if(GCGUIExt.Button(regBtnRect," ",registerStyle))
				{
					if(!loginClick)
					{
						registerPop=true;

						Debug.Log("register");
					}
				}
				
				if(GCGUIExt.Button(resetPassBtn," ",resetStyle))
				{
					if(!loginClick)
					{
						resetPop=true;
						Debug.Log("reset password");
					}
				}
				
			if(GCGUIExt.Button(backBtnRect," ",backButton))
			{
				if(!loginClick)
				{
					GCManager.GoToPage(GCManager.PageName.Main_Page);
				}
			}
		}
		
	//REGISTER PAGE
		else if(registerPop)
		{
				// The register form is hidden while the age popup is up, and its buttons ignore
				// presses while a registration is pending.
				if(!termsPop && !confirmAge)
				{
				
				
				GCGUIExt.DrawTexture(regFormRect,registerForm);
				rEmail=GCGUIExt.TextAreaLabled(regEmailRect,rEmail,"E-MAIL",textStyle);
				rName=GCGUIExt.TextAreaLabled(regNameRect,rName,"USER NAME",textStyle);
				rPassword=GCGUIExt.PasswordLabled(regPassRect,rPassword,"PASSWORD",textStyle);
				rConfirm=GCGUIExt.PasswordLabled(regConfirmRect,rConfirm,"CONFIRM PASSWORD",textStyle);
				
				
				// Tapping the terms link opens the terms page in the browser and marks the terms
				// as accepted in the user details.
				if(GCGUIExt.Button(regTermsLinkRect,"terms of service.",textTerms))
				{
					if(!registerClick && !confirmAge)
					{	
						GCUserDetails.GetInstance().termsAccepted = true;
					
					Application.OpenURL("http://www.gamesportal.example/terms");
						GCUserDetails.GetInstance().termsAccepted = true;
					Debug.Log("terms");
					}
					
				}

				GCGUIExt.Label(regTermsRect,"By registering,You agree to accept the",textTermsgray);
					
				
					// OK does not register directly; it raises the age popup handled below.
					if(GCGUIExt.Button(regOkBtnRect," ",okBtn))
					{
						if(!registerClick && !confirmAge)
					{	
						confirmAge=true;
					}
					}
					
				if(GCGUIExt.Button(backBtnRect," ",backButton))
				{
					if(!registerClick && !confirmAge)
					{
						registerPop=false;
					}
				}
			}
			
			
			if(confirmAge)
			{
				// A result of 0 sends the registration, and 1 abandons it and closes the register
				// panel; any other value keeps the popup showing on the next frame.
				int result = GCInfo.ConfirmPopUp("Age Restriction : \n \n Tap OK to confirm that you are 13 years or over. Your registration will proceed immediately.");
				
				if(result == 0)
				{
					confirmAge = false;
					registerClick=true;
					GCManager.loading = true;
					Register();
				}
				else if(result == 1)
				{
					registerPop = false;
					confirmAge = false;
				}
			}
			
		}
		else if(resetPop)
		{
			GCGUIExt.DrawTexture(loginFormRect,resetForm);
			// The e-mail field reuses the login password field's rect.
			uEmail=GCGUIExt.TextAreaLabled(loginPassRect,uEmail,"E-MAIL",textStyle);
			GCGUIExt.Label(resetMessageRect,"Forgot your password? Enter your email address.",
			textMiddle);
			// resetClick prevents a second request and makes the back button ignore presses until
			// Update sees the reply.
			if(GCGUIExt.Button(resetOk," ",okBtn))
			{
				if(!resetClick)
				{
				GCManager.loading = true;
				Reset();
				}
			}
			if(GCGUIExt.Button(backBtnRect," ",backButton))
			{
				if(!resetClick)
				{
					resetPop=false;
				}
			}
			
		}	

			// Update sets loginStatus; here it triggers the page change once and is then cleared.
			if(loginStatus)
			{
				GCManager.GoToPage(GCManager.PageName.ListOfGames_Page);
				loginStatus =false;
			}
			
			// The overlay and spinner textures are loaded from Resources on every draw while the
			// login is pending, and GCManager.angle supplies the rotation.
			if(loginClick)
			{
				
				GCGUIExt.DrawTexture(new Rect(0,0,GCInfo.MAX_WIDTH,GCInfo.MAX_HEIGHT),Resources.Load("black_Alpha") as Texture2D);
				
				GCGUIExt.RotatingTexture(rotateRect,Resources.Load("loadImage") as Texture2D, GCManager.angle);
				
			}
			
		
	}
}
