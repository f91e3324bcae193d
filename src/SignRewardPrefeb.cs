/*
 * One day's slot in the sign-in panel; its button signs the current day in the weekly state,
 * disables itself and hides the owning panel.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class SignRewardPrefeb : MonoBehaviour
	{
		[SerializeField]
		Image m_BgImage;
		[SerializeField]
		Image m_BottomImage;
		[SerializeField]
		Text m_DayText;
		[SerializeField]
		Button m_GetButton;
		[SerializeField]
		Image m_MaskImage;
		[SerializeField]
		SpriteRenderer m_CatImage;

		[SerializeField]
		Image[] m_RewardImage;

		[SerializeField]
		Text[] m_RewardText;

		ResLoader m_Loader;
		AbstractAnimPanel m_Panel;

		public Button BgButton => m_GetButton;

		void Start()
		{
			m_GetButton.onClick.AddListener(OnClickGet);
		}

		void OnClickGet()
		{
			TSingleton<SignSystem>.S.weekSignState.Sign();
			m_GetButton.interactable = false;
			m_Panel.HideSelfWithAnim();
		}

		public void Init(SignPanel panel)
		{
			// Must be called before any click, since OnClickGet hides the panel stored here.
			m_Panel = panel;
		}
		public void SetData(ResLoader loader)
		{
			m_Loader = loader;

			UpdateUI();
		}

		
		void UpdateUI()
		{
			int tday = 0;
			// When signing is allowed today, the day is signAbleIndex; otherwise it is the day
			// after the last signed one, so a lastSignIndex of 2 gives 3.
			if (TSingleton<SignSystem>.S.weekSignState.isSignAble)
				tday = TSingleton<SignSystem>.S.weekSignState.signAbleIndex;
			else
				tday = TSingleton<SignSystem>.S.weekSignState.lastSignIndex + 1;
		}
	}
}
