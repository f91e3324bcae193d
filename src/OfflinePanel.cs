/*
 * Offline earnings popup: the caller passes an offline time, and the base payout is 100 coins per
 * unit. The close button collects the base amount, the double button pays twice after a rewarded
 * ad succeeds, and the triple button spends 5 gems. Each payout path ends in the hide animation,
 * whose completion closes the mask panel opened in OnOpen and then the panel itself.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class OfflinePanel : AbstractAnimPanel
    {
        #region UIField

        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnDouble;
        [SerializeField] private Button m_BtnTripple;
        [SerializeField] private Image m_ImgLight;
        /// <summary>
        /// Base payout set on each open; the double and triple paths multiply it rather than
        /// changing it.
        /// </summary>
        private BigInteger m_RewardNum;
        #endregion

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickGet);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
            m_BtnTripple.onClick.AddListener(OnClickTripple);
            m_ImgLight.transform.DOLocalRotate(new Vector3(0, 0, 360), 5.1f, RotateMode.FastBeyond360).SetLoops(-1);
        }

       protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // Starts disabled on every open; Update turns it on once the Reward0 ad reports ready.
            m_BtnDouble.interactable = false;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            var offlineTime = 0;
            if (args != null && args.Length > 0)
            {
                // The argument is unboxed directly to int, so it must be passed as an int; with no
                // argument the reward is 0.
                offlineTime =(int)args[0];
            }
            // For example 30 gives a base of 3000, which is 6000 doubled and 9000 tripled.
            m_RewardNum = 100 * offlineTime;
            m_TxtReward.text = string.Format("{0}", BigIntToShortHelper.BigToShortString(m_RewardNum,BigIntToShortHelper.ShortType.ShortLine));
        }

        private void Update()
        {
            if (!m_BtnDouble.interactable && AdsMgr.S.GetAdInterface("Reward0").isAdReady)
            {
                m_BtnDouble.interactable = true;
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

        private void OnClickClose()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void GetReward(BigInteger num)
        {
            PlayerInfoMgr.AddCoins(num);
        }

        private void OnClickGet()
        {
            AudioMgr.S.PlaySound("ButtonPress");
            GetReward(m_RewardNum);
            OnClickClose();
        }

        void OnClickDouble()
        {
            AudioMgr.S.PlaySound("ButtonPress");
            DataAnalysisMgr.S.CustomEvent(Define.BONUS_CLICKED, "Double_Offline");
            AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("OfflinePanel");
        }

        void OnClickTripple()
        {
            AudioMgr.S.PlaySound("ButtonPress");
            DataAnalysisMgr.S.CustomEvent(Define.BONUS_CLICKED,"Tripple_Offline");
            // AddGems(-5) serves as the spend check: on success the triple reward is paid and the
            // panel hides, otherwise the shop opens with argument 0 and the panel stays.
            if (PlayerInfoMgr.AddGems(-5))
            {
                GetReward(m_RewardNum * 3);
                OnClickClose();
            }
            else
            {
                UIMgr.S.OpenPanel(UIID.ShopPanel, 0);
            }
        }

        void OnClickSubscribe()
        {
            AudioMgr.S.PlaySound("ButtonPress");
            DataAnalysisMgr.S.CustomEvent(Define.BONUS_CLICKED, "Subscribe");
            UIMgr.S.OpenPanel(UIID.RatePanel);
        }

        void OnAdFinishedEvent( bool isShowSuccess,  bool isRewardSuccess,  string rewardID)
        {
            // Pays only when the ad both showed and granted its reward; a failed or skipped ad
            // leaves the panel open so another choice can be made.
            if (isShowSuccess&& isRewardSuccess)
            {
                GetReward(m_RewardNum * 2);
                OnClickClose();
            }
        }
    }
}
