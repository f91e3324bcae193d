/*
 * Settings dialog for sound, graphics quality and player name. On open it shows the shared mask
 * and refreshes each label from its current value. Each button handler changes its setting and
 * then redraws its own label.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class SettingPanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_BtnCloseMask;
		[SerializeField]
		Button m_BtnClose;
		[SerializeField]
		Button m_BtnQuality;
		[SerializeField]
		Button m_BtnMusic;
		[SerializeField]
		Button m_BtnCheat;

		[SerializeField]
		InputField m_NameInput;

		protected override void OnUIInit ()
		{
			base.OnUIInit();

			m_BtnCloseMask.onClick.AddListener(OnClickClose);
			m_BtnClose.onClick.AddListener(OnClickClose);
			m_BtnQuality.onClick.AddListener(OnClickQuality);
			m_BtnMusic.onClick.AddListener(OnClickMusic);
			m_NameInput.onEndEdit.AddListener(OnNameEdit);

			m_BtnCheat.onClick.AddListener(OnClickCheat);
		}
			
		protected override void OnOpen()
		{
			base.OnOpen();

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

			UpdateMusic();
			UpdateQuality();
			UpdateName();
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();

			m_BtnCloseMask.onClick.RemoveAllListeners();
			m_BtnClose.onClick.RemoveAllListeners();
			m_BtnQuality.onClick.RemoveAllListeners();
			m_BtnCheat.onClick.RemoveAllListeners();
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

			// Closes the mask opened in OnOpen before closing the panel itself.
			CloseDependPanel<EngineUI>(EngineUI.MaskPanel);

			CloseSelfPanel();
		}

		void OnClickClose ()
		{
			AudioMgr.S.PlaySound(SoundButton.defaultClickSound);

			HideSelfWithAnim();
		}

		void OnClickQuality ()
		{
			EffectControl.S.SwitchQuality();
			UpdateQuality();
		}

		void OnClickMusic ()
		{
			// One button toggles music and sound together, but the label reads only the music
			// flag.
			AudioMgr.S.isMusicEnable = !AudioMgr.S.isMusicEnable;
			AudioMgr.S.isSoundEnable = !AudioMgr.S.isSoundEnable;

			UpdateMusic();
		}

		void OnClickCheat ()
		{
			// Adds a fixed amount of coins and gems at no cost.
			PlayerInfoMgr.AddCoins(100000000000000);
			PlayerInfoMgr.AddGems(72);
		}

		void UpdateMusic()
		{
			m_BtnMusic.GetComponentInChildren<Text>().text = AudioMgr.S.isMusicEnable ? "SOUND:ON" : "SOUND:OFF";
		}

		void UpdateQuality()
		{
			// The label reads the saved quality key rather than EffectControl, with a missing key
			// counting as 1 (HIGH). It therefore shows whatever SwitchQuality left in PlayerPrefs.
			m_BtnQuality.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt(Define.QUALITY_SAVEKEY, 1) == 1 ? "QUALITY:HIGH" : "QUALITY:LOW";
		}

		void UpdateName()
		{
			m_NameInput.text = PlayerPrefs.GetString(Define.NAME_SAVEKEY, "UserName");
		}

		/// <summary>
		/// Saves the name when editing ends and reads it back; an absent key shows "UserName".
		/// </summary>
		void OnNameEdit(string value)
		{
			PlayerPrefs.SetString(Define.NAME_SAVEKEY, value);
			UpdateName();
		}

		public override BackKeyCodeResult OnBackKeyDown ()
		{
			HideSelfWithAnim();

			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}
	}
}
