/*
 * Runs a persistent overlay that shows one page at a time and sends requests to a web service from
 * a single scene object. Static methods such as GoToPage, MakeCall and the score and currency
 * helpers only set shared static flags. Each frame, Update swaps pages, updates the current page,
 * polls image downloads for the list being loaded, and starts the coroutine named by _callType.
 * Each coroutine first calls MakeCall(APICall.None), which pops it from the pending stack and
 * schedules the next request. OnGUI then draws the page, the loading overlay and any popups. The
 * results land in the static lists and in GCUserDetails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GCManager : MonoBehaviour {

	/// <summary>
	/// Together with app_key, this is put into every request URL. The URLs built in Start keep the
	/// values held at that moment.
	/// </summary>
	public string app_token = string.Empty;
	public string app_key = string.Empty;
	/// <summary>
	/// This is copied to GCInfo._nextScene in Start and by SceneToLoad.
	/// GoToPage(PageName.NextScene) loads that scene.
	/// </summary>
	public string nextScene = string.Empty;
	/// <summary>
	/// Session token put into each per-user URL path. Start takes it from the saved session key,
	/// and GetUserDetails replaces it unless singleSignOn is set.
	/// </summary>
	public static string gc_token = "";
	public static string gc_points = "0";
	private static string mainUrl = "https://api.example/v1";
	/// <summary>
	/// When false, the next Update starts CheckConnection. CheckInternet sets it false, and
	/// CheckConnection sets it back to true before its first yield, so each request starts only one
	/// check.
	/// </summary>
	public static bool internetCheckDone = true;
	/// <summary>
	/// Text of the error popup. OnGUI also matches it against "Successfully Registered" and
	/// "showing this page" to decide what follows the dismissal.
	/// </summary>
	public static string errorMsg = " ";
	public static string termsText ;

	/// <summary>
	/// GoToPage writes currentPage, PrevPage and swap. SwapScreen reads them on the next Update to
	/// destroy the old page object and create the new one.
	/// </summary>
	public static PageName currentPage;
	public static PageName PrevPage;
	public static bool swap = false;
	/// <summary>
	/// While true, OnGUI skips drawing the page and draws the black background, logo and spinner
	/// instead.
	/// </summary>
	public static bool loading = false;
	private GCLoginPage _loginPage;
	private GCListOfGames _listPage;
	private GCMerchandisePage _suggestionPage;
	private GCLeaderBoard _leaderPage;
	private GCMainPage _mainPage;
	private GCTestScreen _testPage;
	private Texture2D _loadBg;
	private Texture2D _loadIcon;
	private GCImage _loading;
	public static Texture2D catImage;
	private Rect logoRect;
	private Rect rotateRect;
	/// <summary>
	/// The single request Update will start. Each coroutine resets it through
	/// MakeCall(APICall.None) before its first yield, so a request is not started again on the next
	/// frame.
	/// </summary>
	private static APICall _callType = APICall.None;
	/// <summary>
	/// Names the list that loadImage polls every frame. loadImage sets it back to None once every
	/// item in that list is locked.
	/// </summary>
	private static LoadImageCall _imageCallType = LoadImageCall.None;
	/// <summary>
	/// While set, page Update and page drawing are both paused, and OnGUI shows errorMsg until the
	/// user dismisses it.
	/// </summary>
	private static bool errorPopup = false;
	public static string password;
	/// <summary>
	/// Arguments for login, register and reset, read by index in Update. Login uses two, register
	/// four and reset one.
	/// </summary>
	private static string[] callParams;
	private static Dictionary<string, string> submitParams;

	public static List<GameChangerItem> rewardList;
	public static List<GameChangerItem> weeklyList;
	public static List<GameChangerItem> todayList;
	public static List<GameChangerItem> alltimeList;
	public static List<GameChangerItem> gameList;
	public static List<GameChangerItem> notifyImage;

	/// <summary>
	/// A value type, so loadImage and the coroutines copy an item out of its list, change the copy
	/// and write it back by index.
	/// </summary>
	public struct GameChangerItem
	{
		public string itemName;
		public string itemScore;
		public Texture2D itemImage;
		public Rect itemPos;
		public bool locked;
		/// <summary>
		/// wwwCalled is set once a download has started or been skipped. locked is set once
		/// itemImage holds its final texture. Together they form the per-item state in loadImage.
		/// </summary>
		public bool wwwCalled;
		public string link;
		public string imageURL;
	}

	/// <summary>
	/// Parallel to the list being loaded: slot i holds the download for item i. Each list coroutine
	/// sizes it to its list's count before starting image polling.
	/// </summary>
	public static WWW[] wwwList;
	public static bool leaderBoardReady = false;
	public static bool loginAPIDone = false;
	public static bool registerAPIDone = false;
	public static bool resetAPIDone = false;
	public static bool showNotification = false;
	public static bool listOfGamesDone = false;
	public static bool internetPopUp = false;
	public static bool loadingInternet = false;
	public static bool singleSignOn = false;
	private string _rewardURL;
	private string _hiScoreURLAll;
	private string _hiScoreRangeURLW;
	private string _hiScoreRangeURLD;
	private string _listURL;
	private string _notifURL;
	private string _gcLogo = "http://cdn.example/games/icons/GCicon.png";
	/// <summary>
	/// Stack of pending requests. The last element is the one whose coroutine is scheduled next.
	/// </summary>
	private static List <APICall> apiList;
	/// <summary>
	/// Counts finished connection checks. It is zero only on the first failed check, which chooses
	/// the first-time message instead of the retry message.
	/// </summary>
	private int internetClicker = 0;
	private static string internetError;
	private Texture2D gcIcon;
	/// <summary>
	/// Setting this updates both this component and GCInfo._nextScene, so a scene change by either
	/// one uses the new value.
	/// </summary>
	public string SceneToLoad {
		set {
			nextScene = value;
			GCInfo._nextScene = value;
		}
	}
	private GUIStyle testMsg;
	/// <summary>
	/// Last JSON key visited by RequestData and RequestJSONObject. It is static so a match found
	/// deep in a recursion is still visible to the callers above it.
	/// </summary>
	private static string key = string.Empty;
	/// <summary>
	/// Increased by one each Update, so the spinner turns one degree per frame and its speed
	/// follows the frame rate.
	/// </summary>
	public static float angle;
	private int loadimagedimension = 68; 
	private static GCManager instance;
	public static GCManager Instance{
		get {return instance;}
	}
	/// <summary>
	/// Registers the singleton and keeps this object across scene loads. It also loads saved user
	/// data so that Start can read the stored session key.
	/// </summary>
	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
		GCUserDetails.GetInstance ().RetriveData ();

	}

	// Use this for initialization
	void Start () {
		GCInfo.Start ();
		// The main page starts as current with no previous page. Start creates it directly below
		// instead of going through SwapScreen.
		currentPage = PageName.Main_Page;
		PrevPage = PageName.None;
		_imageCallType = LoadImageCall.None;
		GCInfo._nextScene = nextScene;
		GCInfo.SetMaxValue ();
		_loadBg =  Resources.Load("black") as Texture2D;
		_loadIcon =  Resources.Load("loadImage") as Texture2D;
		_loading =  ScriptableObject.CreateInstance("GCImage") as GCImage;
		gcIcon = Resources.Load ("GcLogin/GC_icon") as Texture2D;
		// A 645 by 129 logo, centred horizontally with its top 242 units above the vertical middle
		// of the GCInfo reference size.
		logoRect = new Rect ((GCInfo.MAX_WIDTH-645)/2,GCInfo.MAX_HEIGHT/2 - 242,645,129);
		// A 68-unit square spinner, centred horizontally, with its top 300 units below the logo's
		// top.
		rotateRect = new Rect ((GCInfo.MAX_WIDTH-loadimagedimension)/2, logoRect.y + 300, loadimagedimension, loadimagedimension);
		_loading.Init(_loadIcon, new Rect (0, 0, loadimagedimension, loadimagedimension),false);

		// Passing the width for both sides keeps the spinner image square.
		_loading.SetSize (_loading.GetDrawRect ().width, _loading.GetDrawRect ().width, true);
		// URLs built once here from app_key and app_token. Later changes to those fields do not
		// reach these requests.
		_rewardURL =    mainUrl + "/games/" + app_key +   "/rewards?app_token=" + app_token;		
		_hiScoreURLAll = mainUrl + "/games/" + app_key +   "/high_scores?app_token=" + app_token;
		_hiScoreRangeURLW = mainUrl + "/games/" + app_key +   "/high_scores?days=7&app_token=" + app_token;
		_hiScoreRangeURLD = mainUrl + "/games/" + app_key +   "/high_scores?days=1&app_token=" + app_token;
		_listURL = mainUrl + "/games?app_token=" + app_token;
		// These lists must exist before any request, because the list coroutines and loadImage
		// write into them.
		rewardList = new List<GameChangerItem>();
		todayList = new List<GameChangerItem>();
		weeklyList = new List<GameChangerItem>();
		alltimeList = new List<GameChangerItem>();
		gameList = new List<GameChangerItem>();
		notifyImage = new List<GameChangerItem>();
		apiList = new List<APICall>();
		submitParams = new Dictionary<string, string>();
		_mainPage = ScriptableObject.CreateInstance ("GCMainPage") as GCMainPage;
		_mainPage.Start ();
		gc_token = GCUserDetails.GetInstance().GetSessionKey();
		// Because && binds tighter than ||, CheckSession is queued whenever the network is
		// reachable, and also offline when a stored key other than "null" or "0" exists.
		if (gc_token != "null" && gc_token != "0" || Application.internetReachability != NetworkReachability.NotReachable) {
			MakeCall (APICall.CheckSession);
		} else {
			GoToPage(PageName.Main_Page);
		}
		testMsg = new GUIStyle ();
		testMsg.normal.textColor = Color.white;
	}

	void Update(){
		// The spinner's rotation is kept up to date even while it is hidden.
		angle ++;
		_loading.SetRotationAngle (angle);
		if (!internetCheckDone) {
			StartCoroutine(CheckConnection());
		}

		// Swapping first lets a page created this frame receive its first Update in the same
		// frame.
		SwapScreen ();
		if (currentPage != GCManager.PageName.None && !errorPopup) {
			// The page is skipped only when the internet popup and the internet loading flags are
			// both set.
			if (!internetPopUp || !loadingInternet) {
				switch (currentPage) {
				case PageName.LeaderBoard_Page:
					_leaderPage.Update ();
					break;
				case PageName.Login_Page:
					_loginPage.Update ();
					break;
				case PageName.Main_Page:
					_mainPage.Update ();
					break;
				case PageName.TestSample_Page:
					_testPage.Update ();
					break;
				case PageName.ListOfGames_Page:
					_listPage.Update ();
					break;
				case PageName.SuggestedItem_Page :
					_suggestionPage.Update ();
					break;
				case PageName.None:
					break;
				}
			}
		}
		if (_imageCallType != LoadImageCall.None && !errorPopup) {
			if (!internetPopUp || !loadingInternet) {
				switch (_imageCallType) {
				case LoadImageCall.GameListImages:
					// loadImage returns true only when every item is locked, so these flags become
					// true once a whole list has loaded.
					listOfGamesDone = loadImage (gameList);
					break;
				case LoadImageCall.LeaderAllTimeImages:
					leaderBoardReady = loadImage (alltimeList);
					loading = !leaderBoardReady;
					break;
				case LoadImageCall.LeaderMonthlyImages:
					leaderBoardReady = loadImage (todayList);
					loading = !leaderBoardReady;
					break;
				case LoadImageCall.LeaderWeeklyImages:
					leaderBoardReady = loadImage (weeklyList);
					break;
				case LoadImageCall.NotifiImage:
					showNotification = loadImage (notifyImage);
					break;
				case LoadImageCall.RewardListImages:
					leaderBoardReady = loadImage (rewardList);
					loading = !leaderBoardReady;
					break;
				case LoadImageCall.None:
					break;
				}
			}
		}
		// Requests start only while the connection is known to be up. Otherwise _callType stays
		// set and the switch runs again on a later frame.
		if (GCInfo._internetAvailable && _callType != APICall.None) {
			switch (_callType) {
			case APICall.Score:
				StartCoroutine (UpdateScore ());
				break;
			case APICall.TallyPoints:
				StartCoroutine (TallyPoints ());
				break;
			case APICall.GetAgreement:
				StartCoroutine (TermsAgreement ());
				break;
			case APICall.RewardList:
				StartCoroutine (RewardCall ());
				break;
			case APICall.LeaderAllTime:
				StartCoroutine (LeaderAllTimeCall ());
				break;
			case APICall.LeaderMonthly:
				StartCoroutine (LeaderDayCall ());
				break;
			case APICall.LeaderWeekly:
				StartCoroutine (LeaderWeekCall ());
			    break;
			case APICall.GetUserDetail:
				StartCoroutine (UserDetailCall ());
				break;
			case APICall.LoginUser:
				// callParams comes from the matching MakeCall: login reads the name then the
				// password, and register reads email, login name, password and confirmation.
				StartCoroutine (UserLoginCall (callParams [0], callParams [1]));
				break;
			case APICall.RegisterUser:
				StartCoroutine (UserRegisterCall (callParams [0], callParams [1], callParams [2], callParams [3]));
				break;
			case APICall.ResetPassword:
				StartCoroutine (PasswordResetCall (callParams [0]));
				break;
			case APICall.ShowNotification:
				StartCoroutine (Notification());
				break;
			case APICall.ShowGameList:
				StartCoroutine (GetGameList ());
				break;
			case APICall.AddCurrency:
				StartCoroutine (AddCurrency ());
				break;
			case APICall.SpendCurrency:
				StartCoroutine (SpendCurrency ());
				break;
			case APICall.SubmitDetail:
				StartCoroutine (SubmitUserDetail (submitParams));
				break;
			case APICall.RetrieveDetails:
				StartCoroutine (ReadUserDetail ());
				break;
			case APICall.CheckSession:
				StartCoroutine (CheckSession ());
				// The overlay stays up until CheckSession's GoToPage moves to a page.
				loading = true;
				break;

			}

		}
	}
	void OnApplicationQuit ()
	{
	}
	/// <summary>
	/// Runs once per GoToPage. It destroys the previous page object and nulls its field, then
	/// creates and starts the object for currentPage. NextScene creates nothing, and None also
	/// clears the overlay.
	/// </summary>
	private void SwapScreen(){
		if (swap) {
			switch (PrevPage) {
			case PageName.LeaderBoard_Page:
				Destroy(_leaderPage);
				_leaderPage = null;
				break;
			case PageName.Login_Page:
				Destroy(_loginPage);
				_loginPage = null;
				break;
			case PageName.ListOfGames_Page:
				Destroy(_listPage);
				_listPage = null;
				break;
			case PageName.SuggestedItem_Page:
				Destroy(_suggestionPage);
				_suggestionPage = null;
				break;
			case PageName.Main_Page:
				Destroy(_mainPage);
				_mainPage = null;
				break;
			case PageName.TestSample_Page:
				Destroy (_testPage);
				_testPage = null;
				break;
			case PageName.None:
				break;
			}
			switch (currentPage) {
			case PageName.LeaderBoard_Page:
				_leaderPage =  ScriptableObject.CreateInstance("GCLeaderBoard") as GCLeaderBoard;
				_leaderPage.Start();
				break;
			case PageName.Login_Page:
				_loginPage =  ScriptableObject.CreateInstance("GCLoginPage") as GCLoginPage;
				_loginPage.Start();
				break;
			case PageName.Main_Page:
				_mainPage =  ScriptableObject.CreateInstance("GCMainPage") as GCMainPage;
				_mainPage.Start();
				break;
			case PageName.TestSample_Page :
				_testPage =  ScriptableObject.CreateInstance("GCTestScreen") as GCTestScreen;
				_testPage.Start ();
				break;
			case PageName.ListOfGames_Page:
				_listPage =  ScriptableObject.CreateInstance("GCListOfGames") as GCListOfGames;
				_listPage.Start();
				break;
			case PageName.SuggestedItem_Page:
				_suggestionPage =  ScriptableObject.CreateInstance("GCMerchandisePage") as GCMerchandisePage;
				_suggestionPage.Start();
				break;
			case PageName.None:
				loading = false;
				break;
			}
			swap = false;
		}
	}
	void OnGUI(){
		// Pages draw only when no overlay and no error popup are showing. Otherwise the overlay or
		// popup below covers the screen.
		if (currentPage != PageName.None && !loading && !errorPopup) {
			if (!internetPopUp || !loadingInternet) {
				switch (currentPage) {
				case PageName.LeaderBoard_Page:
					_leaderPage.Draw ();
					break;
				case PageName.Login_Page:
					_loginPage.Draw ();
					break;
				case PageName.ListOfGames_Page :
					_listPage.Draw();
					break;
				case PageName.SuggestedItem_Page:
					_suggestionPage.Draw();
					break;
				case PageName.Main_Page:
					_mainPage.Draw ();
					break;
				case PageName.TestSample_Page :
					_testPage.Draw ();
					break;
				case PageName.None:
					break;
				}
			}
		}
		// A choice of 0 closes the promotion, and GCInfo records that it was shown.
		if (showNotification && currentPage != PageName.TestSample_Page) {
			int choice = GCInfo.Notification();
			if (choice == 0) {
				showNotification = false;
				GCInfo.crossPromoShown = true; 
			}
		}
		if (loading || loadingInternet) {
			GCGUIExt.DrawTexture(new Rect(0, 0, GCInfo.MAX_WIDTH, GCInfo.MAX_HEIGHT), _loadBg);
			GCGUIExt.DrawTexture(logoRect, Resources.Load("GcLogin/GC_logo") as Texture2D);
			GCGUIExt.RotatingTexture(rotateRect,_loadIcon,angle);
		}
		if (errorPopup) {
			// GCInfo.PopUp returns 0 when the popup is dismissed. Dismissing also clears both
			// loading flags, so the page becomes visible again.
			int choice = GCInfo.PopUp (errorMsg);
			if (choice == 0) {
				errorPopup = false;
				loading = false;
				loadingInternet = false;
		
				// The register coroutine sets this exact text on success, so dismissing it leads
				// on to the game list.
				if (errorMsg == "Successfully Registered") {
					GoToPage (PageName.ListOfGames_Page);
				}
				// Dismissing the offline-page message starts a new connection check.
				if (errorMsg.Contains ("showing this page")) {
					CheckInternet ();
				}
			}
		}
	
		// Messages containing "internet" do not open this popup. After one failed check, the retry
		// text "Please check your internet connection…" is therefore not shown here.
		if (internetPopUp && !errorMsg.Contains ("internet") && !internetError.Contains ("internet")) {
			// A starting value of 2 means no action unless the popup is actually shown and returns
			// 0.
			int choice = 2;
			if (!errorMsg.Contains ("showing this page")) {
				choice = GCInfo.PopUp (internetError);
			}
			if (choice == 0 && !GCUserDetails.GetInstance().skipLogin) {
				internetPopUp = false;
				loadingInternet = false;
				loading = false;
				// After dismissal, a user who already loaded the game list or skipped login gets
				// the overlay closed (None). Anyone else returns to the main page.
				if (listOfGamesDone || GCUserDetails.GetInstance().skipLogin) {
					GoToPage (PageName.None);
				} else {
					GoToPage (PageName.Main_Page);
				}
			}
			if (choice == 0 || errorMsg.Contains ("showing this page")) {
				internetPopUp = false;
			}
		}
	}

	// Involked where the screen have to change to 
	public static void GoToPage(PageName page){
		if (page != PageName.None){
			CheckInternet();
		}
		if (page == PageName.NextScene) {
			// The scene load starts at once. The code below still records NextScene as current,
			// with swap set and loading left unchanged.
			Application.LoadLevel (GCInfo._nextScene);
		}

		if (!GCInfo._internetAvailable) {
			// Offline, only the suggested-items page, the main page, the next scene and closing
			// the overlay are allowed. Any other page raises the network-needed popup instead.
			if (page!=PageName.SuggestedItem_Page && page!=PageName.NextScene && page!= PageName.None && page != PageName.Main_Page) {
				errorMsg = "Network is needed for showing this page";
				errorPopup = true;
			} else {
				PrevPage = currentPage;
				currentPage = page;
				swap = true;
				loading = true;
			}
		} else {
				PrevPage = currentPage;
				currentPage = page;
				swap = true;
				if (currentPage != PageName.NextScene)
					loading = true;
		}
	}
	IEnumerator UpdateScore () {
		// Every request coroutine starts with this line. It removes its own entry from apiList and
		// schedules the next pending request, if any, before waiting on the network.
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();
		// Sends the locally stored score for this user. The response text is only logged and kept
		// for the test screen.
		form.AddField("gc_score", GCUserDetails.GetInstance().GetScore());
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/submit_score?app_token=" + app_token,form);
		yield return(www);
		if (www.isDone && www.error == null) {
			Debug.Log (www.text);
			GCInfo.testScrMsg = www.text;
		} else {
			errorMsg = www.error.ToString ();
			errorPopup = true;
			Debug.Log (www.error);
		}
		
	}
	IEnumerator AddCurrency () {
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();
		form.AddField ("currency", GCUserDetails.GetInstance ().GetGameCurrency());
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/add_currency?app_token=" + app_token, form);
		yield return www;
		if (www.isDone && www.error == null) {
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			// The server's "total" becomes the stored currency, and the pending local amount is
			// cleared only after a successful reply.
			GCUserDetails.GetInstance().SetCurrency(Convert.ToInt32(RequestData(jObj,"total")));
			GCUserDetails.GetInstance().ResetCurrency();
			Debug.Log (www.text);
			GCInfo.testScrMsg = www.text;
		} else {
			errorMsg = www.error.ToString ();
			errorPopup = true;
			Debug.Log (www.error);
		}
		
	}
	IEnumerator CheckSession () {
		MakeCall (APICall.None);
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/?app_token=" + app_token);
		yield return www;
		if (www.isDone && www.error == null) {
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			// RequestData turns a JSON boolean into "True" or "False", so a true authOK compares
			// equal to "True" here.
			if (RequestData(jObj,"authOK") == "True") {
				singleSignOn = true;
				// On a valid session, user details are queued and the main page is opened. The
				// other outcomes store "0" as the session key, which is also what Start tests.
				MakeCall(GCManager.APICall.GetUserDetail);
				GoToPage(PageName.Main_Page);
				Debug.Log ("Session ok");
			} else {
				GCUserDetails.GetInstance().SetSessionKey("0");
				GoToPage(PageName.Main_Page);
			}
			GCInfo.testScrMsg = www.text;
		} else {
			GCUserDetails.GetInstance().SetSessionKey("0");
			Debug.Log (www.error);
			GCInfo.testScrMsg = www.error.ToString ();
			GoToPage(PageName.Main_Page);
		}
		
	}
	IEnumerator SpendCurrency () {
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();
		form.AddField ("currency", GCUserDetails.GetInstance ().GetCurrencySpent());
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/spend_currency?app_token=" + app_token , form);
		yield return www;
		if (www.isDone && www.error == null) {
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			GCUserDetails.GetInstance().SetCurrencySpent(Convert.ToInt32(RequestData(jObj,"total")));
			GCUserDetails.GetInstance().ResetSpentCurrency();
			Debug.Log (www.text);
			GCInfo.testScrMsg = www.text;
		} else {
			errorMsg = www.error.ToString ();
			errorPopup = true;
			Debug.Log (www.error);
		}
		
	}

	IEnumerator UserDetailCall () {
		MakeCall (APICall.None);
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/?app_token=" + app_token);
		yield return www;
		if (www.isDone && www.error == null) {
			GetUserDetails(www.text);
		} else {
			errorMsg = "User detail could not be retrived. \n Please Restart Game.";
			errorPopup = true;
			Debug.Log (www.error);
		}
	}
	/// <summary>
	/// Copies the profile fields of a login, register or user-detail response into GCUserDetails
	/// and saves them. It then queues RetrieveDetails to fetch power-ups. Fields missing from the
	/// response arrive as the string "null".
	/// </summary>
	public void GetUserDetails(string jsonText){
		GCJSONObjects jObject = new GCJSONObjects(jsonText);
		GCUserDetails.GetInstance().gcPoints = RequestData(jObject,"gc_points");
		int highScore = Convert.ToInt32(RequestData(jObject,"high_score"));
		// The server high score is taken only when no local score exists, that is, when the stored
		// score is "0".
		if (GCUserDetails.GetInstance().GetScore() == "0") {
			GCUserDetails.GetInstance().SetScore(highScore);
		}
		// Under single sign-on the token already in use is kept. Otherwise the response's gc_token
		// replaces it and is saved as the session key.
		if (!singleSignOn) {
			gc_token = RequestData (jObject, "gc_token");
		}

		password = gc_token;
		GCUserDetails.GetInstance().SetSessionKey(password);

		GCUserDetails.GetInstance().userMailId = RequestData(jObject,"email");
		GCUserDetails.GetInstance().SetName(RequestData(jObject,"name"));
		GCUserDetails.GetInstance().SetGCLoginName(RequestData(jObject,"gc_login"));
		GCUserDetails.GetInstance().userAvtar = RequestData(jObject,"avatar");
		// When the server's currency text differs from the stored value, it is parsed and shown
		// through displayCurrency.
		if (GCUserDetails.GetInstance().GetCurrency() != RequestData(jObject,"currency")) {
			int credit = Convert.ToInt32(RequestData(jObject,"currency"));
			GCUserDetails.GetInstance().displayCurrency = credit;
		}
		string name = RequestData(jObject,"name");
		string storeIos = RequestData(jObject,"storeLinkApple");
		string storeAndr = RequestData(jObject,"storeLinkGoogle");
		string score = RequestData(jObject,"high_score");
		string currency = RequestData(jObject,"currency");
		string icon = RequestData(jObject,"icon");
		GCUserDetails.GetInstance().SetGameDetails(storeAndr,storeIos,score,currency,icon);
		GCUserDetails.GetInstance().SaveUserData();

		MakeCall (APICall.RetrieveDetails);


	}


	IEnumerator ReadUserDetail () {
		MakeCall (APICall.None);
		// Runs only for a logged-in user. Otherwise the coroutine ends with nothing fetched, after
		// the queue step above.
		if (GCUserDetails.GetInstance().isLoggedIn) {
			WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/powerups?app_token=" + app_token);
			yield return www;
			if (www.isDone && www.error == null) {
				GCInfo.testScrMsg = www.text;
				Debug.Log (www.text);
				GCJSONObjects jObj = new GCJSONObjects(www.text);
				GCJSONObjects gObj = RequestJSONObject(jObj,"powerups");
				string userData = gObj.ToString();
				// Strips layout and JSON punctuation so the power-ups object becomes flat text,
				// for example {"speed": 2, "shield": 1} becomes speed:2,shield:1 for
				// GetPowerUpData.
				userData = userData.Replace("\n",string.Empty);
				userData = userData.Replace("\t",string.Empty);
				userData = userData.Replace("{",string.Empty);
				userData = userData.Replace("}",string.Empty);
				userData = userData.Replace("\"",string.Empty);
				userData = userData.Replace(" ",string.Empty);
				GetPowerUpData(userData);
			} else {
				GCInfo.testScrMsg = www.error.ToString ();
				errorMsg = www.error.ToString ();
				errorPopup = true;
				Debug.Log (errorMsg);
			}
		}
	}

	/// <summary>
	/// Turns "name:value" pairs separated by commas into the user's in-app dictionary. An empty
	/// string gives an empty dictionary. A repeated name makes Dictionary.Add throw, and a pair
	/// without a colon leaves keyValue with one element.
	/// </summary>
	public void GetPowerUpData(string text){
		string[] pairs = text.Split(",".ToCharArray());
		Dictionary<string,string> powerUps = new Dictionary<string, string>();
		if (pairs[0] != string.Empty){
			for (int i=0;i<pairs.Length;i++){
				string[] keyValue = pairs[i].Split(":".ToCharArray());
				powerUps.Add(keyValue[0],keyValue[1]);
			}
		}
		GCUserDetails.GetInstance().inAppDetails = powerUps;
	}

	IEnumerator SubmitUserDetail (Dictionary<string,string> data) {
		MakeCall (APICall.None);
		if (GCUserDetails.GetInstance().isLoggedIn) {
			WWWForm form = new WWWForm ();
			foreach(KeyValuePair<string,string> pair in data) {
				// Each entry is posted as powerups[name]=value, for example speed and 2 become
				// powerups[speed]=2.
				string key = "powerups[" + pair.Key + "]";
				string val = pair.Value;
				form.AddField (key, val);
			}
			WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/powerup_update?app_token=" + app_token , form);
			yield return www;
			if (www.isDone && www.error == null) {
				GCInfo.testScrMsg = www.text;
				Debug.Log (www.text);
			} else {
				GCInfo.testScrMsg = www.error.ToString ();
				errorMsg = www.error.ToString ();
				errorPopup = true;
				Debug.Log (errorMsg);
			}
		}
	}
	IEnumerator UserLoginCall (string name, string pass) {
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();  
		form.AddField("user[gc_login]", name);
		form.AddField("user[gc_secret]", pass);
		WWW www = new WWW (mainUrl + "/games/" + app_key + "/login?app_token=" + app_token , form); 
		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			// The authOK text ("True" or "False") is converted to the logged-in flag. Only a true
			// value loads the profile from the same response.
			GCUserDetails.GetInstance().isLoggedIn = Convert.ToBoolean(RequestData(jObj,"authOK"));
			if (GCUserDetails.GetInstance().isLoggedIn) {
				GetUserDetails(www.text);
				loading = false;
			} else {
				loading = false;
				errorPopup = true;
				errorMsg = "Check the credentials and try again";
			}
			// Set on both outcomes so the login page can stop waiting, and loading is cleared on
			// both outcomes as well.
			loginAPIDone = true;
		}else {
			errorPopup = true;
			errorMsg = "Check the credentials and try again";
			loginAPIDone = true;
			loading = false;
			Debug.Log (www.error.ToString());
		}
	}
	IEnumerator UserRegisterCall (string rEmail, string rName, string rPassword, string rConfirm) {
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();  
		form.AddField("user[email]", rEmail);
		form.AddField("user[gc_login]", rName);
		form.AddField("user[gc_secret]", rPassword);
		form.AddField("user[gc_secret_confirmation]", rConfirm);
		// Sent as 1 when the user accepted the terms, otherwise 0.
		int termNo = 0;
		if (GCUserDetails.GetInstance().termsAccepted) {
			termNo = 1 ;
		}
		form.AddField("user[terms_of_service]", termNo);
		WWW www = new WWW (mainUrl + "/games/" + app_key + "/register?app_token=" + app_token , form); 
		yield return(www);
		if (www.isDone && www.error == null) {
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			GCUserDetails.GetInstance().isLoggedIn = Convert.ToBoolean(RequestData(jObj,"authOK"));
			if (GCUserDetails.GetInstance().isLoggedIn) {
				errorPopup = true;
				// OnGUI matches this exact text to move to the game list once the popup is
				// dismissed.
				errorMsg = "Successfully Registered";
				GetUserDetails(www.text);

			} else {
				errorPopup = true;
				// When registration is refused, the popup shows the server's authRequires text.
				errorMsg = RequestData(jObj,"authRequires");
			}
			registerAPIDone = true;
		} else {
			errorPopup = true;
			errorMsg = www.error.ToString();
			registerAPIDone = true;
		}
	}

	IEnumerator PasswordResetCall (string rEmail) {
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();  
		form.AddField("email", rEmail);
		WWW www = new WWW (mainUrl + "/forgot?app_token=" + app_token , form); 
		yield return(www);
		if (www.isDone && www.error == null) {
			GCJSONObjects jObj = new GCJSONObjects(www.text);
			if (Convert.ToBoolean(RequestData(jObj,"authOK"))){
				loading = false;
				errorPopup = true;
				errorMsg = "Email Sent";

			}else {
				errorPopup = true;
				errorMsg = RequestData(jObj,"authRequires");
			}
			resetAPIDone = true;
		} else {
			errorPopup = true;
			errorMsg = www.error.ToString();
			resetAPIDone = true;
		}
	}

	/// <summary>
	/// Posts the score, minutes and dollars set by TallyUpGCPoints. On success it clears them and
	/// stores the returned totals and new points.
	/// </summary>
	IEnumerator TallyPoints(){
		MakeCall (APICall.None);
		WWWForm form = new WWWForm ();
		form.AddField ("tally[gc_score]", GCUserDetails.GetInstance().GetTallyScore());
		form.AddField ("tally[minutesPlayed]", GCUserDetails.GetInstance().GetMinutes());
		form.AddField ("tally[dollarsSpent]", GCUserDetails.GetInstance().GetDollars());
		WWW www = new WWW (mainUrl + "/games/" + app_key +  "/users/" + gc_token + "/tally?app_token=" + app_token,form);
		yield return (www);
		if (www.isDone && www.error == null) {
			GCUserDetails.GetInstance().ResetTally();
			Debug.Log (www.text);
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			GCUserDetails.GetInstance().gcPoints =  RequestData(jObject,"gc_points");
			GCUserDetails.GetInstance().gcNewPoints = RequestData (jObject, "new_points");
		} else {
			errorMsg = www.error.ToString ();
			errorPopup = true;
			Debug.Log (www.error);
		}
	}

	/// <summary>
	/// Probes a status address and treats the connection as available only if the reply text
	/// contains "OK". Any other reply or error marks it unavailable and raises the internet popup.
	/// </summary>
	IEnumerator CheckConnection(){
		if (!GCInfo._internetAvailable) {
			loadingInternet = true;
		}
		// Set before the yield so that later Updates, which would otherwise see it false, don't
		// start further checks.
		internetCheckDone = true;
		WWW www = new WWW ("https://status.example/uptime");
		yield return(www);
		if (www.isDone && www.error == null) {
			internetError = www.text;
			Debug.Log (internetError);
		}else {
			internetError = www.error;
			Debug.Log (internetError);
			// The first failed check gets a gentle notice, and later failures get the retry
			// message.
			if (internetClicker == 0) {
				internetError = "This game contains online features , enable network for a better experience.";
			} else {
				internetError = "Please check your internet connection and try again";
			}
		}
		if (internetError.Contains("OK")) {
			GCInfo._internetAvailable = true;
		} else {
			GCInfo._internetAvailable = false;
			internetPopUp = true;
		}
		loadingInternet = false;
		internetClicker ++;
	}
	/// <summary>
	/// Fetches the terms text. On failure the error text is stored in its place, so the terms
	/// display shows the error.
	/// </summary>
	IEnumerator TermsAgreement(){
		MakeCall (APICall.None);
		WWW www = new WWW (mainUrl + "/terms_of_service?app_token=" + app_token);
		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			termsText =  RequestData(jObject,"terms_of_service");
			Debug.Log (termsText);
		} else {
			termsText = www.error.ToString();
		}
	}

	IEnumerator Notification(){
		MakeCall (APICall.None);
		_notifURL = mainUrl + "/games/"+ app_key +"/promotions?app_token=" + app_token;
		// Builds a one-item list from the promotion response, then hands it to loadImage through
		// NotifiImage. When all images are loaded, loadImage copies the image to GCInfo and Update
		// sets showNotification.
		if (notifyImage != null) {
			notifyImage.Clear();
		}
		notifyImage = new List<GameChangerItem>();
		WWW www = new WWW (_notifURL);
		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			GameChangerItem gItem = new GameChangerItem();
			Debug.Log (www.text);
			gItem.itemName = RequestData(jObject,"name");
			if (GCInfo.portraitMode) {
				// The image size follows orientation and screen height: up to 560 takes small, 561
				// to 1024 takes medium, and anything taller takes square_large. For example,
				// landscape at 768 takes landscape_medium.
				if (Screen.height <= 560) {
					gItem.imageURL = RequestData(jObject,"portrait_small");
				} else if (Screen.height >560 && Screen.height <= 1024) {
					gItem.imageURL = RequestData(jObject,"portrait_medium");
				} else {
					gItem.imageURL = RequestData(jObject,"square_large");
				}
			} else {
				if (Screen.height <= 560) {
					gItem.imageURL = RequestData(jObject,"landscape_small");
				} else if (Screen.height >560 && Screen.height <= 1024) {
					gItem.imageURL = RequestData(jObject,"landscape_medium");
				} else {
					gItem.imageURL = RequestData(jObject,"square_large");
				}
			}
			// The Google store link is used as the promotion target, whatever the platform.
			gItem.link = RequestData (jObject, "storeLinkGoogle");
			GCInfo._notifyURL = gItem.link;
			notifyImage.Add(gItem);

			wwwList = new WWW[1];
			_imageCallType = LoadImageCall.NotifiImage;	
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
		}
	}
	/// <summary>
	/// Appends one item per gameList entry, with the Apple store link kept in itemScore. It then
	/// sizes wwwList and starts image polling for the list.
	/// </summary>
	IEnumerator GetGameList(){
		MakeCall (APICall.None);
		WWW www = new WWW (_listURL);
		yield return(www);
		if (www.isDone && www.error == null) {
			Debug.Log (www.text);
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			jObject = RequestJSONObject(jObject, "gameList");
			if (jObject.type == GCJSONObjects.Type.ARRAY) {
				for (int i = 0; i < jObject.list.Count; i++) {
					GCJSONObjects entry = (GCJSONObjects)jObject.list[i];
					GameChangerItem item = new GameChangerItem();
					// An entry with no name gets a placeholder whose image URL is the GCicon logo,
					// and loadImage fills that from the local icon without downloading.
					if (RequestData(entry,"name") != "null") {	
						item.itemName = RequestData(entry,"name");
						item.itemScore = RequestData(entry,"storeLinkApple");
						item.imageURL = RequestData(entry,"icon");
						gameList.Add(item);
					}else{
						item.itemName = "No Data";
						item.itemScore = "www.example";
						item.imageURL = _gcLogo;
						gameList.Add(item);
					}
				}
			}
			wwwList = new WWW[gameList.Count];
			_imageCallType = LoadImageCall.GameListImages;			
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
		}
	}
	/// <summary>
	/// Replaces rewardList with the server's rewards, then starts polling their images. On failure
	/// leaderBoardReady is set so a waiting page stops, and the popup shows the error.
	/// </summary>
	IEnumerator RewardCall(){
		if (rewardList != null){
			rewardList.Clear();
		}
		rewardList = new List<GameChangerItem>();
		MakeCall (APICall.None);
		loading = true;
		WWW www = new WWW (_rewardURL);
		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			jObject = RequestJSONObject(jObject, "rewardList");
			if (jObject.type == GCJSONObjects.Type.ARRAY) {
				for (int i = 0; i < jObject.list.Count; i++) {
					GCJSONObjects entry = (GCJSONObjects)jObject.list[i];
					GameChangerItem item = new GameChangerItem();
					if (RequestData(entry,"name") != "null") {
						item.itemName = RequestData(entry,"name");
						item.itemScore = RequestData(entry,"reward_points_required");
						item.link = RequestData(entry,"gc_store_link");
						item.imageURL = RequestData(entry,"icon");
						rewardList.Add(item);
					} else {
						item.itemName = "No Data";
						item.link = "www.example";
						item.imageURL = _gcLogo;
						rewardList.Add(item);
					}

				}

			}
			wwwList = new WWW[rewardList.Count];
			_imageCallType = LoadImageCall.RewardListImages;
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
			leaderBoardReady = true;
		}
		
	}
	
	/// <summary>
	/// Same flow as the other leaderboard calls, over a 7-day range. Entries without a gc_login
	/// become "No Data" rows with score 0 and the logo image.
	/// </summary>
	IEnumerator LeaderWeekCall(){
		if (weeklyList != null){
			weeklyList.Clear();
		}
		weeklyList = new List<GameChangerItem>();
		MakeCall (APICall.None);
		loading = true;
		leaderBoardReady = false;
		WWW www = new WWW (_hiScoreRangeURLW);
		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			Debug.Log (www.text);
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			jObject = RequestJSONObject(jObject, "high_scores");
			if (jObject.type == GCJSONObjects.Type.ARRAY) {
				for (int i = 0; i < jObject.list.Count; i++) {
					GCJSONObjects entry = (GCJSONObjects)jObject.list[i];
					GameChangerItem item = new GameChangerItem();
					if (RequestData(entry,"gc_login") != "null") {
						item.itemName = RequestData(entry,"gc_login");
						item.itemScore = RequestData(entry,"gc_score");
						item.imageURL = RequestData(entry,"avatar");
						weeklyList.Add(item);
					} else {
						item.itemName = "No Data";
						item.itemScore = "0";
						item.imageURL = _gcLogo;
						weeklyList.Add(item);
					}
				}
			}
			wwwList = new WWW[weeklyList.Count];
			_imageCallType = LoadImageCall.LeaderWeeklyImages;
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
			leaderBoardReady = true;
		}

	}
	/// <summary>
	/// One-day leaderboard. Its results go to todayList and are polled under LeaderMonthlyImages.
	/// </summary>
	IEnumerator LeaderDayCall(){
		if (todayList != null){
			todayList.Clear();
		}
		todayList = new List<GameChangerItem>();
		MakeCall (APICall.None);
		loading = true;
		WWW www = new WWW (_hiScoreRangeURLD);
		yield return(www);
		if (www.isDone && www.error == null) {
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			jObject = RequestJSONObject(jObject, "high_scores");
			if (jObject.type == GCJSONObjects.Type.ARRAY) {
				for (int i = 0; i < jObject.list.Count; i++) {
					GCJSONObjects entry = (GCJSONObjects)jObject.list[i];
					GameChangerItem item = new GameChangerItem();
					if (RequestData(entry,"gc_login") != "null") {
						item.itemName = RequestData(entry,"gc_login");
						item.itemScore = RequestData(entry,"gc_score");
						item.imageURL = RequestData(entry,"avatar");
						todayList.Add(item);
					} else {
						item.itemName = "No Data";
						item.itemScore = "0";
						item.imageURL = _gcLogo;
						todayList.Add(item);
					}
				}
			}
			wwwList = new WWW[todayList.Count];
			_imageCallType = LoadImageCall.LeaderMonthlyImages;
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
			leaderBoardReady = true;
		}
		
	}
	/// <summary>
	/// All-time leaderboard with the same parsing and placeholder rules as the ranged calls.
	/// </summary>
	IEnumerator LeaderAllTimeCall(){
		if (alltimeList != null){
			alltimeList.Clear();
		}
		alltimeList = new List<GameChangerItem>();
		MakeCall (APICall.None);
		loading = true;
		WWW www = new WWW (_hiScoreURLAll);

		yield return(www);
		if (www.isDone && www.error == null) {
			GCInfo.testScrMsg = www.text;
			GCJSONObjects jObject = new GCJSONObjects(www.text);
			jObject = RequestJSONObject(jObject, "high_scores");
			if (jObject.type == GCJSONObjects.Type.ARRAY) {
				for (int i = 0; i < jObject.list.Count; i++) {
					GCJSONObjects entry = (GCJSONObjects)jObject.list[i];
					GameChangerItem item = new GameChangerItem();
					if (RequestData(entry,"gc_login") != "null") {
						item.itemName = RequestData(entry,"gc_login");
						item.itemScore = RequestData(entry,"gc_score");
						item.imageURL = RequestData(entry,"avatar");
						alltimeList.Add(item);
					}else {
						item.itemName = "No Data";
						item.itemScore = "0";
						item.imageURL = _gcLogo;
						alltimeList.Add(item);
					}

				}
			}
			wwwList = new WWW[alltimeList.Count];
			_imageCallType = LoadImageCall.LeaderAllTimeImages;
		} else {
			errorMsg = www.error.ToString();
			errorPopup = true;
			leaderBoardReady = true;
		}
		
	}
	IEnumerator GetImage(string path){
		WWW www = new WWW(path);
		
		yield return www.texture;
		
		while(!www.isDone){
			if(!www.isDone && www.error!=null){
				Debug.LogError("Load Failed imageURL:" + path);
				catImage = gcIcon;
			}
			if(www.isDone){
				catImage = www.texture;
			}
		}
	}
	/// <summary>
	/// Called once per frame for the active list. Each item moves from not requested, to
	/// downloading, to locked. A logo URL locks at once with the local icon. A finished download
	/// locks with its texture, and an errored one locks with the icon. Returns true once every item
	/// is locked; an empty list also returns true. For example, with three items the first call
	/// starts three downloads and returns false.
	/// </summary>
	public bool loadImage(List<GameChangerItem> list){
		int loadedCount = 0;
		if (currentPage != PageName.TestSample_Page) {
			for (int i = 0; i < list.Count; i++) { 
				
				GameChangerItem _item = list [i];
				if (_item.imageURL.Contains ("GCicon.png")) {
					_item.itemImage = gcIcon;
					_item.locked = true;
					_item.wwwCalled = true;
					list [i] = _item;
				} else if (!_item.wwwCalled) {
					WWW urlImg = new WWW (_item.imageURL);
					wwwList [i] = urlImg;
					_item.wwwCalled = true;
					list [i] = _item;
				} else if (_item.wwwCalled && !_item.locked) {
					// Only a complete download (progress 1) supplies the texture. An error falls
					// back to gcIcon so that the list can still finish.
					if (wwwList [i].isDone && wwwList [i].progress == 1.0f) {
						_item.itemImage = wwwList [i].texture;
						_item.locked = true;
						list [i] = _item;
					} else if (wwwList [i].error != null) {
						_item.itemImage = gcIcon;
						_item.locked = true;
						list [i] = _item;
					}
				}
				
				if (_item.locked) {
					loadedCount++;
				}
			}
			
			// On completion polling stops, and the notification list hands its first image to
			// GCInfo for display.
			if (loadedCount == list.Count) {
				if (_imageCallType == LoadImageCall.NotifiImage) {
					GCInfo._notifImage = list [0].itemImage;
				}
				_imageCallType = LoadImageCall.None;
				return true;
			}
		} else {
			// The test page doesn't show images, so the list counts as ready at once and the
			// overlay is cleared.
			loading = false;
			return true;
		}
		return false;

	}
	/// <summary>
	/// Queue entry point used with a details dictionary, acting only for a logged-in user.
	/// SubmitDetail is pushed onto apiList, and its data is stored for the coroutine that Update
	/// starts.
	/// </summary>
	public static void MakeCall (APICall call, Dictionary<string,string> details) {
		if (GCUserDetails.GetInstance ().isLoggedIn) {
			if (call != APICall.None) {
				CheckInternet ();
				if (!apiList.Contains (call)) {
					apiList.Add (call);
				}
			} else {
				// None pops the finished request, and when another is still pending it is
				// scheduled again through the other overload.
				apiList.RemoveAt (apiList.Count - 1);
				if (apiList.Count > 0) {
					MakeCall (apiList [apiList.Count - 1]);
					return;
				}
			}
			if (call == APICall.SubmitDetail) {
				submitParams = details;
				_callType = APICall.SubmitDetail;
			}

		}
		Debug.Log("Jumped");
	}
	/// <summary>
	/// Makes the call.
	/// </summary>
	/// <param name="call">Call.</param>
	public static void MakeCall (APICall call ,params string[] arglist) {
			if (call != APICall.None && call != APICall.SubmitDetail) {
				CheckInternet ();
				if (!apiList.Contains (call)) {
					apiList.Add (call);
				}
			} else {
				apiList.RemoveAt (apiList.Count - 1);
				if (apiList.Count > 0) {
					MakeCall (apiList [apiList.Count - 1]);
					return;
				}
			}
			// Login, register and reset also store their arguments for Update. Every other kind
			// only sets _callType, while SubmitDetail is left to the dictionary overload.
			switch (call) {
			case APICall.LoginUser:
				_callType = APICall.LoginUser;
				callParams	= arglist;
				break;
			
			case APICall.RegisterUser:
				_callType = APICall.RegisterUser;
				callParams	= arglist;
				break;
			
			case APICall.ResetPassword:
				_callType = APICall.ResetPassword;
				callParams = arglist;
				break;
			default:
				if (call != APICall.SubmitDetail) {
					_callType = call;
				}
				break;
			}
		Debug.Log("Jumped");
	}

	/// <summary>
	/// Internet availability
	/// </summary>
	public static void CheckInternet(){
		internetCheckDone = false;
	}

	public enum PageName{
		Main_Page,
		Login_Page,
		ListOfGames_Page,
		SuggestedItem_Page,
		LeaderBoard_Page,
		TestSample_Page,
		/// <summary>
		/// NextScene loads GCInfo._nextScene, and None closes the overlay without creating a page.
		/// </summary>
		NextScene,
		None
	}
	public enum APICall{
		None,
		TallyPoints,
		Score,
		GetUserDetail,
		GetAgreement,
		RewardList,
		LeaderAllTime,
		LeaderWeekly,
		LeaderMonthly,
		LoginUser,
		RegisterUser,
		ResetPassword,
		ShowNotification,
		ShowGameList,
		AddCurrency,
		SpendCurrency,
		SubmitDetail,
		RetrieveDetails,
		CheckSession
	}
	public enum LoadImageCall{
		NotifiImage,
		GameListImages,
		LeaderAllTimeImages,
		LeaderWeeklyImages,
		LeaderMonthlyImages,
		RewardListImages,
		None
	}
	/// <summary>
	/// Depth-first search for the first value stored under refKey, returned as text. Numbers go
	/// through Convert.ToString, booleans become "True" or "False", and a missing key gives "null".
	/// Because key is static, a deep match survives the return. For {"user":{"name":"A"}} with
	/// "name", the inner loop sets key to "name" and gets "A", and each outer level then also sees
	/// key equal to "name" and passes "A" up.
	/// </summary>
	private string RequestData(GCJSONObjects obj, string refKey){
		string result = "null";
		switch (obj.type) {
		case GCJSONObjects.Type.OBJECT :
			for (int i=0;i<obj.list.Count;i++){
				key = (string)obj.keys[i];
				GCJSONObjects val = (GCJSONObjects)obj.list[i];
				result = RequestData(val,refKey);
				if (key == refKey){
						return result;
				}
			}
			break;
		case GCJSONObjects.Type.ARRAY :
			
			// Searches every element, so the value of the last element that produced a result is
			// the one kept.
			foreach (GCJSONObjects val in obj.list) {
				result =  RequestData(val,refKey);
			}
			break;
		case GCJSONObjects.Type.BOOL :
			result = "" + obj.b;
			break;
		case GCJSONObjects.Type.NULL :
			break;
		case GCJSONObjects.Type.NUMBER :
			result = Convert.ToString(obj.n);
			if (key == refKey){
				return result;
			}
			break;
		case GCJSONObjects.Type.STRING :
			result = obj.str;
			if (key == refKey){
				return result;
			}
			break;
		}
		if (key == refKey) {
			return result;
		}
		return "null";
	}
	/// <summary>
	/// Looks up refKey among the direct children of an object only, and returns null when it is
	/// absent or the value isn't an object.
	/// </summary>
	private GCJSONObjects RequestJSONObject(GCJSONObjects obj, string refKey){
		int i;
		GCJSONObjects result ;
		switch (obj.type) {
		case GCJSONObjects.Type.OBJECT :
			for (i=0;i<obj.list.Count;i++){
				key = (string)obj.keys[i];
				result = (GCJSONObjects)obj.list[i];
				if (key == refKey){
					return result;
				}
			}
			break;
		}
		return null;
	}
	/// <summary>
	/// Reset Leaders board
	/// </summary>
	public static void ResetLeader(){
		leaderBoardReady = false;
		rewardList = new List<GameChangerItem>();
		alltimeList = new List<GameChangerItem>();
		weeklyList = new List<GameChangerItem>();
		todayList = new List<GameChangerItem>();
	}

	/// <summary>
	/// Sets the game score.
	/// </summary>
	/// <param name="score">Score.</param>
	public static void SetGameScore(int score){
		GCUserDetails.GetInstance().SetScore(score);
		if (GCInfo._internetAvailable && GCUserDetails.GetInstance().isLoggedIn) {
			MakeCall(GCManager.APICall.Score);
		}
	}
	/// <summary>
	/// Stores the tally values, then queues TallyPoints only when online and logged in. Offline
	/// they stay stored until a later tally is sent.
	/// </summary>
	public static void TallyUpGCPoints(int tallyscore,float minutes,float dollars){
		GCUserDetails.GetInstance ().SetTallyScore (tallyscore);
		GCUserDetails.GetInstance ().SetMinutesSpent (minutes);
		GCUserDetails.GetInstance ().SetDollars (dollars);
		if (GCInfo._internetAvailable && GCUserDetails.GetInstance().isLoggedIn){
			MakeCall(GCManager.APICall.TallyPoints);
		}
	}

	/// <summary>
	/// Records currency to add and, when online and logged in, queues AddCurrency, which replaces
	/// it with the server total on success.
	/// </summary>
	public static void CurrencyUpdater(int currency){
		GCUserDetails.GetInstance().SetCurrency(currency);
		if (GCInfo._internetAvailable && GCUserDetails.GetInstance().isLoggedIn) {
			MakeCall(GCManager.APICall.AddCurrency);
		}
	}

	/// <summary>
	/// Records currency spent and, when online and logged in, queues SpendCurrency, which stores
	/// the server total and clears the pending amount.
	/// </summary>
	public static void CurrencySpender(int currency){
		GCUserDetails.GetInstance().SetCurrencySpent(currency);
		if (GCInfo._internetAvailable && GCUserDetails.GetInstance().isLoggedIn) {
			MakeCall(GCManager.APICall.SpendCurrency);
		}
	}
}
