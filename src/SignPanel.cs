/*
 * Daily sign-in window holding one reward view per day. Each view gets a back-reference at init
 * and the loader on every open. Only the view whose position equals the week state's signAbleIndex
 * gets an active button. Claiming through it hides this panel, and the finished hide closes the
 * mask and the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class SignPanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_CloseBtn;
		[SerializeField]
		SignRewardPrefeb[] m_Signs;

		ResLoader m_Loader;

		protected override void OnUIInit ()
		{
			base.OnUIInit();

			m_CloseBtn.onClick.AddListener(OnClickClose);

			m_Loader = ResLoader.Allocate("SignPanel");

			for (int i = 0; i < m_Signs.Length; i++)
			{
				m_Signs[i].Init(this);
			}
		}
			
		protected override void OnOpen()
		{
			base.OnOpen();

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

			for (int i = 0; i < m_Signs.Length; i++)
			{
				m_Signs[i].SetData(m_Loader);
				m_Signs[i].BgButton.interactable = i == TSingleton<SignSystem>.S.weekSignState.signAbleIndex;
			}
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();

			m_CloseBtn.onClick.RemoveAllListeners();
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);

			CloseSelfPanel();
		}

		void OnClickClose()
		{
			AudioMgr.S.PlaySound(SoundButton.defaultClickSound);

			HideSelfWithAnim();
		}
	}
}
