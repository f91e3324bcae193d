/*
 * Owns the pool of floating score labels and publishes itself through the static S when
 * initialized. CreateScoreText takes a label from the pool, places it under the score root at the
 * target's position and starts it. Each label returns itself through RecycleScoreText when its
 * animation ends, so S must be set before any label finishes.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class WorldUIPanel : AbstractPanel
    {
        public static WorldUIPanel S;

        [SerializeField] ScoreTextHandler m_ScoreTextHandler;
        [SerializeField] Transform m_ScoreTextRoot;

        GameObjectPool m_ScoreTextPool;

        public Transform ScoreTextRoot { get { return m_ScoreTextRoot; } }

        public WorldUIPanel() { }

        protected override void OnUIInit()
        {
            S = this;

            m_ScoreTextPool = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("ScoreTextPrefeb", m_ScoreTextHandler.gameObject, 40, 10, TSingleton<UIPoolStrategy>.S);
        }

        public ScoreTextHandler CreateScoreText(Transform target, string score)
        {
            ScoreTextHandler node = m_ScoreTextPool.Allocate().GetComponent<ScoreTextHandler>();
            node.transform.SetParent(m_ScoreTextRoot);
            // Copies the target's current position once; later movement of the target is not
            // followed from here.
            node.followPosition = target.position;
            node.Show(score);

            return node;
        }

        public void RecycleScoreText(ScoreTextHandler scoreText)
        {
            m_ScoreTextPool.Recycle(scoreText.gameObject);
        }
    }
}
