/*
 * Asks the player to rate the game with star toggles, an OK button and a cancel button. OK,
 * cancel, the back key and a star tap all hide the panel. When the hide finishes, the mask is
 * closed and the PlayerPrefs key HasRate is set to 1.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class RatePanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_OKButton;
		[SerializeField]
		Button m_CancelButton;
		[SerializeField]
		Toggle[] m_StarToggles;

		ResLoader m_Loader;

		protected override void OnUIInit ()
		{
			base.OnUIInit();

			m_OKButton.onClick.AddListener(OnClickOKButton);
			m_CancelButton.onClick.AddListener(OnClickCancelButton);

			m_Loader = ResLoader.Allocate("RatePanel");

			for (int i = 0; i < m_StarToggles.Length; i++)
			{
				// Each lambda needs its own copy of i, because the for-loop variable is shared and
				// capturing it directly would give every toggle the final value.
				var index = i;
				m_StarToggles[i].onValueChanged.AddListener((bool isSelect)=>
				{
					if (isSelect)
					{
						ShowStar(index);
					}
				});
			}
		}
			
		protected override void OnOpen()
		{
			base.OnOpen();

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);

			CloseSelfPanel();
			PlayerPrefs.SetInt("HasRate", 1);
		}

		public override BackKeyCodeResult OnBackKeyDown ()
		{
			HideSelfWithAnim();

			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}

		#region 按钮点击响应

		void OnClickOKButton()
		{
			AudioMgr.S.PlaySound(SoundButton.defaultClickSound);

			SocialMgr.S.OpenMarketRatePage();

			HideSelfWithAnim();
		}

		void OnClickCancelButton()
		{
			AudioMgr.S.PlaySound(SoundButton.defaultClickSound);

			HideSelfWithAnim();
		}

		void ShowStar(int index)
		{
			DataAnalysisMgr.S.CustomEvent("RateStar", index.ToString());
			// The lower stars are lit without notify, so ShowStar runs once per tap.
			for (int i = 0; i <= index; i++)
			{
				m_StarToggles[i].SetIsOnWithoutNotify(true);
				m_StarToggles[i].GetComponent<Image>().sprite = m_Loader.FindSprite("SideSpritesData", "ui-RightSidebar-11-Star");
			}

			// Index 4 is the fifth toggle, and only that star also opens the store rating page.
			if (index == 4)
			{
				Log.i("OpenMarketRatePage");
				SocialMgr.S.OpenMarketRatePage();
			}

			HideSelfWithAnim();
		}
		#endregion
	}
}
