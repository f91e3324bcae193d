/*
 * Singleton that keeps one pooled icon per runway slot, stacked vertically, and shows how many
 * runways are in use. Init must run first: it subscribes to OnStageCountAdd, creates the icon list
 * and loader, then calls CreateStage. CreateStage tops the list up to MaxRunwayCount and resyncs
 * the sprites, the count text and the positions.
 */
using Qarth;
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

namespace SydaTia.Game
{
    public class StageIconController : TMonoSingleton<StageIconController>
    {
        [SerializeField]
        private TextMesh m_TxtStage;

        private ResLoader m_Loader;

        private List<SpriteRenderer> m_Icons;

        public void Init()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnStageCountAdd, OnStageCountAdd);
            m_Icons = new List<SpriteRenderer>();
            m_Loader = ResLoader.Allocate("StageIconController");
            CreateStage();
        }

        public void RefeshUsedCount()
        {
            SyncImg();
        }

        public Vector3 GetSelfWorldV3Pos()
        {
            return transform.position;
        }

        private void SyncImg()
        {
            int usedCout = TMonoSingleton<FishMgr>.S.GetRuningCount();

            // Icons are filled from the end of the list. With 3 icons and 1 running, only
            // m_Icons[2], the lowest, gets "ui-test-shengji2", and the other two get
            // "ui-test-shengji1".
            for (int i = 0; i < m_Icons.Count; ++i)
            {
                m_Icons[m_Icons.Count - 1 - i].sprite = m_Loader.FindSprite("GameSpritesData", (i < usedCout ? "ui-test-shengji2" : "ui-test-shengji1"));
            }

            m_TxtStage.text = usedCout + "/" + DataClassHandler<GameData>.data.MaxRunwayCount;
        }

        //根据个数显示位置
        private void SyncPos()
        {
            // Spacing is 0.4, centered on the parent. 3 icons give y values of 0.4, 0 and -0.4; 4
            // icons use the 0.2 offset to give 0.6, 0.2, -0.2 and -0.6.
            if(m_Icons.Count%2 != 0)
            {
                int half = m_Icons.Count / 2;
                for(int i = 0;i<m_Icons.Count;++i)
                {
                    m_Icons[i].transform.localPosition = new Vector3(0, (half - i) * 0.4f, 0);
                }
            }
            else
            {
                int half = m_Icons.Count / 2;
                for(int i=0;i<m_Icons.Count;++i)
                {
                    m_Icons[i].transform.localPosition = new Vector3(0, (half - 1 - i) * 0.4f + 0.2f, 0);
                }
            }
            // Places the text 0.45 above the first icon, which is the topmost.
            m_TxtStage.transform.position = m_Icons[0].transform.position + new Vector3(0, 0.45f, 0);
        }

        void OnStageCountAdd(int key, params object[] args)
        {
            CreateStage();
        }

        //新增
        public void CreateStage()
        {
            // Only adds icons. If the count already reaches MaxRunwayCount, num is zero or
            // negative and the loop does not run.
            int num = DataClassHandler<GameData>.data.MaxRunwayCount - m_Icons.Count;

            for (int i = 0; i < num; ++i)
            {
                GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("StageIcon");
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                m_Icons.Add(go.GetComponent<SpriteRenderer>());
            }

            SyncImg();
            SyncPos();
        }
    }
}
