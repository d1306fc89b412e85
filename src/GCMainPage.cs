/*
 * Builds and draws a start screen that offers a login button, a single-sign-on "log in as" button,
 * an info link and a skip option. Start loads textures and button styles from Resources, reads the
 * stored login name, and picks the background and every button rectangle by screen orientation and
 * by whether single sign-on is on. At the end it clears GCManager.loading. Draw must run after
 * Start on each GUI pass. It paints the background at full layout size and turns each press into a
 * page change or an opened URL, ignoring presses while GCManager.loading is set.
 */
using UnityEngine;

public class GCMainPage : ScriptableObject
{	
    private Texture2D bgImage; 
    private Texture2D logo;   
    private Texture2D welcome;   
    private Texture2D about;   

    private GUIStyle GcButton;
    private GUIStyle loginAs;
    private GUIStyle aboutButton;
    private GUIStyle skipButton;
		
    /// <summary>
    /// These rectangles are in the same fixed layout space as the background, which spans
    /// GCInfo.MAX_WIDTH by MAX_HEIGHT. They are public, so other code can change them after Start,
    /// and Draw uses whatever they then hold.
    /// </summary>
    public Rect gcBtnRect ;
    public Rect loginAsRect ;
    public Rect skipR ;   
    public Rect logoRect ;   
    public Rect aboutRect ;
    public Rect welcomeRect;
		
    private string loginName;
    private string sessionKey;
	
    public void Start()
    {
        // main page
        logo = Resources.Load ("GcLogin/GC_logo") as Texture2D;
        welcome = Resources.Load ("GcLogin/Welcome to") as Texture2D;
        about = Resources.Load ("GcLogin/What is GameChanger") as Texture2D;
		
        // make the log in button style
        GcButton = new GUIStyle ();		
        GcButton.normal.background = Resources.Load ("GcLogin/loginDiff_off") as Texture2D;
        GcButton.active.background = Resources.Load ("GcLogin/loginDiff_on") as Texture2D;
        GcButton.hover.background = Resources.Load ("GcLogin/loginDiff_on") as Texture2D;
		
        // make the login as button style
        loginAs = new GUIStyle ();		
        loginAs.normal.background = Resources.Load ("GcLogin/loginAs_off") as Texture2D;
        loginAs.active.background = Resources.Load ("GcLogin/loginAs_on") as Texture2D;
        loginAs.hover.background = Resources.Load ("GcLogin/loginAs_on") as Texture2D;
        loginAs.normal.textColor = Color.white;
        loginAs.active.textColor = Color.white;
        loginAs.hover.textColor = Color.white;
        loginAs.alignment = TextAnchor.MiddleCenter;
        
        // about button
        aboutButton = new GUIStyle ();	
        aboutButton.normal.background = Resources.Load ("GcLogin/What is GameChanger") as Texture2D;
        aboutButton.active.background = Resources.Load ("GcLogin/What is GameChangerOn") as Texture2D;
        aboutButton.alignment = TextAnchor.MiddleLeft;
        aboutButton.normal.background = null; 
        aboutButton.active.background = null;
		
        // skip button style
        skipButton = new GUIStyle();		
        skipButton.normal.background = Resources.Load ("GcLogin/Not now_off") as Texture2D;
        skipButton.active.background = Resources.Load ("GcLogin/Not now_on") as Texture2D;
        skipButton.hover.background = Resources.Load ("GcLogin/Not now_on") as Texture2D;
	
        // The login name becomes the text drawn on the single-sign-on button in Draw.
        loginName = GCUserDetails.GetInstance().GetGCLoginName();
        sessionKey = GCUserDetails.GetInstance().GetSessionKey();

		
        // Each orientation branch sets every rectangle. Inside it, with single sign-on off, the
        // login button gets the Engage textures and a larger rect, and aboutRect is overwritten.
        // The first aboutRect assignment therefore only lasts when single sign-on is on.
        if (GCInfo.portraitMode) {
            aboutRect = new Rect (139, 945, 522, 40);
            if (!GCManager.singleSignOn) {
                bgImage = Resources.Load ("GcLogin/New_LoginEngage") as Texture2D;	
                gcBtnRect = new Rect (60.5f, 750, 659, 182);
                GcButton.normal.background = Resources.Load ("GcLogin/Engage_off") as Texture2D;
                GcButton.active.background = Resources.Load ("GcLogin/Engage_on") as Texture2D;
                GcButton.hover.background = Resources.Load ("GcLogin/Engage_on") as Texture2D;
                aboutRect = new Rect (119.5f, 950, 561, 48);
            } else {
                bgImage = Resources.Load ("GcLogin/New_Login") as Texture2D;
                gcBtnRect = new Rect (194.5f, 720, 411, 140);
            }
            
            loginAsRect = new Rect (139.5f, 485, 521, 179);
            logoRect = new Rect (90, 340, 645, 129);
            skipR = new Rect (535f, 1170, 255, 95);
            welcomeRect = new Rect (187, 340, 351, 39);
            // Top padding pushes the login name lower inside its button. The amount (75 in
            // portrait, 55 in landscape) passes through GCInfo.ConverterHeight first.
            loginAs.padding.top = GCInfo.ConverterHeight(75);
        } else {
            aboutRect = new Rect (110, 730, 522, 40);
            if (!GCManager.singleSignOn) {
                bgImage = Resources.Load ("GcLogin/New_LoginLandEngage") as Texture2D;	
                gcBtnRect = new Rect (300.5f, 450, 659, 182);
                GcButton.normal.background = Resources.Load ("GcLogin/Engage_off") as Texture2D;
                GcButton.active.background = Resources.Load ("GcLogin/Engage_on") as Texture2D;
                GcButton.hover.background = Resources.Load ("GcLogin/Engage_on") as Texture2D;
                aboutRect = new Rect (130, 740, 561, 48);
            } else {
                bgImage = Resources.Load ("GcLogin/New_LoginLand") as Texture2D;	
                gcBtnRect = new Rect (459f, 512, 362, 122);
            }

            loginAsRect = new Rect (414, 332f, 452, 150);
            logoRect = new Rect (317.5f, 80, 645, 129);
            skipR = new Rect (1021, 710f, 255, 95);
            welcomeRect = new Rect (414.5f, 95f, 351, 39);

            loginAs.padding.top = GCInfo.ConverterHeight(55);
        }
        

        // Clearing the flag here lets the buttons in Draw respond. It is the same flag that the
        // single-sign-on button sets when it starts navigating.
        GCManager.loading = false;
    }

    public void Update()
    {
    }
	
    public void Draw () {
        GCGUIExt.DrawTexture (new Rect (0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), bgImage);
        // Every action checks GCManager.loading first, so a press during a pending transition does
        // nothing. This login button only changes page and leaves the flag unset.
        if ( GCGUIExt.Button(gcBtnRect, " ", GcButton)) 
        {
            if(!GCManager.loading)
                GCManager.GoToPage(GCManager.PageName.Login_Page);
        }
        if (GCManager.singleSignOn) {
            // Setting loading before navigating makes later presses ignored until something clears
            // the flag. isLoggedIn is set only after GoToPage returns.
            if( GCGUIExt.Button(loginAsRect, loginName, loginAs)) 
            {
                if(!GCManager.loading) {
                    GCManager.loading = true;
                    GCManager.GoToPage(GCManager.PageName.ListOfGames_Page);
                    GCUserDetails.GetInstance().isLoggedIn = true;
                }
            }
            if( GCGUIExt.Button(aboutRect,string.Empty,aboutButton) ){
                if(!GCManager.loading)
                    Application.OpenURL ("http://www.sdkvendor.example");
            }
        }else{
            // With single sign-on off, a blank GUIStyle makes the about area a click region that
            // draws no texture of its own.
            if( GCGUIExt.Button(aboutRect,string.Empty,new GUIStyle()) ){
                if(!GCManager.loading)
                    Application.OpenURL ("http://www.sdkvendor.example");
            }			
        }
        // Skip requests the suggested-item page and then marks skipLogin on the shared user
        // details, without setting the loading flag.
        if( GCGUIExt.Button(skipR," ",skipButton) ) 
        {
            if(!GCManager.loading)
            {
                GCManager.GoToPage(GCManager.PageName.SuggestedItem_Page);
                GCUserDetails.GetInstance().skipLogin = true;
            }
        }
    }

}
