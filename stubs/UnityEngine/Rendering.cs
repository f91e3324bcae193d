// Stand-in for UnityEngine (the Unity engine): cameras, physics ray hits, renderers, particles, textures, sprites, canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static List<Camera> s_Cameras = new List<Camera>();
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				foreach (var c in s_Cameras) if (c && c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		void OnEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
		void OnDisable() { s_Cameras.Remove(this); }
		internal float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			var c = transform.position;
			float k = PixelsPerUnit;
			// This mapping is always orthographic, whatever the orthographic flag says, and it
			// ignores the camera's rotation. Unity instead uses the camera's own projection and
			// view.
			return new Vector3((world.x - c.x) * k + Screen.width / 2f, (world.y - c.y) * k + Screen.height / 2f, world.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			var c = transform.position;
			float k = PixelsPerUnit;
			return new Vector3((screen.x - Screen.width / 2f) / k + c.x, (screen.y - Screen.height / 2f) / k + c.y, c.z + screen.z);
		}
		public Ray ScreenPointToRay(Vector3 screen) { return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		// A unit box around the transform, scaled with it.
		internal bool Hit(Ray ray, out float dist)
		{
			Vector3 c = transform.position, size = transform.lossyScale;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(size.x) / 2, c.y - Math.Abs(size.y) / 2, c.z - Math.Abs(size.z) / 2 };
			float[] hi = { c.x + Math.Abs(size.x) / 2, c.y + Math.Abs(size.y) / 2, c.z + Math.Abs(size.z) / 2 };
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(a, b));
				tmax = Math.Min(tmax, Math.Max(a, b));
			}
			if (tmax < Math.Max(tmin, 0)) return false;
			dist = Math.Max(tmin, 0);
			return true;
		}
	}
	public class BoxCollider : Collider { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (var go in Engine.SceneObjects(true))
				foreach (var c in go.m_Components)
				{
					var col = c as Collider;
					float d;
					if (col != null && col.enabled && !col.m_Destroyed && col.Hit(ray, out d) && d <= maxDistance && d < best)
					{
						best = d;
						hitInfo = new RaycastHit { collider = col };
					}
				}
			return hitInfo.collider != null;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		/// <summary>
		/// Only color and name are copied, whereas Unity's copy constructor also copies the shader
		/// and all material properties.
		/// </summary>
		public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
	}

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		Material m_Shared, m_Instance;
		public int sortingOrder;
		public Material sharedMaterial { get { return m_Instance ?? (m_Shared ?? (m_Shared = new Material())); } set { m_Shared = value; m_Instance = null; } }
		public Material material { get { return m_Instance ?? (m_Instance = new Material(sharedMaterial)); } set { m_Instance = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
	public class TrailRenderer : Renderer { }
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		// Nothing is emitted; only the settings the game reads back are kept (no start delay, 5 s lifetime, emission on).
		const float StartLifetime = 5f;
		bool m_Loop = true;
		float m_Duration = 5f;

		public void Play() { }
		public void Stop() { }
		public void Clear() { }
		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(); } }

		public struct MainModule
		{
			ParticleSystem m_P;
			internal MainModule(ParticleSystem p) { m_P = p; }
			public bool loop { get { return m_P.m_Loop; } set { m_P.m_Loop = value; } }
			public float duration { get { return m_P.m_Duration; } set { m_P.m_Duration = value; } }
			public float startDelayMultiplier { get { return 0f; } }
			public float startLifetimeMultiplier { get { return StartLifetime; } }
			public MinMaxCurve startLifetime { get { return new MinMaxCurve { constantMax = StartLifetime }; } }
		}
		public struct EmissionModule
		{
			public bool enabled { get { return true; } }
			public float rateOverDistanceMultiplier { get { return 0f; } }
		}
		public struct MinMaxCurve { public float constantMax; }
	}

	public class Texture2D : Object
	{
		public int width, height;
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect, name = texture.name }; }
		public static Sprite Blank(string name) { return new Sprite { rect = new Rect(0, 0, 100, 100), name = name }; }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera { get; set; }
		internal Canvas RootCanvas
		{
			get
			{
				Canvas r = this;
				for (var t = transform.m_Parent; t != null; t = t.m_Parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; }
				return r;
			}
		}
		// The camera that maps this canvas to the screen (null: canvas units are screen pixels).
		internal Camera ScreenCamera
		{
			get
			{
				var r = RootCanvas;
				if (r.renderMode == RenderMode.ScreenSpaceOverlay) return null;
				return r.worldCamera != null ? r.worldCamera : Camera.main;
			}
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
				: cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			localPoint = rect.InverseTransformPoint(world);
			// This stub always reports true. Unity returns false when the screen ray misses the
			// rectangle's plane.
			return true;
		}
	}
}
