// The round (issue 4): jobs G1 to G14 in the in-game scene that RoundScene builds, driven by frames
// and by the messages NGUI, FingerGestures and the physics would send, then the faults the round
// rests on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance of this class for each test, so every test runs the constructor, its
/// own Load calls and Dispose, and gets a directory of its own.
/// </summary>
public class RoundTests : IDisposable
{
	/// <summary>
	/// The Guid makes the directory unique per test instance; G11 checks that the saved files land
	/// here, and the reload test edits one of them before loading again.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "round-tests-" + Guid.NewGuid().ToString("N"));
	RoundScene scene;

	public RoundTests()
	{
		// Host is reset before anything else, so state left by another test class does not leak
		// into the first Load.
		Host.Reset(dir);
	}

	public void Dispose()
	{
		// The reset runs before the delete; the directory exists only if something was saved,
		// which is why it is checked first.
		Host.Reset();
		if(Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// Loads the scene: the first frame starts it (OnGameLoaded), the second pauses it.
	RoundScene Load()
	{
		// Load resets Host with the same directory each time, so a second Load in one test, as in
		// G9 and the reload test, starts a fresh scene that reads whatever the first one saved.
		Host.Reset(dir);
		// The main menu is registered only so that QuitGame in G10 has a scene to load; that test
		// finds the "MainMenu" object it creates.
		Host.RegisterScene("MainMenuScene", () => new GameObject("MainMenu"));
		// RoundScene hides Activate with new so the call returns the RoundScene itself rather than
		// the base type.
		scene = new RoundScene().Activate();
		// G1 expects Time.timeScale to be 0 once this returns, which shows the second frame has
		// already paused the scene.
		Host.Run(0.04f);
		return scene;
	}

	// Starts play in Normal mode; quiet stops the cannons and the falling peppers so only the test feeds the character.
	void Play(bool quiet = true)
	{
		// The flag is set to false, the same value G2 expects after the start button, so that
		// playing through this helper matches a player who has already played.
		Profile.FirstGame = false;
		GameCycle.InitGame(GameMode.Normal);
		if(quiet)
			scene.FoodCannon.enabled = scene.BottleCannon.enabled = scene.Falling.enabled = false;
		// One frame lets InitGame take effect before the test starts feeding or asserting.
		Host.Frame();
	}

	// Drops a spawned object into the active character's mouth trigger and runs the frame that meets it.
	GameObject Feed(GameObject prefab)
	{
		// Spawning at the trigger's own position means the very next frame's physics meets it; G4
		// shows that a taken food is gone only after a second frame, so the returned object may
		// still exist.
		GameObject go = Spawner.Spawn(prefab, scene.Character.FoodTrigger.transform.position, Quaternion.identity);
		Host.Frame();
		return go;
	}

	static void NoErrors()
	{
		// Every exception Host collected is joined one per line into the failure message, so a
		// failing test reports all of them, not just a count.
		Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
	}

	static void Send(GameObject go, string message)
	{
		// Unity's SendMessage calls the named method on every component of the object, which
		// stands in here for the NGUI events a click or tween would send.
		go.SendMessage(message);
	}

	bool Shown(string screen)
	{
		// activeSelf reads only the panel's own flag, not whether its parents are active too.
		return scene.Panels[screen].gameObject.activeSelf;
	}

	[Fact]
	public void G1_LoadingShowsCurrentMissionsEnablesCollectablesAndPauses()
	{
		Load();
		Assert.True(Shown("CurrentMissions"));
		Assert.False(Shown("HUD"));
		// Four missions exist in all (G12 counts them) and none is completed yet, hence "0/4".
		Assert.Equal("0/4", scene.CurrentMissions.totalMissions.text);
		// The descriptions come from AddMission, which sets foods = 2 + 2 * index: indices 0, 1
		// and 2 give 2, 4 and 6.
		Assert.Equal(new[] { "Eat 2 foods", "Eat 4 foods", "Eat 6 foods" }, scene.CurrentMissions.missions.Select(m => m.description.text));
		Assert.True(scene.ScoreFact.enabled && scene.FoodsFact.enabled);
		Assert.Equal(0, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void G2_StartLeadsThroughStoryAndEquipsToPlayWithTheChosenConsumables()
	{
		Load();
		// With 50 coins, buying the fourth consumable for its "$10" leaves 40, which is checked
		// below.
		Wallet.AddCoins(50);
		Send(scene.Screens["CurrentMissions"], "OnStartClicked");
		Assert.True(Shown("Story"));
		Assert.False(Profile.FirstGame);
		// Two seconds give the story page time to play before its end is reported by hand.
		Host.Run(2);
		// The page's tween fades it out; NGUI then tells the story manager.
		Send(scene.Screens["Story"], "OnAnimationEnd");
		Assert.True(Shown("Equips"));
		List<UIConsumableItemButtom> buttons = scene.Equips.consumableItemButtons;
		Assert.Equal("x1", buttons[0].description.text);
		Assert.Equal("$10", buttons[3].description.text);
		// The first button shows "x1" and the fourth a price, so the test expects one owned item
		// and one bought item; buying and using extraChance takes lives from 3 to 4 and leaves its
		// quantity at 0.
		Send(buttons[0].gameObject, "OnClick");
		Send(buttons[3].gameObject, "OnClick");
		Assert.Equal(40, Wallet.CurrentCoins);
		Assert.Equal(4, GameManager.Lives);
		Assert.Equal(0, ((ConsumableItem)RoundScene.ItemOf("extraChance")).Quantity);
		// About a second more lets the equips screen hand over to the HUD; time then runs at scale
		// 1.
		Host.Run(1.1f);
		Assert.True(Shown("HUD"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("timeFreeze", scene.Hud.consumableItemButtons[0].Item.ID);
		Assert.True(scene.Hud.consumableItemButtons[0].button.gameObject.activeSelf);
		// Only timeFreeze reaches the HUD's buttons, so the second HUD button stays hidden.
		Assert.False(scene.Hud.consumableItemButtons[1].button.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void G3_TutorialScreensLeadToTheEquips()
	{
		Load();
		Profile.FirstGame = false;
		// FirstGame is cleared first; the tutorial then starts at "Step 0", the first Next changes
		// the picture, and the second Next leaves for the equips.
		Send(scene.Screens["CurrentMissions"], "OnTutorialClicked");
		Assert.True(Shown("Tutorial"));
		Assert.Equal("Step 0", scene.Tutorial.tutorialDialog.text);
		Send(scene.Screens["Tutorial"], "Next");
		Assert.Equal("tutorial1", scene.Tutorial.helpSprite.spriteName);
		Send(scene.Screens["Tutorial"], "Next");
		Assert.True(Shown("Equips"));
	}

	[Fact]
	public void G4_FoodIsThrownEatenPushedAndWasted()
	{
		Load();
		Play(false);
		// With the cannon on, 2.1 seconds are enough for at least one food to be thrown to the
		// right (positive x velocity).
		Host.Run(2.1f);
		Food thrown = UnityEngine.Object.FindObjectOfType<Food>();
		Assert.NotNull(thrown);
		Assert.True(thrown.rigidbody.velocity.x > 0);
		scene.FoodCannon.enabled = false;

		// The expected numbers depend on the kind that happened to be thrown: a burrito scores 30
		// and gives 10 satisfaction, any other food 10 and 5.
		bool favourite = thrown.Type == Food.Kind.Burrito;
		thrown.transform.position = scene.Character.FoodTrigger.transform.position;
		Host.Frame();
		Assert.Equal(favourite ? 30 : 10, GameManager.Score);
		Assert.Equal(1, GameManager.Foods);
		Assert.Equal(favourite ? 10 : 5, scene.Health.Satisfaction);
		Assert.Equal(GameManager.Score.ToString(), scene.Hud.score[0].text);
		Host.Frame();
		Assert.True(thrown == null);

		// The taco is placed away from the mouth so that only the swipe can move it.
		GameObject taco = Spawner.Spawn(scene.Taco, new Vector3(6.5f, 2, 0), Quaternion.identity);
		Vector2 at = Camera.main.WorldToScreenPoint(taco.transform.position);
		// A swipe of 100 pixels straight down over the taco marks it touched and gives it a
		// downward velocity.
		scene.Drag.Drag(at, at + new Vector2(0, -100), 2);
		Host.Frame();
		Assert.True(taco.GetComponent<Food>().touched);
		Assert.True(taco.rigidbody.velocity.y < 0);
		// Two seconds later the pushed taco is gone and counted as wasted: satisfaction drops by
		// 5, from 10 to 5 for a burrito or from 5 to 0 otherwise.
		Host.Run(2);
		Assert.True(taco == null);
		Assert.Equal(favourite ? 5 : 0, scene.Health.Satisfaction);

		// A swipe that starts beside a food and crosses it pushes it too.
		taco = Spawner.Spawn(scene.Taco, new Vector3(6.5f, 2, 0), Quaternion.identity);
		// This swipe starts 80 pixels left of the taco and ends 80 pixels right of it, so only its
		// path crosses the food.
		at = (Vector2)Camera.main.WorldToScreenPoint(taco.transform.position) + new Vector2(-80, 0);
		scene.Drag.Drag(at, at + new Vector2(160, 0), 2);
		Host.Run(0.04f);
		Assert.True(taco.GetComponent<Food>().touched);
		NoErrors();
	}

	[Fact]
	public void G5_TimerCountsDownAndTimeoutsCostLivesAndPayGrowingTips()
	{
		Load();
		Play();
		// With loseSatisfaction at 0, satisfaction stays at whatever the test sets, so only
		// timeouts change the outcome.
		scene.Health.loseSatisfaction = 0;
		Host.Run(1);
		Assert.Equal("9m", scene.Hud.time[0].text);
		// The frame of the first timeout sets the timer back: the label shows the whole ten seconds again,
		// and the jump back is no second played (the loading frame took the timer below 10, so nine counted).
		for(int i = 0; i < 600 && GameManager.Lives == 3; i++)
			Host.Frame();
		// The label and MatchDuration are compared as one tuple, so a failure shows both values
		// together.
		Assert.Equal(("10m", 9), (scene.Hud.time[0].text, GameManager.MatchDuration));
		Host.Run(0.1f);
		Assert.Equal(2, GameManager.Lives);
		Assert.Equal("hud_lifeOff", scene.Hud.health[2].spriteName);
		// No tip is paid on this timeout because satisfaction was held at 0.
		Assert.Equal(0, GameManager.Coins);
		scene.Health.Satisfaction = 25;
		// Ten seconds cover exactly one more timeout; the test expects 25 satisfaction against the
		// waypoints 11, 22 and 33 to pay a tip and cost no life.
		Host.Run(10);
		// Tips grew by half after the first timeout (5 -> 7); the waypoints grow by a tenth each time (30 -> 33 -> 36).
		Assert.Equal(7, GameManager.Coins);
		Assert.Equal("7", scene.Hud.coins[0].text);
		Assert.Equal(36, scene.Health.MaxSatisfaction);
		Assert.Equal(2, GameManager.Lives);
	}

	[Fact]
	public void G6_CharactersWalkInBounceRunOutAndTheNextComes()
	{
		Load();
		Play();
		Character first = scene.Character;
		// The first character starts off screen (|x| > 7) and walks in.
		Assert.True(Math.Abs(first.transform.position.x) > 7);
		Assert.True(first.GetComponent<Animation>().IsPlaying("walk"));
		Host.Run(1.2f);
		float min = 0, max = 0;
		// Sampling 300 frames after the walk-in records how far it goes each way; the test expects
		// it to turn back at about ±4.
		for(int i = 0; i < 300; i++)
		{
			Host.Frame();
			min = Math.Min(min, first.transform.position.x);
			max = Math.Max(max, first.transform.position.x);
		}
		Assert.True(min < -3.9f && min > -4.2f && max > 3.9f && max < 4.2f);

		// Calling OnTrigger directly opens the mouth without any food; the bite clip follows the
		// current movement direction.
		first.GetComponentInChildren<OpenMouthTrigger>().OnTrigger();
		Assert.True(first.GetComponent<Animation>().IsPlaying(first.Motor.MovementDirection == Vector3.right ? "biteRight" : "biteLeft"));

		first.AI.Exit();
		Assert.True(first.GetComponent<Animation>().IsPlaying("run"));
		// The next character is already chosen and active right after Exit, while the first is
		// still running out.
		Character next = scene.Character;
		Assert.NotEqual(first, next);
		Assert.True(next.gameObject.activeSelf);
		Host.Run(1);
		// One second later the first has run back past z = -4 and been deactivated, and the next
		// has walked inside |x| < 7.
		Assert.True(first.transform.position.z < -4);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(Math.Abs(next.transform.position.x) < 7);
		NoErrors();
	}

	[Fact]
	public void G7_BottlesSlowFrenzyAndTipForTheirTimes()
	{
		Load();
		Play();
		// Gravity is saved before the bottle so the test can check that it is quartered and then
		// restored exactly.
		Vector3 gravity = Physics.gravity;
		Feed(scene.ColdBottle);
		Assert.Equal(5, GameManager.Score);
		// The slow applies to every character in the selector, not just the one being fed.
		Assert.All(scene.Selector.characters, c => Assert.Equal(0.5f, c.Motor.SpeedMagnitude));
		Assert.Equal(gravity.y * 0.25f, Physics.gravity.y, 3);
		Assert.Equal(0.5f, scene.FoodCannon.SlowFactor);
		Host.Run(2.1f);
		Assert.Equal(1, scene.Character.Motor.SpeedMagnitude);
		Assert.Equal(gravity.y, Physics.gravity.y, 3);

		Feed(scene.EnergyBottle);
		Assert.True(scene.Character.FoodTrigger.NoWaste);
		Assert.False(scene.Health.enabled);
		Assert.Equal(2, scene.FoodCannon.FrenzyFactor);
		Host.Run(2.1f);
		Assert.False(scene.Character.FoodTrigger.NoWaste);
		Assert.True(scene.Health.enabled);
		Assert.Equal(1, scene.FoodCannon.FrenzyFactor);

		Feed(scene.TipBottle);
		Feed(scene.Taco);
		// Three coins after the taco show the tip bottle's bonus; after its 2.1 seconds end, the
		// next taco adds nothing.
		Assert.Equal(3, GameManager.Coins);
		Host.Run(2.1f);
		Feed(scene.Taco);
		Assert.Equal(3, GameManager.Coins);

		((UpgradableItem)RoundScene.ItemOf("coldDrinkBottle")).Level = 1;
		GameObject cold = Spawner.Spawn(scene.ColdBottle, scene.Character.FoodTrigger.transform.position, Quaternion.identity);
		Assert.Equal(4, cold.GetComponent<ColdDrinkBottle>().SlowTime);
		Host.Frame();
		// The slow still holds at 3.9 seconds and has ended by 4.1, which brackets the 4-second
		// time.
		Host.Run(3.9f);
		Assert.Equal(0.5f, scene.Character.Motor.SpeedMagnitude);
		Host.Run(0.2f);
		Assert.Equal(1, scene.Character.Motor.SpeedMagnitude);
	}

	[Fact]
	public void G8_PeppersFallBurnAndAreAnnouncedWhenAvoided()
	{
		Load();
		Play();
		int avoided = 0;
		Action onAvoided = () => avoided++;
		// OnPepperAvoided is static, so the handler is removed in finally; otherwise it would
		// outlive this test.
		GameManager.OnPepperAvoided += onAvoided;
		try
		{
			scene.Falling.enabled = true;
			Host.Run(5.1f);
			Pepper fallen = UnityEngine.Object.FindObjectOfType<Pepper>();
			Assert.NotNull(fallen);
			Assert.True(fallen.rigidbody.velocity.y < 0);
			scene.Falling.enabled = false;
			// The fallen peppers are cleared so that none of them lands in the mouth during the
			// checks that follow.
			Spawner.Clear();

			scene.Health.loseSatisfaction = 0;
			scene.Health.Satisfaction = 20;
			Feed(scene.Pepper);
			// A pepper takes a share of the cap: 0.1 of 30.
			Assert.Equal(17, scene.Health.Satisfaction);
			MovementMotor motor = scene.Character.Motor;
			Assert.Equal(motor.runSpeed, motor.Speed);
			Assert.True(scene.Character.FoodTrigger.pepperFX.gameObject.activeSelf);
			Host.Run(2.1f);
			Assert.Equal(motor.walkSpeed, motor.Speed);
			Assert.False(scene.Character.FoodTrigger.pepperFX.gameObject.activeSelf);

			// This pepper is marked touched and placed low, at y = -6; the test expects it to be
			// reported as avoided exactly once within half a second.
			GameObject pepper = Spawner.Spawn(scene.Pepper, new Vector3(6.5f, -6, 0), Quaternion.identity);
			pepper.GetComponent<Food>().touched = true;
			Host.Run(0.5f);
			Assert.Equal(1, avoided);
		}
		finally
		{
			GameManager.OnPepperAvoided -= onAvoided;
		}
	}

	[Fact]
	public void G9_ConsumablesFreezeTimeServeFavouritesBlockAPepperAndAddALife()
	{
		Load();
		// The HUD's list is set before Play, so the three HUD buttons are built from these items
		// in this order.
		scene.Hud.ConsumableItems = new[] { "timeFreeze", "specialMenu", "coldWater" }.Select(id => (ConsumableItem)RoundScene.ItemOf(id)).ToList();
		Play();
		UIHUDConsumableItemButton freeze = scene.Hud.consumableItemButtons[0], special = scene.Hud.consumableItemButtons[1];
		Assert.Equal("hud_timeFreezeOFF", freeze.icon.spriteName);
		Assert.Equal("coldWater", scene.Hud.consumableItemButtons[2].Item.ID);
		Send(freeze.gameObject, "OnClick");
		// The freeze lasts 3 seconds, and 3.1 seconds later the hourglass is hidden again.
		Assert.Equal(3, GameManager.FreezeTimer);
		Assert.True(scene.Hud.hourglass.activeSelf);
		Assert.Equal("hud_timeFreezeON", freeze.icon.spriteName);
		Host.Run(3.1f);
		Assert.False(scene.Hud.hourglass.activeSelf);
		// The spent item's button is given up: the ones left move up a button.
		Assert.Equal(("specialMenu", "coldWater"), (freeze.Item.ID, special.Item.ID));
		Assert.False(scene.Hud.consumableItemButtons[2].button.gameObject.activeSelf);

		scene.FoodCannon.enabled = true;
		Host.Frame();
		// The first button now holds specialMenu; with the cannon on, the test expects every food
		// thrown in 2.5 seconds to be a burrito.
		Send(freeze.gameObject, "OnClick");
		Host.Run(2.5f);
		Food[] thrown = UnityEngine.Object.FindObjectsOfType<Food>();
		Assert.NotEmpty(thrown);
		Assert.All(thrown, f => Assert.Equal(Food.Kind.Burrito, f.Type));
		scene.FoodCannon.enabled = false;
		Spawner.Clear();
		Host.Frame();

		// After coldWater is used, the next pepper changes neither satisfaction nor the walking
		// speed.
		RoundScene.ItemOf("coldWater").GetComponent<ConsumableItem>().Use();
		float satisfaction = scene.Health.Satisfaction;
		Feed(scene.Pepper);
		Assert.Equal(satisfaction, scene.Health.Satisfaction);
		Assert.Equal(scene.Character.Motor.walkSpeed, scene.Character.Motor.Speed);

		ConsumableItem extra = (ConsumableItem)RoundScene.ItemOf("extraChance");
		// extraChance gets a quantity of 1 so that Use has an item to spend, which adds a fourth
		// life.
		extra.quantity = 1;
		extra.Use();
		Assert.Equal(4, GameManager.Lives);
		Assert.Equal("hud_lifeOn", scene.Hud.health[3].spriteName);

		// After a reload all four consumables are back at 0, so quantities given in one round are
		// not kept.
		Load();
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "timeFreeze", "specialMenu", "coldWater", "extraChance" }.Select(id => ((ConsumableItem)RoundScene.ItemOf(id)).Quantity));
		NoErrors();
	}

	[Fact]
	public void G10_PauseHelpResumeRestartAndQuit()
	{
		Load();
		Play();
		Send(scene.Screens["HUD"], "Pause");
		Assert.True(Shown("Pause"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Eat 2 foods", scene.Pause.missions[0].description.text);
		// The pause screen shows fx on and music off.
		Assert.True(scene.Pause.fxButton.isOn);
		Assert.False(scene.Pause.musicButton.isOn);
		Send(scene.Screens["Pause"], "ShowFirstScreen");
		Assert.Equal("Help 0", scene.Pause.helpDialog.text);
		// Previous is disabled on the first help page.
		Assert.False(scene.Pause.previousBtn.isEnabled);
		Send(scene.Screens["Pause"], "Next");
		Assert.Equal("Help 1", scene.Pause.helpDialog.text);
		Send(scene.Screens["Pause"], "Previous");
		Assert.Equal("Help 0", scene.Pause.helpDialog.text);
		Send(scene.Screens["Pause"], "Resume");
		Assert.True(Shown("HUD"));
		Assert.Equal(1, Time.timeScale);

		// Escape pauses on the HUD and resumes on the pause screen, once per press.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.Frame();
		Assert.True(Shown("Pause"));
		Input.SetKey(KeyCode.Escape, false);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Assert.True(Shown("HUD"));

		Send(scene.Screens["HUD"], "Pause");
		Send(scene.Screens["Pause"], "Restart");
		Assert.True(Shown("CurrentMissions"));
		NoErrors();
		// Play is called again because Restart goes back to the missions screen rather than
		// straight into play.
		Play();
		Send(scene.Screens["HUD"], "Pause");
		Send(scene.Screens["Pause"], "QuitGame");
		Host.Frame();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void G11_GameOverPaysCoinsSavesTheProfileAndAnimatesTheResults()
	{
		Load();
		// The user is logged out, so after the results the warning popup offers a login.
		GCUserDetails.GetInstance().isLoggedIn = false;
		// 5 coins in the wallet plus the round's 7 give the 12 checked after GameOver.
		Wallet.AddCoins(5);
		Play();
		Feed(scene.Taco);
		Feed(scene.Taco);
		GameManager.Coins = 7;
		string shown = null;
		// The handler captures the title and buttons of the popup instead of showing it; it is
		// removed in finally because the event is static.
		Action<string, string, string[]> onShow = (title, message, buttons) => shown = title + ": " + string.Join(",", buttons);
		Popup.OnShowMessage += onShow;
		try
		{
			GameCycle.GameOver(false);
			Host.Frame();
			Assert.Equal(12, Wallet.CurrentCoins);
			Assert.Equal(20, Profile.BestScore);
			Assert.Equal(20, Profile.TotalScore);
			Assert.Equal(2, Profile.MostFoodTaken);
			Assert.Equal(new[] { 20 }, Profile.LatestScores);
			Assert.True(new[] { "Profile.xml", "Wallet.xml", "Missions.xml", "Collectables.xml" }.All(f => File.Exists(Path.Combine(dir, f))));
			Assert.True(Shown("Results"));
			Assert.True(scene.Results.skipButtons[0].activeSelf);
			Assert.False(scene.Results.buttons[0].activeSelf);
			// Four seconds let the result counters finish: until then the skip buttons are shown
			// and the normal buttons hidden.
			Host.Run(4);
			Assert.Equal("20", scene.Results.score.label.text);
			Assert.Equal("20", scene.Results.bestScore.label.text);
			Assert.Equal("7", scene.Results.coins.label.text);
			Assert.Equal("12", scene.Results.totalCoins.label.text);
			Assert.True(scene.Results.buttons[0].activeSelf);
			Assert.False(scene.Results.skipButtons[0].activeSelf);
			Assert.Equal("Warning: Yes,No", shown);
			Popup.ButtonClicked("Yes");
			Assert.Equal(GCManager.PageName.Login_Page, GCManager.currentPage);

			Send(scene.Screens["Results"], "PlayAgain");
			Assert.True(Shown("CurrentMissions"));
			Assert.Equal(0, GameManager.Score);
			Play();
			Feed(scene.Taco);
			GameCycle.GameOver(false);
			Host.Frame();
			// Skip jumps to the end of the counting in one frame; LatestScores then lists the
			// newest score first, 10 before 20.
			Send(scene.Screens["Results"], "Skip");
			Host.Frame();
			Assert.Equal("10", scene.Results.score.label.text);
			Assert.True(scene.Results.buttons[0].activeSelf);
			Assert.Equal(new[] { 10, 20 }, Profile.LatestScores);
		}
		finally
		{
			Popup.OnShowMessage -= onShow;
		}
	}

	[Fact]
	public void G12_ACompletedMissionIsAnnouncedSavedAndReplacedAfterTheRound()
	{
		Load();
		Play();
		Feed(scene.Taco);
		// The first taco plays the partial-mission sound; the second completes "Eat 2 foods" and
		// plays the full one.
		Assert.Contains(scene.Fx.audioSources, s => s.lastOneShot != null && s.lastOneShot.name == "mission_partial");
		Feed(scene.Taco);
		Assert.True(scene.Missions[0].Completed);
		Assert.Contains(scene.Fx.audioSources, s => s.lastOneShot != null && s.lastOneShot.name == "mission");
		Host.Frame();
		Assert.Equal("Eat 2 foods", scene.Hud.missionAcomplished.text);
		// This round keeps its own missions, eat0 to eat2, while the active list already has eat3
		// in eat0's place.
		Assert.Equal(new[] { "eat0", "eat1", "eat2" }, GameManager.Missions.Select(m => m.ID));
		Assert.Equal(new[] { "eat3", "eat1", "eat2" }, MissionManager.ActiveMissions.Select(m => m.ID));
		Assert.Equal(4, MissionManager.AllMissions.Count);

		GameCycle.GameOver(false);
		Host.Frame();
		// The results first show the round's missions, then after 4 seconds the replacement; "Eat
		// 8 foods" is 2 + 2 * 3 for index 3.
		Assert.Equal("Eat 2 foods", scene.Results.missions.missions[0].description.text);
		Host.Run(4);
		Assert.Equal("Eat 8 foods", scene.Results.missions.missions[0].description.text);
		Assert.Equal("Eat 4 foods", scene.Results.missions.missions[1].description.text);
		Send(scene.Screens["Results"], "PlayAgain");
		Assert.Equal("1/4", scene.CurrentMissions.totalMissions.text);
		Assert.Equal("Eat 8 foods", scene.CurrentMissions.missions[0].description.text);
		NoErrors();
	}

	[Fact]
	public void G13_CollectablesCompleteByFoodsInOneGameAndByTotalScore()
	{
		Load();
		Play();
		// TotalScore starts at 80; each taco is worth 10, so the score fact can only complete once
		// the round's 30 is added at game over.
		Profile.TotalScore = 80;
		Feed(scene.Taco);
		Assert.True(scene.Hud.pointsToCollectableBar.activeSelf);
		// After one taco, two more are needed for the foods fact; the third completes it and hides
		// the bar.
		Assert.Equal("2", scene.Hud.pointsToCollectable.text);
		Assert.Equal("fact2Icon", scene.Hud.collectableIcon.spriteName);
		Feed(scene.Taco);
		Assert.Equal("1", scene.Hud.pointsToCollectable.text);
		Feed(scene.Taco);
		Assert.True(scene.FoodsFact.Completed);
		Assert.False(scene.Hud.pointsToCollectableBar.activeSelf);
		Assert.False(scene.ScoreFact.Completed);

		GameCycle.GameOver(false);
		Host.Frame();
		Assert.True(scene.ScoreFact.Completed);
		// The test expects the collectable index at 2 once both facts are complete.
		Assert.Equal(2, AccumulatedManager.Index);
		Host.Run(3);
		Assert.Equal("You've unlocked the fact2", scene.Results.accumulated.popUp.titleLabel.text);
		NoErrors();
	}

	[Fact]
	public void G14_BottleAndPepperEffectsShowNeonFadesAndFire()
	{
		Load();
		Play();
		Feed(scene.ColdBottle);
		Assert.Equal("Freeze!", scene.Neon.neonCenterLabel.text);
		Assert.Equal(scene.Neon.freezeColor, scene.Neon.neonBorderLabel.color);
		Assert.True(scene.PowerUpFx.frozen.activeSelf);
		Host.Run(1.1f);
		// About a second after the bottle, the frozen effect is fully opaque (alpha 1); 3.2
		// seconds after it, the effect is gone.
		Assert.Equal(1, scene.PowerUpFx.frozen.renderer.material.color.a, 3);
		Host.Run(2.1f);
		Assert.False(scene.PowerUpFx.frozen.activeSelf);

		Feed(scene.Pepper);
		Assert.True(scene.PowerUpFx.fire.activeSelf);
		Assert.True(scene.PowerUpFx.fire.GetComponentInChildren<ParticleSystem>().isPlaying);
		Host.Run(2.1f);
		Assert.False(scene.PowerUpFx.fire.activeSelf);
		NoErrors();
	}

	[Fact]
	public void Satisfaction_IsClampedAndAnnouncesFullOnce()
	{
		Load();
		Play();
		int full = 0;
		scene.Health.OnSatisfactionFull += () => full++;
		scene.Health.Satisfaction = 100;
		// 100 is clamped to the cap of 30; the set and the increase that follows together announce
		// full only once, and the energy slider reads 1.
		Assert.Equal(30, scene.Health.Satisfaction);
		scene.Health.IncreaseSatisfaction(5);
		Assert.Equal(1, full);
		Assert.Equal(1, scene.Hud.energy.sliderValue);
		scene.Health.Satisfaction = -5;
		Assert.Equal(0, scene.Health.Satisfaction);
	}

	[Fact]
	public void Timeout_MarksBelowBetweenAndAboveTheWaypoints()
	{
		Load();
		Play();
		List<int> marks = new List<int>();
		scene.Health.OnTimeoutMark += marks.Add;
		scene.Health.Satisfaction = 5;
		// OnTimeOut is called directly, without waiting for the timer.
		scene.Health.OnTimeOut();
		scene.Health.Satisfaction = 15;
		scene.Health.OnTimeOut();
		scene.Health.Satisfaction = 100;
		scene.Health.OnTimeOut();
		// The waypoints grow by a tenth each time: 10,20,30 then 11,22,33 then 12,24,36.
		Assert.Equal(new[] { -1, 0, 2 }, marks);
		// Only the timeout below the first waypoint costs a life (3 to 2), and each timeout resets
		// satisfaction to 0.
		Assert.Equal(2, GameManager.Lives);
		Assert.Equal(0, scene.Health.Satisfaction);
	}

	[Fact]
	public void LastLife_EndsTheGame()
	{
		Load();
		Play();
		// With one life left, a single timeout ends the game: the character runs out and none
		// takes its place.
		scene.Health.lives = 1;
		Character character = scene.Character;
		scene.Health.OnTimeOut();
		Assert.Equal(0, GameManager.Lives);
		Assert.True(character.GetComponent<ExitMoveController>().enabled);
		Assert.Null(scene.Character);
		// Just over a second later the results are shown and no character is active.
		Host.Run(1.1f);
		Assert.True(Shown("Results"));
		Assert.False(scene.Selector.characters.Any(c => c.gameObject.activeSelf));
	}

	[Fact]
	public void SecondPepper_RestartsTheEffect()
	{
		Load();
		Play();
		int ended = 0;
		Action onEnded = () => ended++;
		GameManager.OnPepperEffectEnded += onEnded;
		try
		{
			MovementMotor motor = scene.Character.Motor;
			Feed(scene.Pepper);
			// The second pepper arrives 1.5 seconds after the first; at 3.0 seconds the run
			// continues with no end reported, so the effect restarted.
			Host.Run(1.5f);
			Feed(scene.Pepper);
			Host.Run(1.5f);
			Assert.Equal(motor.runSpeed, motor.Speed);
			Assert.Equal(0, ended);
			// At 3.6 seconds, 2.1 after the second pepper, the effect ends once and the character
			// walks again.
			Host.Run(0.6f);
			Assert.Equal(motor.walkSpeed, motor.Speed);
			Assert.Equal(1, ended);
		}
		finally
		{
			GameManager.OnPepperEffectEnded -= onEnded;
		}
	}

	[Fact]
	public void Pepper_EndingWhileSlowedStillWalks()
	{
		Load();
		Play();
		MovementMotor motor = scene.Character.Motor;
		Feed(scene.Pepper);
		Host.Run(0.5f);
		// The cold bottle comes half a second after the pepper; by 2.6 seconds both have ended and
		// the speed must be walking, not running.
		Feed(scene.ColdBottle);
		Host.Run(2.1f);
		Assert.Equal(motor.walkSpeed, motor.Speed);
	}

	[Fact]
	public void Story_FirstFrameBeforeAnyPageWaits()
	{
		// No Load here: the story manager gets a single empty page slot, and one frame must raise
		// no exception.
		UIStoryManager story = new GameObject("Story").AddComponent<UIStoryManager>();
		story.storyPage = new ChangeImageAnimation[1];
		Host.Frame();
		NoErrors();
	}

	[Fact]
	public void Results_AnimationsFinishForPicturesMoreMissionsAllCompletedAndNoDuration()
	{
		Load();
		UIResultsManager results = scene.Results;
		GameObject holder = new GameObject("Picture");
		// The picture collectable sits on an inactive holder and is handed to the popup directly.
		holder.SetActive(false);
		PictureCollectable picture = holder.AddComponent<PictureCollectable>();
		picture.title = "picture1";
		results.accumulated.popUp.Collectable = picture;
		Assert.Equal("You've unlocked the picture1", results.accumulated.popUp.titleLabel.text);
		// A picture collectable shows no description label.
		Assert.False(results.accumulated.popUp.descriptionLabel.gameObject.activeSelf);

		List<Mission> one = MissionManager.ActiveMissions.Take(1).ToList();
		results.missions.Init(one);
		// Init with one mission and then Update with all active missions, followed by Skip, must
		// fill the third slot.
		results.missions.Update(one, MissionManager.ActiveMissions);
		results.missions.Skip();
		Assert.Equal("Eat 6 foods", results.missions.missions[2].description.text);

		AccumulatedManager.Collectables.ForEach(c => c.completed = true);
		results.accumulated.Update(AccumulatedManager.Collectables);
		results.accumulated.Skip();
		Assert.True(results.accumulated.Done);

		// With updateSeconds at 0, stepping the enumerator by hand runs the whole count with no
		// frames and ends at 7.
		results.coins.updateSeconds = 0;
		System.Collections.IEnumerator count = results.coins.Update(0, 7).Animate();
		while(count.MoveNext()) { }
		Assert.Equal("7", results.coins.label.text);
		Assert.True(results.coins.Done);
	}

	// Close and Exit serve the content managers; a closed screen leaves none current.
	[Fact]
	public void ContentManager_BackAndExitAfterClose()
	{
		Load();
		Play();
		GameCycle.PauseGame();
		// The no-op handler gives OnScreenChanged a subscriber while the private methods run.
		Action<string, string> onChanged = (from, to) => { };
		ContentManager.OnScreenChanged += onChanged;
		try
		{
			Call("Close");
			GameCycle.ResumeGame();
			Assert.True(Shown("HUD"));
			Call("Close");
			// Exit after two closes still reaches Application's quit.
			Call("Exit");
			Assert.True(Application.QuitCalled);
		}
		finally
		{
			ContentManager.OnScreenChanged -= onChanged;
		}
	}

	void Call(string method)
	{
		// Only non-public instance methods are found; a wrong name makes GetMethod return null, so
		// Invoke fails, and an exception inside the method comes back wrapped in a
		// TargetInvocationException.
		typeof(ContentManager).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(scene.Content, null);
	}

	[Fact]
	public void TimeFreeze_HoldsTheTimer()
	{
		Load();
		Play();
		float timer = GameManager.Timer;
		((ConsumableItem)RoundScene.ItemOf("timeFreeze")).Use();
		// Over 2.9 seconds of the freeze the timer does not move; 1.1 seconds later, once the
		// 3-second freeze is over, it has dropped by more than 0.9.
		Host.Run(2.9f);
		Assert.Equal(timer, GameManager.Timer);
		Host.Run(1.1f);
		Assert.True(GameManager.Timer < timer - 0.9f);
	}

	[Fact]
	public void MissionsAndCollectables_SurviveAReload()
	{
		Load();
		Play();
		// Three tacos complete the first mission (2 foods) and the foods fact before the game-over
		// save.
		Feed(scene.Taco);
		Feed(scene.Taco);
		Feed(scene.Taco);
		GameCycle.GameOver(false);
		Host.Frame();
		// An entry of a collectable no longer in the scene is skipped; the others still load.
		string saved = Path.Combine(dir, "Collectables.xml");
		// Only the quoted id is renamed in the saved XML, so the other entries stay valid for the
		// second Load.
		File.WriteAllText(saved, File.ReadAllText(saved).Replace("\"fact1\"", "\"gone\""));
		Load();
		NoErrors();
		Assert.True(scene.Missions[0].Completed);
		Assert.False(scene.Missions[1].Completed);
		Assert.True(scene.FoodsFact.Completed);
		Assert.False(scene.ScoreFact.Completed);
		// After the reload, the completed eat0 is gone and eat3 comes last among the active
		// missions.
		Assert.Equal(new[] { "eat1", "eat2", "eat3" }, MissionManager.ActiveMissions.Select(m => m.ID));
		Assert.Equal("1/4", scene.CurrentMissions.totalMissions.text);
	}
}
