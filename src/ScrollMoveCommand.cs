/*
 * Guide step that scrolls a ScrollRect, found through a node finder, to a vertical position given
 * as a parameter.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 滚动条移动的引导
    /// </summary>
    public class ScrollMoveCommand : AbstractGuideCommand
    {
        IUINodeFinder m_Finder;

        float m_Val;

        //设置参数，接收参数，一般是在starter内部使用
        public override void SetParam(object[] pv)
        {
            // pv[0] must be the IUINodeFinder. pv[1], if present, is converted through its string
            // form to a float; otherwise m_Val keeps its default of 0.
            if (pv != null && pv.Length > 0)
            {
                m_Finder = pv[0] as IUINodeFinder;
                if (pv.Length > 1)
                {
                    m_Val = Helper.String2Float(pv[1].ToString());
                }
            }
        }

        protected override void OnStart()
        {
            RectTransform node = m_Finder.FindNode(false) as RectTransform;
            if (node == null)
            {
                return;
            }

            ScrollRect scrollRect = node.GetComponent<ScrollRect>();
            if (scrollRect == null)
            {
                return;
            }

            // Animates over 0.5 seconds. If the node or its ScrollRect is missing, the step
            // returns without scrolling.
            scrollRect.DoScrollVertical(m_Val, 0.5f);
        }

        protected override void OnFinish(bool forceClean)
        {
            
        }
    }
}
