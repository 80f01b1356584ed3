// Stand-in for the Unity engine (UnityEngine): Camera (orthographic), renderers and their visibility, materials, sprites, Gizmos
// (no picture is made).
using System;

namespace UnityEngine
{
	// Every camera of the game is orthographic: the view's half height is orthographicSize, its depth lies between Unity's
	// default clip planes.
	public class Camera : Behaviour
	{
		const float NearClipPlane = 0.3f;
		const float FarClipPlane = 1000f;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.LiveComponents<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		// Half width and height of the view.
		void HalfView(out float halfW, out float halfH)
		{
			halfH = orthographicSize;
			halfW = halfH * ((float)Screen.width / Screen.height);
		}

		internal Vector3 ToCameraSpace(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = ToCameraSpace(position);
			float halfW;
			float halfH;
			HalfView(out halfW, out halfH);
			if (halfW == 0f || halfH == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// Whether a world box lies at least partly in the view; inverseRot / camPos: this camera's inverse rotation and position.
		internal bool Sees(Bounds b, Quaternion inverseRot, Vector3 camPos)
		{
			Vector3 c = inverseRot * (b.center - camPos);
			Vector3 e = Physics.BoxExtents(inverseRot, b.extents);
			if (c.z + e.z < NearClipPlane || c.z - e.z > FarClipPlane)
			{
				return false;
			}
			float halfW;
			float halfH;
			HalfView(out halfW, out halfH);
			return c.x + e.x >= -halfW && c.x - e.x <= halfW && c.y + e.y >= -halfH && c.y - e.y <= halfH;
		}
	}

	public class Renderer : Component
	{
		[NonSerialized]
		bool visible;
		[NonSerialized]
		Material instance;

		public bool isVisible
		{
			get { return visible; }
		}

		// Like Unity: the first read makes this renderer its own material (no material is set, so it starts blank).
		public Material material
		{
			get
			{
				if (instance is null)
				{
					instance = new Material();
				}
				return instance;
			}
		}

		// The object's mesh is taken as the unit cube (a quad or sprite: the unit square) at its transform.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Physics.BoxExtents(transform.rotation, Collider.Abs(transform.lossyScale) * 0.5f) * 2f); }
		}

		// After LateUpdate: visibility in the main camera, with OnBecameVisible / OnBecameInvisible on a change.
		internal static void UpdateVisibility()
		{
			Camera cam = Camera.main;
			Quaternion inverseRot = cam is null ? Quaternion.identity : Quaternion.Inverse(cam.transform.rotation);
			Vector3 camPos = cam is null ? Vector3.zero : cam.transform.position;
			foreach (Renderer r in EngineHost.AllComponents<Renderer>())
			{
				if (r.owner.IsAsset)
				{
					continue;
				}
				bool now = !(cam is null) && r.owner.IsLive && cam.Sees(r.bounds, inverseRot, camPos);
				if (now == r.visible)
				{
					continue;
				}
				r.visible = now;
				foreach (Component c in r.owner.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					{
						EngineHost.SendTo(mb, now ? "OnBecameVisible" : "OnBecameInvisible", null);
					}
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }

		internal Material()
		{
		}
	}

	public class Sprite : Object
	{
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
	}
}
