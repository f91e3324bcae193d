/*
 * Diamond shop panel. OnUIInit allocates a loader, wires the close and special-offer buttons and
 * fills the special offer's prices once. Each OnPanelOpen refills every DiamondItemPrefeb from the
 * tables and resets the ad texts. Purchases, here and in the item views, go to PurchaseMgr with a
 * TDPurchase row.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;


namespace SydaTia.Game
{
    public class IAPPanel : AbstractAnimPanel
    {
        #region AddsContent

        #region Add

        [Header("ADSContent")]
        [SerializeField]
        private Text m_TxtAdsSale;

        [SerializeField]
        private Text m_TxtAdsDiamondReward;

        [SerializeField]
        private Text m_TxtAdsTimeWarp;

        #endregion
        #endregion

        [Header("Custom")]
        #region UI
        [SerializeField]
        private Button m_BtnCloseUI;

        [SerializeField]
        private DiamondItemPrefeb[] m_Items;

        [SerializeField]
        private Button m_BtnBuySpecial;

        [SerializeField]
        private Text m_TxtOldPrice;

        [SerializeField]
        private Text m_TxtNewPrice;
        #endregion

        private TDPurchase m_SpecialPurchaseData;

        private ResLoader m_Loader;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Loader = ResLoader.Allocate("IAPPanel");

            #region IAPContent

            m_BtnCloseUI.onClick.AddListener(OnClickCloseBtn);
            m_BtnBuySpecial.onClick.AddListener(OnClickBuySpecial);

            // The special offer is purchase row "7"; its old price is fixed text, while the new
            // price comes from PurchaseModule.
            m_SpecialPurchaseData = TDPurchaseTable.GetData(7.ToString());
            m_TxtOldPrice.text = "$9.99";
            m_TxtNewPrice.text = TSingleton<PurchaseModule>.S.GetPriceText(m_SpecialPurchaseData);
            #endregion
        }

        #region ADSContent
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            //IAP商城物品项初始化
            for (int i = 0; i < m_Items.Length; i++)
            {
                // Items are matched to rows by position: the third item (i = 2) gets shop row 3
                // and purchase row "3". The shop lookup takes an int and the purchase lookup takes
                // a string.
                m_Items[i].SetData(TDShopItemTable.GetData(i + 1), TDPurchaseTable.GetData((i + 1).ToString()), m_Loader);
            }

            SetAdsContentShow();
        }

        #region ShowAdsSetMehtods
        private void SetAdsContentShow()
        {
            // The "Gem_Sale" text is a format string, and 40 fills its first placeholder.
            m_TxtAdsSale.text = string.Format(TDLanguageTable.Get("Gem_Sale"), 40);
            m_TxtAdsDiamondReward.text = TDLanguageTable.Get("Gem_AdsDiamond1");
            m_TxtAdsTimeWarp.text = TDLanguageTable.Get("Boosts_1_Title");
        }
        #endregion
        #endregion

        protected override void OnClose()
        {
            base.OnClose();
        }

        private void OnClickCloseBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
            CloseSelfPanel();
        }

        private void OnClickBuySpecial()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_SpecialPurchaseData);
        }
    }
}
