// Stand-in for the Unity engine: MonoBehaviour with its lifecycle messages found by name, its
// coroutines and its Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
		[NonSerialized] internal readonly Dictionary<string, float> repeatRates = new Dictionary<string, float>();

		public bool useGUILayout = true;

		internal void Activate()
		{
			if(!awoken)
			{
				awoken = true;
				Messages.Call(this, "Awake", null, false);
			}
			if(enabled && !destroyed && gameObject.activeInHierarchy)
				Messages.Call(this, "OnEnable", null, false);
		}

		internal void Deactivate()
		{
			if(awoken && enabled)
				Messages.Call(this, "OnDisable", null, false);
			coroutines.Clear();
		}

		internal void RunStart()
		{
			started = true;
			object result = Messages.Invoke(this, "Start", null, false);
			if(result is IEnumerator)
				StartCoroutine((IEnumerator)result);
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			if(!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, name);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = (IEnumerator)Messages.Invoke(this, methodName, value, value != null);
			// A method name that isn't found, or a method that returns null, gives null here
			// without logging anything, whereas Unity logs an error that the coroutine couldn't be
			// started.
			return routine == null ? null : StartCoroutine(routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach(Coroutine c in coroutines.Where(c => c.name == methodName).ToArray())
				c.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach(Coroutine c in coroutines.Where(c => c.routine == routine).ToArray())
				c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if(routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach(Coroutine c in coroutines.ToArray())
				c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			repeatRates[methodName] = repeatRate;
			Invoke(methodName, time);
		}

		public void CancelInvoke()
		{
			invokes.Clear();
			repeatRates.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(i => i.Key == methodName);
			repeatRates.Remove(methodName);
		}

		public bool IsInvoking(string methodName) { return invokes.Any(i => i.Key == methodName); }

		// Runs the Invoke calls whose time has come.
		internal void RunInvokes()
		{
			foreach(KeyValuePair<string, float> due in invokes.Where(i => i.Value <= Time.time).ToArray())
			{
				invokes.Remove(due);
				float rate;
				if(repeatRates.TryGetValue(due.Key, out rate))
					invokes.Add(new KeyValuePair<string, float>(due.Key, Time.time + rate));
				Messages.Call(this, due.Key, null, false);
			}
		}
	}

	// Finds and calls a script's message methods by name, public or not, declared in its class or a
	// base class; an exception in a script is logged and the frame goes on, as in Unity.
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] methods;
			if(!cache.TryGetValue(key, out methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for(Type t = type; t != null && t != typeof(object); t = t.BaseType)
					found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition())));
				cache[key] = methods = found.ToArray();
			}
			return methods;
		}

		internal static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

		internal static bool Call(object target, string name, object value, bool hasValue)
		{
			if(Find(target.GetType(), name).Length == 0)
				return false;
			Invoke(target, name, value, hasValue);
			return true;
		}

		internal static object Invoke(object target, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods.FirstOrDefault();
			if(method == null)
				return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new object[] { hasValue ? value : (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null) };
			try
			{
				return method.Invoke(target, args);
			}
			catch(TargetInvocationException e)
			{
				Host.Report(e.InnerException);
				return null;
			}
			catch(ArgumentException e)
			{
				Host.Report(e);
				return null;
			}
		}
	}
}
