// Stand-in for UnityEngine (the Unity engine): Resources (prefabs built from Resources/Layout.json and the placeholder fill) and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// Unity loads a stored asset from a Resources folder by its full path. Here Prefabs.Get
		/// cuts the name to its last path segment and builds a parentless, out-of-scene GameObject
		/// from the matching Resources/Layout.json entry and/or the component type of that name. It
		/// fills unset reference fields with placeholder child objects and caches the result, so
		/// repeated loads return the same object until it is destroyed. A name that matches neither
		/// gives null.
		/// </summary>
		public static Object Load(string name) { return Prefabs.Get(name); }
		public static T Load<T>(string name) where T : Object { return Prefabs.Get(name) as T; }
	}

	internal static class Prefabs
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		class Binding { public Component Target; public MemberInfo Member; public Type Type; public string Path; }
		class Ctx
		{
			public List<KeyValuePair<GameObject, JsonElement>> Nodes = new List<KeyValuePair<GameObject, JsonElement>>();
			public HashSet<string> Set = new HashSet<string>();
			public List<Binding> Deferred = new List<Binding>();
			public string Key(object c, string f) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(c) + ":" + f; }
		}

		static Dictionary<string, JsonElement> s_Layout;
		static Dictionary<string, GameObject> s_Cache = new Dictionary<string, GameObject>();
		static Dictionary<GameObject, List<Binding>> s_Deferred = new Dictionary<GameObject, List<Binding>>();
		static Dictionary<string, Type> s_Types;
		static List<Type> s_AllTypes;
		static int s_AsmCount;
		static Dictionary<Type, List<FieldInfo>> s_RefFields = new Dictionary<Type, List<FieldInfo>>();


		// ---- types ----
		// Assemblies load lazily: pull in everything the loaded ones reference (the game's scripts included) before scanning.
		static void LoadReferenced()
		{
			var seen = new HashSet<string>();
			var todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			foreach (var a in todo) seen.Add(a.GetName().Name);
			while (todo.Count > 0)
			{
				var a = todo.Dequeue();
				if (a.IsDynamic) continue;
				foreach (var r in a.GetReferencedAssemblies())
				{
					if (r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name == "netstandard" || r.Name == "mscorlib" || !seen.Add(r.Name)) continue;
					try { todo.Enqueue(Assembly.Load(r)); } catch (Exception) { }
				}
			}
		}
		static void ScanTypes()
		{
			if (s_Types == null) LoadReferenced();
			var asms = AppDomain.CurrentDomain.GetAssemblies();
			if (s_Types != null && asms.Length == s_AsmCount) return;
			s_AsmCount = asms.Length;
			s_Types = new Dictionary<string, Type>();
			s_AllTypes = new List<Type>();
			foreach (var a in asms)
			{
				if (a.IsDynamic) continue;
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
				foreach (var t in ts)
				{
					if (t == null || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t)) continue;
					s_AllTypes.Add(t);
					if (!s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
				}
			}
		}
		internal static Type FindType(string name) { ScanTypes(); Type t; return s_Types.TryGetValue(name, out t) ? t : null; }
		internal static Type Concrete(Type t)
		{
			if (!t.IsAbstract) return t;
			if (t == typeof(Renderer)) return typeof(SpriteRenderer);
			ScanTypes();
			foreach (var s in s_AllTypes) if (!s.IsAbstract && t.IsAssignableFrom(s)) return s;
			throw new ArgumentException("no concrete component type for " + t.Name);
		}

		// ---- layout ----
		static Dictionary<string, JsonElement> Layout
		{
			get
			{
				if (s_Layout != null) return s_Layout;
				s_Layout = new Dictionary<string, JsonElement>();
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", "Layout.json");
				if (!File.Exists(f)) return s_Layout;
				using (var doc = JsonDocument.Parse(File.ReadAllText(f), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
					foreach (var p in doc.RootElement.EnumerateObject()) s_Layout[p.Name] = p.Value.Clone();
				return s_Layout;
			}
		}

		internal static GameObject Get(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			name = name.Substring(name.LastIndexOf('/') + 1);
			GameObject go;
			if (s_Cache.TryGetValue(name, out go) && (go == null || !go.m_Destroyed)) return go;
			go = Layout.ContainsKey(name) || FindType(name) != null ? Build(name) : null;
			s_Cache[name] = go;
			return go;
		}

		static GameObject Build(string name)
		{
			Engine.s_BuildingPrefab++;
			try
			{
				var root = new GameObject(name);
				var type = FindType(name);
				if (type != null) root.AddComponent(type);
				var ctx = new Ctx();
				JsonElement node;
				if (Layout.TryGetValue(name, out node)) Structure(root, node, ctx);
				foreach (var n in ctx.Nodes) Fields(n.Key, n.Value, ctx);
				foreach (var n in ctx.Nodes) { JsonElement a; if (n.Value.TryGetProperty("active", out a)) n.Key.m_ActiveSelf = a.GetBoolean(); }
				FillTree(root, 0, ctx);
				if (ctx.Deferred.Count > 0) s_Deferred[root] = ctx.Deferred;
				return root;
			}
			finally { Engine.s_BuildingPrefab--; }
		}

		static void Structure(GameObject go, JsonElement node, Ctx ctx)
		{
			ctx.Nodes.Add(new KeyValuePair<GameObject, JsonElement>(go, node));
			JsonElement v;
			if (node.TryGetProperty("components", out v))
				foreach (var c in v.EnumerateArray())
				{
					var t = FindType(c.GetString());
					if (t == null) { Debug.LogWarning("Layout: no component type " + c.GetString() + " (on " + go.name + ")"); continue; }
					bool has = false;
					foreach (var e in go.m_Components) if (e.GetType() == t) has = true;
					if (!has) go.AddComponent(t);
				}
			if (node.TryGetProperty("rect", out v))
			{
				var r = Engine.MakeRect(go);
				r.localPosition = new Vector3(Num(v, 0), Num(v, 1), 0);
				r.sizeDelta = new Vector2(Num(v, 2), Num(v, 3));
			}
			if (node.TryGetProperty("pos", out v)) go.transform.localPosition = new Vector3(Num(v, 0), Num(v, 1), Num(v, 2));
			if (node.TryGetProperty("children", out v))
				foreach (var c in v.EnumerateArray())
				{
					JsonElement n;
					var ch = new GameObject(c.TryGetProperty("name", out n) ? n.GetString() : "GameObject");
					ch.transform.SetParent(go.transform, false);
					Structure(ch, c, ctx);
				}
		}
		static float Num(JsonElement a, int i) { return a.GetArrayLength() > i ? (float)a[i].GetDouble() : 0f; }

		static void Fields(GameObject go, JsonElement node, Ctx ctx)
		{
			JsonElement v;
			if (node.TryGetProperty("fields", out v))
				foreach (var p in v.EnumerateObject())
				{
					bool found = false;
					foreach (var c in go.m_Components.ToArray())
					{
						var f = FindField(c.GetType(), p.Name);
						if (f == null) continue;
						found = true;
						Assign(c, f, f.FieldType, p.Value, go, ctx);
					}
					if (!found) Debug.LogWarning("Layout: no field " + p.Name + " on " + go.name);
				}
			if (node.TryGetProperty("set", out v))
				foreach (var p in v.EnumerateObject())
				{
					int dot = p.Name.IndexOf('.');
					string cn = p.Name.Substring(0, dot), mn = p.Name.Substring(dot + 1);
					Component comp = null;
					foreach (var c in go.m_Components)
						for (var k = c.GetType(); k != null && comp == null; k = k.BaseType) if (k.Name == cn) comp = c;
					if (comp == null) { Debug.LogWarning("Layout: no component " + cn + " on " + go.name); continue; }
					var f = FindField(comp.GetType(), mn);
					if (f != null) { Assign(comp, f, f.FieldType, p.Value, go, ctx); continue; }
					PropertyInfo pi = null;
					for (var k = comp.GetType(); k != null && pi == null; k = k.BaseType) pi = k.GetProperty(mn, All);
					if (pi != null) Assign(comp, pi, pi.PropertyType, p.Value, go, ctx);
					else Debug.LogWarning("Layout: no member " + p.Name + " on " + go.name);
				}
		}
		static FieldInfo FindField(Type t, string name)
		{
			for (var k = t; k != null && k != typeof(Object); k = k.BaseType) { var f = k.GetField(name, All); if (f != null) return f; }
			return null;
		}
		static void SetMember(object target, MemberInfo m, object value)
		{
			var f = m as FieldInfo;
			if (f != null) f.SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
		}
		static void Assign(Component c, MemberInfo m, Type type, JsonElement v, GameObject go, Ctx ctx)
		{
			ctx.Set.Add(ctx.Key(c, m.Name));
			if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("/") && typeof(Object).IsAssignableFrom(type))
			{
				ctx.Deferred.Add(new Binding { Target = c, Member = m, Type = type, Path = v.GetString() });
				return;
			}
			try { SetMember(c, m, Convert(v, type, go)); }
			catch (Exception e) { Debug.LogWarning("Layout: cannot set " + m.Name + " on " + go.name + ": " + e.Message); }
		}
		static object Convert(JsonElement v, Type t, GameObject go)
		{
			if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
			{
				if (t == typeof(Sprite)) return Sprite.Blank(v.GetString());
				string path = v.GetString();
				var target = path.StartsWith("/") ? FindScene(path) : Resolve(go, path);
				if (target == null) Debug.LogWarning("Layout: no object " + path + " from " + go.name);
				return As(target, t);
			}
			if (v.ValueKind == JsonValueKind.Array)
			{
				var et = ElementType(t);
				var items = new List<object>();
				foreach (var e in v.EnumerateArray()) items.Add(Convert(e, et, go));
				return MakeCollection(t, et, items);
			}
			if (t.IsEnum) return Enum.Parse(t, v.GetString());
			if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetBoolean();
			if (v.ValueKind == JsonValueKind.String) return v.GetString();
			if (v.ValueKind == JsonValueKind.Number) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			return null;
		}
		static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object); }
		static object MakeCollection(Type t, Type et, List<object> items)
		{
			if (t.IsArray)
			{
				var a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			var l = (IList)Activator.CreateInstance(t);
			foreach (var i in items) l.Add(i);
			return l;
		}
		static GameObject FindScene(string path) { var t = Engine.FindPath(path); return t == null ? null : t.gameObject; }
		static GameObject Resolve(GameObject go, string path)
		{
			var t = go.transform;
			foreach (var part in path.Split('/'))
			{
				if (t == null) return null;
				if (part == "." || part.Length == 0) continue;
				t = part == ".." ? t.m_Parent : t.Find(part);
			}
			return t == null ? null : t.gameObject;
		}
		static object As(GameObject g, Type t)
		{
			if (g == null) return null;
			if (t == typeof(GameObject)) return g;
			if (t == typeof(Transform)) return g.transform;
			if (t == typeof(RectTransform)) return Engine.MakeRect(g);
			return (object)g.GetComponent(t) ?? g.AddComponent(Concrete(t));
		}

		// ---- placeholder fill ----
		static List<FieldInfo> RefFields(Type t)
		{
			List<FieldInfo> l;
			if (s_RefFields.TryGetValue(t, out l)) return l;
			l = new List<FieldInfo>();
			for (var k = t; k != null && k != typeof(Component); k = k.BaseType)
			{
				if (k.Namespace != null && k.Namespace.StartsWith("UnityEngine")) continue;
				foreach (var f in k.GetFields(All))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					var ft = f.FieldType;
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) || ft == typeof(string) || ft.IsArray
						|| (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) l.Add(f);
				}
			}
			s_RefFields[t] = l;
			return l;
		}
		static void FillTree(GameObject go, int depth, Ctx ctx)
		{
			if (depth > 6) return;
			var created = new HashSet<GameObject>();
			foreach (var c in go.m_Components.ToArray())
				foreach (var f in RefFields(c.GetType()))
				{
					if (ctx.Set.Contains(ctx.Key(c, f.Name))) continue;
					var cur = f.GetValue(c);
					if (f.FieldType == typeof(string) || f.FieldType.IsArray || f.FieldType.IsGenericType)
					{
						// Unity deserialises these as empty, never null.
						if (cur == null) f.SetValue(c, f.FieldType == typeof(string) ? "" : MakeCollection(f.FieldType, ElementType(f.FieldType), new List<object>()));
						continue;
					}
					if ((cur as Object) != null) continue;
					var t = go.transform.Find(f.Name);
					GameObject ch;
					if (t != null) ch = t.gameObject;
					else
					{
						ch = new GameObject(f.Name);
						ch.transform.SetParent(go.transform, false);
						created.Add(ch);
					}
					bool hadButton = ch.GetComponent<UI.Button>() != null;
					try { f.SetValue(c, As(ch, f.FieldType)); }
					catch (Exception e) { Debug.LogWarning("Layout: no placeholder for " + f.Name + " on " + go.name + ": " + e.Message); continue; }
					if (!hadButton && ch.GetComponent<UI.Button>() != null && ch.transform.Find("Text") == null)
					{
						var tx = new GameObject("Text");
						tx.transform.SetParent(ch.transform, false);
						tx.AddComponent<UI.Text>();
					}
				}
			foreach (var ch in go.transform.m_Children.ToArray()) FillTree(ch.m_GameObject, created.Contains(ch.m_GameObject) ? depth + 1 : depth, ctx);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects and components can be cloned here, and any other Object, such as a
			// ScriptableObject, fails this cast; Unity's Instantiate copies ScriptableObjects too.
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Engine.s_BuildingPrefab++;
			try { copy = CopyTree(srcGo, map); }
			finally { Engine.s_BuildingPrefab--; }
			foreach (var kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			copy.name = srcGo.name + "(Clone)";
			List<Binding> deferred;
			if (s_Deferred.TryGetValue(srcGo, out deferred))
				foreach (var b in deferred)
				{
					object tc;
					if (map.TryGetValue(b.Target, out tc)) SetMember(tc, b.Member, As(FindScene(b.Path), b.Type));
				}
			var st = srcGo.transform;
			var ct = copy.m_Transform;
			bool toScene = parent == null || parent.m_GameObject.m_InScene;
			if (parent != null)
			{
				ct.m_Parent = parent;
				parent.m_Children.Add(ct);
				if (worldPositionStays) { ct.position = st.position; ct.rotation = st.rotation; ct.m_LocalScale = Vector3.Div(st.lossyScale, parent.lossyScale); }
			}
			else
			{
				ct.position = st.position; ct.rotation = st.rotation;
				if (toScene) Engine.s_Roots.Add(copy);
			}
			if (toScene) { Engine.SetInScene(copy, true); Engine.Activate(copy); }
			object res;
			return map.TryGetValue(original, out res) ? (Object)res : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag };
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			if (src.m_Transform is RectTransform) Engine.MakeRect(go);
			go.m_Transform.CopyFrom(src.m_Transform);
			map[src.m_Transform] = go.m_Transform;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (var ch in src.m_Transform.m_Children)
			{
				var cc = CopyTree(ch.m_GameObject, map);
				cc.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cc.m_Transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (var k = src.GetType(); k != null && k != typeof(Component); k = k.BaseType)
			{
				if (k == typeof(Behaviour)) { ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled; continue; }
				if (k == typeof(MonoBehaviour)) continue;
				// Every instance field declared by the component's own types is copied, private
				// non-serialised ones included. Unity's Instantiate copies only serialised fields
				// and leaves the rest at the values the new object's constructor and initialisers
				// give them.
				foreach (var f in k.GetFields(All))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
				}
			}
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			return v is Object && map.TryGetValue(v, out m) ? m : v;
		}
		static object CopyValue(object v, object fresh, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) return Remap(v, map);
			// The clone gets an empty event rather than the original's listeners, whereas Unity
			// copies an event's persistent listeners onto the clone.
			if (v is UnityEventBase) return fresh ?? Activator.CreateInstance(v.GetType(), true);
			var t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			var a = v as Array;
			if (a != null)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			// Any other reference, such as a plain serialisable class instance, is not duplicated,
			// and the same holds for such instances inside arrays and lists, which are shared. The
			// clone keeps the object its own initialiser made, or shares the original's object
			// when that was null. Unity serialises such values and gives the clone independent
			// copies.
			return fresh ?? v;
		}
	}
}
