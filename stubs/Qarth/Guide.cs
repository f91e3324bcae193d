// Stand-in for the Qarth framework: the guide (guides and steps from the Guide and GuideStep tables, commands and triggers by class name).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	public interface ITrigger
	{
		void SetParam(object[] param);
		void Start(Action<bool, ITrigger> listener);
		void Stop();
	}

	public interface IUINodeFinder
	{
		Transform FindNode(bool search);
	}

	// "#path": looked up under UIRoot first, then from a scene root ("Root/child/...").
	internal class UINodeFinder : IUINodeFinder
	{
		private readonly string m_Path;

		public UINodeFinder(string path) { m_Path = path.Trim('/'); }

		public Transform FindNode(bool search)
		{
			Transform t = UIMgr.S.uiRoot.transform.Find(m_Path);
			if (t != null)
				return t;
			int slash = m_Path.IndexOf('/');
			GameObject root = GameObject.Find(slash < 0 ? m_Path : m_Path.Substring(0, slash));
			if (root == null)
				return null;
			return slash < 0 ? root.transform : root.transform.Find(m_Path.Substring(slash + 1));
		}
	}

	public class AbstractGuideCommand
	{
		internal GuideStepRunner step;

		public virtual void SetParam(object[] pv) { }
		protected virtual void OnStart() { }
		protected virtual void OnFinish(bool forceClean) { }

		internal void Start(GuideStepRunner runner)
		{
			step = runner;
			OnStart();
		}

		internal void Finish()
		{
			step = null;
			OnFinish(false);
		}

		public void FinishStep()
		{
			if (step != null)
				step.Finish();
		}
	}

	// Built-in: OpenPanelCommand:PanelName,arg1,... opens the panel with (PanelName, arg1, ...); on finish hides it.
	public class OpenPanelCommand : AbstractGuideCommand
	{
		protected object[] m_Params;

		public override void SetParam(object[] pv) { m_Params = pv; }

		protected virtual string PanelName() { return m_Params[0].ToString(); }

		protected virtual object[] PanelArgs() { return m_Params; }

		protected override void OnStart()
		{
			UIMgr.S.OpenPanel(PanelName(), PanelArgs());
		}

		protected override void OnFinish(bool forceClean)
		{
			AbstractPanel panel = UIMgr.S.FindPanel(PanelName());
			if (panel is AbstractAnimPanel)
				((AbstractAnimPanel)panel).HideSelfWithAnim();
			else if (panel != null)
				panel.CloseSelfPanel();
		}
	}

	// Built-in: GuideHandCommand:#path,x|y opens GuideSpineHandPanel with (the node, offset); on finish closes it.
	public class GuideHandCommand : OpenPanelCommand
	{
		protected override string PanelName() { return "GuideSpineHandPanel"; }

		protected override object[] PanelArgs()
		{
			return new object[] { ((IUINodeFinder)m_Params[0]).FindNode(false), (Vector3)Helper.String2Vector2(m_Params[1].ToString(), '|') };
		}
	}

	// Built-in: UIClipCommand:#path,radius,x|y opens UIClipPanel with (the node, radius, space); on finish closes it.
	public class UIClipCommand : OpenPanelCommand
	{
		protected override string PanelName() { return "UIClipPanel"; }

		protected override object[] PanelArgs()
		{
			return new object[] { ((IUINodeFinder)m_Params[0]).FindNode(false), Helper.String2Float(m_Params[1].ToString()),
				(Vector3)Helper.String2Vector2(m_Params[2].ToString(), '|') };
		}
	}

	internal class GuideStepRunner
	{
		public List<AbstractGuideCommand> commands = new List<AbstractGuideCommand>();
		public Action onFinish;
		public bool finished;

		public void Finish()
		{
			if (finished)
				return;
			finished = true;
			foreach (var c in commands)
				c.Finish();
			onFinish();
		}
	}

	public class GuideMgr : TMonoSingleton<GuideMgr>
	{
		private class GuideState
		{
			public TDGuide data;
			public ITrigger trigger;
			public bool triggered;
		}

		private Dictionary<string, Type> m_Commands = new Dictionary<string, Type>();
		private Dictionary<string, Type> m_Triggers = new Dictionary<string, Type>();
		private List<GuideState> m_Guides;
		private GuideState m_Current;

		public GuideMgr()
		{
			m_Commands["OpenPanelCommand"] = typeof(OpenPanelCommand);
			m_Commands["GuideHandCommand"] = typeof(GuideHandCommand);
			m_Commands["UIClipCommand"] = typeof(UIClipCommand);
		}

		public void RegisterGuideCommand(Type type) { m_Commands[type.Name] = type; }

		public void RegisterGuideTrigger(Type type) { m_Triggers[type.Name] = type; }

		public bool IsGuideFinish(int guideID) { return PlayerPrefs.GetInt("Qarth_Guide_" + guideID, 0) == 1; }

		public void StartGuideTrack()
		{
			m_Guides = new List<GuideState>();
			foreach (var g in TDGuideTable.dataList)
				m_Guides.Add(new GuideState { data = g });
			Evaluate();
		}

		private void Evaluate()
		{
			if (m_Current != null)
				return;
			foreach (var g in m_Guides)
			{
				if (IsGuideFinish(g.data.id) || (g.data.requireGuide != 0 && !IsGuideFinish(g.data.requireGuide)))
					continue;
				if (string.IsNullOrEmpty(g.data.trigger) || g.triggered)
				{
					StartGuide(g);
					return;
				}
				if (g.trigger == null)
					StartTrigger(g);
			}
		}

		private void StartTrigger(GuideState g)
		{
			object[] param;
			string name = Parse(g.data.trigger, out param);
			Type type;
			if (!m_Triggers.TryGetValue(name, out type))
			{
				Log.w("[Guide] unknown trigger " + name);
				return;
			}
			g.trigger = (ITrigger)Activator.CreateInstance(type);
			g.trigger.SetParam(param);
			g.trigger.Start((ready, t) =>
			{
				if (!ready || g.triggered)
					return;
				g.triggered = true;
				t.Stop();
				Evaluate();
			});
		}

		private void StartGuide(GuideState g)
		{
			m_Current = g;
			Log.i("[Guide] start " + g.data.id);
			RunStep(g, TDGuideStepTable.GetStepsOfGuide(g.data.id), 0);
		}

		private void RunStep(GuideState g, List<TDGuideStep> steps, int index)
		{
			if (index >= steps.Count)
			{
				PlayerPrefs.SetInt("Qarth_Guide_" + g.data.id, 1);
				Log.i("[Guide] finish " + g.data.id);
				m_Current = null;
				Evaluate();
				return;
			}
			Log.i("[Guide] step " + steps[index].id);
			var runner = new GuideStepRunner();
			runner.onFinish = () => RunStep(g, steps, index + 1);
			foreach (var text in steps[index].commands.Split(';'))
			{
				if (text.Trim().Length == 0)
					continue;
				object[] param;
				string name = Parse(text, out param);
				Type type;
				if (!m_Commands.TryGetValue(name, out type))
				{
					Log.w("[Guide] unknown command " + name);
					continue;
				}
				var cmd = (AbstractGuideCommand)Activator.CreateInstance(type);
				cmd.SetParam(param);
				runner.commands.Add(cmd);
			}
			if (runner.commands.Count == 0)
				runner.Finish();
			foreach (var cmd in runner.commands.ToArray())
			{
				if (runner.finished)
					break;
				cmd.Start(runner);
			}
		}

		// "ClassName:p1,p2" -> ClassName and its params (strings; "#path" becomes an IUINodeFinder).
		private static string Parse(string text, out object[] param)
		{
			text = text.Trim();
			int colon = text.IndexOf(':');
			if (colon < 0)
			{
				param = new object[0];
				return text;
			}
			string[] parts = text.Substring(colon + 1).Split(',');
			param = new object[parts.Length];
			for (int i = 0; i < parts.Length; ++i)
			{
				string p = parts[i].Trim();
				param[i] = p.StartsWith("#") ? (object)new UINodeFinder(p.Substring(1)) : p;
			}
			return text.Substring(0, colon).Trim();
		}
	}
}
