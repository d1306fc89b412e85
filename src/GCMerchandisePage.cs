/*
 * Draws a full-screen merchandise offer with two image buttons: one goes to the login page, the
 * other skips to the next scene. As a ScriptableObject it gets no Start or Update messages from
 * Unity. Its owner must therefore call Start once before calling Draw from a GUI pass. Start loads
 * the textures and button styles, picks the portrait or landscape layout through SetRect, and
 * clears GCManager.loading.
 */
using UnityEngine;

public class GCMerchandisePage : ScriptableObject {

    private Texture2D bgImage, logo, itemPage, rewards;
    private GUIStyle loginButton, skipButton, textStyle;

    /// <summary>
    /// These are starting portrait values only; SetRect reassigns every rect during Start, so
    /// change the layout there.
    /// </summary>
    Rect logoRect = GCGUIExt.PortraitLogoRect();
    Rect pageRect = new Rect(70, 425, 660, 709);
    Rect rewardRect = new Rect(87, 600, 626, 418);
    Rect titleRect = new Rect(100, 435, 568, 150);
    Rect loginBtnRect = new Rect(120, 1050, 212, 68);
    Rect skipBtnRect = new Rect(456, 1050, 212, 68);

    public void Start() {

        logo = Resources.Load("GcLogin/GC_logo") as Texture2D;
        itemPage = Resources.Load("GcMerchandise/Wednt_BG") as Texture2D;
        rewards = Resources.Load("GcMerchandise/Image") as Texture2D;

        loginButton = new GUIStyle();
        loginButton.normal.background = Resources.Load("GcLogin/Engage_off") as Texture2D;
        loginButton.active.background = Resources.Load("GcLogin/Engage_on") as Texture2D;
        loginButton.hover.background = Resources.Load("GcLogin/Engage_on") as Texture2D;

        skipButton = new GUIStyle();
        skipButton.normal.background = Resources.Load("GcLogin/Not now_off") as Texture2D;
        skipButton.active.background = Resources.Load("GcLogin/Not now_on") as Texture2D;
        skipButton.hover.background = Resources.Load("GcLogin/Not now_on") as Texture2D;

        textStyle = new GUIStyle();
        textStyle.normal.textColor = Color.white;
        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.wordWrap = true;

        SetRect();
        GCManager.loading = false;
    }

    void SetRect()
    {
        // Orientation is read only when SetRect runs, which happens from Start. A later change of
        // GCInfo.portraitMode does not move anything until SetRect runs again.
        if (GCInfo.portraitMode)
        {
            //LogoRect
            logoRect = GCGUIExt.PortraitLogoRect();
            //ItemPage
            pageRect = new Rect(70, 425, 660, 709);
            rewardRect = new Rect(87, 600, 626, 418);
            titleRect = new Rect(100, 435, 568, 150);
            //SkipBtnRect
            loginBtnRect = new Rect(70, 950, 660, 180);
            skipBtnRect = new Rect(535, 1170, 255, 95);
            bgImage = Resources.Load("GcMerchandise/New_Merchandises") as Texture2D;

        }
        else
        {
            // An all-zero rect leaves no logo area in landscape.
            logoRect = new Rect(0, 0, 0, 0);
            pageRect = new Rect(310, 85, 660, 578);
            rewardRect = new Rect(327, 220, 626, 418);
            titleRect = new Rect(340, 85, 568, 150);
            loginBtnRect = new Rect(475, 700, 330, 91);
            skipBtnRect = new Rect(1050, 710, 171, 71);
            bgImage = Resources.Load("GcMerchandise/New_MerchandisesLand") as Texture2D;
        }

    }


    public void Update()
    {

        
    }

    public void Draw()
    {
        // The background covers the whole reference area of MAX_WIDTH by MAX_HEIGHT.
        GCGUIExt.DrawTexture(new Rect(0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), bgImage);

        // The buttons carry a single space as text, so the style textures alone give their look,
        // with the on texture shown on hover and press.
        if (GCGUIExt.Button(loginBtnRect, " ", loginButton))
        {
            GCManager.GoToPage(GCManager.PageName.Login_Page);
           
        }

        if (GCGUIExt.Button(skipBtnRect, " ", skipButton))
        {
            GCManager.GoToPage(GCManager.PageName.NextScene);

        }



    }
}
