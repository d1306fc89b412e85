// The in-game scene (the host's part: what the scene file holds), built in code as the scene file would hold it: the game's
// managers, missions and collectables, the player with two characters, the scenery with its cannons
// and prefabs, the cameras and the drag, the effects, and the screens with the HUD. Built inactive,
// with every field set, then activated, so each script wakes as in Unity.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class InGameScene
{
	/// <summary>
	/// Numeric layers used as bit positions. FoodLayer 8 gives the drag mask 1 &lt;&lt; 8 = 256,
	/// and HudLayer 10 gives the HUD camera mask 1 &lt;&lt; 10 = 1024. BoundLayer marks the floor.
	/// </summary>
	public const int FoodLayer = 8, BoundLayer = 9, HudLayer = 10;

	public GameObject Root;
	public GameContentManager Content;
	public readonly Dictionary<string, GameObject> Screens = new Dictionary<string, GameObject>();
	public readonly Dictionary<string, ContentController> Panels = new Dictionary<string, ContentController>();
	public UICurrentMissionsManager CurrentMissions;
	public UIEquipsManager Equips;
	public UIHUDManager Hud;
	public UIPauseManager Pause;
	public UIResultsManager Results;
	public UITutorialManager Tutorial;
	public UIStoryManager Story;
	public Profile Profile;
	public List<Mission> Missions = new List<Mission>();
	public FactCollectable ScoreFact, FoodsFact;
	public Health Health;
	public PowerUp PowerUp;
	public CharacterSelector Selector;
	public Scenery Scenery;
	public FoodCannon FoodCannon;
	public BottleCannon BottleCannon;
	public Falling Falling;
	public GameObject Taco, Burrito, Pepper, ColdBottle, EnergyBottle, TipBottle;
	public DragRecognizer Drag;
	public FXManager Fx;
	public BackgroundFeedback Neon;
	public PowerUpFXController PowerUpFx;
	public GameObject Floor;

	/// <summary>
	/// Reads Selector.activeCharacter on each call, so it always follows whichever of the two
	/// characters the selector has made active.
	/// </summary>
	public Character Character { get { return Selector.activeCharacter; } }

	/// <summary>
	/// Looks an item up by its id through Inventory, for example "timeFreeze" or "pack01", as they
	/// are built in BuildGame.
	/// </summary>
	public static Item ItemOf(string id) { return Inventory.GetItem(id); }

	public InGameScene()
	{
		// The names are registered first so the string layer names used later ("Bound" as a target
		// layer, "HUD" as the drag camera layer) resolve to the same numbers as the constants.
		LayerMask.SetLayerName(FoodLayer, "Food");
		LayerMask.SetLayerName(BoundLayer, "Bound");
		LayerMask.SetLayerName(HudLayer, "HUD");
		// A fixed seed makes random choices repeat identically from run to run.
		UnityEngine.Random.seed = 7;
		Root = new GameObject("InGame");
		// Root stays inactive while every child and component is added under it, so no script
		// wakes on a half-wired scene.
		Root.SetActive(false);

		// BuildScreens needs Hud wiring only from itself, but BuildScenery's MakeCannon reads the
		// Scenery field it sets first, and Screen<T> needs Content, which BuildScreens creates
		// before any screen.
		BuildGame();
		BuildPlayer();
		BuildScenery();
		BuildEffects();
		BuildScreens();
		// Last, so the other scripts have started when it announces the loaded game.
		Top("GameCycle").AddComponent<GameCycle>().timeToGameOver = 1;
	}

	/// <summary>
	/// Returns the scene itself, so a builder can construct and activate in one expression, as
	/// Program's scene registration does.
	/// </summary>
	public InGameScene Activate()
	{
		Root.SetActive(true);
		return this;
	}

	void BuildGame()
	{
		Profile = Top("Profile").AddComponent<Profile>();
		Profile.load = true;
		Top("Wallet").AddComponent<Wallet>();
		Top("Store").AddComponent<Store>();
		Top("Popup").AddComponent<Popup>();
		// The four consumables, the upgradable drink and the coin pack below become children of
		// this Inventory object.
		GameObject inventory = Go("Inventory", Root.transform, typeof(Inventory));
		// Each consumable costs "10" and holds at most 5, per Consumable. Here the first three
		// start with one unit and "extraChance" with none.
		Consumable(inventory, "timeFreeze", 1);
		Consumable(inventory, "specialMenu", 1);
		Consumable(inventory, "coldWater", 1);
		Consumable(inventory, "extraChance", 0);
		// The first price "30" also goes to the handler's price. The prices array lists one price
		// per level up to maxLevel 2.
		UpgradableItem cold = Item<UpgradableItem, ItemHandler>(inventory, "coldDrinkBottle", "30");
		cold.prices = new[] { "30", "60" };
		cold.maxLevel = 2;
		// The handler is an InAppItem, so buying goes through InAppPurchase, and CoinsItem.Bought
		// later adds the 500 coins to the Wallet.
		Item<CoinsItem, InAppItem>(inventory, "pack01", "0.99").coins = 500;

		GameObject missions = Go("Missions", Root.transform, typeof(MissionManager));
		// Two groups of two missions. The running index g * 2 + m numbers them 0 to 3; for example
		// g = 1, m = 0 gives "Mission2" and id "eat2". Missions keeps all four in that order.
		for(int g = 0; g < 2; g++)
		{
			MissionGroup group = Go("Group" + g, missions.transform).AddComponent<MissionGroup>();
			group.title = "Eater";
			group.icon = "icon" + g;
			for(int m = 0; m < 2; m++)
			{
				Mission mission = AddMission(Go("Mission" + (g * 2 + m), group.transform), g * 2 + m);
				mission.id = "eat" + (g * 2 + m);
				mission.level = Mission.Rank.Novice;
				Missions.Add(mission);
			}
		}

		GameObject collectables = Go("Collectables", Root.transform, typeof(CollectableManager));
		// Each fact gets a different handler kind: a total-score one with a 0 to 100 interval, a
		// one-game one counting 3 foods with a notification at 2 remaining, and a plain handler.
		ScoreFact = Fact(collectables, "fact1");
		TotalScoreCollectableHandler total = Handler<TotalScoreCollectableHandler>(ScoreFact);
		total.interval = new Range(0, 100);
		FoodsFact = Fact(collectables, "fact2");
		OneGameScoreCollectableHandler oneGame = Handler<OneGameScoreCollectableHandler>(FoodsFact);
		oneGame.foods = 3;
		oneGame.remainingFoodsToNotification = 2;
		FactCollectable last = Fact(collectables, "fact3");
		Handler<CollectableHandler>(last);
		// The accumulated manager receives the three facts in creation order.
		Top("Accumulated").AddComponent<AccumulatedManager>().collectables = new List<Collectable> { ScoreFact, FoodsFact, last };

		GameManager manager = Top("GameManager").AddComponent<GameManager>();
		manager.timeOut = 10;
		// Three tip values with a 0.5 increase, a 10 second time-out and 3 seconds added by a time
		// freeze configure the round.
		manager.tips = new List<int> { 0, 5, 10 };
		manager.increaseTips = 0.5f;
		manager.secondsOnTimeFreeze = 3;
	}

	// The project has no Mission of its own kind: the scene holds plain ones, and a host may hold its own.
	protected virtual Mission AddMission(GameObject holder, int index)
	{
		// Virtual so a subclass can attach another Mission kind. The description only carries the
		// index, as in "Mission 3".
		Mission mission = holder.AddComponent<Mission>();
		mission.description = "Mission " + index;
		return mission;
	}

	void BuildPlayer()
	{
		GameObject player = Top("Player");
		Health = player.AddComponent<Health>();
		Health.satisfactionWaypoints = new List<int> { 10, 20, 30 };
		Health.increaseWaypoints = 0.1f;
		Health.loseSatisfactionTime = 5;
		Health.loseSatisfaction = 1;
		PowerUp = player.AddComponent<PowerUp>();
		Selector = player.AddComponent<CharacterSelector>();
		Player p = player.AddComponent<Player>();
		// One Health, PowerUp and CharacterSelector are shared by every script on the player and
		// by both characters' triggers below.
		p.health = PowerUp.health = Selector.health = Health;
		p.powerUp = PowerUp;
		p.selector = PowerUp.selector = Selector;

		// Waypoints under the player: entry points at x = ±6, zig-zag bounds at x = ±4 (all at y =
		// -3), and an exit point 4 units back on z.
		Transform left = Go("Left", player.transform, new Vector3(-6, -3, 0)).transform;
		Transform right = Go("Right", player.transform, new Vector3(6, -3, 0)).transform;
		Transform leftBound = Go("LeftBound", player.transform, new Vector3(-4, -3, 0)).transform;
		Transform rightBound = Go("RightBound", player.transform, new Vector3(4, -3, 0)).transform;
		Transform exit = Go("Exit", player.transform, new Vector3(0, 0, -4)).transform;
		// A fresh list that the loop fills with one Character per name, Paco then Lupe.
		Selector.characters = new List<Character>();
		foreach(string name in new[] { "Paco", "Lupe" })
		{
			GameObject go = Go(name, player.transform, new Vector3(0, -3, 0), typeof(Rigidbody));
			// Gravity is off, so the character moves only by what its motor and controllers apply.
			go.rigidbody.useGravity = false;
			MovementMotor motor = go.AddComponent<MovementMotor>();
			AI ai = go.AddComponent<AI>();
			EnterMoveController enter = go.AddComponent<EnterMoveController>();
			ZigZagMoveController zigZag = go.AddComponent<ZigZagMoveController>();
			ExitMoveController exitMove = go.AddComponent<ExitMoveController>();
			// All three move controllers drive the same MovementMotor.
			enter.motor = zigZag.motor = exitMove.motor = motor;
			enter.left = left;
			enter.right = right;
			zigZag.leftBound = leftBound;
			zigZag.rightBound = rightBound;
			exitMove.exit = exit;
			exitMove.ai = ai;
			// The controllers start disabled; the AI holds them as its entering, zig-zag and exit
			// behaviours.
			enter.enabled = zigZag.enabled = exitMove.enabled = false;
			ai.behaviourOnEntering = enter;
			ai.behaviourOnZigZag = zigZag;
			ai.behaviourOnExit = exitMove;

			// The mouth trigger sits one unit above the character and is tagged "Player", the tag
			// that food (FoodAtPlayer) and bottles are given as their target.
			GameObject mouth = Go("Mouth", go.transform, new Vector3(0, 1, 0), typeof(BoxCollider));
			mouth.tag = "Player";
			mouth.collider.isTrigger = true;
			((BoxCollider)mouth.collider).size = new Vector3(1.5f, 1.5f, 2);
			FoodTrigger trigger = mouth.AddComponent<FoodTrigger>();
			mouth.AddComponent<BottleTrigger>().powerUp = PowerUp;
			GameObject fx = Go("PepperFX", go.transform, typeof(ParticleSystem));
			trigger.health = Health;
			trigger.powerUp = PowerUp;
			trigger.motor = motor;
			trigger.ai = ai;
			trigger.pepperFX = fx.particleSystem;
			// Burrito is each character's favourite, which matches the favourite score and
			// satisfaction values given to food in MakeFood.
			trigger.favouriteFoods = new List<Food.Kind> { Food.Kind.Burrito };

			// A second trigger, two units up and tagged "OpenMouthTrigger", feeds
			// CharacterAnimation's openMouth reference.
			GameObject zone = Go("MouthZone", go.transform, new Vector3(0, 2, 0), typeof(BoxCollider));
			zone.tag = "OpenMouthTrigger";
			zone.collider.isTrigger = true;
			// An Animation component is added before CharacterAnimation, which is given the five
			// named clips below.
			go.AddComponent<Animation>();
			CharacterAnimation animation = go.AddComponent<CharacterAnimation>();
			animation.motor = motor;
			animation.openMouth = zone.AddComponent<OpenMouthTrigger>();
			animation.headBone = Go("Head", go.transform).transform;
			animation.pepperFX = fx;
			animation.walk = Clip("walk");
			animation.run = Clip("run");
			animation.bite = Clip("bite");
			animation.biteLeft = Clip("biteLeft");
			animation.biteRight = Clip("biteRight");

			// Character ties together the AI, mouth trigger and motor of this body; the selector
			// chooses among the two.
			Character character = go.AddComponent<Character>();
			character.ai = ai;
			character.foodTrigger = trigger;
			character.motor = motor;
			Selector.characters.Add(character);
		}
	}

	void BuildScenery()
	{
		// Arguments are score, favourite score, satisfaction and favourite satisfaction: a taco
		// gives 10 and 5, or 30 and 10 to a character who favours it.
		Taco = MakeFood<Food>("Taco", Food.Kind.Taco, 10, 30, 5, 10);
		Burrito = MakeFood<Food>("Burrito", Food.Kind.Burrito, 10, 30, 5, 10);
		// Pepper scores nothing. Because its kind is Pepper, MakeFood skips FoodWasted and
		// OpenMouth, and PepperAvoided watches the "Bound" layer instead.
		Pepper = MakeFood<Pepper>("Pepper", Food.Kind.Pepper, 0, 0, 0, 0);
		Pepper.GetComponent<Pepper>().spicySatisfaction = 0.1f;
		PepperAvoided avoided = Pepper.AddComponent<PepperAvoided>();
		avoided.food = Pepper.GetComponent<Food>();
		avoided.targetLayer = "Bound";
		// Three bottle prefabs, each with its own tuning: a 0.5 slow factor, a 2 frenzy factor,
		// and a tip of 3 (6 as favourite).
		ColdBottle = MakeBottle<ColdDrinkBottle>("Cold", Bottle.Kind.ColdDrink);
		ColdBottle.GetComponent<ColdDrinkBottle>().slowFactor = 0.5f;
		EnergyBottle = MakeBottle<EnergyDrinkBottle>("Energy", Bottle.Kind.EnergyDrink);
		EnergyBottle.GetComponent<EnergyDrinkBottle>().frenzyFactor = 2;
		TipBottle = MakeBottle<TipBottle>("Tip", Bottle.Kind.Tip);
		TipBottle.GetComponent<TipBottle>().tip = 3;
		TipBottle.GetComponent<TipBottle>().favouriteTip = 6;

		// A wide trigger at y = -7 on BoundLayer catches anything that falls past the characters,
		// since food and pepper target the "Bound" layer.
		Floor = Go("Floor", Root.transform, new Vector3(0, -7, 0), typeof(BoxCollider));
		Floor.layer = BoundLayer;
		Floor.collider.isTrigger = true;
		((BoxCollider)Floor.collider).size = new Vector3(100, 1, 100);

		Scenery = Top("Scenery").AddComponent<Scenery>();
		// The food cannon fires tacos and burritos; the bottle cannon fires the three bottle
		// kinds.
		FoodCannon = MakeCannon<FoodCannon>("FoodCannon", Taco, Burrito);
		FoodCannon.spawnRate = 0.5f;
		FoodCannon.favouriteFoodTime = 4;
		BottleCannon = MakeCannon<BottleCannon>("BottleCannon", ColdBottle, EnergyBottle, TipBottle);
		// Pepper falls between x = -4 and x = +4 relative to the Falling object, at 0.2 per second
		// rising by 0.1.
		Falling = Go("Falling", Scenery.transform).AddComponent<Falling>();
		Falling.spawnRate = 0.2f;
		Falling.fallTime = 1;
		Falling.increaseFallRate = 0.1f;
		Falling.prefab = Pepper;
		Falling.waitTimer = true;
		Falling.velocityMagnitude = 2;
		Falling.leftBound = Go("FallLeft", Falling.transform, Vector3.left * 4).transform;
		Falling.rightBound = Go("FallRight", Falling.transform, Vector3.right * 4).transform;
		Scenery.foodCannon = FoodCannon;
		Scenery.bottleCannon = BottleCannon;
		Scenery.pepperFalling = Falling;

		// The main camera renders every layer but HUD (~1024); the HUD camera, placed far off at x
		// = 1000, renders only HUD.
		Camera main = Go("MainCamera", Root.transform, new Vector3(0, 0, -10), typeof(Camera)).camera;
		main.tag = "MainCamera";
		main.cullingMask = ~(1 << HudLayer);
		Go("HudCamera", Root.transform, new Vector3(1000, 0, -10), typeof(Camera)).camera.cullingMask = 1 << HudLayer;
	}

	void BuildEffects()
	{
		GameObject fx = Top("FX");
		Fx = fx.AddComponent<FXManager>();
		// Four plain audio sources plus one looped source on a child. The six clips are registered
		// by name for FXManager lookups.
		Fx.audioSources = new List<AudioSource>();
		for(int i = 0; i < 4; i++)
			Fx.audioSources.Add(fx.AddComponent<AudioSource>());
		Fx.loopedAudioSources = new List<AudioSource> { Go("Loop", fx.transform).AddComponent<AudioSource>() };
		Fx.audios = new List<FXManager.AudioInformation>();
		foreach(string clip in new[] { "eat", "mission", "mission_partial", "walk", "run", "coins" })
			Fx.audios.Add(new FXManager.AudioInformation { name = clip, audioClip = new AudioClip(clip) });

		// Built through Widget, so neonCenterLabel already exists when a TweenAlpha is added to
		// its object on the next line.
		Neon = Widget<BackgroundFeedback>(fx.transform, "Neon");
		Neon.neonTween = new[] { Neon.neonCenterLabel.gameObject.AddComponent<TweenAlpha>() };
		Neon.freezeColor = new Color(0, 0, 1);

		PowerUpFx = Go("PowerUpFX", fx.transform).AddComponent<PowerUpFXController>();
		// Frozen and gold get Renderers with their own new materials; fire gets a particle child
		// named "Flames".
		PowerUpFx.frozen = Go("Frozen", fx.transform, typeof(Renderer));
		PowerUpFx.frozen.renderer.sharedMaterial = new Material();
		PowerUpFx.gold = Go("Gold", fx.transform, typeof(Renderer));
		PowerUpFx.gold.renderer.sharedMaterial = new Material();
		PowerUpFx.fire = Go("Fire", fx.transform);
		Go("Flames", PowerUpFx.fire.transform, typeof(ParticleSystem));
	}

	void BuildScreens()
	{
		GameObject ui = Top("UI");
		// Content must exist before any Screen<T> call, since each screen's object is parented
		// under Content's transform.
		Content = ui.AddComponent<GameContentManager>();
		Content.background = Controller(Go("Background", ui.transform));

		CurrentMissions = Screen<UICurrentMissionsManager>("CurrentMissions");
		// Panels[name] is the ContentController on the child panel, so labels and rows go inside
		// the panel, not on the camera object.
		CurrentMissions.totalMissions = Label(Panels["CurrentMissions"].transform, "Total");
		CurrentMissions.missions = MissionRows(Panels["CurrentMissions"].transform);
		CurrentMissions.contentManager = Content;

		Hud = Screen<UIHUDManager>("HUD");
		Transform hud = Panels["HUD"].transform;
		// The arrays are set before Fill. Fill then creates the remaining widget and object
		// fields, such as hourglass, pointsToCollectableBar and missionCompletedBar used just
		// below.
		Hud.score = new[] { Label(hud, "Score") };
		Hud.time = new[] { Label(hud, "Time") };
		Hud.coins = new[] { Label(hud, "Coins") };
		Hud.health = new UISprite[4];
		for(int i = 0; i < 4; i++)
			Hud.health[i] = Go("Life" + i, hud).AddComponent<UISprite>();
		Fill(Hud, hud);
		Hud.timeToRetract = 1;
		// These two stay inactive when the HUD panel is activated; the collectable bar also starts
		// hidden.
		Panels["HUD"].dontActivate = new[] { Hud.hourglass.transform, Hud.pointsToCollectableBar.transform };
		Hud.pointsToCollectableBar.SetActive(false);
		Hud.missionCompletedBar.duration = 0.2f;
		Hud.consumableItemButtons = new List<UIHUDConsumableItemButton>();
		// As many as the equips screen passes on: its consumables but the extra chance.
		for(int i = 0; i < 3; i++)
		{
			UIHUDConsumableItemButton button = Widget<UIHUDConsumableItemButton>(hud, "Consumable" + i);
			button.manager = Hud;
			Hud.consumableItemButtons.Add(button);
		}

		Equips = Screen<UIEquipsManager>("Equips");
		Transform equips = Panels["Equips"].transform;
		Equips.hudManager = Hud;
		Equips.coinsLabel = Label(equips, "Coins");
		Equips.time = 1;
		Equips.consumableItemIds = new List<string> { "timeFreeze", "specialMenu", "coldWater", "extraChance" };
		Equips.consumableItemButtons = new List<UIConsumableItemButtom>();
		// One button per id in consumableItemIds, four in all, with an empty price info array.
		for(int i = 0; i < 4; i++)
		{
			UIConsumableItemButtom button = Widget<UIConsumableItemButtom>(equips, "Equip" + i);
			button.manager = Equips;
			button.priceInfo = new GameObject[0];
			Equips.consumableItemButtons.Add(button);
		}

		Pause = Screen<UIPauseManager>("Pause");
		Transform pause = Panels["Pause"].transform;
		Fill(Pause, pause);
		// Pause gets its own three mission rows and two help screens, "help0" and "help1".
		Pause.missions = MissionRows(pause);
		Pause.helpScreens = new List<UIPauseManager.HelpScreen>();
		for(int i = 0; i < 2; i++)
			Pause.helpScreens.Add(new UIPauseManager.HelpScreen { spriteName = "help" + i, dialog = "Help " + i });

		Results = Screen<UIResultsManager>("Results");
		Transform results = Panels["Results"].transform;
		Results.score = new LabelAnimation { label = Label(results, "Score"), updateSeconds = 1 };
		Results.bestScore = new NewRecordAnimation { label = Label(results, "Best"), tweenTarget = Go("Record", results).transform };
		Results.coins = new LabelAnimation { label = Label(results, "Coins"), updateSeconds = 1 };
		Results.totalCoins = new LabelAnimation { label = Label(results, "TotalCoins"), updateSeconds = 1 };
		// The progress bar animation's resultsManager is the Results screen object (the camera
		// entry in Screens), not the UIResultsManager script.
		Results.accumulated = new ProgressBarAnimation { progressBar = Go("Bar", results).AddComponent<UIFilledSprite>(),
			icon = Go("BarIcon", results).AddComponent<UISprite>(), popUp = Widget<CollectablePopUpInfo>(results, "Unlocked"), resultsManager = Screens["Results"] };
		Results.missions = new MissionAnimation { missions = MissionRows(results) };
		Results.gcResult = Widget<GameChangerResult>(results, "GC");
		// The game-changer result starts hidden and is listed in dontActivate, so activating the
		// results panel leaves it off.
		Results.gcResult.gameObject.SetActive(false);
		Panels["Results"].dontActivate = new[] { Results.gcResult.transform };
		Results.buttons = new List<GameObject> { Go("PlayAgain", results) };
		Results.skipButtons = new List<GameObject> { Go("Skip", results) };

		Tutorial = Screen<UITutorialManager>("Tutorial");
		Fill(Tutorial, Panels["Tutorial"].transform);
		Tutorial.screens = new List<UITutorialManager.TutorialScreen>();
		for(int i = 0; i < 2; i++)
			Tutorial.screens.Add(new UITutorialManager.TutorialScreen { spriteName = "tutorial" + i, dialog = "Step " + i });

		Story = Screen<UIStoryManager>("Story");
		// The story page already carries a UISprite and a TweenAlpha. Its ChangeImageAnimation
		// starts disabled.
		GameObject page = Go("Page", Panels["Story"].transform, typeof(UISprite), typeof(TweenAlpha));
		Story.storyPage = new[] { page.AddComponent<ChangeImageAnimation>() };
		Story.storyPage[0].enabled = false;
		Story.individualScreenTime = 1;
		Story.currentMissionsManager = CurrentMissions;

		// Screen<MonoBehaviour> builds just the objects and returns null; these two screens get no
		// script.
		Screen<MonoBehaviour>("Collectables");
		Screen<MonoBehaviour>("Store");
		// GameContentManager is given each screen's switchable object, the HUD screen serving as
		// inGame.
		Content.currentMissions = Screens["CurrentMissions"];
		Content.inGame = Screens["HUD"];
		Content.equips = Screens["Equips"];
		Content.pause = Screens["Pause"];
		Content.results = Screens["Results"];
		Content.tutorial = Screens["Tutorial"];
		Content.story = Screens["Story"];
		Content.collectables = Screens["Collectables"];
		Content.store = Screens["Store"];

		GameObject drag = Go("Drag", ui.transform, typeof(DragRecognizer));
		Drag = drag.GetComponent<DragRecognizer>();
		DragObject dragObject = drag.AddComponent<DragObject>();
		dragObject.screenManager = Content;
		// Only colliders on FoodLayer (256) are tested, which are the food "Handle" children made
		// in MakeFood.
		dragObject.layersToTest = 1 << FoodLayer;
		dragObject.layersToIgnore = new string[0];
		dragObject.cameraLayer = "HUD";
	}

	// A screen: its object (the "camera" GameContentManager switches) with T and a ContentSwitcher,
	// and its panel, a ContentController named after the screen.
	T Screen<T>(string name) where T : MonoBehaviour
	{
		// Each screen is a "<name>Camera" object holding a ContentSwitcher and the script, with a
		// panel child named <name>. A repeated name overwrites both dictionary entries.
		GameObject camera = Go(name + "Camera", Content.transform);
		GameObject panel = Go(name, camera.transform);
		camera.AddComponent<ContentSwitcher>().screen = Controller(panel);
		Screens[name] = camera;
		Panels[name] = panel.GetComponent<ContentController>();
		return typeof(T) == typeof(MonoBehaviour) ? null : camera.AddComponent<T>();
	}

	/// <summary>
	/// Empty arrays rather than nulls, so the lists can be read without checks; callers replace
	/// them where something must stay on or off.
	/// </summary>
	static ContentController Controller(GameObject go)
	{
		ContentController controller = go.AddComponent<ContentController>();
		controller.dontActivate = new Transform[0];
		controller.dontDeactivate = new Transform[0];
		return controller;
	}

	/// <summary>
	/// Always three UIMission rows, "Mission0" to "Mission2", each filled by Widget.
	/// </summary>
	List<UIMission> MissionRows(Transform parent)
	{
		List<UIMission> rows = new List<UIMission>();
		for(int i = 0; i < 3; i++)
			rows.Add(Widget<UIMission>(parent, "Mission" + i));
		return rows;
	}

	GameObject MakeFood<T>(string name, Food.Kind kind, int score, int favouriteScore, int satisfaction, int favouriteSatisfaction) where T : Food
	{
		// A null parent makes Go leave the object inactive, so the prefab's scripts do not wake
		// while it is built.
		GameObject go = Go(name, (Transform)null, typeof(Rigidbody), typeof(BoxCollider), typeof(TrailRenderer));
		go.transform.localScale = Vector3.one * 0.5f;
		T food = go.AddComponent<T>();
		food.type = kind;
		food.score = score;
		food.favouriteScore = favouriteScore;
		food.satisfaction = satisfaction;
		food.favouriteSatisfaction = favouriteSatisfaction;
		food.trail = go.GetComponent<TrailRenderer>();
		// The trail exists but starts disabled.
		food.trail.enabled = false;
		FoodAtPlayer atPlayer = go.AddComponent<FoodAtPlayer>();
		atPlayer.food = food;
		atPlayer.targetTag = "Player";
		if(kind != Food.Kind.Pepper)
		{
			FoodWasted wasted = go.AddComponent<FoodWasted>();
			wasted.food = food;
			wasted.targetLayer = "Bound";
			go.AddComponent<OpenMouth>();
		}
		go.AddComponent<DestroyObjectOnTrigger>();
		go.AddComponent<VelocityMovement>();
		// The draggable handle is a separate child on FoodLayer; its ObjectDrag moves the food's
		// own rigidbody.
		GameObject handle = Go("Handle", go.transform, typeof(BoxCollider));
		handle.layer = FoodLayer;
		handle.AddComponent<ObjectDrag>().parentRigidbody = go.rigidbody;
		return Host.MakePrefab(go);
	}

	GameObject MakeBottle<T>(string name, Bottle.Kind kind) where T : Bottle
	{
		GameObject go = Go(name, (Transform)null, typeof(Rigidbody), typeof(BoxCollider));
		go.transform.localScale = Vector3.one * 0.5f;
		T bottle = go.AddComponent<T>();
		bottle.type = kind;
		bottle.targetTag = "Player";
		bottle.score = 5;
		go.AddComponent<DestroyObjectOnTrigger>();
		go.AddComponent<VelocityMovement>();
		return Host.MakePrefab(go);
	}

	T MakeCannon<T>(string name, params GameObject[] prefabs) where T : Cannon
	{
		T cannon = Go(name, Scenery.transform).AddComponent<T>();
		// Both cannons share the same settings and a launch point at (-6, -2, 0) under Scenery:
		// angles 60 to 75 degrees, speed 8.
		cannon.point = new Cannon.Point { transform = Go(name + "Point", Scenery.transform, new Vector3(-6, -2, 0)).transform };
		cannon.forceFrequency = -3;
		cannon.excludeFrequency = 3;
		cannon.minAngle = 60;
		cannon.maxAngle = 75;
		cannon.velocityMagnitude = 8;
		cannon.waitTimer = true;
		cannon.managedObjects = new List<Cannon.ManagedObject>();
		// One managed object per prefab, in argument order.
		foreach(GameObject prefab in prefabs)
			cannon.managedObjects.Add(new Cannon.ManagedObject { prefab = prefab });
		return cannon;
	}

	static FactCollectable Fact(GameObject manager, string id)
	{
		FactCollectable fact = Go(id, manager.transform).AddComponent<FactCollectable>();
		// Id, title, description and fact text are all the id; the icon adds "Icon", e.g.
		// "fact1Icon".
		fact.id = fact.title = fact.description = fact.fact = id;
		fact.icon = id + "Icon";
		return fact;
	}

	static T Handler<T>(Collectable collectable) where T : CollectableHandler
	{
		// The handler lives on a "Handler" child and is linked both ways with its collectable.
		T handler = Go("Handler", collectable.transform).AddComponent<T>();
		handler.collectable = collectable;
		collectable.handler = handler;
		return handler;
	}

	static void Consumable(GameObject inventory, string id, int quantity)
	{
		ConsumableItem item = Item<ConsumableItem, ItemHandler>(inventory, id, "10");
		item.quantity = quantity;
		item.maxQuantity = 5;
	}

	static T Item<T, H>(GameObject inventory, string id, string price) where T : Item where H : ItemHandler
	{
		GameObject go = Go(id, inventory.transform);
		T item = go.AddComponent<T>();
		// Item and handler share one object and point at each other. Id, title, description and
		// sprite name all equal the id.
		item.id = item.title = item.description = id;
		item.spriteName = id;
		item.handler = go.AddComponent<H>();
		item.handler.item = item;
		item.handler.price = price;
		return item;
	}

	static AnimationClip Clip(string name)
	{
		return new AnimationClip { name = name };
	}

	static UILabel Label(Transform parent, string name)
	{
		return Go(name, parent).AddComponent<UILabel>();
	}

	// A UI script on its own object, each of its empty widget, button, tween and object fields given a
	// child of its own.
	static T Widget<T>(Transform parent, string name) where T : MonoBehaviour
	{
		T script = Go(name, parent).AddComponent<T>();
		Fill(script, script.transform);
		return script;
	}

	/// <summary>
	/// Matched with IsAssignableFrom, so any UIWidget subclass field (a UILabel or UISprite, for
	/// example) is fillable too.
	/// </summary>
	static readonly System.Type[] Fillable = { typeof(GameObject), typeof(Transform), typeof(UIWidget), typeof(UISlider), typeof(UITweener), typeof(UIButton), typeof(UIImageToggleButton) };

	static void Fill(MonoBehaviour script, Transform parent)
	{
		// Only public fields are visited. Any field already holding an object is kept, so values
		// set before Fill survive.
		foreach(FieldInfo f in script.GetType().GetFields())
		{
			if(f.GetValue(script) as Object != null)
				continue;
			if(!System.Array.Exists(Fillable, t => t.IsAssignableFrom(f.FieldType)))
				continue;
			// The child takes the field's name; for example a null UILabel field "title" gets a
			// child "title" with a UILabel.
			GameObject child = Go(f.Name, parent);
			// Exactly UIButton fields get a BoxCollider, and exactly UIImageToggleButton fields a
			// UISprite, before the field's own component is added.
			if(f.FieldType == typeof(UIButton))
				child.AddComponent<BoxCollider>();
			if(f.FieldType == typeof(UIImageToggleButton))
				child.AddComponent<UISprite>();
			// GameObject fields take the child, Transform fields its transform, and every other
			// matched type a new component of the field's exact type.
			f.SetValue(script, f.FieldType == typeof(GameObject) ? (object)child : f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType));
		}
	}

	GameObject Top(string name)
	{
		// Top-level scene objects all hang directly under Root.
		return Go(name, Root.transform);
	}

	static GameObject Go(string name, Transform parent, params System.Type[] components)
	{
		return Go(name, parent, Vector3.zero, components);
	}

	// The parent is set before the components are added, so nothing wakes before the scene does.
	static GameObject Go(string name, Transform parent, Vector3 position, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		// Only parentless objects are switched off here; parented ones rely on their inactive
		// ancestors.
		if(parent == null)
			go.SetActive(false);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		foreach(System.Type type in components)
			go.AddComponent(type);
		return go;
	}
}
