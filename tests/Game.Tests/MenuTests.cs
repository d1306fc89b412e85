// Main menu jobs (M1 to M5) and the services around the menu (V5 to V7), run through the game's
// scripts with the scene built in code and NGUI's messages sent by name.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests;

static class Build
{
	public static void Reset()
	{
		// Each test starts the host on a new random directory under the temp path.
		Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName()));
	}

	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Turned off at once, so this object stays off even when its parent is later activated.
		if(!active)
			go.SetActive(false);
		// Parenting comes after creation, so a child of an inactive root stays inactive in the
		// hierarchy until the root is turned on.
		if(parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static ContentController Tab(GameObject parent, string name, bool active = true)
	{
		ContentController c = Go(name, parent, active).AddComponent<ContentController>();
		// Empty arrays rather than null, so the controller leaves nothing out unless a test sets
		// them.
		c.dontActivate = new Transform[0];
		c.dontDeactivate = new Transform[0];
		return c;
	}

	// A key held for one frame, then released for one.
	public static void Press(KeyCode key)
	{
		// Scripts that read the key on a frame see it down once and then up.
		Input.SetKey(key, true);
		Host.Frame();
		Input.SetKey(key, false);
		Host.Frame();
	}

	public static T Collectable<T>(GameObject parent, string id, bool completed) where T : Collectable
	{
		T c = Add<T>(parent, id);
		(c.id, c.title, c.description, c.icon, c.completed) = (id, id + " title", id + " text", id + "-icon", completed);
		// Each collectable gets a "Handler" child that points back at it.
		c.handler = Add<CollectableHandler>(c.gameObject, "Handler");
		c.handler.collectable = c;
		return c;
	}

	public static TextAsset Text(string name, string text)
	{
		TextAsset t = new TextAsset(text);
		t.name = name;
		return t;
	}
}

// The main menu scene: menu manager, music, effects, and the main, collectables, store and loading cameras.
sealed class MenuScene
{
	public GameObject Root, Manager, Main, Collect;
	public ContentController MainMenu, Options, Credits, Collectables, FactPopup, Facts, Pictures;
	public AudioSource Music, Fx;
	public AudioClip MenuClip = new AudioClip("menu");
	public UIMission[] Missions = new UIMission[3];
	public UILabel Total, TabLabel;
	public UIImageToggleButton MusicButton, FxButton;
	public ScrollUp Scroll;
	public UICheckbox Checkbox;
	public CollectablePopUpInfo PopUp;
	public UICollectableManager.ItemFactory[] Factories;

	public MenuScene()
	{
		// The root starts inactive so every component below is wired before any of them starts.
		// Tests turn it on with Root.SetActive(true).
		Root = Build.Go("Menu", null, false);
		Manager = Build.Go("Manager", Root);
		MenuContentManager manager = Manager.AddComponent<MenuContentManager>();

		GameObject music = Build.Go("Music", Root);
		Music = music.AddComponent<AudioSource>();
		MusicManager mm = music.AddComponent<MusicManager>();
		mm.audioSource = Music;
		// Only the "menu" clip is known, and M1 expects it to be playing once the scene is up.
		mm.musics = new List<MusicManager.AudioInformation> { new MusicManager.AudioInformation { name = "menu", audioClip = MenuClip } };
		GameObject fx = Build.Go("FX", Root);
		Fx = fx.AddComponent<AudioSource>();
		FXManager fm = fx.AddComponent<FXManager>();
		fm.audioSources = new List<AudioSource> { Fx };
		fm.loopedAudioSources = new List<AudioSource>();
		fm.audios = new List<FXManager.AudioInformation>();

		// Main camera: main menu, options and credits.
		Main = Build.Go("MainCamera", Root);
		MainMenu = Build.Tab(Main, "MainMenu");
		// Options and Credits start off. The stack's screen order makes ShowFirstScreen open
		// Options and ShowSecondScreen open Credits, with MainMenu as the screen to return to.
		Options = Build.Tab(Main, "Options", false);
		Credits = Build.Tab(Main, "Credits", false);
		Main.AddComponent<ContentSwitcher>().screen = MainMenu;
		ContentStack stack = Main.AddComponent<ContentStack>();
		stack.mainScreen = MainMenu;
		stack.screens = new[] { Options, Credits };
		for(int i = 0; i < 3; i++)
		{
			// Three mission slots sit under Options, each with a description label.
			Missions[i] = Build.Add<UIMission>(Options.gameObject, "Mission" + i);
			Missions[i].description = Build.Add<UILabel>(Missions[i].gameObject, "Description");
		}
		Total = Build.Add<UILabel>(Options.gameObject, "Total");
		MusicButton = Toggle(Options.gameObject, "MusicButton");
		FxButton = Toggle(Options.gameObject, "FxButton");
		UIMainMenuManager ui = Main.AddComponent<UIMainMenuManager>();
		(ui.missions, ui.totalMissions, ui.musicButton, ui.fxButton) = (Missions.ToList(), Total, MusicButton, FxButton);

		UICreditsCreator credits = Credits.gameObject.AddComponent<UICreditsCreator>();
		credits.guiCamera = Build.Add<Camera>(Root, "GuiCamera");
		// The credits text has two "#h " headings, three names, one empty line and one line of
		// spaces. M1 expects five labels, with the blank lines skipped.
		credits.credits = Build.Text("Credits", "#h Team\nAlice\n\n  \nBob\n#h Thanks\nCarol");
		// Normal lines are white and highlighted lines red, each built from a prefab label.
		credits.normalText = Label(Color.white);
		credits.highlightedText = Label(Color.red);
		Scroll = Build.Add<ScrollUp>(Credits.gameObject, "Scroll");
		// At 10 units a second, M1 expects about 10 units of movement after one second of run.
		Scroll.speed = 10;
		credits.root = Scroll.transform;

		// Collectables camera: a tab per kind and the fact popup, in a stack.
		Collect = Build.Go("CollectablesCamera", Root);
		Collectables = Build.Tab(Collect, "Collectables", false);
		// The five tabs start off, in this order. The stack shows them by index, so
		// ShowThirdScreen opens Pictures, ShowFourthScreen SoundTracks and ShowFifthScreen
		// Wallpapers.
		ContentController[] tabs = new[] { "FactPopup", "Facts", "Pictures", "SoundTracks", "Wallpapers" }.Select(n => Build.Tab(Collectables.gameObject, n, false)).ToArray();
		FactPopup = tabs[0];
		Facts = tabs[1];
		Pictures = tabs[2];
		// Activating Collectables leaves these four off, so only Facts shows, as M2 checks.
		Collectables.dontActivate = new[] { tabs[0].transform, tabs[2].transform, tabs[3].transform, tabs[4].transform };
		Collect.AddComponent<ContentSwitcher>().screen = Collectables;
		ContentStack stackOfTabs = Collect.AddComponent<ContentStack>();
		stackOfTabs.mainScreen = Facts;
		stackOfTabs.screens = tabs;
		UICollectableManager cm = Collect.AddComponent<UICollectableManager>();
		// The factory order is facts, pictures, soundtracks, wallpapers, and Item(factory, index)
		// indexes this array.
		Factories = new[] { cm.factFactory = Factory<FactCollectableInfo>(Facts), cm.pictureFactory = Factory<PictureCollectableInfo>(Pictures),
			cm.soundtrackFactory = Factory<SoundtrackCollectableInfo>(tabs[3]), cm.wallpaperFactory = Factory<WallpaperCollectableInfo>(tabs[4]) };
		cm.checkbox = Checkbox = Build.Add<UICheckbox>(Collectables.gameObject, "FactsTab");
		cm.tabLabel = TabLabel = Build.Add<UILabel>(Collectables.gameObject, "TabLabel");
		cm.popUp = PopUp = FactPopup.gameObject.AddComponent<CollectablePopUpInfo>();
		PopUp.titleLabel = Build.Add<UILabel>(FactPopup.gameObject, "Title");
		PopUp.descriptionLabel = Build.Add<UILabel>(FactPopup.gameObject, "Fact");

		GameObject store = Build.Go("StoreCamera", Root);
		// The store and loading cameras each have one tab. The loading camera also has the loading
		// manager, which M4 drives with ChangeToLoading.
		store.AddComponent<ContentSwitcher>().screen = Build.Tab(store, "Store", false);
		GameObject loading = Build.Go("LoadingCamera", Root);
		loading.AddComponent<ContentSwitcher>().screen = Build.Tab(loading, "Loading", false);
		loading.AddComponent<UILoadingManager>();

		(manager.mainMenu, manager.store, manager.collectables, manager.loading) = (Main, store, Collect, loading);
	}

	static UIImageToggleButton Toggle(GameObject parent, string name)
	{
		// A toggle with a child sprite and "on" and "off" sprite names.
		UIImageToggleButton b = Build.Add<UIImageToggleButton>(parent, name);
		b.target = Build.Add<UISprite>(b.gameObject, "Sprite");
		b.onNormalSprite = "on";
		b.offNormalSprite = "off";
		return b;
	}

	static UILabel Label(Color color)
	{
		// The new object is made a prefab and serves as the template label for credit lines.
		UILabel label = Host.MakePrefab(new GameObject("Line")).AddComponent<UILabel>();
		label.color = color;
		return label;
	}

	static UICollectableManager.ItemFactory Factory<T>(ContentController tab) where T : CollectableInfo
	{
		// Each factory fills a grid inside a draggable panel on its tab.
		UIDraggablePanel panel = Build.Add<UIDraggablePanel>(tab.gameObject, "Panel");
		UIGrid grid = Build.Add<UIGrid>(panel.gameObject, "Grid");
		return new UICollectableManager.ItemFactory { panel = panel, grid = grid, parent = grid.transform, acquiredPrefab = Item<T>(true), availablePrefab = Item<T>(false) };
	}

	// An item prefab; only the acquired one shows the icon.
	static GameObject Item<T>(bool acquired) where T : CollectableInfo
	{
		GameObject go = Host.MakePrefab(new GameObject(typeof(T).Name));
		T info = go.AddComponent<T>();
		info.titleLabel = Build.Add<UILabel>(go, "Title");
		info.descriptionLabel = Build.Add<UILabel>(go, "Description");
		// Only the acquired prefab has an icon sprite, so an unacquired item has no UISprite at
		// all.
		if(acquired)
			info.iconSprite = Build.Add<UISprite>(go, "Icon");
		return go;
	}

	// Missions: the first of three completed.
	public void AddMissions()
	{
		// One mission group of three, with ids "m1" to "m3" and only m1 completed. M1 therefore
		// sees two active missions and a total of "1/3".
		GameObject missions = Build.Go("Missions", Root);
		missions.AddComponent<MissionManager>();
		GameObject group = Build.Go("Bones", missions);
		group.AddComponent<MissionGroup>().icon = "bone";
		for(int i = 1; i <= 3; i++)
		{
			Mission m = Build.Add<Mission>(group, "m" + i);
			m.id = "m" + i;
			m.description = "mission " + i;
			m.completed = i == 1;
		}
	}

	public void AddCollectables()
	{
		GameObject cm = Build.Go("Collectables", Root);
		// Loading is off, and the five collectables below are the whole set: two facts (the first
		// completed), a completed picture, an uncompleted soundtrack and a completed wallpaper.
		cm.AddComponent<CollectableManager>().load = false;
		Build.Collectable<FactCollectable>(cm, "fact1", true).fact = "Honey never spoils";
		Build.Collectable<FactCollectable>(cm, "fact2", false).fact = "Hidden";
		Build.Collectable<PictureCollectable>(cm, "pic1", true).picture = "pic1";
		Build.Collectable<SoundtrackCollectable>(cm, "song1", false).soundtrack = "song1";
		Build.Collectable<WallpaperCollectable>(cm, "wall1", true).wallpaper = "wall1";
	}

	public GameObject Item(int factory, int index)
	{
		// Returns a child of the factory's grid, in the order the manager created them.
		return Factories[factory].grid.transform.GetChild(index).gameObject;
	}
}

public class MenuTests
{
	[Fact]
	public void M1_MainMenuOptionsCreditsEscapeAndClose()
	{
		Build.Reset();
		MenuScene s = new MenuScene();
		s.AddMissions();
		s.Root.SetActive(true);
		Host.Frame();
		Assert.True(s.MainMenu.gameObject.activeSelf);
		Assert.Same(s.MenuClip, s.Music.clip);
		Assert.True(s.Music.isPlaying);

		// Options: the active missions, the completed count and the toggles as they are.
		s.Main.SendMessage("ShowFirstScreen");
		Host.Frame();
		Assert.True(s.Options.gameObject.activeSelf && !s.MainMenu.gameObject.activeSelf);
		Assert.Equal(new[] { "mission 2", "mission 3" }, s.Missions.Take(2).Select(m => m.description.text));
		Assert.False(s.Missions[2].gameObject.activeSelf);
		Assert.Equal("1/3", s.Total.text);
		Assert.True(s.MusicButton.isOn && s.FxButton.isOn);

		// Turning both off sets the music and effects volumes to 0.
		s.Main.SendMessage("ToggleMusic");
		s.Main.SendMessage("ToggleSound");
		Assert.Equal(0f, s.Music.volume);
		Assert.Equal(0f, s.Fx.volume);

		Build.Press(KeyCode.Escape);
		Assert.True(s.MainMenu.gameObject.activeSelf && !s.Options.gameObject.activeSelf);
		// Reopening Options shows both toggles off, and turning music on again restores volume 1.
		s.Main.SendMessage("ShowFirstScreen");
		Assert.False(s.MusicButton.isOn || s.FxButton.isOn);
		s.Main.SendMessage("ToggleMusic");
		Assert.Equal(1f, s.Music.volume);
		Build.Press(KeyCode.Escape);

		// Credits: a label per non-empty line, "#h " lines highlighted, scrolling up.
		s.Main.SendMessage("ShowSecondScreen");
		Host.Frame();
		Assert.True(s.Credits.gameObject.activeSelf);
		// Includes inactive labels; the empty line and the spaces-only line made none.
		UILabel[] lines = s.Scroll.GetComponentsInChildren<UILabel>(true);
		Assert.Equal(new[] { "Team", "Alice", "Bob", "Thanks", "Carol" }, lines.Select(l => l.text));
		Assert.Equal(new[] { true, false, false, true, false }, lines.Select(l => l.color == Color.red));
		// The third label sits at local y -40.
		Assert.Equal(-40f, lines[2].transform.localPosition.y, 3);
		float y = s.Scroll.transform.position.y;
		// At speed 10, one second of run moves the scroll up by 9 to 11 units.
		Host.Run(1f);
		Assert.InRange(s.Scroll.transform.position.y - y, 9f, 11f);
		// A press stops the scroll, and the next press starts it again.
		s.Scroll.SendMessage("OnPress");
		y = s.Scroll.transform.position.y;
		Host.Run(0.5f);
		Assert.Equal(y, s.Scroll.transform.position.y);
		s.Scroll.SendMessage("OnPress");
		Host.Run(7f);
		// After seven more seconds the scroll's y must lie between 0 and 10.
		Assert.InRange(s.Scroll.transform.position.y, 0f, 10f);

		// Escape from Credits goes back to the main menu without quitting, and a second Escape, on
		// the main menu, quits.
		Build.Press(KeyCode.Escape);
		Assert.True(s.MainMenu.gameObject.activeSelf && !s.Credits.gameObject.activeSelf && !Application.QuitCalled);
		Build.Press(KeyCode.Escape);
		Assert.True(Application.QuitCalled);

		// The flag is cleared so Close is seen to quit on its own.
		Application.QuitCalled = false;
		s.Main.SendMessage("Close");
		Assert.True(Application.QuitCalled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void M2_CollectablesGalleryTabsPopupAndLinks()
	{
		Build.Reset();
		MenuScene s = new MenuScene();
		s.AddCollectables();
		s.Root.SetActive(true);
		Host.Frame();

		s.Manager.SendMessage("ChangeToCollectables");
		Assert.True(s.Facts.gameObject.activeInHierarchy && !s.Pictures.gameObject.activeInHierarchy);
		Assert.Equal("SNACK FACTS", s.TabLabel.text);
		// The first fact item is the completed one and the second the uncompleted one.
		GameObject fact = s.Item(0, 0), hidden = s.Item(0, 1);
		Assert.True(fact.activeInHierarchy);
		Assert.Equal("fact1 title", fact.GetComponent<FactCollectableInfo>().titleLabel.text);
		Assert.Equal("fact1-icon", fact.GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal("fact2 text", hidden.GetComponent<FactCollectableInfo>().descriptionLabel.text);
		// The uncompleted fact shows its description but no icon sprite.
		Assert.Null(hidden.GetComponentInChildren<UISprite>());

		// Opening a fact shows the popup, with the title inside its sentence and the fact text
		// below.
		fact.SendMessage("Open");
		Assert.True(s.FactPopup.gameObject.activeSelf);
		Assert.Equal("You've unlocked the fact1 title", s.PopUp.titleLabel.text);
		Assert.Equal("Honey never spoils", s.PopUp.descriptionLabel.text);

		s.Collect.SendMessage("ShowThirdScreen");
		Assert.Equal("PICS DE JOUR", s.TabLabel.text);
		Assert.True(s.Pictures.gameObject.activeSelf);
		// The picture and the wallpaper are opened but the soundtrack is not, so exactly two URLs
		// are recorded, the picture's first.
		s.Item(1, 0).SendMessage("Open");
		s.Collect.SendMessage("ShowFourthScreen");
		Assert.Equal("JUKEBOX", s.TabLabel.text);
		Assert.Null(s.Item(2, 0).GetComponentInChildren<UISprite>());
		s.Collect.SendMessage("ShowFifthScreen");
		Assert.Equal("DECOR", s.TabLabel.text);
		Assert.False(s.Pictures.gameObject.activeSelf);
		s.Item(3, 0).SendMessage("Open");
		Assert.Equal(new[] { "http://cdn.example/games/unlockables/asw/pic1.jpg", "http://cdn.example/games/unlockables/asw/wall1.jpg" }, Application.OpenedURLs);

		// Escape on a collectables tab resets its checkbox and goes back to the main menu.
		Build.Press(KeyCode.Escape);
		Assert.True(s.Checkbox.isChecked);
		Assert.True(s.MainMenu.gameObject.activeInHierarchy && !s.Collectables.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void M3_LanguageSelectionSetsLocalization()
	{
		Build.Reset();
		GameObject root = Build.Go("UI", null, false);
		// Languages come from TextAssets named after them, each holding "key = value" lines.
		root.AddComponent<Localization>().languages = new[] { Build.Text("English", "greeting = Hello"), Build.Text("Spanish", "greeting = Hola") };
		GameObject list = Build.Go("Languages", root);
		UIPopupList popup = list.AddComponent<UIPopupList>();
		list.AddComponent<LanguageSelection>();
		root.SetActive(true);
		Host.Frame();
		// The popup lists the languages in order and selects the first, whose text is then in use.
		Assert.Equal(new[] { "English", "Spanish" }, popup.items);
		Assert.Equal("English", popup.selection);
		Assert.Equal("Hello", Localization.instance.Get("greeting"));

		// Setting the selection switches the language at once.
		popup.selection = "Spanish";
		Assert.Equal("Spanish", Localization.instance.currentLanguage);
		Assert.Equal("Hola", Localization.instance.Get("greeting"));
	}

	[Fact]
	public void M4_SplashScreensFadeThenLoadNextScene()
	{
		Build.Reset();
		Host.RegisterScene("MainMenu", () => new GameObject("MenuBuilt"));
		GameObject root = Build.Go("Splash", null, false);
		GameObject[] splashes = new[] { Splash(root, "Logo"), Splash(root, "Studio") };
		SplashManager sm = root.AddComponent<SplashManager>();
		(sm.individualSplashTime, sm.splashScreens, sm.nextScene) = (1, splashes, "MainMenu");
		root.SetActive(true);

		// Worked timings, with one second per splash and a half-second fade. At 0.7 the first
		// splash is fully shown and the second still off; at 2.2 the first has faded to 0 and the
		// second is still off; at 3.7 the second is on and nothing is loaded yet; at 5.7 the next
		// scene is loaded.
		Host.Run(0.7f);
		Assert.True(splashes[0].activeSelf && !splashes[1].activeSelf);
		Assert.Equal(1f, splashes[0].GetComponent<UISprite>().alpha);
		Host.Run(1.5f);
		Assert.Equal(0f, splashes[0].GetComponent<UISprite>().alpha);
		Assert.False(splashes[1].activeSelf);
		Host.Run(1.5f);
		Assert.True(splashes[1].activeSelf);
		Assert.Null(Application.loadedLevelName);
		Host.Run(2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("MenuBuilt"));
		// Unity's bool test on an object is false once it is destroyed, so this checks that the
		// splash root is gone.
		Assert.True(!root);
	}

	static GameObject Splash(GameObject parent, string name)
	{
		GameObject go = Build.Go(name, parent, false);
		go.AddComponent<UISprite>();
		TweenAlpha fade = go.AddComponent<TweenAlpha>();
		(fade.from, fade.to, fade.duration) = (0, 1, 0.5f);
		go.AddComponent<SplashAnimation>();
		return go;
	}

	[Fact]
	public void M4_LoadingScreenAndLoadLevelOnClickLoadTheirLevels()
	{
		Build.Reset();
		Host.RegisterScene("InGame", () => new GameObject("GameBuilt"));
		Host.RegisterScene("Store", () => new GameObject("StoreBuilt"));
		MenuScene s = new MenuScene();
		s.Root.SetActive(true);
		Host.Frame();

		// Loading stops the music at once. One frame later InGame is loaded and the menu root is
		// destroyed.
		s.Manager.SendMessage("ChangeToLoading");
		Assert.False(s.Music.isPlaying);
		Host.Frame();
		Assert.Equal("InGame", Application.loadedLevelName);
		Assert.True(!s.Root);
		Assert.NotNull(GameObject.Find("GameBuilt"));

		// A button made after the level load, whose OnClick loads the level named in its field by
		// the next frame.
		Build.Go("Button").AddComponent<LoadLevelOnClick>().levelName = "Store";
		GameObject.Find("Button").SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Store", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("StoreBuilt"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void M5_MusicFollowsTheGameCycle()
	{
		Build.Reset();
		GameObject root = Build.Go("Game", null, false);
		root.AddComponent<GameCycle>();
		AudioClip[] clips = { new AudioClip("soundtrack1"), new AudioClip("jazz"), new AudioClip("blues") };
		AudioSource source = root.AddComponent<AudioSource>();
		MusicManager mm = root.AddComponent<MusicManager>();
		mm.audioSource = source;
		mm.musics = clips.Select(c => new MusicManager.AudioInformation { name = c.name, audioClip = c }).ToList();
		GameObject cm = Build.Go("Collectables", root);
		cm.AddComponent<CollectableManager>().load = false;
		// song1 is completed and plays jazz; song2 is not completed and plays blues.
		Build.Collectable<SoundtrackCollectable>(cm, "song1", true).soundtrack = "jazz";
		Build.Collectable<SoundtrackCollectable>(cm, "song2", false).soundtrack = "blues";
		root.SetActive(true);
		Host.Run(0.1f);

		HashSet<AudioClip> played = new HashSet<AudioClip>();
		// Over forty game starts only soundtrack1 and jazz may play, and blues, whose collectable
		// is not completed, must never play. Each start must leave music playing.
		for(int i = 0; i < 40; i++)
		{
			GameCycle.InitGame(GameMode.Normal);
			Assert.True(source.isPlaying);
			played.Add(source.clip);
		}
		Assert.Equal(new[] { "jazz", "soundtrack1" }, played.Select(c => c.name).OrderBy(n => n));

		// Pause must stop the music, resume restart it and quit stop it.
		GameCycle.PauseGame();
		bool paused = source.isPlaying;
		GameCycle.ResumeGame();
		bool resumed = source.isPlaying;
		GameCycle.QuitGame();
		Assert.Equal((false, true, false), (paused, resumed, source.isPlaying));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void M5_EffectsPlayOnGameEventsAndMissingKeysAreLogged()
	{
		Build.Reset();
		GameObject root = Build.Go("Game", null, false);
		root.AddComponent<GameCycle>();
		// Added but disabled, so it gets no frame updates, and the test uses only its static event
		// calls.
		root.AddComponent<GameManager>().enabled = false;
		Dictionary<string, AudioClip> clip = new[] { "button", "pepperburn", "walk", "characterchange", "menu", "play" }.ToDictionary(n => n, n => new AudioClip(n));

		GameObject fx = Build.Go("FX", root);
		AudioSource fxSource = fx.AddComponent<AudioSource>(), fxLoop = fx.AddComponent<AudioSource>();
		FXManager fm = fx.AddComponent<FXManager>();
		(fm.audioSources, fm.loopedAudioSources) = (new List<AudioSource> { fxSource }, new List<AudioSource> { fxLoop });
		// FX knows button, pepperburn and walk; SoundController knows button and characterchange.
		// Each event below plays on whichever one has the key and is logged as missing by the
		// other. For example, pepperburn plays on FX while SoundController logs an error.
		fm.audios = new[] { "button", "pepperburn", "walk" }.Select(n => new FXManager.AudioInformation { name = n, audioClip = clip[n] }).ToList();

		GameObject sound = Build.Go("Sound", root);
		AudioSource scSource = sound.AddComponent<AudioSource>(), scMusic = sound.AddComponent<AudioSource>();
		SoundController sc = sound.AddComponent<SoundController>();
		(sc.fxAudioSources, sc.fxloopedAudioSources, sc.musicAudioSource) = (new List<AudioSource> { scSource }, new List<AudioSource>(), scMusic);
		sc.fx = new[] { "button", "characterchange" }.Select(n => new SoundController.AudioInformation { Name = n, audioClip = clip[n] }).ToList();
		sc.music = new[] { "menu", "play" }.Select(n => new SoundController.AudioInformation { Name = n, audioClip = clip[n] }).ToList();
		GameObject button = Build.Go("OkButton", root);
		button.AddComponent<ForwardGuiButtonToGameManager>();
		root.SetActive(true);
		// The music is "menu" on activation and "play" after the first frame.
		Assert.Same(clip["menu"], scMusic.clip);
		Host.Frame();
		Assert.Same(clip["play"], scMusic.clip);

		button.SendMessage("OnClick");
		Assert.Equal((clip["button"], clip["button"]), (fxSource.lastOneShot, scSource.lastOneShot));
		GameManager.PepperTaken();
		Assert.Same(clip["pepperburn"], fxSource.lastOneShot);
		Assert.Contains("Error: SoundController.playFX: Key pepperburn not found!", Debug.Logs);
		GameManager.SatisfactionFull();
		Assert.Same(clip["characterchange"], scSource.lastOneShot);
		Assert.Contains("Warning: FXManager::PlayFX: Key characterchange not found!", Debug.Logs);
		// The pepper effect loops walk on the looped FX source, and its end stops the loop.
		GameManager.PepperEffectBegan();
		Assert.Equal((true, clip["walk"]), (fxLoop.isPlaying, fxLoop.clip));
		GameManager.PepperEffectEnded();
		Assert.False(fxLoop.isPlaying);
		// Started again so quitting is seen to stop the loop and to return the music to "menu".
		GameManager.PepperEffectBegan();
		GameCycle.QuitGame();
		Assert.Equal((false, clip["menu"]), (fxLoop.isPlaying, scMusic.clip));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void V5_AnalyticsEventsReachFlurry()
	{
		Build.Reset();
		// The records are static, so they are cleared before the scene is built.
		FlurryAndroid.Records.Clear();
		GameObject root = Build.Go("Game", null, false);
		root.AddComponent<GameCycle>();
		root.AddComponent<GameManager>().enabled = false;
		foreach(System.Type t in new[] { typeof(Wallet), typeof(Store), typeof(InAppPurchase), typeof(BillingBridge) })
			root.AddComponent(t);
		GameObject analytics = Build.Go("Analytics", root);
		analytics.AddComponent<Analitycs>();
		analytics.AddComponent<AnalitycsManager>().ranges = new List<int> { 10, 50 };
		analytics.AddComponent<RaltazoFlurryAndroid>().key = "flurry-key";
		UpgradableItem upgrade = Build.Add<UpgradableItem>(root, "speed");
		(upgrade.id, upgrade.prices, upgrade.maxLevel) = ("speed", new[] { "30", "60" }, 2);
		upgrade.handler = Build.Add<ItemHandler>(upgrade.gameObject, "Handler");
		(upgrade.handler.item, upgrade.handler.price) = (upgrade, "30");
		CoinsItem pack = Build.Add<CoinsItem>(root, "pack");
		(pack.id, pack.coins) = ("pack100", 100);
		InAppItem inApp = Build.Add<InAppItem>(pack.gameObject, "Handler");
		(inApp.item, inApp.price, pack.handler) = (pack, "0.99", inApp);
		root.SetActive(true);
		Host.Frame();

		// Worked example: 50 coins are added and the 30-coin upgrade is bought, leaving 20. The
		// pack's 100 coins arrive when the purchase completes, giving 120.
		Wallet.AddCoins(50);
		// The value 42 serves both as the seconds before the bar filled and as the match duration.
		GameManager.MatchDuration = 42;
		GameManager.SatisfactionFull();
		Assert.Equal(Store.Status.BuySuccesfull, Store.BuyItem(upgrade));
		// The pack waits for the in-app purchase, which is completed by hand below.
		Assert.Equal(Store.Status.WaitingForInApp, Store.BuyItem(pack));
		InAppPurchase.PurchaseCompleted(inApp);
		GameCycle.GameOver(false);
		Host.Run(0.1f);

		// The first record starts the session with the configured key, and the logged events
		// follow in the order they happened.
		Assert.Equal("onStartSession flurry-key", FlurryAndroid.Records[0].Call + " " + FlurryAndroid.Records[0].Name);
		Assert.Equal(new[]
		{
			"Satisfaction Bar Filled Seconds from init=42",
			"Upgrade purchased Item=speed",
			"Coins Pack purchased Item=pack100",
			"Match Duration Seconds=42"
		}, FlurryAndroid.Records.Where(r => r.Call == "logEvent").Select(r => r.Name + " " + string.Join(",", r.Parameters.Select(p => p.Key + "=" + p.Value))));
		Assert.Equal(120, Wallet.CurrentCoins);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void V6_ScreenChangesSwitchAdCallPointsAndPlacement()
	{
		Build.Reset();
		List<string> calls = new List<string>();
		System.Action<string> shown = p => calls.Add("show " + p), hidden = p => calls.Add("hide " + p);
		Advertisement.OnShow += shown;
		Advertisement.OnHide += hidden;
		// The handlers are attached to static events, so finally removes them whatever the asserts
		// do.
		try
		{
			MenuScene s = new MenuScene();
			Advertisement ads = Build.Add<Advertisement>(s.Root, "Ads");
			s.Root.SetActive(true);
			Host.Frame();
			// Options, Escape back, then Collectables: each change hides the previous screen's ads
			// and shows the new screen's.
			s.Main.SendMessage("ShowFirstScreen");
			Build.Press(KeyCode.Escape);
			s.Manager.SendMessage("ChangeToCollectables");
			Assert.Equal(new[] { "show MainMenu", "hide MainMenu", "show Options", "hide Options", "show MainMenu", "hide MainMenu", "show Collectables" }, calls);
			Assert.Equal("Collectables", ads.currentScreen);
		}
		finally
		{
			Advertisement.OnShow -= shown;
			Advertisement.OnHide -= hidden;
		}

		Screen.width = 800;
		Screen.height = 480;
		Vector2 banner = new Vector2(320, 50);
		// Worked example with an 800 by 480 screen and a 320 by 50 banner. Bottom centre is x (800
		// - 320) / 2 = 240 and y 480 - 50 = 430; centred uses y (480 - 50) / 2 = 215.
		Assert.Equal(new Vector2(240, 430), Advertisement.PositionToVector2(Advertisement.Position.BottomCenter, banner));
		Assert.Equal(new Vector2(240, 215), Advertisement.PositionToVector2(Advertisement.Position.Centered, banner));
		// A width of 800 gives Medium, 480 gives Small and 1280 gives Large.
		Assert.Equal(Advertisement.Size.Medium, Advertisement.AutoSize());
		Screen.width = 480;
		Assert.Equal(Advertisement.Size.Small, Advertisement.AutoSize());
		Screen.width = 1280;
		Assert.Equal(Advertisement.Size.Large, Advertisement.AutoSize());
	}

	[Fact]
	public void V7_SocialAndPopupReachTheirListeners()
	{
		Build.Reset();
		List<string> seen = new List<string>();
		System.Action<string> open = p => seen.Add("social " + p);
		System.Action<string, string, string[]> message = (t, m, b) => seen.Add(t + ": " + m + " [" + string.Join("|", b) + "]");
		System.Action<string, string> review = (t, m) => seen.Add("review " + t);
		Social.OnOpen += open;
		Popup.OnShowMessage += message;
		Popup.OnAskForReview += review;
		try
		{
			// Called before any Social component exists, so it reaches no listener and never
			// appears in the list.
			Social.Show("NoSocialInScene");
			GameObject go = Build.Go("Services", null, false);
			go.AddComponent<Social>();
			go.AddComponent<Popup>();
			go.SetActive(true);
			Social.Show("FacebookOnResults");
			string chosen = null;
			// A message with two buttons, where clicking "Yes" runs that button's callback.
			Popup.ShowMessage("Login", "Log in now?", new List<Popup.Button> { new Popup.Button("Yes", () => chosen = "Yes"), new Popup.Button("No", () => chosen = "No") });
			Popup.ButtonClicked("Yes");
			Assert.Equal("Yes", chosen);
			Popup.AskForReview("Rate us", "Please");
			// The string overload makes a single button with that title.
			Popup.ShowMessage("Store", "Done", "OK");
			Popup.ButtonClicked("OK");
			Assert.Equal(new[] { "social FacebookOnResults", "Login: Log in now? [Yes|No]", "review Rate us", "Store: Done [OK]" }, seen);
		}
		finally
		{
			Social.OnOpen -= open;
			Popup.OnShowMessage -= message;
			Popup.OnAskForReview -= review;
		}
	}

	[Fact]
	public void V7_Fault_PopupButtonClickedWithUnknownTitleDoesNothing()
	{
		Build.Reset();
		Build.Go("Services").AddComponent<Popup>();
		int calls = 0;
		Popup.ShowMessage("Quit", "Sure?", new List<Popup.Button> { new Popup.Button("Yes", () => calls++) });
		// An unknown title runs no callback, and the known title then runs its own callback once.
		Popup.ButtonClicked("Maybe");
		Assert.Equal(0, calls);
		Popup.ButtonClicked("Yes");
		Assert.Equal(1, calls);
	}
}
