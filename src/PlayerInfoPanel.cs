/*
 * Tabbed player info panel: each toggle selects one page, and ShowPage activates that page's
 * object while hiding the rest. Closing by button or back key runs the hide animation, whose
 * completion closes the mask panel and then the panel.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PlayerInfoPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private BaseRootPage[] m_InfoPages;
        [SerializeField] private Toggle[] m_Toggles;

        private int m_ShowIndex;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(OnClickClose);
            for (var i = 0; i < m_Toggles.Length; i++)
            {
                var index = i;
                // The sound plays for both the deselect and the select event of a toggle change;
                // only the select event switches pages.
                m_Toggles[i].onValueChanged.AddListener((isselcet) =>
                {
                    AudioMgr.S.PlaySound("ButtonPress");
                    if (isselcet)
                    {
                        ShowPage(index);
                    }
                });
            }

            // Reset to -1 so the ShowPage(0) call is not skipped by its same-index guard.
            m_ShowIndex = -1;
            ShowPage(0);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        void OnClickClose()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void ShowPage(int index)
        {
            if (m_ShowIndex == index) return;
            m_ShowIndex = index;
            for (int i = 0; i < m_InfoPages.Length; i++)
            {
                // OnOpen is called on every page, hidden ones included, before the active flags
                // are set.
                m_InfoPages[i].OnOpen();
                m_InfoPages[i].gameObject.SetActive(i == m_ShowIndex);
            }
        }
    }
}
