// Stand-in for the Unity engine: plain physics. Rigidbodies of mass 1 move by their velocity and
// gravity in the fixed step; colliders are boxes around their transforms; OnTriggerEnter is sent
// when two boxes begin to overlap; rays and lines are cast against the boxes with a layer mask.
// Rotation is not simulated and solid colliders do not push each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }

		// Only the push: the turn the off-centre force would give is not simulated.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		// Kept as state only (unit inertia).
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch(mode)
			{
				case ForceMode.VelocityChange: return f;
				case ForceMode.Impulse: return f / mass;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				default: return f / mass * Time.fixedDeltaTime;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The box this collider fills in its transform's space.
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }

		// The rigidbody on this object or the nearest parent, which moves the collider.
		internal Rigidbody Body
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
					if(t.GetComponent<Rigidbody>())
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal void Box(out Vector3 min, out Vector3 max) { Physics.Box(transform, LocalCenter, LocalSize, out min, out max); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;

		internal override Vector3 LocalCenter { get { return center; } }

		internal override Vector3 LocalSize
		{
			get
			{
				float d = 2 * radius, l = Math.Max(height, d);
				return new Vector3(direction == 0 ? l : d, direction == 1 ? l : d, direction == 2 ? l : d);
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.Body; } }
	}

	public struct LayerMask
	{
		// Layer names as set in the project; the host adds its own with SetLayerName.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static void SetLayerName(int layer, string name) { names[layer] = name; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Pairs of colliders (by instance id) that overlapped at the last step.
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		internal static void ResetState()
		{
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
		}

		internal static void Step(float dt)
		{
			foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if(body.isKinematic)
					continue;
				if(body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}

			// As in Unity, a trigger fires only when one of the two is moved by a rigidbody.
			Collider[] all = Colliders();
			Vector3[] min = new Vector3[all.Length], max = new Vector3[all.Length];
			for(int i = 0; i < all.Length; i++)
				all[i].Box(out min[i], out max[i]);
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for(int i = 0; i < all.Length; i++)
				for(int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					if(!(a.isTrigger || b.isTrigger) || !(a.Body || b.Body))
						continue;
					if(min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y || min[i].z >= max[j].z || min[j].z >= max[i].z)
						continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					(int, int) key = ia < ib ? (ia, ib) : (ib, ia);
					now.Add(key);
					if(!touching.Contains(key))
						entered.Add((a, b));
				}
			touching = now;
			foreach((Collider a, Collider b) in entered)
			{
				Enter(a, b);
				Enter(b, a);
			}
		}

		static void Enter(Collider self, Collider other)
		{
			if(self.Live && other.Live)
				self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}

		static Collider[] Colliders() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray(); }

		// The axis-aligned box around a box of the given size and centre in t's space.
		internal static void Box(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 s = t.lossyScale, c = t.TransformPoint(center);
			Quaternion q = t.rotation;
			Vector3 ex = q * new Vector3(size.x * s.x / 2, 0, 0), ey = q * new Vector3(0, size.y * s.y / 2, 0), ez = q * new Vector3(0, 0, size.z * s.z / 2);
			Vector3 e = new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x), Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y), Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
			min = c - e;
			max = c + e;
		}

		// Rays that start inside a box do not hit it, as in Unity.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach(Collider c in Colliders())
			{
				if((layerMask & 1 << c.gameObject.layer) == 0)
					continue;
				Vector3 min, max;
				c.Box(out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for(int i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if(d == 0)
					{
						if(o < min[i] || o > max[i])
							far = float.NegativeInfinity;
						continue;
					}
					float t0 = (min[i] - o) / d, t1 = (max[i] - o) / d;
					near = Math.Max(near, Math.Min(t0, t1));
					far = Math.Min(far, Math.Max(t0, t1));
				}
				if(near > far || near < 0 || near > maxDistance || found && near >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
			}
			return found;
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
		}
	}
}
