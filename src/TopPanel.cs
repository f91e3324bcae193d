/*
 * Top bar showing coins, gems, player level and exp progress. On open it registers for coin, gem
 * and exp events and redraws everything. Each event then redraws only its own value, and coin and
 * gem events also play a sound. The buttons play a press sound and open the gem shop, player info
 * or exchange panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class TopPanel : AbstractPanel
    {
        [SerializeField] Text m_TxtCoin;
        [SerializeField] Text m_TxtGem;

        //exp
        [SerializeField] Text m_TxtLevel;
        [SerializeField] Slider m_SliderLevel;

        [SerializeField] Button m_BtnDiamondShop;

        [SerializeField] Button m_BtnPlayerInfo;
        [SerializeField] Button m_BtnExchange;
        
        public TopPanel(){}

		/// <summary>
		/// World position of the level label.
		/// </summary>
		public Vector3 LevelTxtPos
		{
			get {return m_TxtLevel.transform.position;}
		}

		protected override void OnUIInit()
		{
			m_BtnDiamondShop.onClick.AddListener(OnClickDiamondShop);

			m_BtnPlayerInfo.onClick.AddListener(OnClickPlayerInfo);
			m_BtnExchange.onClick.AddListener(OnClickExchange);
		}

		protected override void OnOpen()
		{
			// Registration happens on every open, and no unregistration appears in this class.
			this.RegisterEvent(EventID.OnGoldsAdd,OnCoinsAdd);
			this.RegisterEvent(EventID.OnGemAdd,OnGemAdd);

			this.RegisterEvent(EventID.OnGainExp,OnGainExp);

			UpdateUI();
		}

		private void UpdateUI()
		{
			UpdateCoin();
			UpdateGem();
			UpdateExp();
		}

		void UpdateCoin()
		{
			// Totals are shortened by BigToShortString with an empty suffix.
			m_TxtCoin.text = BigIntToShortHelper.BigToShortString(DataClassHandler<GameData>.data.GetGolds(), BigIntToShortHelper.ShortType.ShortLine, string.Empty);
		}

		void UpdateGem()
		{
			m_TxtGem.text = BigIntToShortHelper.BigToShortString(DataClassHandler<GameData>.data.GetGems(), BigIntToShortHelper.ShortType.ShortLine, string.Empty);
		}

		void UpdateExp()
		{
			m_TxtLevel.text = DataClassHandler<GameData>.data.playerLevel.ToString();
			
			if(DataClassHandler<GameData>.data.playerLevel < Define.MAX_PLAYER_LEVEL)
			{
				// Below max level the slider tweens to exp divided by the exp needed for the
				// current level, with a float cast so the division is not integer. For example, 50
				// of 200 gives 0.25. At max level the slider is 0.
				DOTween.To(
					() => m_SliderLevel.value,
					x => m_SliderLevel.value = x,
					(float)DataClassHandler<GameData>.data.playerExp/ DataClassHandler<GameData>.data.GetEXPByLevel(DataClassHandler<GameData>.data.playerLevel),
					0.3f
				);
			}
			else
			{
				m_SliderLevel.value = 0;
			}
		}

		void OnClickDiamondShop()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.IAPPanel);
		}
			
		void OnClickPlayerInfo()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PlayerInfoPanel);
		}
			
		void OnClickExchange()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ExchangePanel);
		}			

		/// <summary>
		/// The event handlers ignore their key and arguments.
		/// </summary>
		private void OnCoinsAdd(int key,params object[] arg)
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("AddStar");
			UpdateCoin();
		}

		private void OnGemAdd(int key, params object[] arg)
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("AddDiamond");
			UpdateGem();
		}

		private void OnGainExp(int key, params object[] arg)
		{
			UpdateExp();
		}
    }
}
