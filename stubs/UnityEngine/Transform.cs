// Stand-in for the Unity engine: Transform with parent and children, local and world position,
// rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value) { SetParent(value, true); }

		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			if(parentField != null)
				parentField.children.Remove(this);
			parentField = value;
			if(value != null)
				value.children.Add(this);
			// Only position and rotation are restored here, so the world scale changes under a
			// scaled parent, whereas Unity also adjusts localScale to keep the world scale.
			if(worldPositionStays)
			{
				this.position = position;
				this.rotation = rotation;
			}
			gameObject.RefreshActive();
		}

		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Matches only a direct child's exact name, whereas Unity also accepts a slash-separated
		/// path such as "Arm/Hand" to reach deeper descendants.
		/// </summary>
		public Transform Find(string name)
		{
			foreach(Transform child in children)
				if(child.name == name)
					return child;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach(Transform child in children.ToArray())
				foreach(Transform t in child.Descendants())
					yield return t;
		}

		public void DetachChildren()
		{
			foreach(Transform child in children.ToArray())
				child.parent = null;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentField == null ? Vector3.one : parentField.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale;
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public enum Space { World, Self }
}
