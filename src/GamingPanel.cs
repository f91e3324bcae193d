/*
 * Main gameplay screen: it shows the coin total, a quick-buy button for one item level and menu
 * buttons that open other panels. OnUIInit allocates a loader, subscribes to the coin, speed-tip
 * and speed events, initializes the merge-button and stage-icon controllers, wires the buttons and
 * opens the top panel. OnOpen then refreshes the item slots, coins and quick-buy label each time
 * the panel opens. Quick-buy state is the level index chosen at init and the price read for it,
 * which OnClickBuy charges.
 */
using System.Linq;
using UnityEngine;
using Qarth;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ImageFilters;
using Spine.Unity;

namespace SydaTia.Game
{
    public class GamingPanel : AbstractAnimPanel
    {

        [SerializeField]
        private Button[] m_BtnMenus;

        [SerializeField]
        private Button m_BtnQuickBuy;

        private int m_QuickBuyIndex;

        [SerializeField]
        private Image m_ImgQuickIcon;

		[SerializeField]
		private Text m_TxtQuickPrice;

		[SerializeField]
		private Text m_TxtTotalCoin;

		[SerializeField]
		private Text m_TxtCoinPerSec;

        [SerializeField]
        private GameObject m_GoSpeedTip;

        [SerializeField]
        private SkeletonGraphic m_AnimRole;

        [SerializeField]
        private Button m_BtnRole;

        private BigInteger m_QuickBuyPrice;

        private ResLoader m_Loader;

        public GamingPanel()
        {
        }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Loader = ResLoader.Allocate("GamingPanel");
            RegisterEvent(EventID.OnCoinsAdd, OnCoinsAdd);
            RegisterEvent(EventID.OnShowSpeedTip, OnShowSpeedTip);
            RegisterEvent(EventID.OnSpeedChange, OnSpeedChange);

			TMonoSingleton<GamingMergeBtnController>.S.Init();
			TMonoSingleton<StageIconController>.S.Init();

            m_BtnQuickBuy.onClick.AddListener(OnClickBuy);
            m_BtnRole.onClick.AddListener(OnClickRole);
            foreach (var btn in m_BtnMenus)
            {
                // Menu buttons are bound by object name through reflection, so a button named
                // "Shop" calls OnClickShop. GetMethod with only a name finds public methods only,
                // so a button with no matching public OnClick method gets no listener.
                var method = GetType().GetMethod(string.Format("OnClick{0}", btn.gameObject.name));
                if (method != null)
                {
                    btn.onClick.AddListener(delegate {
                        method.Invoke(this, null);
                    });
                }
            }
            // The level index is set only here, so it stays fixed while the panel lives even if
            // the max level later rises.
            m_QuickBuyIndex = GetCurrentBuyIndex();
            UIMgr.S.OpenTopPanel(UIID.TopPanel, null);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            TMonoSingleton<GamingMergeBtnController>.S.SetItemCount(DataClassHandler<GameData>.data.GetMaxItemCount());
			UpdateCoin();
            UpdateQuickBuy();
            m_AnimRole.AnimationState.SetAnimation(0, "idle", true);
        }

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
            if (!TMonoSingleton<GameplayMgr>.S.isGuided)
            {
                // The flag is set first, so later show completions skip the guide while it stays
                // true.
                TMonoSingleton<GameplayMgr>.S.isGuided = true;
                TMonoSingleton<GuideMgr>.S.StartGuideTrack();
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public void OnClickRank()
        {
            UIMgr.S.OpenPanel(UIID.RankPanel);
        }

        public void OnClickAchieve()
        {
            UIMgr.S.OpenPanel(UIID.AchievementPanel);
        }

        public void OnClickShop()
        {
            UIMgr.S.OpenPanel(UIID.ShopPanel, 0);
        }

        public void OnClickSpeed()
        {
            UIMgr.S.OpenPanel(UIID.SpeedPanel);
        }

        public void OnClickBuy()
        {
            // The item is granted and the buy recorded only when a slot is free and AddCoins
            // reports success for the negative price.
            if (TMonoSingleton<GamingMergeBtnController>.S.HasFreeBtn() && PlayerInfoMgr.AddCoins(-m_QuickBuyPrice))
            {
                // The second argument passes whether guide 1 is finished.
                TMonoSingleton<GamingMergeBtnController>.S.AddItemToFreeBtn(m_QuickBuyIndex, TMonoSingleton<GuideMgr>.S.IsGuideFinish(1));
                DataClassHandler<GameData>.data.fishData.AddBuy(m_QuickBuyIndex, 1);
                // Re-reads the price after the buy is recorded, so the label follows any change
                // AddBuy causes.
                UpdateQuickBuy();
            }
        }

        private void OnClickRole()
        {
		}

        private int GetCurrentBuyIndex()
        {
            // Picks three levels below the highest reached, but never below 1: maxLevel 7 gives 4,
            // and maxLevel 2 gives 1.
            return Mathf.Max(1, DataClassHandler<GameData>.data.fishData.maxLevel - 3);
        }

        private void UpdateQuickBuy()
        {
			m_QuickBuyPrice = DataClassHandler<GameData>.data.fishData.GetBuyPriceById(m_QuickBuyIndex);
			// The price is shown in full after a dollar sign, e.g. "$1500", unlike the shortened
			// coin total.
			m_TxtQuickPrice.text = string.Format("${0}", m_QuickBuyPrice);
            m_ImgQuickIcon.sprite = GameExtensions.FindSprite(m_Loader, "FishIconSpritesData", string.Format("FishIcon_{0}", m_QuickBuyIndex));
            m_ImgQuickIcon.SetNativeSize();
        }

		private void UpdateCoin()
		{
			// The per-second label is cleared; only the total is shown, in the short form that
			// ShortLine gives.
			m_TxtCoinPerSec.text = string.Empty;
			m_TxtTotalCoin.text = BigIntToShortHelper.BigToShortString(DataClassHandler<GameData>.data.GetCoins(), BigIntToShortHelper.ShortType.ShortLine);
		}

		private void OnCoinsAdd(int key, params object[] arg)
		{
            UpdateCoin();
		}

        private void OnShowSpeedTip(int key, params object[] arg)
        {
            UIMgr.S.OpenPanel(UIID.SpeedTipPanel);
        }

        private void OnSpeedChange(int key, params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return;
            }
            // The first argument must be a boxed SpeedState; any state other than DEFAULT shows
            // the speed tip.
            GameData.SpeedState curState = (GameData.SpeedState)args[0];
            m_GoSpeedTip.SetActive(curState != GameData.SpeedState.DEFAULT);
        }
    }
}
