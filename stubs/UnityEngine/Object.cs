// Stand-in for the Unity engine: the base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null), Destroy at the end of the frame, Instantiate that
// clones a GameObject tree, and the scene queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] readonly int instanceId = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		/// <summary>
		/// Gives the short type name, as in "Cube (GameObject)", whereas Unity gives the full name
		/// with its namespace, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if(aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if(obj)
				Host.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if(obj)
				Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if(go)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in GameObject.all.ToArray())
				if(go.activeInHierarchy)
				{
					if(type.IsInstanceOfType(go))
						found.Add(go);
					foreach(Component c in go.components)
						if(c && type.IsInstanceOfType(c))
							found.Add(c);
				}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Transform t = go.transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
				if(pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.RefreshActive();
			return original is GameObject ? clone : map[original];
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfField = source.activeSelfField;
			go.transform.parentField = parent;
			if(parent != null)
				parent.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source.transform] = go.transform;
			foreach(Component c in source.components)
				if(c && !(c is Transform))
					map[c] = go.AttachComponent(c.GetType());
			foreach(Transform child in source.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			go.asset = false;
			return go;
		}

		// Copies what Unity would serialize: the fields of the engine's and plug-ins' own classes,
		// and the public or [SerializeField] fields of the scripts; references inside the cloned tree
		// are pointed at the clones.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for(Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				bool script = type.Assembly != typeof(Object).Assembly && type.Assembly.GetName().Name != "Plugins";
				foreach(FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly && script)
						continue;
					if(script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if(!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if(value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				for(int i = 0; i < array.Length; i++)
					array.SetValue(CloneValue(array.GetValue(i), map), i);
				return array;
			}
			if(value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in (IList)value)
					list.Add(CloneValue(item, map));
				return list;
			}
			// Any other reference, such as an instance of a plain [Serializable] class, ends up
			// shared by the original and the clone in this stub, whereas Unity gives the clone its
			// own copy.
			return value;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
