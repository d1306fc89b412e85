// GameChanger (issue 5): jobs V1 to V4 against the stand-in server, started here on a free local port with
// the host map pointing the game's hosts at it; pages are driven through the headless IMGUI. Then the faults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using GameChangerServer;
using UnityEngine;
using Xunit;

public class GameChangerTests : IDisposable
{
	/// <summary>
	/// Each test instance gets a new directory name, which is handed to Host.Reset and deleted with
	/// its contents in Dispose.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "gc-tests-" + Guid.NewGuid().ToString("N"));
	readonly GameChangerService server = new GameChangerService();
	readonly int port;

	public GameChangerTests()
	{
		// Binding to port 0 lets the system pick a free loopback port. The listener stops at once
		// so the server can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Start(port);
		// HostMap is static and shared by every WWW, so earlier entries are dropped and the three
		// game hosts are pointed at this test's server. A host left out would fail in WWW with
		// "Cannot resolve destination host".
		WWW.HostMap.Clear();
		foreach(string host in new[] { "api.example", "status.example", "cdn.example" })
			WWW.HostMap[host] = "127.0.0.1:" + port;
		Host.Reset(dir);
		// The GameChanger scripts keep their state in statics, as for one run of the game.
		typeof(GCUserDetails).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// The GameChanger flags go back to a fresh start, so no popup, loading, swap, sign-on,
		// notification or finished-call flag carries over from the previous test. Static, below,
		// reaches private fields as well as public ones.
		foreach(string flag in new[] { "errorPopup", "loading", "swap", "singleSignOn", "internetPopUp", "loadingInternet", "showNotification",
			"leaderBoardReady", "loginAPIDone", "registerAPIDone", "resetAPIDone", "listOfGamesDone" })
			Static(typeof(GCManager), flag, false);
		// No call is in flight, the internet check counts as done with the network up, the
		// leaderboard opens on its leader tab and there is no test-screen message. Manager waits
		// for testScrMsg to become non-null, so it must start as null.
		Static(typeof(GCManager), "_callType", GCManager.APICall.None);
		Static(typeof(GCManager), "internetCheckDone", true);
		GCManager.errorMsg = " ";
		GCManager.gc_token = "";
		GCInfo._internetAvailable = true;
		GCInfo.leaderTab = GCInfo.TabToShow.Leader;
		GCInfo.testScrMsg = null;
	}

	public void Dispose()
	{
		Host.Reset();
		// The server stops before the map is emptied. A WWW still running keeps the address it was
		// built with, because WWW resolves the host only once, in its constructor.
		server.Stop();
		WWW.HostMap.Clear();
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Sets a static field by name, public or not. A wrong name gives a null FieldInfo, so the call
	/// throws and the test fails.
	/// </summary>
	static void Static(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	static void Until(Func<bool> condition, string what)
	{
		// Runs frames until the condition holds, with 10 as the limit handed to Host.RunUntil. On
		// failure the message lists what the last frame drew. The check after it makes any
		// exception the host recorded fail the wait, even when the condition was met.
		Assert.True(Host.RunUntil(condition, 10f), what + " did not happen; last frame:\n" + string.Join("\n", GUI.LastFrame));
		Assert.Empty(Host.Exceptions);
	}

	static void Tap(string what)
	{
		// Clicks the drawn control found by its text, then runs one frame so the click has taken
		// effect before the caller checks.
		Assert.True(GUI.Click(what), what + " is not drawn:\n" + string.Join("\n", GUI.LastFrame));
		Host.Frame();
	}

	// One frame with one finger on the screen (screen coordinates, bottom-left origin).
	static void Finger(TouchPhase phase, float x, float y)
	{
		Input.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
		Host.Frame();
	}

	GameChangerService.User User(string login, string secret, string email)
	{
		// Puts a user straight into the server's table. The token is a fresh 32-hex-digit GUID,
		// which the login tests expect to end up in gc_token and in the saved prefs.
		var user = new GameChangerService.User { Login = login, Secret = secret, Email = email, Token = Guid.NewGuid().ToString("N") };
		// Writes take the lock on the table itself, because the server is running while tests add
		// users.
		lock(server.Users)
			server.Users[login] = user;
		return user;
	}

	string Post(string path, string form)
	{
		// Talks to the server directly, bypassing the game's WWW and host map, to set up data such
		// as submitted scores. It blocks on Result and returns the body whatever the status.
		using var http = new HttpClient();
		var content = new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
		return http.PostAsync("http://127.0.0.1:" + port + path, content).Result.Content.ReadAsStringAsync().Result;
	}

	// GCManager as the scene holds it, started; the main page is up once the session check has answered.
	static GCManager Manager()
	{
		// The object starts inactive so the key, token and next scene are set before the
		// component's Awake and OnEnable run. Activating it then starts the manager with those
		// values.
		var go = new GameObject("GCManager");
		go.SetActive(false);
		var manager = go.AddComponent<GCManager>();
		manager.app_key = "jar";
		manager.app_token = "app";
		manager.nextScene = "MainMenuScene";
		go.SetActive(true);
		// The main page counts as ready only when nothing is loading or swapping, an answer has
		// set testScrMsg and the "Not now" button is drawn.
		Until(() => GCManager.currentPage == GCManager.PageName.Main_Page && !GCManager.loading && !GCManager.swap && GCInfo.testScrMsg != null
			&& GUI.Drawn("Not now_off"), "main page");
		return manager;
	}

	static void LoginPage()
	{
		// "Engage" on the main page opens the login page, and the wait is for that page's login
		// button.
		Tap("Engage_off");
		Until(() => GUI.Drawn("Login_on"), "login page");
	}

	// Logs in through the main and login pages with the name and password typed; the list of games follows.
	static void LogIn(string login, string password)
	{
		Manager();
		LoginPage();
		GUI.Type("USER NAME", login);
		GUI.Type("PASSWORD", password);
		// One frame after typing lets the fields take the text before Login is tapped.
		Host.Frame();
		Tap("Login_on");
		// Waits for either outcome: loginAPIDone marks any answer, a refusal included, and
		// isLoggedIn marks a success.
		Until(() => GCManager.loginAPIDone || GCUserDetails.GetInstance().isLoggedIn, "login answer");
	}

	[Fact]
	public void V2_MainPage_NotNow_GoesToMerchandisePageAndNextScene()
	{
		bool loaded = false;
		// The next scene is registered as a callback that only records that it was loaded.
		Host.RegisterScene("MainMenuScene", () => loaded = true);
		Manager();
		// Before any login the session key reads "0".
		Assert.Equal("0", GCUserDetails.GetInstance().GetSessionKey());
		// The first "Not now" leads to the merchandise page and marks the login as skipped. The
		// second, on that page, loads the next scene.
		Tap("Not now_off");
		Until(() => GUI.Drawn("New_MerchandisesLand"), "merchandise page");
		Assert.True(GCUserDetails.GetInstance().skipLogin);
		Tap("Not now_off");
		Until(() => loaded, "next scene");
	}

	[Fact]
	public void V2_WithoutNetwork_TheCallsFailAndThePageSaysSo()
	{
		// With the map empty, every WWW the manager makes fails at once in its constructor.
		WWW.HostMap.Clear();
		var go = new GameObject("GCManager");
		// The component is added to an active object with no key or token set, so it starts
		// immediately.
		go.AddComponent<GCManager>();
		Until(() => GUI.Drawn("enable network for a better experience"), "network message");
		Assert.False(GCInfo._internetAvailable);
		Host.Frame();
		Tap("ok_on");
		Assert.False(GUI.Drawn("enable network"));
		// Traces WWW directly. The URL parses but its host is not in the map, so Finish runs
		// before the constructor returns: isDone is true, the error names the host, and progress
		// is 0 because a failure is set and the body is still empty.
		var www = new WWW("https://api.example/v1/games?app_token=");
		Assert.True(www.isDone);
		Assert.Contains("api.example", www.error);
		Assert.Equal(0f, www.progress);
	}

	[Fact]
	public void V2_TimedOutRequest_ShowsThePopup_AndOKClosesIt()
	{
		Manager();
		// The error text and popup flag are set by hand, as a timed-out request would set them. OK
		// then closes the popup and the main page shows again.
		GCManager.errorMsg = "The request timed out";
		Static(typeof(GCManager), "errorPopup", true);
		Until(() => GUI.Drawn("timed out"), "popup");
		Tap("ok_on");
		Until(() => GUI.Drawn("Not now_off"), "main page");
	}

	[Fact]
	public void V2_Login_TypedNameAndPassword_ListsGamesWithImages_AndKeepsDetails()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		// Currency and points are set on the server before login, so "GC: 7" and a currency of
		// "40" can only come from the server's answers.
		ann.Currency = 40;
		ann.Points = 7;
		LogIn("ann", "secret");
		Until(() => GCManager.currentPage == GCManager.PageName.ListOfGames_Page && GUI.Drawn("Game 4"), "list of games");
		GCUserDetails details = GCUserDetails.GetInstance();
		Assert.True(details.isLoggedIn);
		Assert.Equal(ann.Token, GCManager.gc_token);
		Assert.Equal(4, GCManager.gameList.Count);
		// Each game image is 64 wide. WWW reads the width from bytes 16 to 19 of a PNG answer,
		// big-endian, so this shows that real image bytes came back through the host map.
		Assert.All(GCManager.gameList, g => Assert.Equal(64, g.itemImage.width));
		Assert.True(GUI.Drawn("GC: 7"));
		Assert.Equal("40", details.GetCurrency());
		// The game's store links and icon land where GCUserDetails declares them.
		Assert.Equal("https://apps.example/android/jar", details.GetGameLink(GCUserDetails.platform.android));
		Assert.Equal("https://apps.example/ios/jar", details.GetGameLink(GCUserDetails.platform.ios));
		Assert.Equal("http://cdn.example/img/icon.png", details.GetGameIconLink());
		// The saved password pref holds the server's token, not the typed password.
		Assert.Equal("ann", PlayerPrefs.GetString("GCUserName"));
		Assert.Equal(ann.Token, PlayerPrefs.GetString("GCPassword"));
		// The game image is found by its URL, the name WWW gives each texture it makes.
		Tap("http://cdn.example/img/game1.png");
		Assert.Contains("https://apps.example/ios/1", Application.OpenedURLs);
	}

	[Fact]
	public void V2_ListOfGames_StopsScrolling_WhileTheFingerHoldsStill_AndWhenATapStopsAFling()
	{
		User("ann", "secret", "ann@mail.example");
		LogIn("ann", "secret");
		// Two power-up logs mean the login's follow-on answers have all been read, so no page
		// change moves the list during the gestures.
		Until(() => GUI.Drawn("Game 1") && Debug.Logs.Count(l => l.Contains("\"powerups\"")) == 2, "list of games");
		// Reads the first game's row each time it is called; the list's scroll shows in this y.
		Func<float> y = () => GUI.Find("Game 1").rect.y;
		Finger(TouchPhase.Began, 300, 300);
		Finger(TouchPhase.Moved, 300, 301);
		Finger(TouchPhase.Stationary, 300, 301);
		// After a one-pixel move the finger holds still, and the row must not move over the
		// further stationary frames.
		float held = y();
		Finger(TouchPhase.Stationary, 300, 301);
		Finger(TouchPhase.Stationary, 300, 301);
		Assert.Equal(held, y());
		// A short move and a lift start a fling. A tap, began then ended at the same point, must
		// stop it, so the row stays put over the next 0.2 of run time.
		Finger(TouchPhase.Moved, 300, 302);
		Finger(TouchPhase.Ended, 300, 302);
		Finger(TouchPhase.Began, 300, 302);
		Finger(TouchPhase.Ended, 300, 302);
		float stopped = y();
		Host.Run(0.2f);
		Assert.Equal(stopped, y());
	}

	[Fact]
	public void V2_Login_WrongPassword_ShowsThePopup()
	{
		User("ann", "secret", "ann@mail.example");
		// Logs in with a password the server does not hold for this user.
		LogIn("ann", "guess");
		Until(() => GUI.Drawn("Check the credentials and try again"), "popup");
		Assert.False(GCUserDetails.GetInstance().isLoggedIn);
		Tap("ok_on");
		// One frame after OK, the closed popup is no longer drawn.
		Host.Frame();
		Assert.False(GUI.Drawn("Check the credentials"));
	}

	[Fact]
	public void V2_Register_WithAgeConfirmation_CreatesTheUser_AndRefusesTakenNameOrUnconfirmedPassword()
	{
		Manager();
		LoginPage();
		Tap("Register");
		GUI.Type("E-MAIL", "bob@mail.example");
		GUI.Type("USER NAME", "bob");
		GUI.Type("PASSWORD", "pw1");
		GUI.Type("CONFIRM PASSWORD", "pw1");
		Host.Frame();
		Tap("ok_on");
		// The age confirmation comes before the register call, and its OK sends the call.
		Until(() => GUI.Drawn("13 years or over"), "age confirmation");
		Host.Frame();
		Tap("ok_on");
		Until(() => GUI.Drawn("Successfully Registered"), "registered");
		Assert.True(GCUserDetails.GetInstance().isLoggedIn);
		// The server table now holds the new user with the typed email, and the game keeps the
		// token the server made.
		Assert.Equal("bob@mail.example", server.Users["bob"].Email);
		Assert.Equal(server.Users["bob"].Token, GCManager.gc_token);

		// Each case calls MakeCall directly with email, name, password and confirmation. The first
		// case repeats the name just registered; the second sends a confirmation that does not
		// match.
		foreach(var (name, confirm, why) in new[] { ("bob", "pw1", "User name already taken"), ("carl", "other", "Password confirmation does not match") })
		{
			// The flag is cleared first so the wait sees this call's answer and not the previous
			// one.
			GCManager.registerAPIDone = false;
			GCManager.MakeCall(GCManager.APICall.RegisterUser, name + "@mail.example", name, "pw1", confirm);
			Until(() => GCManager.registerAPIDone, "register answer");
			Assert.Equal(why, GCManager.errorMsg);
			Assert.False(GCUserDetails.GetInstance().isLoggedIn);
		}
		// The refused registration left no user behind.
		Assert.False(server.Users.ContainsKey("carl"));
	}

	[Fact]
	public void V2_ResetPassword_AnswersEmailSent_AndRefusesAnUnknownEmail()
	{
		User("ann", "secret", "ann@mail.example");
		Manager();
		LoginPage();
		// The reset link on the login page opens the email form, and OK sends it for a known
		// email.
		Tap("resetpassword_h");
		GUI.Type("E-MAIL", "ann@mail.example");
		Host.Frame();
		Tap("ok_on");
		Until(() => GUI.Drawn("Email Sent"), "email sent");
		// Cleared so the wait below is for the second call. An unknown email gets "Email not
		// found" in errorMsg.
		GCManager.resetAPIDone = false;
		GCManager.MakeCall(GCManager.APICall.ResetPassword, "nobody@mail.example");
		Until(() => GCManager.resetAPIDone, "reset answer");
		Assert.Equal("Email not found", GCManager.errorMsg);
	}

	[Fact]
	public void V3_Leaderboards_FillWeeklyTodayAndAllTimeFromSubmittedScores_AndTheRewardsTab()
	{
		var ann = User("ann", "a", "ann@mail.example");
		var bob = User("bob", "b", "bob@mail.example");
		Manager();
		GCManager.GoToPage(GCManager.PageName.LeaderBoard_Page);
		// Nobody has a score yet: the empty board loads, with its OK.
		Until(() => GUI.Drawn("WEEKLY") && GUI.Drawn("ok_off"), "empty weekly board");
		// Worked example: the first user posts 300 and then 1200, the second posts 900. Every
		// board then holds two rows, 1200 ahead of 900, so the 300 gets no row of its own.
		Post("/v1/games/jar/users/" + ann.Token + "/submit_score", "gc_score=300");
		Post("/v1/games/jar/users/" + bob.Token + "/submit_score", "gc_score=900");
		Post("/v1/games/jar/users/" + ann.Token + "/submit_score", "gc_score=1200");
		// Each tab fetches its own board. Each wait also checks that loading has ended, so the
		// next tap is not made mid-load.
		Tap("TODAY");
		Until(() => GCManager.todayList.Count == 2 && !GCManager.loading && GUI.Drawn("bob"), "today board");
		Tap("ALL TIME");
		Until(() => GCManager.alltimeList.Count == 2 && !GCManager.loading && GUI.Drawn("900"), "all-time board");
		Tap("WEEKLY");
		Until(() => GCManager.weeklyList.Count == 2 && GUI.Drawn("1200"), "weekly board");
		Assert.Equal(new[] { "ann", "bob" }, GCManager.weeklyList.Select(i => i.itemName));
		Assert.Equal(new[] { "1200", "900" }, GCManager.weeklyList.Select(i => i.itemScore));
		// The rewards tab is clicked by position: the design-space rect is scaled to the screen by
		// GCInfo.Converter, and the click lands 10 units inside its corner.
		Rect rewards = GCInfo.Converter(new Rect(640, 80, 350, 58));
		GUI.Click(rewards.x + 10, rewards.y + 10);
		Until(() => GUI.Drawn("Reward 500"), "rewards tab");
		// Reward images come back as 64-wide textures, like the game images.
		Assert.Equal(64, GCManager.rewardList[0].itemImage.width);
		Tap("Reward 500");
		Assert.Contains("https://store.example/rewards/500", Application.OpenedURLs);
	}

	[Fact]
	public void V3_Leaderboard_RequestFails_ShowsTheErrorThenTheBoardWithItsOK()
	{
		Manager();
		// The remap happens after the main page is up, so only the leaderboard request fails. The
		// popup shows that request's connection error text, which contains the mapped target.
		WWW.HostMap["api.example"] = "127.0.0.1:1";
		GCManager.GoToPage(GCManager.PageName.LeaderBoard_Page);
		Until(() => GUI.Drawn("127.0.0.1:1"), "error popup");
		Tap("ok_on");
		// After OK the board is drawn anyway, empty, with its own OK button.
		Until(() => GUI.Drawn("WEEKLY") && GUI.Drawn("ok_off"), "board with its OK");
	}

	[Fact]
	public void V3_Leaderboard_ADragThatEndsBelowThePanel_StopsScrolling()
	{
		var ann = User("ann", "a", "ann@mail.example");
		// One score is posted before the manager starts, so the weekly board has a row to drag.
		Post("/v1/games/jar/users/" + ann.Token + "/submit_score", "gc_score=300");
		Manager();
		GCManager.GoToPage(GCManager.PageName.LeaderBoard_Page);
		Until(() => GUI.Drawn("300") && !GCManager.loading, "weekly board");
		// The finger goes down inside the panel, moves a pixel, then leaves the panel.
		Finger(TouchPhase.Began, 480, 300);
		Finger(TouchPhase.Moved, 480, 299);
		// The finger leaves the panel at the bottom of the screen and lifts there.
		Finger(TouchPhase.Moved, 480, 5);
		Finger(TouchPhase.Ended, 480, 5);
		// After one second to settle the row's y is taken, and 0.2 more must leave it unchanged.
		Host.Run(1f);
		float end = GUI.Find("ann").rect.y;
		Host.Run(0.2f);
		Assert.Equal(end, GUI.Find("ann").rect.y);
	}

	[Fact]
	public void V1_NewBestScore_ReachesTheServer_AndRankOpensTheLeaderboardWithNguiInputOff()
	{
		User("ann", "secret", "ann@mail.example");
		LogIn("ann", "secret");
		// The camera sees only layer 8 (mask 1 << 8 = 256), and that layer is given the name "2D
		// UI".
		LayerMask.SetLayerName(8, "2D UI");
		var cameraGo = new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
		cameraGo.GetComponent<Camera>().cullingMask = 1 << 8;
		// All the in-game services sit on one object, and one frame lets them start.
		new GameObject("Services", typeof(Profile), typeof(Leaderboard), typeof(LeaderboardManager), typeof(RaltazoGameChangerLeaderboard), typeof(GameChangerManager));
		Host.Frame();
		// Setting a new best score is enough for the score to reach the server, and the wait reads
		// the server's user record.
		Profile.BestScore = 4321;
		Until(() => server.Users["ann"].HighScore == 4321, "score on the server");
		// Opening the leaderboard turns the UI camera's mouse input off at once, then the
		// GameChanger leaderboard page shows the submitted score.
		Leaderboard.Open("Score");
		Assert.False(cameraGo.GetComponent<UICamera>().useMouse);
		Until(() => GCManager.currentPage == GCManager.PageName.LeaderBoard_Page && GUI.Drawn("4321"), "leaderboard page");
		// Closing gives the UI camera its touch input back.
		Leaderboard.DidClose();
		Assert.True(cameraGo.GetComponent<UICamera>().useTouch);
	}

	[Fact]
	public void V4_CoinsGainedAndSpent_ReachAddAndSpendCurrency()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		LogIn("ann", "secret");
		// The login's follow-on answers are read first: the power-ups, the list of games, then the power-ups again from the list page.
		Until(() => Debug.Logs.Count(l => l.Contains("\"powerups\"")) == 2, "follow-on answers read");
		// The wallet and the GameChanger manager sit on one object, and a frame starts them before
		// any coins move.
		new GameObject("Game", typeof(Wallet), typeof(GameChangerManager));
		Host.Frame();
		// Worked example: adding 30 gives a server total of 30, and spending 12 then leaves 30 -
		// 12 = 18. Both totals are read from the answer text and from the server record.
		Wallet.AddCoins(30);
		Until(() => GCInfo.testScrMsg.Contains("\"total\":30"), "add answer read");
		Assert.Equal(30, ann.Currency);
		Wallet.UseCoins(12);
		Until(() => GCInfo.testScrMsg.Contains("\"total\":18"), "spend answer read");
		Assert.Equal(18, ann.Currency);
	}

	[Fact]
	public void V4_GameOver_SendsTheTally_AndThePointsComeBack()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		LogIn("ann", "secret");
		new GameObject("Game", typeof(GameCycle), typeof(GameChangerManager));
		// A short run lets the cycle and manager start before the game begins.
		Host.Run(0.1f);
		GameCycle.InitGame(GameMode.Normal);
		Host.Run(33f, 0.5f);
		GameCycle.GameOver(false);
		// 33 seconds played at ten points a minute: 5.5, of which the server keeps 5.
		Until(() => GCUserDetails.GetInstance().gcNewPoints == "5", "tally answer");
		// The running points and the new points both read "5", and the server record holds 5.
		Assert.Equal("5", GCUserDetails.GetInstance().gcPoints);
		Assert.Equal(5, ann.Points);
	}

	[Fact]
	public void V4_TallyFails_ThePointsGoWithTheNextTally()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		TestScreen("ann", "secret");
		// The first tally goes to a target that cannot be reached and raises the error popup; the
		// mapping is restored before the second.
		WWW.HostMap["api.example"] = "127.0.0.1:1";
		GCManager.TallyUpGCPoints(500, 0f, 0f);
		Until(() => GUI.Drawn("127.0.0.1:1"), "error popup");
		WWW.HostMap["api.example"] = "127.0.0.1:" + port;
		GCManager.TallyUpGCPoints(200, 0f, 0f);
		Until(() => GCUserDetails.GetInstance().gcNewPoints != "0", "tally answer");
		// Going by the test screen, where a tally score of 1234 gives 12, a score of 500 gives 5
		// and 200 gives 2. The server holding 7 means the failed tally's points went with the next
		// one.
		Assert.Equal(7, ann.Points);
	}

	// The test screen: logged in through its own fields and button.
	static void TestScreen(string login, string password)
	{
		Manager();
		// The test page is reached through GoToPage. The login wait also needs inAppDetails, so
		// the power-up read that follows login has finished too.
		GCManager.GoToPage(GCManager.PageName.TestSample_Page);
		Until(() => GUI.Drawn("GC Tally Test Page"), "test screen");
		GUI.Type("name", login);
		GUI.Type("password", password);
		Host.Frame();
		Tap("Login");
		Until(() => GCUserDetails.GetInstance().isLoggedIn && GCUserDetails.GetInstance().inAppDetails != null, "login");
	}

	[Fact]
	public void V2_TestScreen_ButtonsMakeTheirCalls_ScoreTallyAndLeaderboard()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		TestScreen("ann", "secret");
		// A score of 900 is submitted, then checked in the answer text and in the server record.
		GUI.Type("Score", "900");
		Host.Frame();
		Tap("submit");
		Until(() => GCInfo.testScrMsg.Contains("\"high_score\":900"), "score answer read");
		Assert.Equal(900, ann.HighScore);
		GUI.Type("Tally Score", "1234");
		GUI.Type("minutes", "1.5");
		GUI.Type("$ spent", "0.99");
		Host.Frame();
		Tap("tally");
		// 12 for the score, 15 for the minutes, 99 for the dollars.
		Until(() => GUI.Drawn("newGC PTS :126"), "tally points shown");
		// The leaderboard answer must list the user with the 900 just submitted, and the page then
		// draws that answer.
		Tap("Leaderboard");
		Until(() => GCInfo.testScrMsg.Contains("\"high_scores\":[{\"gc_login\":\"ann\",\"gc_score\":900"), "leaderboard answer");
		Until(() => GUI.Drawn("Server Responce"), "answer drawn");
	}

	[Fact]
	public void V4_PowerUps_SubmittedAreReadBack()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		TestScreen("ann", "secret");
		// After login the power-up list is empty but not null.
		Assert.Empty(GCUserDetails.GetInstance().inAppDetails);
		GUI.Type("key", "shield");
		GUI.Type("value", "3");
		Host.Frame();
		Tap("Add power");
		Until(() => ann.Powerups.Count == 1, "power-up submitted");
		// Cleared so the wait can tell a fresh read from the old list.
		GCUserDetails.GetInstance().inAppDetails = null;
		Tap("show power");
		Until(() => GCUserDetails.GetInstance().inAppDetails != null, "power-ups read");
		Assert.Equal("3", GCUserDetails.GetInstance().inAppDetails["shield"]);
	}

	[Fact]
	public void V2_SessionCheck_SavedTokenSignsOnAtTheNextStart_UnknownTokenIsCleared()
	{
		var ann = User("ann", "secret", "ann@mail.example");
		ann.Points = 12;
		ann.Currency = 40;
		// The saved name and token are what an earlier login leaves in the prefs; a spent-currency
		// count is saved too.
		PlayerPrefs.SetString("GCUserName", "ann");
		PlayerPrefs.SetString("GCPassword", ann.Token);
		PlayerPrefs.SetInt("GameCurrencySpent", 5);
		PlayerPrefs.Save();
		// The engine is reset on the same directory after saving, as at the game's next start.
		Host.Reset(dir);
		Manager();
		// With a known token, the manager signs on by itself.
		Assert.True(GCManager.singleSignOn);
		// The check spends nothing.
		Assert.Equal(40, ann.Currency);
		Until(() => GCUserDetails.GetInstance().gcPoints == "12", "user details");
		// The main page shows the user's name, and tapping it logs in and moves on to the list of
		// games.
		Tap("ann");
		Assert.True(GCUserDetails.GetInstance().isLoggedIn);
		Until(() => GCManager.currentPage == GCManager.PageName.ListOfGames_Page && GUI.Drawn("Game 1"), "list of games");

		// Second start: the engine, the user-details singleton, the sign-on flag and the test
		// message are reset, and the saved token is replaced by one the server does not know.
		Host.Reset(dir);
		typeof(GCUserDetails).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GCManager.singleSignOn = false;
		GCInfo.testScrMsg = null;
		PlayerPrefs.SetString("GCPassword", "stale");
		Manager();
		// The unknown token is refused: there is no sign-on, the session key is "0" and the Engage
		// button is offered.
		Assert.False(GCManager.singleSignOn);
		Assert.Equal("0", GCUserDetails.GetInstance().GetSessionKey());
		Assert.True(GUI.Drawn("Engage_off"));
	}

	[Fact]
	public void V2_Notification_IsFetchedAndShown_WithGCTestNotification()
	{
		Manager();
		new GameObject("Promo", typeof(GCTestNotification));
		// The notification object fetches the promotion once the manager is up. A frame after the
		// flag lets its image be drawn.
		Until(() => GCManager.showNotification, "notification");
		Host.Frame();
		Assert.Equal(64, GCInfo._notifImage.width);
		// Tapping the image opens its link, and the cross closes the notification and clears the
		// flag.
		Tap("http://cdn.example/img/promo_lm.png");
		Assert.Contains("https://apps.example/android/featured", Application.OpenedURLs);
		Tap("cross");
		Assert.False(GCManager.showNotification);
	}

	[Fact]
	public void Fault_Json_ReadsNestedObjectsArraysNumbersBooleansAndNull_AndMalformedTextGivesNull()
	{
		var obj = new GCJSONObjects(" {\"a\": {\"b\": [1, -2.5e1, true, null, \"x\\\"y\\u0041\"]}, \"c\": false} ");
		Assert.Equal(GCJSONObjects.Type.OBJECT, obj.type);
		Assert.Equal(new object[] { "a", "c" }, obj.keys.ToArray());
		var list = ((GCJSONObjects)((GCJSONObjects)obj.list[0]).list[0]).list.Cast<GCJSONObjects>().ToArray();
		Assert.Equal(new[] { GCJSONObjects.Type.NUMBER, GCJSONObjects.Type.NUMBER, GCJSONObjects.Type.BOOL, GCJSONObjects.Type.NULL, GCJSONObjects.Type.STRING },
			list.Select(j => j.type));
		// -2.5e1 reads as -25.
		Assert.Equal(-25, list[1].n);
		Assert.True(list[2].b);
		Assert.Equal("x\"yA", list[4].str);
		Assert.False(((GCJSONObjects)obj.list[1]).b);
		Assert.Equal("{\"a\":{\"b\":[1,-25,true,null,\"x\\\"yA\"]},\"c\":false}", obj.ToString());
		// Each of these fails: empty text, null, truncated text, a missing value, a trailing
		// comma, a missing colon, a partial literal, non-JSON text, trailing text and an unclosed
		// string. Every one gives a NULL object with an empty list.
		foreach(string bad in new[] { "", null, "{", "{\"a\":}", "[1,]", "{\"a\" 1}", "tru", "<html>", "{\"a\":1} x", "\"open" })
		{
			var j = new GCJSONObjects(bad);
			Assert.Equal(GCJSONObjects.Type.NULL, j.type);
			Assert.Empty(j.list);
		}
	}

	[Fact]
	public void Fault_RequestData_OnAMissingKey_AnswersNull()
	{
		var manager = new GameObject("GCManager").AddComponent<GCManager>();
		// RequestData is private, so it is called by reflection with a parsed object and a key.
		MethodInfo requestData = typeof(GCManager).GetMethod("RequestData", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<string, string, object> read = (json, key) => requestData.Invoke(manager, new object[] { new GCJSONObjects(json), key });
		// The key is found inside the nested "user" object. A number comes back as its text and
		// true comes back as "True".
		Assert.Equal("7", read("{\"user\":{\"gc_points\":7,\"name\":\"ann\"},\"authOK\":true}", "gc_points"));
		Assert.Equal("True", read("{\"user\":{\"gc_points\":7},\"authOK\":true}", "authOK"));
		// An absent key, text that is not JSON and an empty object all give the string "null", not
		// a null reference.
		Assert.Equal("null", read("{\"user\":{\"gc_points\":7},\"authOK\":true}", "total"));
		Assert.Equal("null", read("not json", "authOK"));
		Assert.Equal("null", read("{}", "total"));
	}

	[Fact]
	public void Fault_TextAndPasswordFields_ScrolledOffScreen_KeepTheirText()
	{
		GCInfo.SetMaxValue();
		// The fields are placed at y 5000, below the screen, and each helper must still return the
		// text it was given.
		Rect below = new Rect(0, 5000, 300, 50);
		Assert.Equal("ann", GCGUIExt.TextArea(below, "ann", new GUIStyle()));
		Assert.Equal("secret", GCGUIExt.Password(below, "secret", new GUIStyle()));
		Assert.Equal("note", GCGUIExt.TextAreaSmall(below, "note", new GUIStyle()));
	}

	[Fact]
	public void Fault_ToggleButton_ATapOnItsIcon_Counts()
	{
		GCInfo.SetMaxValue();
		int taps = 0;
		// The toggle is drawn in the probe's GUI pass each frame, and a tap counts when the call
		// returns true.
		new GameObject("Page").AddComponent<GuiProbe>().Draw = () => taps += GCGUIExt.ToggleButton(new Rect(100, 100, 400, 50), false, "Music", new GUIStyle()) ? 1 : 0;
		Host.Frame();
		// The tap targets the single-space text the toggle draws, not its "Music" label.
		Tap(" ");
		Assert.Equal(1, taps);
	}

	[Fact]
	public void Fault_GCImage_WithAClipArea_DrawsOnlyThePartInside()
	{
		var image = (GCImage)ScriptableObject.CreateInstance(typeof(GCImage));
		image.Init(new Texture2D(100, 100));
		// Worked example: the image is drawn at (0,0,100,100) and clipped to (50,0,100,80). The
		// part inside runs from x 50 to 100 and y 0 to 80, so the one texture drawn has rect
		// (50,0,50,80).
		image.SetDrawRect(new Rect(0, 0, 100, 100), true);
		image.SetClipArea(new Rect(50, 0, 100, 80), true);
		new GameObject("Page").AddComponent<GuiProbe>().Draw = image.DrawGUI;
		Host.Frame();
		Assert.Equal(new Rect(50, 0, 50, 80), GUI.LastFrame.Single(r => r.kind == "Texture").rect);
	}
}

// Runs what a test gives it in the frame's GUI pass, as a page's OnGUI would.
public class GuiProbe : MonoBehaviour
{
	/// <summary>
	/// Must be set before the first GUI pass, because OnGUI calls it without a null check.
	/// </summary>
	public Action Draw;

	void OnGUI() { Draw(); }
}
