/*
 * Shows the remaining double-speed time and lets the player extend it by watching an ad or paying
 * 3 gems. Each extension sets the saved expiry to now plus the remaining time plus 150 s, marks
 * the data dirty and sends OnSpeedChange. The countdown is recomputed every frame. After the hide
 * animation, the panel closes itself and, if time was added, sends OnShowSpeedTip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class SpeedPanel : AbstractAnimPanel
    {
        #region UI变量
        [SerializeField] Button m_BtnClose;
        [SerializeField] Button m_BtnAD;
        [SerializeField] Button m_BtnDiamond;
        [SerializeField] Slider m_SldTime;
        [SerializeField] Text m_TxtTime;
        #endregion

        /// <summary>
        /// When the stored string is "0", this keeps its previous value instead of being
        /// recalculated.
        /// </summary>
        int m_LastTime = 0;
        /// <summary>
        /// A full slider equals 1800 s; each extension adds 150 s.
        /// </summary>
        readonly int MAXSPEEDTIME = 30 * 60;
        readonly int ADDTIME = 30 * 5;
        bool m_HasAddTime = false;

        public SpeedPanel() { }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnAD.onClick.AddListener(OnClickAD);
            m_BtnDiamond.onClick.AddListener(OnClickDiamond);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            m_HasAddTime = false;
            UpdateTime();
        }

        void Update()
        {
            UpdateTime();
        }

        void UpdateTime()
        {
            if(DataClassHandler<GameData>.data.doubleSpeedTimeString != "0")
            {
                // The helper's result is negated and clamped at 0, so an expiry in the past shows
                // 0.
                m_LastTime = Mathf.Max(0, -(int.Parse(GameExtensions.GetSecFromTimestamps(DataClassHandler<GameData>.data.doubleSpeedTimeString).ToString())));
            }

            m_TxtTime.text = m_LastTime.ToString();
            
            // A new 0.3 s tween starts on every call, and that means every frame. For example, 900
            // s left moves the slider toward 0.5.
            DOTween.To(
                () => m_SldTime.value,
                x => m_SldTime.value = x,
                (float)m_LastTime / MAXSPEEDTIME,
                0.3f
            );
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            CloseSelfPanel();

            if(m_HasAddTime)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnShowSpeedTip);
            }
        }

        void OnClickClose()
        {
            HideSelfWithAnim();
        }

        void OnClickAD()
        {
            AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward").Show(UIID.SpeedPanel.ToString());
        }

        void OnClickDiamond()
        {
            // Time is added only when AddGems reports success for the 3-gem charge.
            if(PlayerInfoMgr.AddGems(-3))
            {
                AddLastTime();
            }
        }

        void AddLastTime()
        {
            m_HasAddTime = true;

            // The new expiry is now plus the remaining time plus 150 s. For example, 60 s left
            // gives an expiry 210 s from now.
            DataClassHandler<GameData>.data.doubleSpeedTimeString = (GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), m_LastTime + ADDTIME));
            DataClassHandler<GameData>.data.SetDataDirty();

            // SpeedState.DOUBLE is passed with OnSpeedChange as the payload.
            TSingleton<EventSystem>.S.Send(EventID.OnSpeedChange, (int)GameData.SpeedState.DOUBLE);
        }

        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                AddLastTime();
            }
        }
    }
}
