// Stand-in for the Unity engine: the player loop, driven by the host program (the example or a
// test) one frame at a time, and the scene builders it registers for Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static float fixedTime;
		internal static string pendingLevel;

		// Exceptions thrown by scripts: logged as Unity does, and kept for the host to check.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys every object, sets the clock back and points the data path (and PlayerPrefs) at dataPath.
		public static void Reset(string dataPath = null)
		{
			DestroyTrees(GameObject.all.Where(go => go.transform.parent == null).ToArray());
			GameObject.all.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			Exceptions.Clear();
			Debug.Logs.Clear();
			pendingLevel = null;
			Time.timeScale = 1f;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = fixedTime = 0f;
			Time.frameCount = 0;
			Application.OpenedURLs.Clear();
			Application.QuitCalled = false;
			Application.loadedLevelName = null;
			if(dataPath != null)
				Application.persistentDataPath = dataPath;
			Input.ResetState();
			GUI.ResetState();
			Physics.ResetState();
			PlayerPrefs.ResetState();
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach(GameObject go in GameObject.all.ToArray())
				if(go.activeInHierarchy)
					foreach(Component c in go.components.ToArray())
						if(c is MonoBehaviour)
							yield return (MonoBehaviour)c;
		}

		static bool Live(MonoBehaviour mb) { return mb && mb.gameObject.activeInHierarchy; }

		static void CallAll(string message)
		{
			foreach(MonoBehaviour mb in Scripts().ToArray())
				if(Live(mb) && mb.enabled && mb.started)
					Messages.Call(mb, message, null, false);
		}

		internal static void SendToAll(string message, object value, bool hasValue)
		{
			foreach(MonoBehaviour mb in Scripts().ToArray())
				if(Live(mb))
					Messages.Call(mb, message, value, hasValue);
		}

		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused, true); }

		// One frame of dt seconds of real time.
		public static void Frame(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.unscaledDeltaTime = dt;
			float scaled = dt * Time.timeScale;

			foreach(MonoBehaviour mb in Scripts().ToArray())
				if(Live(mb) && mb.enabled && !mb.started)
					mb.RunStart();

			float target = Time.time + scaled;
			// Fixed steps catch up without limit here, however large dt is; Unity caps the time
			// one frame can advance at Time.maximumDeltaTime.
			while(fixedTime + Time.fixedDeltaTime <= target + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.time = target;
			Time.deltaTime = scaled;

			CallAll("Update");
			foreach(MonoBehaviour mb in Scripts().ToArray())
				if(mb)
					mb.RunInvokes();
			foreach(MonoBehaviour mb in Scripts().ToArray())
				foreach(Coroutine c in mb.coroutines.ToArray())
					if(Live(mb) && !c.finished && !c.atEndOfFrame && c.Ready)
						c.Step();
			CallAll("LateUpdate");
			Camera.UpdateVisibility();
			GUI.BeginFrame();
			CallAll("OnGUI");
			GUI.EndFrame();
			foreach(MonoBehaviour mb in Scripts().ToArray())
				foreach(Coroutine c in mb.coroutines.ToArray())
					if(Live(mb) && !c.finished && c.atEndOfFrame)
						c.Step();
			RunDestroyQueue();
			if(pendingLevel != null)
				LoadPendingLevel();
			Input.EndFrame();
		}

		// Frames of dt until seconds of real time have passed.
		public static void Run(float seconds, float dt = 0.02f)
		{
			for(float t = 0; t < seconds - 1e-6f; t += dt)
				Frame(dt);
		}

		// Frames until the condition holds (waiting a little in real time, for WWW answers).
		public static bool RunUntil(Func<bool> condition, float maxRealSeconds = 10f, float dt = 0.02f)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(maxRealSeconds);
			while(!condition())
			{
				if(DateTime.UtcNow > end)
					return false;
				Frame(dt);
				Thread.Sleep(1);
			}
			return true;
		}

		internal static void QueueDestroy(Object obj, float at)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}

		static void RunDestroyQueue()
		{
			foreach(KeyValuePair<Object, float> due in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
			{
				destroyQueue.Remove(due);
				if(due.Key)
					DestroyNow(due.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if(go != null)
			{
				DestroyTrees(new[] { go });
				return;
			}
			Component component = obj as Component;
			if(component != null)
			{
				// Destroying a Transform is silently ignored here; Unity refuses it as well but
				// logs an error telling the caller to destroy the GameObject instead.
				if(component is Transform)
					return;
				MonoBehaviour mb = component as MonoBehaviour;
				if(mb != null)
					Unload(mb, component.gameObject.activeInHierarchy);
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		// Destroys whole trees at once: every script gets OnDisable and OnDestroy while the others
		// are still reachable, then all of them are gone.
		static void DestroyTrees(IEnumerable<GameObject> roots)
		{
			List<GameObject> dying = roots.SelectMany(r => r.transform.Descendants()).Select(t => t.gameObject).Where(g => !g.destroyed).ToList();
			Dictionary<GameObject, bool> wasActive = dying.ToDictionary(g => g, g => g.activeInHierarchy);
			foreach(GameObject g in dying)
				foreach(MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					Unload(mb, wasActive[g]);
			foreach(GameObject g in dying)
			{
				foreach(Component c in g.components)
					c.destroyed = true;
				g.destroyed = true;
				GameObject.all.Remove(g);
			}
			foreach(GameObject g in dying)
				if(g.transform.parentField != null)
					g.transform.parentField.children.Remove(g.transform);
		}

		static void Unload(MonoBehaviour mb, bool wasActive)
		{
			if(mb.destroyed)
				return;
			if(wasActive)
				mb.Deactivate();
			if(mb.awoken)
				Messages.Call(mb, "OnDestroy", null, false);
			mb.coroutines.Clear();
			mb.invokes.Clear();
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			DestroyTrees(GameObject.all.Where(go => go.transform.parent == null && !go.keptOnLoad && !go.asset).ToArray());
			Action build;
			if(!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Application.loadedLevelName = name;
			build();
			// Every script gets 0 as the level here, where Unity passes the build index of the
			// level that was loaded.
			SendToAll("OnLevelWasLoaded", 0, true);
		}

		// Marks a tree as a prefab: an asset outside the scene that only Instantiate copies.
		public static GameObject MakePrefab(GameObject go)
		{
			foreach(Transform t in go.transform.Descendants())
				t.gameObject.asset = true;
			go.RefreshActive();
			return go;
		}
	}
}
