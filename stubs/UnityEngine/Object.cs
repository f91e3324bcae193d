// Stand-in for UnityEngine (the Unity engine): Object, GameObject, Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (!Dead(o)) Engine.QueueDestroy(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Prefabs.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Prefabs.Clone(original, parent, worldPositionStays); }
		public static Object Instantiate(Object original, Transform parent) { return Prefabs.Clone(original, parent, false); }

		public static T FindObjectOfType<T>() where T : Component { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var res = new List<T>();
			foreach (var o in Engine.SceneObjects(false))
				foreach (var c in o.m_Components) if (c is T && !c.m_Destroyed) res.Add(c as T);
			return res.ToArray();
		}
	}

	public class ScriptableObject : Object { }

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws when a tag that is not
		/// defined in the project's tag list is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_InScene = Engine.s_BuildingPrefab == 0;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (m_InScene) Engine.s_Roots.Add(this);
		}
		internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		internal bool ActiveChain { get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; } }
		public bool activeInHierarchy { get { return m_InScene && !m_Destroyed && ActiveChain; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) { if (now) Engine.Activate(this); else Engine.Deactivate(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// An abstract type is swapped for a concrete subclass: Prefabs.Concrete picks
			// SpriteRenderer for Renderer, otherwise the first matching type it finds. Unity does
			// not create abstract components and gives null with an error.
			if (type.IsAbstract) type = Prefabs.Concrete(type);
			if (typeof(Transform).IsAssignableFrom(type)) { if (type == typeof(RectTransform)) Engine.MakeRect(this); return m_Transform; }
			if (Engine.IsUIType(type)) Engine.MakeRect(this);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			c.OnAdded();
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { var l = InChildren<T>(true); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return InChildren<T>(false).ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				var c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
		// Active objects only, depth first; first: stop at the first match.
		List<T> InChildren<T>(bool first) { var l = new List<T>(); if (ActiveChain) Collect(l, first); return l; }
		void Collect<T>(List<T> list, bool first)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && c is T) { list.Add((T)(object)c); if (first) return; }
			foreach (var ch in m_Transform.m_Children.ToArray())
			{
				if (!ch.m_GameObject.m_ActiveSelf) continue;
				ch.m_GameObject.Collect(list, first);
				if (first && list.Count > 0) return;
			}
		}

		public static GameObject Find(string path)
		{
			if (path.StartsWith("/")) path = path.Substring(1);
			if (path.Contains("/"))
			{
				var t = Engine.FindPath(path);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (var o in Engine.SceneObjects(true)) if (o.name == path) return o;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_EnableCalled;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject == null ? "" : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		internal virtual bool IsEnabled { get { return true; } }
		internal virtual void OnAdded() { }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal override bool IsEnabled { get { return m_Enabled; } }
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!m_Awoken || m_Destroyed || !m_GameObject.activeInHierarchy) return;
				if (value) Engine.CallEnable(this); else Engine.CallDisable(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.s_Coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done, m_EndOfFrame;
		internal float m_WaitUntil;
		internal int m_ResumeFrame;
		internal Coroutine m_WaitFor;
		internal Coroutine(MonoBehaviour owner, IEnumerator e) { m_Owner = owner; m_Stack.Push(e); }
	}
	public sealed class WaitForSeconds { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The header text is dropped, whereas Unity's HeaderAttribute keeps it in a public header
	/// field that labels the inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
