/*
 * Full-screen fade used as a loading cover. Opening fades the mask from clear to opaque, and
 * CloseSelf fades it back before hiding and closing the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
	public class LoadingPanel : AbstractAnimPanel
	{
        [SerializeField]
        private Image m_ImgMask;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Stops any running fade, so a reopen starts from clear instead of fighting an earlier
            // tween.
            m_ImgMask.DOKill(false);
            m_ImgMask.color = Color.clear;
            float duration = 1.0f;
            if (args != null && args.Length > 0)
            {
                // An optional first arg sets the fade-in length in seconds; non-numeric text makes
                // float.Parse throw.
                duration = float.Parse(args[0].ToString());
            }
            m_ImgMask.DOFade(1.0f, duration);
        }

        public void CloseSelf(float duration)
        {
            m_ImgMask.DOKill(false);
            m_ImgMask.DOFade(0f, duration).OnComplete(()=> { HideSelfWithAnim(); });
        }

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

    }
}
