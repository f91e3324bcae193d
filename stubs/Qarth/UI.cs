// Stand-in for the Qarth framework: UI manager, panel registration and panels (AbstractPanel, AbstractAnimPanel).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Qarth
{
	public enum BackKeyCodeResult
	{
		NOT_PROCESS,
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
		public string name;
	}

	public class PageData
	{
		public static string PREFIX_PATH { get; set; }
	}

	public static class UIDataTable
	{
		private static Dictionary<string, PanelData> s_Panels = new Dictionary<string, PanelData>();

		public static void SetABMode(bool value) { }

		// Panels are registered by enum; the name is the last part of the path.
		public static void AddPanelData<T>(T uiID, object factory, string path, bool isSingle, int sortIndex)
		{
			string key = KeyOf(uiID);
			s_Panels[key] = new PanelData { key = key, name = path.Substring(path.LastIndexOf('/') + 1) };
		}

		// Enum keys are (enum type, value); a string is a panel name.
		private static string KeyOf(object id)
		{
			if (id is string)
				return "name:" + id;
			return id.GetType().FullName + ":" + Convert.ToInt32(id, CultureInfo.InvariantCulture);
		}

		// A string finds the registered panel of that name; unregistered ids get a panel named after them.
		internal static PanelData Find(object id)
		{
			PanelData data;
			if (id is string)
			{
				foreach (var d in s_Panels.Values)
				{
					if (d.name == (string)id)
						return d;
				}
			}
			else if (s_Panels.TryGetValue(KeyOf(id), out data))
				return data;
			return new PanelData { key = KeyOf(id), name = id.ToString() };
		}
	}

	// The scene object "UIRoot" (a Canvas, built by the host) with its child "UICamera" (the UI camera, 1 unit = 1 screen pixel).
	public class UIRoot
	{
		public Transform transform { get; private set; }
		public Camera uiCamera { get; private set; }

		internal UIRoot(Transform root)
		{
			transform = root;
			uiCamera = root.Find("UICamera").GetComponent<Camera>();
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
				if (m_Root == null)
					m_Root = new UIRoot(GameObject.Find("UIRoot").transform);
				return m_Root;
			}
		}

		public AbstractPanel OpenPanel<T>(T uiID, params object[] args) { return Open(uiID, args); }

		public AbstractPanel OpenPanel(string panelName, params object[] args) { return Open(panelName, args); }

		public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener, params object[] args) { return Open(uiID, args); }

		public void ClosePanelAsUIID<T>(T uiID) { ClosePanel(Find(uiID)); }

		public AbstractPanel FindPanel<T>(T uiID) { return Find(uiID); }

		public AbstractPanel FindPanel(string panelName) { return Find(panelName); }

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

		private AbstractPanel Find(object uiID)
		{
			string key = UIDataTable.Find(uiID).key;
			return m_Panels.Find(p => p != null && p.panelKey == key);
		}

		private AbstractPanel Open(object uiID, object[] args)
		{
			AbstractPanel panel = Find(uiID);
			if (panel == null)
			{
				PanelData data = UIDataTable.Find(uiID);
				Transform root = uiRoot.transform;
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
				panel = go.AddMissingComponent<AbstractPanel>();
				panel.panelKey = data.key;
				m_Panels.Add(panel);
			}
			panel.transform.SetAsLastSibling();
			panel.gameObject.SetActive(true);
			panel.DoOpen(args);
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
			dep.transform.SetSiblingIndex(owner.transform.GetSiblingIndex());
			HashSet<AbstractPanel> owners;
			if (!m_DependOwners.TryGetValue(dep, out owners))
				m_DependOwners[dep] = owners = new HashSet<AbstractPanel>();
			owners.Add(owner);
		}

		internal void CloseDependPanel(AbstractPanel owner, object uiID)
		{
			var dep = Find(uiID);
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
