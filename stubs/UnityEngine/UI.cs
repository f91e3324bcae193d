// Stand-in for UnityEngine (the Unity engine): UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems (with the engine-side PointerInput), empty namespaces.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { public abstract void RemoveAllListeners(); }
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public override void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public override void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke(T0 arg) { foreach (var c in m_Calls.ToArray()) c(arg); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		Color m_Color = Color.white;
		bool m_RaycastTarget = true;
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Image : Graphic
	{
		Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public void SetNativeSize() { if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
	}

	public class Text : Graphic
	{
		string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Selectable : Behaviour, IPointerDownHandler
	{
		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		// A Button or Toggle comes with its target graphic, an Image.
		internal override void OnAdded() { if ((this is Button || this is Toggle) && GetComponent<Graphic>() == null) gameObject.AddComponent<Image>(); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) m_OnClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		ToggleEvent m_OnValueChanged = new ToggleEvent();
		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.m_Toggles.Remove(this);
				m_Group = value;
				if (value == null) return;
				if (!value.m_Toggles.Contains(this)) value.m_Toggles.Add(this);
				if (m_IsOn) value.NotifyToggleOn(this);
			}
		}
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				// Switching off the group's only lit toggle is refused, as Unity does while
				// allowSwitchOff is false. This ToggleGroup has no allowSwitchOff to change that.
				if (m_Group != null && !value && !m_Group.AnyOtherOn(this)) value = true;
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyToggleOn(this);
				m_OnValueChanged.Invoke(value);
			}
		}
		/// <summary>
		/// Only the field is set here. Unity's SetIsOnWithoutNotify still lets the group switch the
		/// other toggles off.
		/// </summary>
		public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
	}

	public class ToggleGroup : Behaviour
	{
		internal List<Toggle> m_Toggles = new List<Toggle>();
		internal bool AnyOtherOn(Toggle t) { foreach (var o in m_Toggles) if (o != t && o && o.isOn) return true; return false; }
		internal void NotifyToggleOn(Toggle t) { foreach (var o in m_Toggles.ToArray()) if (o != t && o && o.isOn) o.isOn = false; }
	}

	public class Slider : Selectable
	{
		float m_Value;
		/// <summary>
		/// The value is stored unclamped and raises no event, unlike Unity, which clamps it to the
		/// slider's range and fires onValueChanged.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = value; } }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		SubmitEvent m_OnEndEdit = new SubmitEvent();
		string m_Text = "";
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition { get; set; }
	}
	public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }

		/// <summary>
		/// A hit can be any object with an enabled raycast-target Graphic under a Canvas, whether
		/// or not a GraphicRaycaster exists, unlike Unity, which casts only through raycaster
		/// components. Each box is centred on its transform and unrotated. Later scene objects are
		/// taken as on top.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			var hits = new List<GameObject>();
			foreach (var go in Engine.SceneObjects(true))
			{
				bool target = false;
				foreach (var c in go.m_Components)
				{
					var g = c as UI.Graphic;
					if (g != null && !g.m_Destroyed && g.enabled && g.raycastTarget) { target = true; break; }
				}
				if (!target) continue;
				var rt = go.transform as RectTransform;
				var canvas = go.GetComponentInParent<Canvas>();
				if (rt == null || canvas == null) continue;
				var cam = canvas.ScreenCamera;
				Vector2 centre = cam == null ? (Vector2)rt.position : (Vector2)cam.WorldToScreenPoint(rt.position);
				float k = cam == null ? 1f : cam.PixelsPerUnit;
				var s = rt.lossyScale;
				float w = Math.Abs(rt.sizeDelta.x * s.x * k), h = Math.Abs(rt.sizeDelta.y * s.y * k);
				var p = eventData.position;
				if (Math.Abs(p.x - centre.x) <= w / 2 && Math.Abs(p.y - centre.y) <= h / 2) hits.Add(go);
			}
			for (int i = hits.Count - 1; i >= 0; i--) raycastResults.Add(new RaycastResult { gameObject = hits[i] });
		}
	}

	// Engine-side: the host's and tests' finger. Presses, releases and clicks go the way Unity's input module sends them.
	public static class PointerInput
	{
		static GameObject s_Target, s_Press;
		static bool s_Forced;

		static GameObject Top(Vector2 pos)
		{
			if (EventSystem.current == null) return null;
			var l = new List<RaycastResult>();
			EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = pos }, l);
			return l.Count > 0 ? l[0].gameObject : null;
		}
		static List<T> Handlers<T>(GameObject go) where T : class
		{
			var l = new List<T>();
			foreach (var c in go.m_Components)
			{
				var b = c as Behaviour;
				if (c is T && !c.m_Destroyed && (b == null || b.isActiveAndEnabled)) l.Add(c as T);
			}
			return l;
		}
		static GameObject HandlerUp<T>(GameObject go) where T : class
		{
			for (var t = go == null ? null : go.transform; t != null; t = t.m_Parent) if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}
		static void Send<T>(GameObject go, Action<T> act) where T : class
		{
			if (go == null || !go) return;
			foreach (var h in Handlers<T>(go))
			{
				try { act(h); } catch (Exception e) { Engine.LogException(e); }
			}
		}

		public static GameObject Press(Vector2 screenPos)
		{
			var top = Top(screenPos);
			DoPress(top, screenPos, false);
			return top;
		}
		public static GameObject PressObject(GameObject go)
		{
			DoPress(go, ScreenPoint(go), true);
			return go;
		}
		static void DoPress(GameObject top, Vector2 pos, bool forced)
		{
			s_Target = top; s_Forced = forced; s_Press = null;
			if (top == null) return;
			var data = new PointerEventData(EventSystem.current) { position = pos };
			var down = HandlerUp<IPointerDownHandler>(top);
			Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
			s_Press = down ?? HandlerUp<IPointerClickHandler>(top);
		}
		public static void Release(Vector2 screenPos)
		{
			if (s_Target == null) return;
			var press = s_Press;
			bool click = s_Forced || (press != null && HandlerUp<IPointerClickHandler>(Top(screenPos)) == press);
			s_Target = s_Press = null; s_Forced = false;
			var data = new PointerEventData(EventSystem.current) { position = screenPos };
			if (click && press != null && press.activeInHierarchy) Send<IPointerClickHandler>(press, h => h.OnPointerClick(data));
		}
		public static bool IsOverUI(Vector2 screenPos) { return Top(screenPos) != null; }
		public static Vector2 ScreenPoint(GameObject go)
		{
			var t = go.transform;
			var canvas = go.GetComponentInParent<Canvas>();
			if (t is RectTransform && canvas != null)
			{
				var cam = canvas.ScreenCamera;
				return cam == null ? (Vector2)t.position : (Vector2)cam.WorldToScreenPoint(t.position);
			}
			var main = Camera.main;
			return main == null ? (Vector2)t.position : (Vector2)main.WorldToScreenPoint(t.position);
		}
	}
}

namespace UnityEngine.SceneManagement { internal static class SceneManagementPlaceholder { } }  // stand-in: namespace only used by `using`
namespace UnityEngine.SocialPlatforms { internal static class SocialPlatformsPlaceholder { } }  // stand-in: namespace only used by `using`
namespace UnityEngine.UI.Extensions { internal static class ExtensionsPlaceholder { } }        // stand-in: namespace only used by `using`
