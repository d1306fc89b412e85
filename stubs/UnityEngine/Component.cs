// Stand-in for the Unity engine: Component and Behaviour, which hand their queries on to their
// GameObject.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Component hands each query, message and shortcut property on to its GameObject through
	/// gameObjectField; Behaviour keeps an enabled flag and, when it changes, calls OnEnable or
	/// OnDisable on a MonoBehaviour that has awoken, is not destroyed and whose object is active in
	/// the hierarchy.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public Component[] GetComponents(Type type) { return gameObjectField.GetComponents(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObjectField.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectField.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectField.BroadcastMessage(methodName, value, options); }
		public bool CompareTag(string tag) { return gameObjectField.CompareTag(tag); }

		public Renderer renderer { get { return gameObjectField.renderer; } }
		public Rigidbody rigidbody { get { return gameObjectField.rigidbody; } }
		public Collider collider { get { return gameObjectField.collider; } }
		public Camera camera { get { return gameObjectField.camera; } }
		public Animation animation { get { return gameObjectField.animation; } }
		public AudioSource audio { get { return gameObjectField.audio; } }
		public ParticleSystem particleSystem { get { return gameObjectField.particleSystem; } }
	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if(enabledField == value)
					return;
				enabledField = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if(mb != null && !destroyed && gameObjectField != null && gameObjectField.activeInHierarchy && mb.awoken)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}

		public bool isActiveAndEnabled { get { return enabledField && gameObjectField.activeInHierarchy; } }
	}
}
