// Stand-in for the Qarth framework: UI manager, panel registration and panels (AbstractPanel, AbstractAnimPanel).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Qarth
{
	public enum BackKeyCodeResult
	{
		NOT_PROCESS,
		PROCESS_AND_PASS,
		PROCESS_AND_BLOCK,
	}

	public enum EngineUI
	{
		FloatMessagePanel = 1000,
		MsgBoxPanel,
		MaskPanel,
		ColorFadeTransition,
		HighlightMaskPanel,
		GuideHandPanel,
	}

	public enum SDKUI
	{
		AdDisplayer = 2000,
		OfficialVersionAdPanel,
	}

	public class PanelData
	{
		public static string PREFIX_PATH { get; set; }

		public string key;
		public string path;
		public string name;
	}

	public class PageData
	{
		public static string PREFIX_PATH { get; set; }
	}

	public static class UIDataTable
	{
		private static Dictionary<string, PanelData> s_Panels = new Dictionary<string, PanelData>();
		private static bool s_ABMode;

		public static void SetABMode(bool value) { s_ABMode = value; }

		public static void AddPanelData<T>(T uiID, object factory, string path, bool isSingle = true, int sortIndex = 0)
		{
			string key = KeyOf(uiID);
			int slash = path.LastIndexOf('/');
			s_Panels[key] = new PanelData { key = key, path = path, name = slash < 0 ? path : path.Substring(slash + 1) };
		}

		// Enum keys are (enum type, value); a string is a panel name.
		internal static string KeyOf(object id)
		{
			if (id is string)
				return "name:" + id;
			return id.GetType().FullName + ":" + Convert.ToInt32(id, CultureInfo.InvariantCulture);
		}

		internal static PanelData Find(object id)
		{
			PanelData data;
			if (s_Panels.TryGetValue(KeyOf(id), out data))
				return data;
			if (id is string)
			{
				foreach (var d in s_Panels.Values)
				{
					if (d.name == (string)id)
						return d;
				}
			}
			return new PanelData { key = KeyOf(id), name = id.ToString(), path = id.ToString() };
		}
	}

	// The scene object "UIRoot" (a Canvas) with its child "UICamera" (the UI camera, 1 unit = 1 screen pixel).
	public class UIRoot
	{
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera uiCamera { get; private set; }

		internal bool alive { get { return gameObject != null && uiCamera != null; } }

		internal static UIRoot FindOrCreate()
		{
			var root = new UIRoot();
			root.gameObject = GameObject.Find("UIRoot");
			if (root.gameObject == null)
			{
				root.gameObject = new GameObject("UIRoot");
				root.gameObject.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			}
			Transform camTrans = root.gameObject.transform.Find("UICamera");
			Camera cam = camTrans != null ? camTrans.GetComponent<Camera>() : null;
			if (cam == null)
			{
				var camGo = camTrans != null ? camTrans.gameObject : new GameObject("UICamera");
				camGo.transform.SetParent(root.gameObject.transform, false);
				camGo.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
				cam = camGo.AddComponent<Camera>();
				cam.orthographic = true;
				cam.orthographicSize = Screen.height / 2f;
			}
			root.uiCamera = cam;
			Canvas canvas = root.gameObject.GetComponent<Canvas>();
			if (canvas == null)
			{
				canvas = root.gameObject.AddComponent<Canvas>();
				canvas.renderMode = RenderMode.ScreenSpaceCamera;
				canvas.worldCamera = cam;
				if (root.gameObject.GetComponent<GraphicRaycaster>() == null)
					root.gameObject.AddComponent<GraphicRaycaster>();
			}
			return root;
		}
	}

	public class UIMgr : TMonoSingleton<UIMgr>
	{
		private UIRoot m_Root;
		private List<AbstractPanel> m_Panels = new List<AbstractPanel>();
		private Dictionary<AbstractPanel, HashSet<AbstractPanel>> m_DependOwners = new Dictionary<AbstractPanel, HashSet<AbstractPanel>>();

		public UIRoot uiRoot
		{
			get
			{
				if (m_Root == null || !m_Root.alive)
					m_Root = UIRoot.FindOrCreate();
				return m_Root;
			}
		}

		public AbstractPanel OpenPanel<T>(T uiID, params object[] args) { return Open(uiID, args); }

		public AbstractPanel OpenPanel(string panelName, params object[] args) { return Open(panelName, args); }

		public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener, params object[] args)
		{
			var panel = Open(uiID, args);
			if (listener != null)
				listener(panel);
			return panel;
		}

		public void ClosePanelAsUIID<T>(T uiID)
		{
			var panel = FindPanel(uiID);
			if (panel != null)
				ClosePanel(panel);
		}

		public AbstractPanel FindPanel<T>(T uiID) { return FindByKey(UIDataTable.Find(uiID).key); }

		public AbstractPanel FindPanel(string panelName)
		{
			foreach (var p in GetOpenPanels())
			{
				if (p.panelName == panelName)
					return p;
			}
			return null;
		}

		// Engine-side: the open panels, bottom first (the last one is the topmost).
		public List<AbstractPanel> GetOpenPanels()
		{
			m_Panels.RemoveAll(p => p == null);
			var list = new List<AbstractPanel>(m_Panels);
			list.Sort((a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));
			return list;
		}

		// Engine-side: the device's back key goes to the top panel.
		public void OnBackKey()
		{
			var list = GetOpenPanels();
			if (list.Count > 0)
				list[list.Count - 1].OnBackKeyDown();
		}

		private AbstractPanel FindByKey(string key)
		{
			foreach (var p in m_Panels)
			{
				if (p != null && p.panelKey == key)
					return p;
			}
			return null;
		}

		private AbstractPanel Open(object uiID, object[] args)
		{
			PanelData data = UIDataTable.Find(uiID);
			AbstractPanel panel = FindByKey(data.key);
			Transform root = uiRoot.transform;
			if (panel == null)
			{
				var prefab = Resources.Load(data.name) as GameObject;
				GameObject go;
				if (prefab != null)
					go = UnityEngine.Object.Instantiate(prefab, root) as GameObject;
				else
				{
					go = new GameObject(data.name);
					go.transform.SetParent(root, false);
				}
				go.name = data.name;
				panel = go.GetComponent<AbstractPanel>();
				if (panel == null)
					panel = go.AddComponent<AbstractPanel>();
				panel.panelKey = data.key;
				panel.panelName = data.name;
				m_Panels.Add(panel);
			}
			panel.transform.SetAsLastSibling();
			if (!panel.gameObject.activeSelf)
				panel.gameObject.SetActive(true);
			panel.DoOpen(args ?? new object[0]);
			return panel;
		}

		internal void ClosePanel(AbstractPanel panel)
		{
			if (panel == null || !m_Panels.Contains(panel))
				return;
			m_Panels.Remove(panel);
			panel.DoClose();
			foreach (var pair in new List<KeyValuePair<AbstractPanel, HashSet<AbstractPanel>>>(m_DependOwners))
			{
				if (pair.Value.Remove(panel) && pair.Value.Count == 0)
				{
					m_DependOwners.Remove(pair.Key);
					ClosePanel(pair.Key);
				}
			}
			m_DependOwners.Remove(panel);
			panel.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(panel.gameObject);
		}

		// A depend panel sits just below its owner and stays open while any owner needs it.
		internal void OpenDependPanel(AbstractPanel owner, object uiID)
		{
			var dep = Open(uiID, new object[0]);
			if (dep == owner)
				return;
			dep.transform.SetSiblingIndex(owner.transform.GetSiblingIndex());
			HashSet<AbstractPanel> owners;
			if (!m_DependOwners.TryGetValue(dep, out owners))
				m_DependOwners[dep] = owners = new HashSet<AbstractPanel>();
			owners.Add(owner);
		}

		internal void CloseDependPanel(AbstractPanel owner, object uiID)
		{
			var dep = FindByKey(UIDataTable.Find(uiID).key);
			HashSet<AbstractPanel> owners;
			if (dep == null || !m_DependOwners.TryGetValue(dep, out owners))
				return;
			owners.Remove(owner);
			if (owners.Count == 0)
			{
				m_DependOwners.Remove(dep);
				ClosePanel(dep);
			}
		}
	}

	public class AbstractPanel : MonoBehaviour
	{
		private bool m_UIInited;
		private List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();

		internal string panelKey;
		internal string panelName;

		public AbstractPanel()
		{
		}

		internal void DoOpen(object[] args)
		{
			if (!m_UIInited)
			{
				m_UIInited = true;
				OnUIInit();
			}
			OnOpen();
			OnPanelOpen(args);
			AfterOpen();
		}

		internal virtual void AfterOpen()
		{
		}

		internal void DoClose()
		{
			OnClose();
			foreach (var e in m_Events)
				EventSystem.S.UnRegister(e.Key, e.Value);
			m_Events.Clear();
			BeforDestroy();
		}

		protected virtual void OnUIInit() { }
		protected virtual void OnOpen() { }
		protected virtual void OnPanelOpen(params object[] args) { }
		protected virtual void OnClose() { }
		protected virtual void BeforDestroy() { }

		public virtual BackKeyCodeResult OnBackKeyDown()
		{
			return BackKeyCodeResult.NOT_PROCESS;
		}

		public void CloseSelfPanel()
		{
			UIMgr.S.ClosePanel(this);
		}

		protected void RegisterEvent<T>(T key, OnEvent fun)
		{
			int k = EventSystem.ToKey(key);
			if (EventSystem.S.Register(k, fun))
				m_Events.Add(new KeyValuePair<int, OnEvent>(k, fun));
		}

		protected void OpenDependPanel<T>(T uiID) { UIMgr.S.OpenDependPanel(this, uiID); }

		protected void CloseDependPanel<T>(T uiID) { UIMgr.S.CloseDependPanel(this, uiID); }
	}

	// Show and hide "animations" are 0.2 s of real time, then OnPanelShowComplete / OnPanelHideComplete.
	public class AbstractAnimPanel : AbstractPanel
	{
		private const float ANIM_TIME = 0.2f;
		private int m_AnimTimer = -1;
		private bool m_Hiding;

		public AbstractAnimPanel()
		{
		}

		internal override void AfterOpen()
		{
			m_Hiding = false;
			StartAnim(() => OnPanelShowComplete());
		}

		public void HideSelfWithAnim()
		{
			if (m_Hiding)
				return;
			m_Hiding = true;
			StartAnim(() => OnPanelHideComplete());
		}

		private void StartAnim(Action done)
		{
			if (m_AnimTimer > 0)
				Timer.S.Cancel(m_AnimTimer);
			m_AnimTimer = Timer.S.Post2Really(i =>
			{
				m_AnimTimer = -1;
				if (this != null && gameObject.activeSelf)
					done();
			}, ANIM_TIME);
		}

		protected virtual void OnPanelShowComplete() { }
		protected virtual void OnPanelHideComplete() { }
	}
}
