/*
 * Tip panel that starts its hide animation 2 seconds after opening and closes once the hide
 * finishes.
 */
using Qarth;

namespace SydaTia.Game
{
    public class SpeedTipPanel : AbstractAnimPanel
    {
        public SpeedTipPanel() { }

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // The index passed to AutoClose is ignored.
            TMonoSingleton<Timer>.S.Post2Really(AutoClose, 2f);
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

        void AutoClose(int index)
        {
            HideSelfWithAnim();
        }
    }
}
