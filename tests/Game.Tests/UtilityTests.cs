// Utilities offered to the game's scripts (U1 to U6), called or messaged as their callers do.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests;

// A receiver of messages, counting what it gets.
public class Probe : MonoBehaviour
{
	/// <summary>
	/// Counts both OnSignal and OnValue messages.
	/// </summary>
	public int Signals;
	/// <summary>
	/// The argument of the latest OnValue message.
	/// </summary>
	public object Last;

	void OnSignal() { Signals++; }

	void OnValue(object value)
	{
		Signals++;
		Last = value;
	}
}

public class UtilityTests
{
	/// <summary>
	/// Each probe sits on a new object of its own, so a message sent to one object reaches only
	/// that probe.
	/// </summary>
	static Probe NewProbe(string name) { return Build.Go(name).AddComponent<Probe>(); }

	[Fact]
	public void U1_SignalSenderSendsToEachReceiverAfterItsDelay()
	{
		Build.Reset();
		Probe sender = NewProbe("Sender"), a = NewProbe("A"), b = NewProbe("B"), c = NewProbe("C");
		ReceiverItem slow = new ReceiverItem(a.gameObject), quick = new ReceiverItem(b.gameObject);
		(slow.delay, quick.delay) = (1f, 0.5f);
		// With false, the sender sends on every call. Each delay counts from the send, so quick is
		// due at 0.5 s and slow at 1 s.
		new SignalSender(new[] { slow, quick }, false).SendSignals(sender);
		// After 0.4 s neither has fired, after 0.6 s only quick has, and after 1.1 s both have.
		Host.Run(0.4f);
		Assert.Equal(0, a.Signals + b.Signals);
		Host.Run(0.2f);
		Assert.Equal((0, 1), (a.Signals, b.Signals));
		Host.Run(0.5f);
		Assert.Equal(1, a.Signals);

		ReceiverItem withValue = new ReceiverItem(c.gameObject);
		withValue.action = "OnValue";
		// The value passed to SendSignals reaches the receiver as the argument of its action.
		new SignalSender(withValue, false).SendSignals(sender, "door open");
		Host.Frame();
		Assert.Equal("door open", c.Last);
	}

	[Fact]
	public void U1_Fault_OnlyOnceSendsOnceUntilReset()
	{
		Build.Reset();
		Probe sender = NewProbe("Sender"), receiver = NewProbe("Receiver");
		// With true, only the first call sends and the second is dropped. Reset re-arms it, after
		// which again one of two calls arrives, for 2 in all.
		SignalSender signal = new SignalSender(receiver.gameObject, true);
		signal.SendSignals(sender);
		signal.SendSignals(sender);
		Host.Run(0.1f);
		Assert.Equal(1, receiver.Signals);
		signal.Reset();
		signal.SendSignals(sender);
		signal.SendSignals(sender);
		Host.Run(0.1f);
		Assert.Equal(2, receiver.Signals);
	}

	[Fact]
	public void U2_InvokeHelperRunsInRealTimeWhilePaused()
	{
		Build.Reset();
		GameObject go = Build.Go("Helper");
		go.AddComponent<InvokeHelper>();
		Probe a = go.AddComponent<Probe>(), b = NewProbe("B");
		// Time scale 0 stops scaled time, so anything InvokeHelper delivers here runs on real
		// time; Time.time stays 0 throughout, as the last assert checks.
		Time.timeScale = 0;
		Host.Frame();
		// Due times: b at 1 s, the coroutine's wait at 1.5 s, a at 2 s.
		InvokeHelper.Invoke(a, "OnSignal", 2f);
		InvokeHelper.Invoke(b, "OnSignal", 1f);
		bool waited = false;
		IEnumerator Wait()
		{
			yield return InvokeHelper.WaitForSeconds(1.5f);
			waited = true;
		}
		a.StartCoroutine(Wait());

		// After 0.9 s nothing is due; after 1.1 s only b has fired and the wait is still running.
		Host.Run(0.9f);
		Assert.Equal(0, a.Signals + b.Signals);
		Host.Run(0.2f);
		Assert.Equal((0, 1, false), (a.Signals, b.Signals, waited));
		// Queued later with a shorter delay, but due after a: it does not hold a back.
		InvokeHelper.Invoke(b, "OnSignal", 1.5f);
		// Queued at 1.1 s with 1.5 s, this call is due at 2.6 s. At 1.7 s the wait is over, at 2.1
		// s a has fired, and at 2.7 s b fires a second time.
		Host.Run(0.6f);
		Assert.Equal((0, true), (a.Signals, waited));
		Host.Run(0.4f);
		Assert.Equal((1, 1), (a.Signals, b.Signals));
		Host.Run(0.6f);
		Assert.Equal(2, b.Signals);
		Assert.Equal(0f, Time.time);
	}

	[Fact]
	public void U3_PlayerSelectionWrapsBothWays()
	{
		Build.Reset();
		// Before any PlayerSelection exists, the selection reads -1.
		Assert.Equal(-1, PlayerSelection.PlayerSelected);
		Build.Go("Players").AddComponent<PlayerSelection>().maxPlayers = 3;
		// With 3 players, next from 2 wraps to 0, previous from 0 wraps to 2, and previous from 2
		// steps to 1.
		PlayerSelection.PlayerSelected = 2;
		PlayerSelection.NextPlayer();
		Assert.Equal(0, PlayerSelection.PlayerSelected);
		PlayerSelection.PreviousPlayer();
		Assert.Equal(2, PlayerSelection.PlayerSelected);
		PlayerSelection.PreviousPlayer();
		Assert.Equal(1, PlayerSelection.PlayerSelected);
	}

	static (GameObject, ContentController, ContentController, ContentController) StackScene()
	{
		// The camera stays inactive until the stack has its main screen and pushable screens, so
		// it wakes up with both set; only Main starts active.
		GameObject cam = Build.Go("Camera", null, false);
		ContentController main = Build.Tab(cam, "Main"), first = Build.Tab(cam, "First", false), second = Build.Tab(cam, "Second", false);
		ContentStack stack = cam.AddComponent<ContentStack>();
		stack.mainScreen = main;
		stack.screens = new[] { first, second };
		cam.SetActive(true);
		return (cam, main, first, second);
	}

	static string Active(params ContentController[] screens)
	{
		// Joins, in the given order and with commas, the names of the screens whose own active
		// flag is set, so "Main,Second" means both are up.
		return string.Join(",", System.Array.FindAll(screens, s => s.gameObject.activeSelf).Select(s => s.name));
	}

	[Fact]
	public void U4_ContentStackShowsBackAndAccumulates()
	{
		Build.Reset();
		List<string> changes = new List<string>();
		// Records each change as "from>to", so the whole sequence can be compared in one assert.
		System.Action<string, string> changed = (from, to) => changes.Add(from + ">" + to);
		// OnScreenChanged is static, so the handler is removed in finally even when an assert
		// fails; later tests then cannot add to this list.
		ContentStack.OnScreenChanged += changed;
		try
		{
			var (cam, main, first, second) = StackScene();
			cam.SendMessage("ShowFirstScreen");
			Assert.Equal("First", Active(main, first, second));
			cam.SendMessage("ShowSecondScreen");
			Assert.Equal("Second", Active(main, first, second));
			cam.SendMessage("Back");
			Assert.Equal("First", Active(main, first, second));
			cam.SendMessage("Back");
			Assert.Equal("Main", Active(main, first, second));
			// Shown accumulatively from Main, Second opens over Main, which stays active, and the
			// change is reported from an empty name.
			cam.SendMessage("ShowSecondScreenAccumulative");
			Assert.Equal("Main,Second", Active(main, first, second));
			cam.SendMessage("ShowFirstScreen");
			// Main stays up under the top screen while First and Second are pushed. The following
			// Back is expected to go straight to Main, reported as "Second>Main".
			cam.SendMessage("ShowSecondScreen");
			Assert.Equal("Main,Second", Active(main, first, second));
			cam.SendMessage("Back");
			Assert.Equal("Main", Active(main, first, second));
			Assert.Equal(new[] { "Main>First", "First>Second", "Second>First", "First>Main", ">Second", "Second>First", "First>Second", "Second>Main" }, changes);
		}
		finally
		{
			ContentStack.OnScreenChanged -= changed;
		}
	}

	[Fact]
	public void U4_Fault_ContentStackBackAtMainScreenStaysThere()
	{
		Build.Reset();
		int changes = 0;
		System.Action<string, string> changed = (from, to) => changes++;
		ContentStack.OnScreenChanged += changed;
		try
		{
			var (cam, main, first, second) = StackScene();
			// Back at the main screen changes nothing and raises no event. Only ShowFirstScreen
			// and the first Back after it are counted, for 2.
			cam.SendMessage("Back");
			cam.SendMessage("ShowFirstScreen");
			cam.SendMessage("Back");
			cam.SendMessage("Back");
			Assert.Equal("Main", Active(main, first, second));
			Assert.Equal(2, changes);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			ContentStack.OnScreenChanged -= changed;
		}
	}

	[Fact]
	public void U4_SwitchersControllersAndIgnoreLists()
	{
		Build.Reset();
		GameObject root = Build.Go("UI", null, false);
		GameObject camA = Build.Go("A", root), camB = Build.Go("B", root);
		ContentController screenA = Build.Tab(camA, "ScreenA", false), screenB = Build.Tab(camB, "ScreenB");
		camA.AddComponent<ContentSwitcher>().screen = screenA;
		camB.AddComponent<ContentSwitcher>().screen = screenB;
		// alwaysOn keeps screen B up when camera A is chosen; OnTabClosed is what takes it down.
		camB.GetComponent<ContentSwitcher>().alwaysOn = true;
		// Kept is active and exempt from deactivation; Hint is inactive and exempt from
		// activation.
		GameObject kept = Build.Go("Kept", screenA.gameObject), hint = Build.Go("Hint", screenA.gameObject, false);
		ContentController inner = Build.Tab(screenA.gameObject, "Inner", false);
		GameObject deep = Build.Go("Deep", inner.gameObject, false);
		screenA.dontActivate = new[] { hint.transform };
		screenA.dontDeactivate = new[] { kept.transform };
		root.SetActive(true);

		// Choosing camera A turns on its screen, the nested tab and the inactive Deep under it,
		// but leaves Hint off; B's screen stays on.
		root.BroadcastMessage("OnCameraChanged", camA);
		Assert.True(screenA.gameObject.activeSelf && screenB.gameObject.activeSelf && deep.activeInHierarchy && !hint.activeSelf);
		// Choosing camera B turns screen A off. Kept stays active, and Deep is switched off itself
		// rather than only hidden by its parent.
		root.BroadcastMessage("OnCameraChanged", camB);
		Assert.True(!screenA.gameObject.activeSelf && kept.activeSelf && !deep.activeSelf);
		camB.SendMessage("OnTabClosed");
		Assert.False(screenB.gameObject.activeSelf);

		// RaltazoUtils skips the whole subtree of an ignored object.
		GameObject tree = Build.Go("Tree"), a = Build.Go("a", tree), a1 = Build.Go("a1", a), b = Build.Go("b", tree);
		// The ignore list holds instance ids, not transforms; tree and b are expected off while a
		// and a1 keep their state.
		RaltazoUtils.SetActiveRecursivelyIgnore(tree.transform, new[] { a.transform.GetInstanceID() }, false);
		Assert.False(tree.activeSelf || b.activeSelf);
		Assert.True(a.activeSelf && a1.activeSelf);

		// Layer 8 is named "2D UI", and the camera culls only that layer (1 << 8 = 256).
		// EnableNgui is expected to switch that camera's mouse and touch input off and back on.
		LayerMask.SetLayerName(8, "2D UI");
		GameObject ui = Build.Go("UICamera");
		ui.layer = 8;
		ui.AddComponent<Camera>().cullingMask = 1 << 8;
		UICamera nguiCamera = ui.AddComponent<UICamera>();
		RaltazoUtils.EnableNgui(false);
		Assert.False(nguiCamera.useMouse || nguiCamera.useTouch);
		RaltazoUtils.EnableNgui(true);
		Assert.True(nguiCamera.useMouse && nguiCamera.useTouch);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void U5_ScreenFitting()
	{
		Build.Reset();
		// On this 1000x500 screen, the viewport camera is expected to cover the area between the
		// two marks as seen by the MainCamera-tagged camera: x 0.1, y 0.2, width 0.2, height 0.6.
		Screen.width = 1000;
		Screen.height = 500;
		GameObject source = Build.Go("Main");
		source.tag = "MainCamera";
		source.AddComponent<Camera>();
		Transform topLeft = Build.Go("TopLeft").transform, bottomRight = Build.Go("BottomRight").transform;
		topLeft.position = new Vector3(-8, 3, 0);
		bottomRight.position = new Vector3(-4, -3, 0);
		// Kept inactive until both marks are set, so the viewport wakes up with them.
		GameObject view = Build.Go("Viewport", null, false);
		Camera viewCamera = view.AddComponent<Camera>();
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.topLeft = topLeft;
		viewport.bottomRight = bottomRight;
		view.SetActive(true);
		Host.Frame();
		Rect r = viewCamera.rect;
		Assert.Equal(new[] { 0.1f, 0.2f, 0.2f, 0.6f }, new[] { r.x, r.y, r.width, r.height }, new Close());
		Assert.Equal(0.6f, viewCamera.orthographicSize, 4);
		// ScreenSize reports the current screen's width and height.
		Assert.Equal(new Vector2(1000, 500), RaltazoXcodeUtils.ScreenSize);

		// A 600x800 screen is a third wider than the 9:16 design.
		Screen.width = 600;
		// 600 / 800 = 0.75 against 9 / 16 = 0.5625, and 0.75 / 0.5625 = 4/3, the expected
		// horizontal scale.
		Screen.height = 800;
		GameObject fit = Build.Go("Fit", null, false);
		UIPanel panel = Build.Add<UIPanel>(fit, "Panel");
		// The panel starts at y 100 and is expected to end at -62, with its clip range centred at
		// y -276.
		panel.transform.localPosition = new Vector3(0, 100, 0);
		fit.AddComponent<FitToScreenSize>().draggablePanels = new[] { panel };
		fit.SetActive(true);
		Assert.Equal(4f / 3, fit.transform.localScale.x, 4);
		Vector4 clip = panel.clipRange;
		Assert.Equal(new[] { 0f, -276f, 1004f, 924f }, new[] { clip.x, clip.y, clip.z, clip.w }, new Close());
		Assert.Equal(-62f, panel.transform.localPosition.y, 3);

		// DefineGameArea puts the bounds at the screen's edges on the ForAreaRaycast layer.
		Screen.width = 960;
		Screen.height = 640;
		LayerMask.SetLayerName(9, "ForAreaRaycast");
		// A wide box on layer 9, which is named ForAreaRaycast, lying below the camera.
		GameObject floor = Build.Go("Floor");
		floor.layer = 9;
		floor.transform.position = new Vector3(0, -5, 0);
		floor.AddComponent<BoxCollider>().size = new Vector3(100, 2, 1);
		GameObject area = Build.Go("Area", null, false);
		DefineGameArea d = area.AddComponent<DefineGameArea>();
		d.gameCamera = Build.Add<Camera>(area, "GameCamera");
		// Local (0, -1, -12) under an area moved to (0, 1, 2) places the camera at world (0, 0,
		// -10).
		d.gameCamera.transform.localPosition = new Vector3(0, -1, -12);
		Transform[] marks = Enumerable.Range(0, 6).Select(i => Build.Go("Mark" + i, area).transform).ToArray();
		area.transform.position = new Vector3(0, 1, 2);
		(d.leftBound, d.leftMovementLimit, d.leftSpawnPoint) = (marks[0], marks[1], marks[2]);
		(d.rightBound, d.rightMovementLimit, d.rightSpawnPoint) = (marks[3], marks[4], marks[5]);
		area.SetActive(true);
		// The left bound, movement limit and spawn point are expected at x -12.5, -6.5 and -7.5,
		// with the right ones mirrored. The left bound keeps the area's y 1 and z 2.
		Assert.Equal(new[] { -12.5f, -6.5f, -7.5f, 12.5f, 6.5f, 7.5f }, marks.Select(m => m.position.x), new Close());
		Assert.Equal(new Vector3(-12.5f, 1, 2), marks[0].position);
	}

	sealed class Close : IEqualityComparer<float>
	{
		/// <summary>
		/// Floats within 0.001 of each other count as equal.
		/// </summary>
		public bool Equals(float x, float y) { return System.Math.Abs(x - y) < 1e-3f; }
		/// <summary>
		/// Every float hashes to 0, so two values that are equal within the tolerance never
		/// disagree on hash.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void U6_DestroyAndDisableBehaviours()
	{
		Build.Reset();
		LayerMask.SetLayerName(10, "Bound");
		GameObject food = Build.Go("Food", null, false);
		// Without gravity the food falls at a steady 5 units per second: 1 unit after 0.2 s and 3
		// units after 0.6 s, the depth of the Bound object at y -3.
		food.AddComponent<Rigidbody>().useGravity = false;
		food.rigidbody.velocity = new Vector3(0, -5, 0);
		food.AddComponent<BoxCollider>().isTrigger = true;
		food.AddComponent<DestroyObjectOnTrigger>();
		// The plate has a collider but is not on the Bound layer, and the food is expected to
		// survive touching it.
		Build.Go("Plate").AddComponent<BoxCollider>();
		GameObject bound = Build.Go("Bound");
		bound.layer = 10;
		bound.transform.position = new Vector3(0, -3, 0);
		bound.AddComponent<BoxCollider>();
		food.SetActive(true);
		Host.Run(0.2f);
		Assert.True(food);
		Host.Run(0.4f);
		Assert.False(food);

		GameObject effect = Build.Go("Effect", null, false), smoke = Build.Go("Smoke", effect), spark = Build.Go("Spark", null, false);
		// Effect is expected to be destroyed between 0.9 and 1.1 s; its child Smoke is first
		// detached to the root and survives.
		DestroyObjectTimed timed = effect.AddComponent<DestroyObjectTimed>();
		(timed.objectToDestroy, timed.detachChildren) = (effect, true);
		spark.AddComponent<DestroyObjectTimed>().objectToDestroy = spark;
		effect.SetActive(true);
		spark.SetActive(true);
		// OnCancel stops spark's timed destroy, so spark survives.
		spark.SendMessage("OnCancel");
		Host.Run(0.9f);
		Assert.True(effect);
		Host.Run(0.2f);
		Assert.True(!effect && smoke && smoke.transform.parent == null && spark);

		Build.Go("Camera").AddComponent<Camera>();
		GameObject shotParent = Build.Go("ShotHolder"), shot = Build.Go("Shot", shotParent, false);
		shot.transform.position = new Vector3(0, 0, 5);
		shot.AddComponent<Renderer>();
		// Once the renderer leaves the camera's view, the holder named as parent is destroyed
		// along with the shot.
		shot.AddComponent<DestroyObjectOnInvisible>().parent = shotParent;
		shot.SetActive(true);
		Host.Frame();
		// At z 5 in front of the camera the renderer is visible; at x 100 it is not.
		Assert.True(shot.renderer.isVisible);
		shot.transform.position = new Vector3(100, 0, 5);
		Host.Frame();
		Assert.False(shotParent);

		GameObject hitbox = Build.Go("Hitbox", null, false);
		hitbox.AddComponent<BoxCollider>().enabled = false;
		// The collider starts off. Activation switches it on, and it goes off again once the
		// duration of 0.1 s has passed.
		hitbox.AddComponent<DisableColliderTimed>().duration = 0.1f;
		hitbox.SetActive(true);
		Assert.True(hitbox.collider.enabled);
		Host.Run(0.2f);
		Assert.False(hitbox.collider.enabled);

		GameObject holder = Build.Go("Holder", null, false);
		Build.Go("Child1", holder);
		Build.Go("Child2", holder);
		// With delete true, both children are removed; the frame lets Unity carry out the deferred
		// Destroy before childCount is read.
		holder.AddComponent<DestroyChildrenOnAwake>().delete = true;
		holder.SetActive(true);
		Host.Frame();
		Assert.Equal(0, holder.transform.childCount);

		GameObject burst = Build.Go("Burst", null, false), puff = Build.Go("Puff", null, false);
		foreach(GameObject fx in new[] { burst, puff })
		{
			fx.AddComponent<ParticleSystem>().Play();
			fx.AddComponent<CFX_AutoDestructShuriken>();
		}
		// OnlyDeactivate makes the component hide its object instead of destroying it once the
		// particles stop.
		puff.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		burst.SetActive(true);
		puff.SetActive(true);
		// Both objects remain while their systems play. After Stop and 0.6 s, burst is destroyed
		// and puff is only deactivated.
		Host.Run(1f);
		Assert.True(burst && puff.activeSelf);
		burst.particleSystem.Stop();
		puff.particleSystem.Stop();
		Host.Run(0.6f);
		Assert.True(!burst && puff && !puff.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	static TweenAlpha Faded(string name, bool active)
	{
		GameObject go = Build.Go(name, null, active);
		go.AddComponent<UISprite>();
		// Each tween fades from 0 to 1 over 0.5 s and starts disabled, so only the component under
		// test starts it.
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		(tween.from, tween.to, tween.duration, tween.enabled) = (0, 1, 0.5f, false);
		return tween;
	}

	[Fact]
	public void U6_TweenBehavioursAndTimeStop()
	{
		Build.Reset();
		TweenAlpha image = Faded("Image", false), popIn = Faded("PopIn", false), splash = Faded("Splash", false);
		ChangeImageAnimation change = image.gameObject.AddComponent<ChangeImageAnimation>();
		popIn.gameObject.AddComponent<EnableTween>();
		splash.gameObject.AddComponent<SplashAnimation>();
		foreach(TweenAlpha t in new[] { image, popIn, splash })
			t.gameObject.SetActive(true);
		// 0.6 s covers the 0.5 s fade, so all three reach alpha 1 on their own after activation.
		Host.Run(0.6f);
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { image.alpha, popIn.alpha, splash.alpha });
		Assert.False(change.Played);
		// FadeOut runs both tweens back to 0, and the change component reports Played once its
		// fade has run.
		image.SendMessage("FadeOut");
		splash.SendMessage("FadeOut");
		Host.Run(0.6f);
		Assert.True(change.Played);
		Assert.Equal(new[] { 0f, 0f }, new[] { image.alpha, splash.alpha });
		// The splash stays active after the first Disable and turns off only on the second.
		splash.SendMessage("Disable");
		Assert.True(splash.gameObject.activeSelf);
		splash.SendMessage("Disable");
		Assert.False(splash.gameObject.activeSelf);

		GameObject popup = Build.Go("Popup", null, false);
		popup.AddComponent<TimeStopPopUp>();
		// Time stops while the popup is active and resumes at 1 when the popup is deactivated.
		popup.SetActive(true);
		Assert.Equal(0f, Time.timeScale);
		popup.SetActive(false);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void U6_ButtonBehaviours()
	{
		Build.Reset();
		Probe receiver = NewProbe("Receiver");
		GameObject root = Build.Go("Buttons", null, false);

		GameObject plain = Build.Go("Button", root);
		UISprite plainSprite = plain.AddComponent<UISprite>();
		plain.AddComponent<BoxCollider>();
		UIButton button = plain.AddComponent<UIButton>();

		GameObject toggle = Build.Go("Toggle", root);
		UISprite toggleSprite = toggle.AddComponent<UISprite>();
		toggle.AddComponent<BoxCollider>();
		UIToggleButton toggleButton = toggle.AddComponent<UIToggleButton>();
		(toggleButton.onSprite, toggleButton.offSprite, toggleButton.eventReceiver, toggleButton.functionName) = ("on", "off", receiver.gameObject, "OnValue");

		GameObject image = Build.Go("ImageToggle", root);
		UIImageToggleButton imageButton = image.AddComponent<UIImageToggleButton>();
		UISprite imageSprite = Build.Add<UISprite>(image, "Sprite");
		(imageButton.onNormalSprite, imageButton.offNormalSprite, imageButton.offHoverSprite, imageButton.offPressedSprite) = ("onN", "offN", "offH", "offP");
		(imageButton.eventReceiver, imageButton.functionName) = (receiver.gameObject, "OnSignal");

		GameObject target = Build.Go("Panel", null, false);
		GameObject item = Build.Go("Item", target, false);
		Build.Go("Open", root).AddComponent<UIButtonActivate>().target = target;
		root.SetActive(true);
		Host.Frame();

		// A disabled button turns grey within 0.3 s and stays grey when pressed; once enabled
		// again it returns to white.
		button.isEnabled = false;
		Host.Run(0.3f);
		Assert.Equal(Color.grey, plainSprite.color);
		plain.SendMessage("OnPress", true);
		Host.Run(0.3f);
		Assert.Equal(Color.grey, plainSprite.color);
		button.isEnabled = true;
		Host.Run(0.3f);
		Assert.Equal(Color.white, plainSprite.color);

		// The toggle starts on and has already sent true to the receiver's OnValue. A click flips
		// it to off and sends false.
		Assert.Equal(("on", (object)true), (toggleSprite.spriteName, receiver.Last));
		toggle.SendMessage("OnClick");
		Assert.Equal(("off", (object)false), (toggleSprite.spriteName, receiver.Last));

		// The image toggle starts on, showing onN. A click turns it off, shows offN and sends one
		// OnSignal; while off, hover shows offH and press shows offP.
		Assert.Equal("onN", imageSprite.spriteName);
		int signals = receiver.Signals;
		image.SendMessage("OnClick");
		Assert.Equal((false, "offN", signals + 1), (imageButton.isOn, imageSprite.spriteName, receiver.Signals));
		image.SendMessage("OnHover", true);
		Assert.Equal("offH", imageSprite.spriteName);
		image.SendMessage("OnPress", true);
		Assert.Equal("offP", imageSprite.spriteName);

		// Clicking Open activates Panel, and Item, which was created inactive, then counts as
		// active in the hierarchy too.
		GameObject.Find("Open").SendMessage("OnClick");
		Assert.True(target.activeSelf && item.activeInHierarchy);
		Assert.Empty(Host.Exceptions);
	}
}
