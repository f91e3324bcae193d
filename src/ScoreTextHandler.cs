/*
 * Pooled floating score label that fades in, rises, fades out and then hands itself back to
 * WorldUIPanel's pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class ScoreTextHandler : WorldUIBindPos
    {
        [SerializeField] Text m_Text;

        public ScoreTextHandler() { }

        public void Show(string score)
        {
            m_Text.text = "$ " + score;
            m_Text.color = new Color(1, 1, 1, 0);

            // This fade-in runs alongside the sequence. The sequence takes 0.3 s to rise 40 units,
            // then waits 0.2 s and fades out over 0.5 s.
            m_Text.DOFade(1, 0.2f);

            DOTween.Sequence()
                .Append(transform.DOBlendableLocalMoveBy(new Vector3(0, 40, 0), 0.3f).SetEase(Ease.InOutBack))
                .Append(m_Text.DOFade(0, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear))
                .OnComplete(() =>
                {
                    WorldUIPanel.S.RecycleScoreText(this);
                });
        }
    }
}
