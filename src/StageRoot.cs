/*
 * Row of stage marker images that follows the gameplay start point. Start hides all markers and
 * sets their sprites for stage 2.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
	public class StageRoot : MonoBehaviour
	{
        [SerializeField]
        private WorldUIBindTransform m_Binder;

        [SerializeField]
        private Image[] m_ImgStages;

        private ResLoader m_Loader;

		void Start()
		{
		    m_Loader = ResLoader.Allocate("StageRoot");
            FollowTarget();
            SetMaxCount(0);
            RefeshStageImg(2);
        }

        private void FollowTarget()
        {
            m_Binder.followTransform = TMonoSingleton<GameplayMgr>.S.GetStartPoint();
        }

        public void RefeshStageImg(int stagecount)
        {
            for (int i = 0; i < m_ImgStages.Length; i++)
            {
                // Both loops walk the array from its end, so step i sets element Length-1-i. Steps
                // 0 to stagecount get "ui-test-shengji2", and the rest get "ui-test-shengji1".
                m_ImgStages[m_ImgStages.Length - 1 - i].sprite = m_Loader.FindSprite("GameSpritesData", i <= stagecount ? "ui-test-shengji2" : "ui-test-shengji1");
            }
        }

        public void SetMaxCount(int count)
        {
            for (int i = 0; i < m_ImgStages.Length; i++)
            {
                // With five images and count 3, elements 4, 3 and 2 show, and elements 1 and 0
                // hide.
                m_ImgStages[m_ImgStages.Length - 1 - i].gameObject.SetActive(i < count);
            }
        }
	}
}
