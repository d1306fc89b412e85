/*
 * Draws a manual test panel for the GC calls in immediate-mode GUI. On each Draw it lays out
 * labels, text fields and buttons, and each press sends one request through GCManager, usually
 * after parsing the typed text. Two pages exist, chosen by pageNo, and page one has separate
 * portrait and landscape layouts picked by GCInfo.portraitMode. Typed text lives in the string
 * fields between frames. The server reply in GCInfo.testScrMsg is shown in a scroll view whose
 * content height was measured on the previous frame. Start must run before Draw to build the
 * styles, since Unity does not call it for a ScriptableObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GCTestScreen : ScriptableObject
{
    /// <summary>
    /// Each field keeps one text box's contents between Draw calls, since the GUI is rebuilt every
    /// frame. spentcurrency starts as a single space, which int.TryParse rejects, so Spend sends
    /// nothing until a number is typed.
    /// </summary>
    private string tallyScore = string.Empty, score = string.Empty, minutes = string.Empty, dollars = string.Empty, currency = string.Empty, username = string.Empty, password = string.Empty, 
        spentcurrency=" ", powerKey = string.Empty, powerVal = string.Empty;
    GUIStyle okBtn, fields, textStyle;
    /// <summary>
    /// Content height of the response scroll view. It starts at 0 and is replaced after each
    /// frame's label measurement, so the scroll range lags the text by one frame.
    /// </summary>
    float panelHeight = 0;
    Vector2 scrollPosition;

    /// <summary>
    /// Replaced by the user details' dictionary at the start of each page-one Draw.
    /// </summary>
    Dictionary<string, string> inAppDetails;

    /// <summary>
    /// Builds the button, field and text styles from Resources textures. The button shows Login_bg
    /// normally and Text_BG when hovered or pressed.
    /// </summary>
    public void Start()
    {
        GCManager.loading = false;
        okBtn = new GUIStyle();
        okBtn.normal.background = Resources.Load("GcLogin/Login_bg") as Texture2D;
        okBtn.hover.background = Resources.Load("GcLogin/Text_BG") as Texture2D;
        okBtn.active.background = Resources.Load("GcLogin/Text_BG") as Texture2D;
        okBtn.alignment = TextAnchor.MiddleCenter;
        okBtn.normal.textColor = Color.white;

        fields = new GUIStyle();
        fields.normal.background = Resources.Load("GcLogin/Text_BG") as Texture2D;
        fields.normal.textColor = Color.white;

        textStyle = new GUIStyle();
        textStyle.normal.textColor = Color.white;
        textStyle.wordWrap = true;
        inAppDetails = new Dictionary<string, string>();
    }

    public void Update()
    {

    }
    /// <summary>
    /// Defaults to page1, the first enum member, so the first Draw shows page one.
    /// </summary>
    Page pageNo;
    enum Page { page1, page2 };
    public void Draw()
    {

        // Page two has a layout only for portrait mode, and the Next button that reaches it is
        // drawn only in the portrait page-one layout.
        if (pageNo == Page.page1)
        {

            inAppDetails = GCUserDetails.GetInstance().inAppDetails;
            if (GCInfo.portraitMode)
            {
                GCGUIExt.Label(new Rect(50, 50, 400, 50), "GC Tally Test Page", new GUIStyle());
                GCGUIExt.Label(new Rect(450, 50, 300, 50), "GC PTS :" + GCUserDetails.GetInstance().gcPoints, new GUIStyle());

                // Logged-in users see the newly earned points under the total; others get a login
                // prompt in the same spot.
                if (GCUserDetails.GetInstance().isLoggedIn)
                {
                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "newGC PTS :" + GCUserDetails.GetInstance().gcNewPoints, new GUIStyle());
                }
                else
                {

                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "Login to get points", new GUIStyle());
                }


                GCGUIExt.Label(new Rect(40, 110, 200, 50), "Login User", textStyle);
                // The returned text is stored back so the next frame shows the edited value.
                username = GCGUIExt.TextAreaLabled(new Rect(40, 160, 300, 50), username, "name", fields);
                password = GCGUIExt.TextAreaLabled(new Rect(40, 220, 300, 50), password, "password", fields);
                if (GCGUIExt.Button(new Rect(40, 280, 200, 50), "Login", okBtn))
                {
                    // Username first, then password; the call receives them in that order.
                    string[] param = new string[] { username, password };
                    GCManager.MakeCall(GCManager.APICall.LoginUser,param);
                }

                GCGUIExt.Label(new Rect(40, 350, 200, 50), "Tally Score",textStyle);
                tallyScore = GCGUIExt.TextAreaLabled(new Rect(40, 390, 300, 50), tallyScore, "Tally Score", fields);
                minutes = GCGUIExt.TextAreaLabled(new Rect(40, 450, 300, 50), minutes, "minutes", fields);
                dollars = GCGUIExt.TextAreaLabled(new Rect(40, 510, 300, 50), dollars, "$ spent", fields);
                // && short-circuits, so the text is parsed only on the frame the button is
                // pressed. The call is skipped unless all three parse: "100", "2.5", "abc" sends
                // nothing. float.TryParse follows the current culture, so the decimal separator
                // typed must match it.
                if (GCGUIExt.Button(new Rect(40, 570, 200, 50), "tally", okBtn) && int.TryParse(tallyScore, out int tallyValue) && float.TryParse(minutes, out float minutesValue) && float.TryParse(dollars, out float dollarsValue))
                {
                    GCManager.TallyUpGCPoints(tallyValue, minutesValue, dollarsValue);
                }
                GCGUIExt.Label(new Rect(40, 650, 300, 50), "Add Currency",textStyle);
                currency = GCGUIExt.TextAreaLabled(new Rect(40, 690, 300, 50), currency, "Currency", fields);
                // Empty or non-numeric text such as "12a" makes TryParse return false, and nothing
                // is added.
                if (GCGUIExt.Button(new Rect(40, 750, 200, 50), "add", okBtn) && int.TryParse(currency, out int currencyValue))
                {
                    GCManager.CurrencyUpdater(currencyValue);
                }

                //Submit Score
                GCGUIExt.Label(new Rect(460, 170, 300, 50), "Submit Score",textStyle);
                score = GCGUIExt.TextAreaLabled(new Rect(460, 210, 300, 50), score, "Score", fields);
                // A signed value such as "-5" parses and is sent as it is.
                if (GCGUIExt.Button(new Rect(460, 280, 200, 40), "submit", okBtn) && int.TryParse(score, out int scoreValue))
                {
                    GCManager.SetGameScore(scoreValue);
                }

                GCGUIExt.Label(new Rect(460, 330, 300, 50), "Spend Currency",textStyle);
                spentcurrency = GCGUIExt.TextAreaLabled(new Rect(460, 370, 300, 50), spentcurrency, "Spend Currency", fields);
                if (GCGUIExt.Button(new Rect(460, 430, 200, 40), "spend", okBtn) && int.TryParse(spentcurrency, out int spendValue))
                {
                    GCManager.CurrencySpender(spendValue);
                }

                GCGUIExt.Label(new Rect(460, 500, 300, 50), "Other Calls", textStyle);
                // Clears GCManager.internetCheckDone. It writes an OK status into the response
                // text only when GCInfo._internetAvailable is already true; otherwise the previous
                // response stays shown.
                if (GCGUIExt.Button(new Rect(460, 550, 300, 40), "Check Connection", okBtn))
                {
                    GCManager.internetCheckDone = false;

                    if (GCInfo._internetAvailable)
                    {
                        GCInfo.testScrMsg = "{\"status\":\"OK\"}";
                    }
                }
                //List of games
                if (GCGUIExt.Button(new Rect(460, 610, 300, 40), "List Of Games", okBtn))
                {

                    // Each of these buttons sends a request with no parameters.
                    GCManager.MakeCall(GCManager.APICall.ShowGameList);
                }

                //Promotions
                if (GCGUIExt.Button(new Rect(460, 670, 300, 40), "Promotions", okBtn))
                {

                    GCManager.MakeCall(GCManager.APICall.ShowNotification);

                }
                //Rewards
                if (GCGUIExt.Button(new Rect(460, 730, 300, 40), "Rewards", okBtn))
                {

                    GCManager.MakeCall(GCManager.APICall.RewardList);
                }

                //Leaderboard
                if (GCGUIExt.Button(new Rect(460, 790, 300, 40), "Leaderboard", okBtn))
                {
                    // Portrait asks for the all-time leaderboard; the landscape layout asks for
                    // the weekly one.
                    GCManager.MakeCall(GCManager.APICall.LeaderAllTime);
                }

                // View and content rects both go through GCInfo.Converter. The content height is
                // last frame's panelHeight, so a taller reply becomes fully scrollable one frame
                // later. BeginScrollView is matched by EndScrollView before any other control is
                // drawn.
                scrollPosition = GUI.BeginScrollView(GCInfo.Converter(new Rect(30, 850, 750, 430)), scrollPosition, GCInfo.Converter(new Rect(0, 0, 720, panelHeight)));

                // Returns the height the reply needs, which sizes the scroll content on the next
                // frame.
                panelHeight = GCGUIExt.LabelAutoSize(new Rect(0, 25, 700, 430), "Server Responce : \n" + GCInfo.testScrMsg, textStyle);

                GUI.EndScrollView();

                //next page
                if (GCGUIExt.Button(new Rect(GCInfo.MAX_WIDTH - 200, 0, 150, 40), "Next", okBtn))
                {
                    pageNo = Page.page2;
                }
            }
            else
            {

                // Landscape page one also holds the power controls from page two, and puts the
                // other calls and the response view in right-hand columns.
                GCGUIExt.Label(new Rect(50, 50, 400, 50), "GC Tally Test Page", new GUIStyle());
                GCGUIExt.Label(new Rect(450, 50, 300, 50), "GC PTS :" + GCUserDetails.GetInstance().gcPoints, new GUIStyle());

                if (GCUserDetails.GetInstance().isLoggedIn)
                {
                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "newGC PTS :" + GCUserDetails.GetInstance().gcNewPoints, new GUIStyle());
                }
                else
                {

                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "Login to get points", new GUIStyle());
                }


                GCGUIExt.Label(new Rect(30, 140, 200, 50), "Login User", textStyle);
                username = GCGUIExt.TextAreaLabled(new Rect(30, 190, 300, 50), username, "name",fields);
                password = GCGUIExt.TextAreaLabled(new Rect(30, 250, 300, 50), password, "password",fields);
                if (GCGUIExt.Button(new Rect(30, 310, 200, 50), "Login", okBtn))
                {
                    // Same username-then-password order as the portrait layout.
                    string[] param = new string[] { username, password };
                    GCManager.MakeCall(GCManager.APICall.LoginUser,param);
                }

                GCGUIExt.Label(new Rect(30, 370, 200, 50), "Tally Score",textStyle);
                tallyScore = GCGUIExt.TextAreaLabled(new Rect(30, 410, 300, 50), tallyScore, "Tally Score", fields);
                minutes = GCGUIExt.TextAreaLabled(new Rect(30, 470, 300, 50), minutes, "minutes", fields);
                dollars = GCGUIExt.TextAreaLabled(new Rect(30, 530, 300, 50), dollars, "$ spent", fields);
                // Same rule as the portrait tally: all three texts must parse.
                if (GCGUIExt.Button(new Rect(30, 590, 200, 50), "tally", okBtn) && int.TryParse(tallyScore, out int tallyValue) && float.TryParse(minutes, out float minutesValue) && float.TryParse(dollars, out float dollarsValue))
                {
                    GCManager.TallyUpGCPoints(tallyValue, minutesValue, dollarsValue);
                }


                GCGUIExt.Label(new Rect(30, 650, 200, 50), "Add a Power",textStyle);
                powerKey = GCGUIExt.TextAreaLabled(new Rect(30, 680, 300, 50), powerKey, "key", fields);
                powerVal = GCGUIExt.TextAreaLabled(new Rect(30, 740, 300, 50), powerVal, "value", fields);
                // Sends a one-entry dictionary of the typed key and value. A fresh dictionary per
                // press means Add never meets a duplicate key.
                if (GCGUIExt.Button(new Rect(400, 680, 200, 50), "Add power", okBtn))
                {
                    Dictionary<string, string> power = new Dictionary<string, string>();
                    power.Add(powerKey, powerVal);
                    GCManager.MakeCall(GCManager.APICall.SubmitDetail, power);
                }


                if (GCGUIExt.Button(new Rect(400, 740, 200, 50), "show power", okBtn))
                {
                    // Requests the stored details back with no parameters.
                    GCManager.MakeCall(GCManager.APICall.RetrieveDetails);
                }

                //Submit Score
                GCGUIExt.Label(new Rect(400, 140, 300, 50), "Submit Score", textStyle);
                score = GCGUIExt.TextAreaLabled(new Rect(400, 190, 300, 50), score, "Score", fields);
                if (GCGUIExt.Button(new Rect(400, 250, 200, 40), "submit", okBtn) && int.TryParse(score, out int scoreValue))
                {
                    GCManager.SetGameScore(scoreValue);
                }

                GCGUIExt.Label(new Rect(400, 310, 300, 50), "Add Currency", textStyle);
                currency = GCGUIExt.TextAreaLabled(new Rect(400, 350, 300, 50), currency, "Currency", fields);
                if (GCGUIExt.Button(new Rect(400, 410, 200, 50), "add", okBtn) && int.TryParse(currency, out int currencyValue))
                {
                    GCManager.CurrencyUpdater(currencyValue);
                }


                //Spend Score
                GCGUIExt.Label(new Rect(400, 480, 300, 50), "Spend Currency", textStyle);
                spentcurrency = GCGUIExt.TextAreaLabled(new Rect(400, 530, 300, 50), spentcurrency, "Spend Currency", fields);
                if (GCGUIExt.Button(new Rect(400, 590, 200, 50), "spend", okBtn) && int.TryParse(spentcurrency, out int spendValue))
                {
                    GCManager.CurrencySpender(spendValue);
                }

                if (GCGUIExt.Button(new Rect(740, 720, 350, 45), "Check Connection", okBtn))
                {
                    GCManager.internetCheckDone = false;

                    if (GCInfo._internetAvailable)
                    {
                        GCInfo.testScrMsg = "{\"status\":\"OK\"}";
                    }
                }

                GCGUIExt.Label(new Rect(750, 50, 250, 50), "Other Calls", textStyle);
                //List of games
                if (GCGUIExt.Button(new Rect(750, 110, 250, 40), "List Of Games", okBtn))
                {

                    GCManager.MakeCall(GCManager.APICall.ShowGameList);
                }

                //Promotions
                if (GCGUIExt.Button(new Rect(750, 170, 250, 40), "Promotions", okBtn))
                {

                    GCManager.MakeCall(GCManager.APICall.ShowNotification);

                }
                //Rewards
                if (GCGUIExt.Button(new Rect(1020, 110, 250, 40), "Rewards", okBtn))
                {

                    GCManager.MakeCall(GCManager.APICall.RewardList);
                }

                //Leaderboard
                if (GCGUIExt.Button(new Rect(1020, 170, 250, 40), "Leaderboard", okBtn))
                {
                    GCManager.MakeCall(GCManager.APICall.LeaderWeekly);
                }

                // A narrower view on the right side; the content rect and the label inside it both
                // start at x 740.
                scrollPosition = GUI.BeginScrollView(GCInfo.Converter(new Rect(740, 250, 520, 410)), scrollPosition, GCInfo.Converter(new Rect(740, 0, 490, panelHeight)));

                panelHeight = GCGUIExt.LabelAutoSize(new Rect(740, 25, 500, 410), "Server Responce : \n" + GCInfo.testScrMsg, textStyle);

                GUI.EndScrollView();

            }
        }
        else
        {
            // Only the portrait layout exists for page two; in landscape this branch draws
            // nothing.
            if (GCInfo.portraitMode)
            {
                GCGUIExt.Label(new Rect(50, 50, 400, 50), "GC Tally Test Page", new GUIStyle());
                GCGUIExt.Label(new Rect(450, 50, 300, 50), "GC PTS :" + GCUserDetails.GetInstance().gcPoints, new GUIStyle());

                if (GCUserDetails.GetInstance().isLoggedIn)
                {
                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "newGC PTS :" + GCUserDetails.GetInstance().gcNewPoints, new GUIStyle());
                }
                else
                {

                    GCGUIExt.Label(new Rect(450, 100, 300, 50), "Login to get points", new GUIStyle());
                }



                GCGUIExt.Label(new Rect(40, 200, 200, 50), "Add a Power",textStyle);
                powerKey = GCGUIExt.TextAreaLabled(new Rect(40, 240, 300, 50), powerKey, "key", fields);
                powerVal = GCGUIExt.TextAreaLabled(new Rect(40, 300, 300, 50), powerVal, "value",fields);
                if (GCGUIExt.Button(new Rect(400, 240, 200, 50), "Add power", okBtn))
                {
                    // Same one-entry submission as the landscape page-one layout.
                    Dictionary<string, string> power = new Dictionary<string, string>();
                    power.Add(powerKey, powerVal);
                    GCManager.MakeCall(GCManager.APICall.SubmitDetail, power);
                }
                if (GCGUIExt.Button(new Rect(400, 300, 200, 50), "show power", okBtn))
                {
                    GCManager.MakeCall(GCManager.APICall.RetrieveDetails);
                }

                // Shares scrollPosition and panelHeight with page one, so the scroll offset and
                // measured height carry over when switching pages.
                scrollPosition = GUI.BeginScrollView(GCInfo.Converter(new Rect(30, 850, 750, 430)), scrollPosition, GCInfo.Converter(new Rect(0, 0, 720, panelHeight)));

                panelHeight = GCGUIExt.LabelAutoSize(new Rect(0, 25, 700, 430), "Server Responce : \n" + GCInfo.testScrMsg, textStyle);

                GUI.EndScrollView();

                //next page
                if (GCGUIExt.Button(new Rect(GCInfo.MAX_WIDTH - 200, 0, 150, 40), "Back", okBtn))
                {
                    pageNo = Page.page1;
                }
            }
        }
    }
}
