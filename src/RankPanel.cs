/*
 * Leaderboard panel that fills a grid list with 100 rows and shows the player's own row. The list
 * calls OnCellRenderer for each cell index, which hands the shared loader to that row for its
 * medal sprite; both close buttons hide the panel, and hide completion closes it.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RankPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnMaskClose;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private UGridListView m_ListView;
        [SerializeField] private RankPrefeb m_MyRank;

        private ResLoader m_Loader;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Loader = ResLoader.Allocate("RankPanel");
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnMaskClose.onClick.AddListener(HideSelfWithAnim);
            m_ListView.SetCellRenderer(OnCellRenderer);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            m_ListView.SetDataCount(100);
            // The player's own row uses fixed rank and score values.
            m_MyRank.SetData(921,123123123);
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

        void OnCellRenderer(Transform root, int index)
        {
            root.GetComponent<RankPrefeb>().SetData(m_Loader, index);
        }
    }
}
