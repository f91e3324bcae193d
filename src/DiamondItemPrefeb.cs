/*
 * Shows one diamond pack in the IAP shop and starts its purchase when clicked. The owning panel
 * passes a shop row, a purchase row and a shared sprite loader to SetData, which stores them and
 * redraws. The buy click later hands the stored purchase row to PurchaseMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;


namespace SydaTia.Game
{
    /// <summary>
    /// IAP商城物品项预制体
    /// </summary>
    public class DiamondItemPrefeb : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ImgHot;

        #region UI

        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_TxtDimondcount;

        [SerializeField]
        private Text m_TxtPrice;

        [SerializeField]
        private GameObject m_GoExra;

        [SerializeField]
        private Text m_TxtExtra;

        [SerializeField]
        private Button m_BtnBuy;
        #endregion

        private TDShopItem m_Data;

        private TDPurchase m_PurData;

        private ResLoader m_Loader;

        private void Start()
        {
            m_BtnBuy.onClick.AddListener(OnClickBuy);
        }

        public void SetData(TDShopItem data, TDPurchase purdata, ResLoader loader)
        {
            m_Loader = loader;
            m_Data = data;
            m_PurData = purdata;

            if (m_BtnBuy == null)
            {
                // Falls back to a Button on the same object when none was assigned in the
                // inspector.
                m_BtnBuy = GetComponent<Button>();
            }

            UpdateUI();
        }

        /// <summary>
        /// 更新IAP界面上的IAP商城信息
        /// </summary>
        private void UpdateUI()
        {
            // Both rows are required; with either one missing, the previous contents stay on
            // screen.
            if (m_Data == null || m_PurData == null)
            {
                return;
            }

            m_ImgHot.gameObject.SetActive(m_Data.hot == 1);
            m_GoExra.SetActive(m_Data.discount != 0);
            // With discount 20 the tag reads "+20%"; the text is set even when the tag is hidden.
            m_TxtExtra.text = string.Format("+{0}%", m_Data.discount);
            m_TxtPrice.text = TSingleton<PurchaseModule>.S.GetPriceText(m_PurData);
            m_TxtDimondcount.text = m_PurData.itemNum.ToString();
            // The icon name comes from the shop row id, so id 3 looks up "diamond_3".
            m_ImgIcon.sprite = m_Loader.FindSprite("IAPShopSpritesData", string.Format("diamond_{0}", m_Data.id));
            m_ImgIcon.SetNativeSize();
        }

        private void OnClickBuy()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress");
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_PurData);
        }
    }
}
