/*
 * Hosts the bonus wheel and closes on either the close button or the mask button. On open it also
 * opens the mask panel as a dependency and warns the player when offline. After the hide animation
 * it closes the mask before closing itself. Before destruction it lets the wheel drop its event
 * listener and button listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class SpinPanel : AbstractAnimPanel
    {
        [SerializeField] WheelBonusItem m_Wheel;
        [SerializeField] Button m_CloseButton;
        [SerializeField] Button m_CloseMaskButton;

        public SpinPanel() { }

        protected override void OnUIInit()
        {
            base.OnUIInit();

            // The wheel builds its slices and registers its purchase listener here, once per
            // panel, before it is given this panel.
            m_Wheel.OnInit();
            m_Wheel.SetPanel(this);

            m_CloseButton.onClick.AddListener(OnClickClose);
            m_CloseMaskButton.onClick.AddListener(OnClickClose);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            if (TMonoSingleton<GameplayMgr>.S.CheckisOnline() == false)
            {
                TSingleton<FloatMessage>.S.ShowMsg("Without the Internet, you'll miss out on a lot of rewards");
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();

            m_Wheel.BeforeDestroy();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            this.CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

        void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
    }
}
