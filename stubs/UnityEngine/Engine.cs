// Stand-in for UnityEngine (the Unity engine): the frame loop and lifecycle (Engine), Time, Screen, Application, PlayerPrefs, Debug, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static event Action FrameUpdate;

		internal static int s_BuildingPrefab;
		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<Component> s_Live = new List<Component>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<Object> s_DestroyQueue = new List<Object>();

		class Hooks { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, Pause, Focus; public bool Frame; }
		static Dictionary<Type, Hooks> s_Hooks = new Dictionary<Type, Hooks>();

		static Hooks HooksOf(Type t)
		{
			Hooks h;
			if (s_Hooks.TryGetValue(t, out h)) return h;
			h = new Hooks
			{
				Awake = Find(t, "Awake", false), OnEnable = Find(t, "OnEnable", false), Start = Find(t, "Start", false),
				Update = Find(t, "Update", false), LateUpdate = Find(t, "LateUpdate", false), OnDisable = Find(t, "OnDisable", false),
				OnDestroy = Find(t, "OnDestroy", false), Pause = Find(t, "OnApplicationPause", true), Focus = Find(t, "OnApplicationFocus", true),
			};
			h.Frame = h.Start != null || h.Update != null || h.LateUpdate != null || h.Pause != null || h.Focus != null;
			s_Hooks[t] = h;
			return h;
		}
		static MethodInfo Find(Type t, string name, bool boolArg)
		{
			for (var k = t; k != null && k != typeof(Object); k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (boolArg ? ps.Length == 1 && ps[0].ParameterType == typeof(bool) : ps.Length == 0) return m;
				}
			return null;
		}
		static void Call(Component c, MethodInfo m, object arg = null)
		{
			if (m == null) return;
			try { m.Invoke(c, arg == null ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}
		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- lifecycle ----
		internal static void Wake(Component c)
		{
			var h = HooksOf(c.GetType());
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (h.Frame) s_Live.Add(c);
				Call(c, h.Awake);
			}
			if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
			if (c.IsEnabled) CallEnable(c);
		}
		internal static void CallEnable(Component c)
		{
			if (c.m_EnableCalled) return;
			c.m_EnableCalled = true;
			Call(c, HooksOf(c.GetType()).OnEnable);
		}
		internal static void CallDisable(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			Call(c, HooksOf(c.GetType()).OnDisable);
		}
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!c.m_Destroyed) Wake(c);
			}
			foreach (var ch in go.m_Transform.m_Children.ToArray()) if (ch.m_GameObject.m_ActiveSelf) Activate(ch.m_GameObject);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray()) Disable(c);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) Deactivate(ch.m_GameObject);
		}
		internal static void SetInScene(GameObject go, bool inScene)
		{
			go.m_InScene = inScene;
			foreach (var ch in go.m_Transform.m_Children) SetInScene(ch.m_GameObject, inScene);
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o) { if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o); }
		static void Disable(Component c)
		{
			foreach (var co in s_Coroutines) if (ReferenceEquals(co.m_Owner, c)) co.m_Done = true;
			CallDisable(c);
		}
		// Disabled (a no-op if it already is), then OnDestroy.
		static void Kill(Component c)
		{
			Disable(c);
			if (c.m_Awoken) Call(c, HooksOf(c.GetType()).OnDestroy);
			c.m_Destroyed = true;
		}
		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				var t = go.m_Transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(go);
				t.m_Parent = null;
				DestroyTree(go);
				return;
			}
			var c = o as Component;
			if (c == null) { o.m_Destroyed = true; return; }
			// Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
			// a Transform and logs an error instead.
			if (c is Transform) { DestroyNow(c.m_GameObject); return; }
			Kill(c);
			c.m_GameObject.m_Components.Remove(c);
		}
		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed) Kill(c);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
			go.m_Destroyed = true;
		}

		// ---- frame loop ----
		public static void Step()
		{
			Time.s_FrameCount++;
			// Both times are fixed for every step here: unscaled is 1/30 s, and scaled is that
			// times timeScale. In Unity they are measured from the real time each frame took.
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			s_Live.RemoveAll(c => c.m_Destroyed);
			foreach (var c in s_Live.ToArray())
			{
				if (c.m_Destroyed || c.m_Started || !c.IsEnabled || !c.m_GameObject.activeInHierarchy) continue;
				c.m_Started = true;
				Call(c, HooksOf(c.GetType()).Start);
			}
			foreach (var c in s_Live.ToArray())
				if (Ready(c)) Call(c, HooksOf(c.GetType()).Update);
			var fu = FrameUpdate;
			if (fu != null)
				foreach (Action a in fu.GetInvocationList())
				{
					try { a(); } catch (Exception e) { LogException(e); }
				}
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_EndOfFrame) continue;
				if (co.m_WaitFor != null && !co.m_WaitFor.m_Done) continue;
				if (Time.s_FrameCount < co.m_ResumeFrame || Time.time + 1e-4f < co.m_WaitUntil) continue;
				Advance(co);
			}
			foreach (var c in s_Live.ToArray())
				if (Ready(c)) Call(c, HooksOf(c.GetType()).LateUpdate);
			foreach (var co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_EndOfFrame) Advance(co);
			s_Coroutines.RemoveAll(co => co.m_Done);
			while (s_DestroyQueue.Count > 0)
			{
				var q = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (var o in q) DestroyNow(o);
			}
		}
		static bool Ready(Component c) { return !c.m_Destroyed && c.m_Started && c.IsEnabled && c.m_GameObject.activeInHierarchy; }

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n; i++) Step();
		}

		internal static void Advance(Coroutine co)
		{
			co.m_WaitFor = null; co.m_WaitUntil = 0; co.m_ResumeFrame = 0; co.m_EndOfFrame = false;
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0 || co.m_Owner.m_Destroyed) { co.m_Done = true; break; }
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.m_Done = true; break; }
				if (co.m_Done) break;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				var ws = y as WaitForSeconds;
				if (ws != null) { co.m_WaitUntil = Time.time + ws.m_Seconds; co.m_ResumeFrame = Time.s_FrameCount + 1; return; }
				if (y is WaitForEndOfFrame) { co.m_EndOfFrame = true; return; }
				var c2 = y as Coroutine;
				if (c2 != null) { co.m_WaitFor = c2; co.m_ResumeFrame = Time.s_FrameCount + 1; return; }
				var e2 = y as IEnumerator;
				if (e2 != null) { co.m_Stack.Push(e2); continue; }
				co.m_ResumeFrame = Time.s_FrameCount + 1;
				return;
			}
		}

		public static void SendApplicationPause(bool paused) { Broadcast(h => h.Pause, paused); }
		public static void SendApplicationFocus(bool focus) { Broadcast(h => h.Focus, focus); }
		static void Broadcast(Func<Hooks, MethodInfo> hook, bool arg) { foreach (var c in s_Live.ToArray()) if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, hook(HooksOf(c.GetType())), arg); }

		// ---- scene helpers ----
		internal static List<GameObject> SceneObjects(bool activeOnly)
		{
			var l = new List<GameObject>();
			foreach (var r in s_Roots.ToArray()) Walk(r, l, activeOnly);
			return l;
		}
		static void Walk(GameObject go, List<GameObject> l, bool activeOnly)
		{
			if (go.m_Destroyed || (activeOnly && !go.m_ActiveSelf)) return;
			l.Add(go);
			foreach (var ch in go.m_Transform.m_Children) Walk(ch.m_GameObject, l, activeOnly);
		}
		internal static List<Transform> RootTransforms() { return s_Roots.ConvertAll(g => g.m_Transform); }
		internal static Transform FindPath(string path)
		{
			path = path.TrimStart('/');
			int i = path.IndexOf('/');
			string first = i < 0 ? path : path.Substring(0, i);
			foreach (var r in s_Roots)
			{
				if (r.name != first) continue;
				var t = i < 0 ? r.m_Transform : r.m_Transform.Find(path.Substring(i + 1));
				if (t != null) return t;
			}
			return null;
		}
		internal static bool IsUIType(Type t)
		{
			return typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t) || typeof(UI.ScrollRect).IsAssignableFrom(t)
				|| typeof(Canvas).IsAssignableFrom(t);
		}
		internal static RectTransform MakeRect(GameObject go)
		{
			var old = go.m_Transform;
			var rt = old as RectTransform;
			if (rt != null) return rt;
			rt = new RectTransform();
			rt.CopyFrom(old);
			rt.m_GameObject = go;
			rt.m_Awoken = old.m_Awoken;
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			foreach (var ch in rt.m_Children) ch.m_Parent = rt;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			old.m_Destroyed = true;
			return rt;
		}
	}

	public static class Time
	{
		internal static int s_FrameCount;
		public static float deltaTime, unscaledDeltaTime, time;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1080 by 1920 pixels in this stub. Unity reports the real display or
		/// window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum NetworkReachability { NotReachable }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				// The folder comes from the GAME_DATA_DIR environment variable, or else a "save"
				// folder under the working directory, and is created on every read. Unity gives a
				// fixed folder for each platform.
				string p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Always NotReachable here. Unity reports the device's actual connection state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Data;
		static string s_File;
		static Dictionary<string, string> Data
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (s_Data == null || f != s_File)
				{
					s_File = f;
					s_Data = File.Exists(f) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
				}
				return s_Data;
			}
		}
		static string Get(string key, char kind) { string v; return Data.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }
		/// <summary>
		/// Each set rewrites the whole playerprefs.json file at once. Unity keeps changes in memory
		/// until PlayerPrefs.Save or a normal quit.
		/// </summary>
		static void Set(string key, char kind, string v) { Data[key] = kind + ":" + v; Save(); }
		public static int GetInt(string key, int def = 0) { var v = Get(key, 'i'); return v == null ? def : int.Parse(v); }
		public static string GetString(string key, string def = "") { return Get(key, 's') ?? def; }
		public static void SetInt(string key, int v) { Set(key, 'i', v.ToString()); }
		public static void SetString(string key, string v) { Set(key, 's', v ?? ""); }
		static void Save() { var d = Data; File.WriteAllText(s_File, System.Text.Json.JsonSerializer.Serialize(d)); }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output, with a prefix on warnings and errors, instead of to
		/// Unity's console and log file.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Input
	{
		public static bool multiTouchEnabled = true;
	}
}
