// Stand-in for the Unity engine: cameras as a plain orthographic mapping between screen pixels and
// the world, and renderers that keep their state and learn when they enter or leave the main
// camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float near = 0.3f, far = 1000f;

		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }

		// Screen pixels (z: distance in front of the camera) to the world; the camera looks along its forward axis.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Transform t = transform;
			float nx = (position.x - r.x) / r.width * 2 - 1, ny = (position.y - r.y) / r.height * 2 - 1;
			return t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize) + t.forward * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Transform t = transform;
			Vector3 d = position - t.position;
			float nx = Vector3.Dot(d, t.right) / (orthographicSize * aspect), ny = Vector3.Dot(d, t.up) / orthographicSize;
			return new Vector3(r.x + (nx + 1) / 2 * r.width, r.y + (ny + 1) / 2 * r.height, Vector3.Dot(d, t.forward));
		}

		// Starts on the near plane and runs along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, near)), transform.forward);
		}

		bool Sees(Renderer renderer)
		{
			Vector3 min, max;
			Physics.Box(renderer.transform, Vector3.zero, Vector3.one, out min, out max);
			Transform t = transform;
			Vector3 c = (min + max) / 2 - t.position, e = (max - min) / 2;
			float f = Vector3.Dot(c, t.forward), fe = Reach(e, t.forward);
			return Math.Abs(Vector3.Dot(c, t.right)) - Reach(e, t.right) <= orthographicSize * aspect
				&& Math.Abs(Vector3.Dot(c, t.up)) - Reach(e, t.up) <= orthographicSize
				&& f + fe >= near && f - fe <= far;
		}

		static float Reach(Vector3 extents, Vector3 axis)
		{
			return Math.Abs(axis.x) * extents.x + Math.Abs(axis.y) * extents.y + Math.Abs(axis.z) * extents.z;
		}

		static readonly List<Renderer> shown = new List<Renderer>();

		// Once a frame: a renderer is visible while its unit box around its transform is in the main
		// camera's view; OnBecameVisible and OnBecameInvisible are sent on change. Renderers that
		// went inactive are no longer visible, without a message.
		internal static void UpdateVisibility()
		{
			Camera cam = main;
			Renderer[] renderers = FindObjectsOfType<Renderer>();
			HashSet<Renderer> active = new HashSet<Renderer>(renderers);
			foreach(Renderer r in shown)
				if(!active.Contains(r))
					r.visible = false;
			shown.Clear();
			foreach(Renderer r in renderers)
			{
				if(!r || !r.gameObject.activeInHierarchy)
				{
					r.visible = false;
					continue;
				}
				bool now = r.enabled && cam != null && cam.Sees(r);
				if(now)
					shown.Add(r);
				if(now == r.visible)
					continue;
				r.visible = now;
				r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] internal bool visible;
		[NonSerialized] bool ownMaterial;

		public bool isVisible { get { return visible; } }

		// As in Unity, the first use gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if(!ownMaterial && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
	}
}
