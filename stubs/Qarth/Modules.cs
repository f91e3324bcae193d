// Stand-in for the Qarth framework: modules, the start process (nodes run in order across frames) and AppConfig.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
	// A component: OnComAwake runs once when it is added (AddComponent -> Awake).
	public class AbstractModule : MonoBehaviour
	{
		private void Awake()
		{
			OnComAwake();
		}

		protected virtual void OnComAwake()
		{
		}
	}

	public class ExecuteNode
	{
		internal bool begun;

		public bool isFinish { get; set; }

		public virtual void OnBegin() { }
		public virtual void OnExecute() { }
	}

	// Started by StartProcess(onFinish); works attached to a GameObject or newed. One node step a frame:
	// a node gets OnBegin once, then OnExecute each following frame until isFinish, then the next node begins.
	public class AbstractStartProcess : AbstractModule
	{
		private List<ExecuteNode> m_Nodes = new List<ExecuteNode>();
		private int m_Index;
		private int m_Timer = -1;
		private Action m_OnFinish;

		protected virtual void InitExechuteContainer()
		{
		}

		protected void Append(ExecuteNode node)
		{
			m_Nodes.Add(node);
		}

		public void StartProcess(Action onFinish)
		{
			m_OnFinish = onFinish;
			InitExechuteContainer();
			m_Timer = Timer.S.Post2Really(i => Tick(), 0, -1);
		}

		private void Tick()
		{
			if (m_Index < m_Nodes.Count)
			{
				ExecuteNode node = m_Nodes[m_Index];
				if (!node.begun)
				{
					node.begun = true;
					node.OnBegin();
				}
				else if (!node.isFinish)
					node.OnExecute();
				if (node.isFinish)
					m_Index++;
			}
			if (m_Index >= m_Nodes.Count)
			{
				Timer.S.Cancel(m_Timer);
				Log.i("StartProcess finished");
				m_OnFinish();
			}
		}
	}

	// Also forwards the app's pause/focus changes as EngineEventID events (payload bool).
	public class AppConfig : TMonoSingleton<AppConfig>
	{
		public bool dumpToFile { get { return false; } }

		public void InitAppConfig()
		{
		}

		private void OnApplicationPause(bool pause)
		{
			EventSystem.S.Send(EngineEventID.OnApplicationPauseChange, pause);
		}

		private void OnApplicationFocus(bool focus)
		{
			EventSystem.S.Send(EngineEventID.OnApplicationFocusChange, focus);
		}
	}
}
