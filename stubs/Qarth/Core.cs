// Stand-in for the Qarth framework: singletons, event system, timer, log, random and string helpers, extension methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Qarth
{
	public class TSingleton<T> where T : class, new()
	{
		private static T s_Instance;

		public static T S
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new T();
				return s_Instance;
			}
		}
	}

	public class MonoSingleton
	{
		public static bool isApplicationQuit { get { return false; } }
	}

	public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
	{
		private static T s_Instance;

		public static T S
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = UnityEngine.Object.FindObjectOfType<T>();
					if (s_Instance == null)
						s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
					s_Instance.OnSingletonInit();
				}
				return s_Instance;
			}
		}

		public virtual void OnSingletonInit()
		{
		}
	}

	public delegate void OnEvent(int key, params object[] param);

	public enum EngineEventID
	{
		OnApplicationPauseChange = 1000,
		OnApplicationFocusChange = 1001,
	}

	public enum SDKEventID
	{
		OnPurchaseSuccess = 2000,
	}

	public class EventSystem : TSingleton<EventSystem>
	{
		private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

		internal static int ToKey<T>(T key)
		{
			return Convert.ToInt32((object)key, CultureInfo.InvariantCulture);
		}

		public bool Register<T>(T key, OnEvent fun)
		{
			int k = ToKey(key);
			List<OnEvent> list;
			if (!m_Handlers.TryGetValue(k, out list))
				m_Handlers[k] = list = new List<OnEvent>();
			if (fun == null || list.Contains(fun))
				return false;
			list.Add(fun);
			return true;
		}

		public void UnRegister<T>(T key, OnEvent fun)
		{
			List<OnEvent> list;
			if (m_Handlers.TryGetValue(ToKey(key), out list))
				list.Remove(fun);
		}

		public void Send<T>(T key, params object[] param)
		{
			int k = ToKey(key);
			List<OnEvent> list;
			if (!m_Handlers.TryGetValue(k, out list))
				return;
			foreach (var f in list.ToArray())
			{
				if (list.Contains(f))
					f(k, param);
			}
		}
	}

	public class Timer : TMonoSingleton<Timer>
	{
		private class Item
		{
			public int id;
			public Action<int> callback;
			public float delay;
			public int count;
			public bool real;
			public float due;
			public int fired;
		}

		private List<Item> m_Items = new List<Item>();
		private int m_NextId = 1;
		private float m_ScaleTime;
		private float m_RealTime;

		public float currentScaleTime { get { return m_ScaleTime; } }

		public int Post2Scale(Action<int> callback, float delay, int count = 1)
		{
			return Post(callback, delay, count, false);
		}

		public int Post2Really(Action<int> callback, float delay, int count = 1)
		{
			return Post(callback, delay, count, true);
		}

		private int Post(Action<int> callback, float delay, int count, bool real)
		{
			var item = new Item { id = m_NextId++, callback = callback, delay = delay, count = count, real = real };
			item.due = (real ? m_RealTime : m_ScaleTime) + delay;
			m_Items.Add(item);
			return item.id;
		}

		public void Cancel(int id)
		{
			m_Items.RemoveAll(i => i.id == id);
		}

		private void Update()
		{
			m_ScaleTime += Time.deltaTime;
			m_RealTime += Time.unscaledDeltaTime;
			foreach (var item in m_Items.ToArray())
			{
				float now = item.real ? m_RealTime : m_ScaleTime;
				int guard = 0;
				while (now + 0.0001f >= item.due && m_Items.Contains(item) && guard++ < 100)
				{
					int index = item.fired++;
					item.due += Math.Max(item.delay, 0.0001f);
					if (item.count > 0 && item.fired >= item.count)
						m_Items.Remove(item);
					item.callback(index);
					if (item.delay <= 0)
						break;
				}
			}
		}
	}

	public static class Log
	{
		public static void i(object msg) { Console.WriteLine(msg); }
		public static void w(object msg) { Console.WriteLine("[W] " + msg); }
		public static void e(object msg) { Console.WriteLine("[E] " + msg); }
	}

	public static class RandomHelper
	{
		private static System.Random s_Random = new System.Random();

		public static int seed { set { s_Random = new System.Random(value); } }

		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}
	}

	public static class Helper
	{
		public static Vector2 String2Vector2(string value, char separator)
		{
			var parts = value.Split(separator);
			return new Vector2(String2Float(parts[0]), String2Float(parts[1]));
		}

		public static float String2Float(string value)
		{
			float f;
			return float.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
		}
	}

	public static class QarthExtensions
	{
		public static void CallWithDelay(this MonoBehaviour mono, Action action, float delay)
		{
			mono.StartCoroutine(DelayRoutine(action, delay));
		}

		private static IEnumerator DelayRoutine(Action action, float delay)
		{
			yield return new WaitForSeconds(delay);
			action();
		}

		public static T AddMissingComponent<T>(this GameObject go) where T : Component
		{
			T com = go.GetComponent<T>();
			return com != null ? com : go.AddComponent<T>();
		}

		public static RectTransform rectTransform(this Component com)
		{
			return com == null ? null : com.transform as RectTransform;
		}

		// Moves verticalNormalizedPosition to the value over the duration (game time), one step a frame.
		public static void DoScrollVertical(this ScrollRect scroll, float value, float duration)
		{
			float start = scroll.verticalNormalizedPosition;
			float elapsed = 0;
			int id = 0;
			id = Timer.S.Post2Scale(i =>
			{
				elapsed += Time.deltaTime;
				float k = Mathf.Clamp01(elapsed / duration);
				if (scroll != null)
					scroll.verticalNormalizedPosition = start + (value - start) * k;
				if (k >= 1 || scroll == null)
					Timer.S.Cancel(id);
			}, 0, -1);
		}
	}
}
