// Stand-in for the Unity engine: GameObject with its Transform, components, tag, layer and active
// state. Activation runs Awake and OnEnable, deactivation OnDisable, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool wasActive;
		internal bool asset;
		internal bool keptOnLoad;
		Transform transformField;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { RefreshActive(); }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach(Type type in components)
				AttachComponent(type);
			RefreshActive();
		}

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			asset = asAsset;
			transformField = new Transform();
			transformField.gameObjectField = this;
			components.Add(transformField);
			all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformField; } }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				if(destroyed || asset || !activeSelfField)
					return false;
				Transform parent = transformField.parentField;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			activeSelfField = value;
			RefreshActive();
		}

		public void SetActiveRecursively(bool state)
		{
			foreach(Transform t in transformField.Descendants())
				t.gameObject.activeSelfField = state;
			RefreshActive();
		}

		// Fires Awake, OnEnable and OnDisable for the objects of this tree whose activity changed.
		internal void RefreshActive()
		{
			bool now = activeInHierarchy;
			if(now != wasActive)
			{
				wasActive = now;
				foreach(Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if(!mb)
						continue;
					if(now)
						mb.Activate();
					else
						mb.Deactivate();
				}
			}
			foreach(Transform child in transformField.children.ToArray())
				child.gameObject.RefreshActive();
		}

		internal Component AttachComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AttachComponent(type);
			if(activeInHierarchy && c is MonoBehaviour)
				((MonoBehaviour)c).Activate();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(FindType(className)); }

		internal static Type FindType(string className)
		{
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				foreach(Type type in SafeTypes(assembly))
					if(type.Name == className && typeof(Object).IsAssignableFrom(type))
						return type;
			return null;
		}

		static IEnumerable<Type> SafeTypes(Assembly assembly)
		{
			try { return assembly.GetTypes(); }
			catch(ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c && c.GetType().Name == type);
		}

		public Component[] GetComponents(Type type) { return components.Where(c => c && type.IsInstanceOfType(c)).ToArray(); }

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			foreach(Transform t in transformField.Descendants())
				if(includeInactive || t.gameObject.activeInHierarchy)
					found.AddRange(t.gameObject.GetComponents(type));
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

		// Calls the method on every script of the object (enabled or not), as Unity does; a method
		// with one parameter gets the value, one without gets nothing.
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			if(activeInHierarchy)
				foreach(Component c in components.ToArray())
					if(c && Messages.Call(c, methodName, value, hasValue))
						received = true;
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The options argument is ignored and each object gets the message with
		/// DontRequireReceiver, so nothing is logged when no script receives it, unlike Unity,
		/// which logs an error under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach(Transform t in transformField.Descendants())
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Any string is accepted and compared as it is; Unity reports an error when the tag is not
		/// defined in its tag list.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>
		/// A name containing '/' is compared with whole object names only, whereas Unity's Find
		/// reads it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
