/*
 * Builds a prize wheel whose slices come from TDSpinTable rows 1 to m_RewardCount. It starts with
 * 3 free spins; once those run out, a spin requires a rewarded ad. A purchase sets the free count
 * back to 1. A spin rotates the wheel for 3.5 s and then pays the stored row as coins or gems. The
 * button is hidden after each init, open or spin start, and Update shows it again when a free spin
 * remains or the "Reward0" ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class WheelBonusItem : MonoBehaviour
    {
        [SerializeField] Button m_BtnWheel;
        [SerializeField] GameObject m_WheelBg;
        [SerializeField] WheelNode m_NodePrefeb;
        [SerializeField] Transform m_Needle;

        /// <summary>
        /// Sets the slice count and angle by integer division: 4 gives 90°, and 7 would give 51°.
        /// </summary>
        public int m_RewardCount = 4;

        public int m_LeftSpinNum;

        /// <summary>
        /// Holds -1 until the first spin and then the table id of the landing slice.
        /// </summary>
        int m_LastRewardId = -1;

        ResLoader m_Loader;
        SpinPanel m_Panel;

        public void OnInit()
        {
            m_Loader = ResLoader.Allocate("WheelPanel");

            TSingleton<EventSystem>.S.Register(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);

            m_BtnWheel.onClick.AddListener(OnClickWheel);

            m_LeftSpinNum = 3;

            InitWheel();
            UpdateUI();

            m_BtnWheel.gameObject.SetActive(false);
        }

        public void SetPanel(SpinPanel panel)
        {
            m_Panel = panel;
        }

        public void OnOpen()
        {
            UpdateUI();

            m_BtnWheel.gameObject.SetActive(false);
        }

        void Update()
        {
            // The check runs only while the button is hidden, so showing it stops further polling.
            if (!m_BtnWheel.gameObject.activeSelf)
            {
                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady || m_LeftSpinNum > 0)
                {
                    m_BtnWheel.gameObject.SetActive(true);
                }
            }
        }

        public void BeforeDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
            m_BtnWheel.onClick.RemoveAllListeners();
        }

        void InitWheel()
        {
            int angle = 360 / m_RewardCount;

            for (int i = 0; i < m_RewardCount; i++)
            {
                GameObject node = GameObject.Instantiate(m_NodePrefeb.gameObject, m_WheelBg.transform, false);
                node.transform.localPosition = Vector3.zero;
                node.transform.localScale = Vector3.one;
                // Slice i sits at angle*i and shows row i+1; StartWheel relies on this mapping.
                node.transform.localRotation = Quaternion.Euler(0f, 0f, angle * i);

                node.GetComponent<WheelNode>().SetReward(m_Loader, TDSpinTable.GetData(i + 1));
            }

            // The needle is moved last so it draws above the new slices.
            m_Needle.SetAsLastSibling();

            // The template is hidden after cloning so it does not show among the slices.
            m_NodePrefeb.gameObject.SetActive(false);
        }

        void UpdateUI()
        {

        }

        void OnClickWheel()
        {
            // The button stays locked until WheelComplete, or a failed ad, re-enables it. It is
            // locked first, since the ad may answer before Show returns.
            m_BtnWheel.interactable = false;

            if(m_LeftSpinNum <= 0)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward").
                    Show(UIID.ShopPanel.ToString());
            }
            else
            {
                // A free spin is used up before the wheel turns; otherwise the spin waits for the
                // ad result.
                m_LeftSpinNum--;
                StartWheel();
            }
           
            // Logged on every click, whether it leads to an ad or a free spin.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(Define.BONUS_CLICKED, "Spin");
        }

        void StartWheel()
        {
            m_BtnWheel.gameObject.SetActive(false);
            
            // The target is fixed, so each spin stops on slice 2 and pays row 3.
            int targetSlice = 2;

            int angle = 360 / m_RewardCount;

            // With 4 slices the wheel turns to 30*360 - 2*90 = 10620°. FastBeyond360 keeps the
            // full turns, and the final -180° brings slice 2, placed at 180°, to 0°.
            m_WheelBg.transform.DORotate(new Vector3(0, 0, 30 * 360 - targetSlice * angle), 3.5f, RotateMode.FastBeyond360).OnComplete(WheelComplete).SetEase(Ease.InOutCubic);
            
            // Adding 1 matches the row numbering used in InitWheel.
            m_LastRewardId = targetSlice + 1;
        }

        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                StartWheel();
            }
            else
            {
                // A failed or unrewarded ad unlocks the button without spinning.
                m_BtnWheel.interactable = true;
            }

            UpdateUI();
        }

        void OnPurchaseSuccess(int key, params object[] param)
        {
            // A purchase sets the count to 1 rather than adding to it.
            m_LeftSpinNum = 1;

            UpdateUI();
        }

        void WheelComplete()
        {
            // Reward type 1 pays coins, any other gems.
            TDSpin reward = TDSpinTable.GetData(m_LastRewardId);
            if (reward.reward_type == 1)
                PlayerInfoMgr.AddCoins(reward.reward_num);
            else
                PlayerInfoMgr.AddGems(reward.reward_num);

            // The button is shown and unlocked only after the reward is paid.
            m_BtnWheel.gameObject.SetActive(true);
            m_BtnWheel.interactable = true;

            UpdateUI();
        }

    }
}
