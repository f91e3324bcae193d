using System.Collections.Generic;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// The scene's start object: registers the static panels, shows the logo, runs the start process
	/// (environment, tables, modules, login) and then starts the gameplay. Modules live on its object.
	/// </summary>
	public class GameMgr : TMonoSingleton<GameMgr>
	{
		private List<AbstractModule> m_Modules = new List<AbstractModule>();
		private StartProcessModule m_StartProcess;

		public T AddCom<T>() where T : AbstractModule, new()
		{
			// Adding the component wakes the module (OnComAwake).
			T com = gameObject.AddComponent<T>();
			m_Modules.Add(com);
			return com;
		}

		private void Start()
		{
			Log.i("GameMgr start.");
			UIDataModule.RegisterStaticPanel();
			UIMgr.S.OpenPanel(UIID.LogoPanel);

			m_StartProcess = AddCom<StartProcessModule>();
			m_StartProcess.StartProcess(OnStartProcessFinish);
		}

		private void OnStartProcessFinish()
		{
			Log.i("GameMgr: start process finished, init gameplay.");
			GameplayMgr.S.InitGameplay();
			// The saved water quality is put back on the renderers (SettingPanel shows the same key).
			EffectControl.S.SetQuality(PlayerPrefs.GetInt(Define.QUALITY_SAVEKEY, 1) == 1);
		}
	}
}
