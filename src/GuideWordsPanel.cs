/*
 * Guide dialog that shows a localized title and text in a frame that slides to a given position.
 * Open args need at least four entries: index 0 is not read, 1 and 2 are language keys, 3 is the
 * position and 4 optionally toggles the click mask. With fewer than four, the panel is left
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnMask;

        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private Text m_TxtWords;

        [SerializeField]
        protected Transform m_TrsWordsFrame;

        [SerializeField]
        protected Vector3 m_TarPos;

        protected Vector3 m_OldPos = Vector3.zero;

        protected override void OnPanelOpen(params object[] args)
        {
            if (args == null || args.Length < 4)
            {
                return;
            }

            m_TxtTitle.text = TDLanguageTable.Get(args[1].ToString());
            m_TxtWords.text = TDLanguageTable.Get(args[2].ToString());

            // The position is text split on '|', e.g. "120|-300".
            m_TarPos = Helper.String2Vector2(args[3].ToString(), '|');

            m_BtnMask.gameObject.SetActive(true);

            if (args.Length > 4)
            {
                // bool.Parse accepts only "true" or "false" in any letter case and throws for any
                // other text.
                bool btnMaskShow = bool.Parse(args[4].ToString());
                m_BtnMask.gameObject.SetActive(btnMaskShow);
            }

            Update();
        }

        private void Update()
        {
            // Only x and y are compared, so reopening with the same position skips the 0.3-second
            // slide.
            if (m_TarPos.x != m_OldPos.x || m_TarPos.y != m_OldPos.y)
            {
                m_TrsWordsFrame.transform.DOKill(false);
                m_TrsWordsFrame.transform.DOLocalMove(m_TarPos, 0.3f, false);
                m_OldPos = m_TarPos;
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
