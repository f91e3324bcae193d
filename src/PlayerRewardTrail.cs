/*
 * Flying reward effect that travels from a start point to a target along an arc, then pays its
 * reward and returns itself to the object pool. Init makes child particle systems one-shot with a
 * duration matching the flight and records their longest lifetime. SetPro places the object and
 * starts the flight coroutine, and ExpEffMoveEnd pays exp or coins based on the trail type before
 * recycling after that lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 玩家奖励加成特效管理
    /// </summary>
    public class PlayerRewardTrail : MonoBehaviour
    {
        public static float m_ExpEffMoveTime = 0.7f;
        private RectTransform m_trsRectSelf;
        /// <summary>
        /// Largest start lifetime among the child particle systems, used as the recycle delay so
        /// particles can fade out before the object is pooled.
        /// </summary>
        private float m_effPsMaxLiftTime;
        private long m_AddValue;
        private Vector3 m_Pos;
        private Vector3 MoveSelfOffset = Vector3.zero;
        private float OffsetLength = 2f;

        private EffTrailType m_EffTrailType;
        private void Awake()
        {
            if (m_trsRectSelf == null)
            {
                Init();
            }
        }

        private void Init()
        {
            m_trsRectSelf = transform.GetComponent<RectTransform>();
            ParticleSystem[] partList = transform.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in partList)
            {
                var main = particle.main;
                main.loop = false;
                main.duration = m_ExpEffMoveTime;
                // Keeps a running maximum of constantMax across all children.
                if (m_effPsMaxLiftTime < main.startLifetime.constantMax)
                {
                    m_effPsMaxLiftTime = main.startLifetime.constantMax;
                }
            }
        }

        public void SetPro(long addValue, Vector3 Pos, Vector3 endPos, EffTrailType effTrailType)
        {
            if (m_trsRectSelf == null)
            {
                Init();
            }

            m_EffTrailType = effTrailType;
            m_AddValue = addValue;
            m_Pos = Pos;
            m_trsRectSelf.localScale = Vector3.one;
            m_trsRectSelf.localEulerAngles = Vector3.zero;
            m_trsRectSelf.position = m_Pos;
            // The flight starts here, so the position, value and trail type must already be set
            // above; the coroutine reads m_Pos at once.
            StartCoroutine(IESelfMove(endPos));
        }

        public void SetAcPos(long value,Vector3 Pos, Vector3 endPos, EffTrailType effTrailType)
        {
            if (m_trsRectSelf == null)
            {
                Init();
            }
            m_trsRectSelf.anchoredPosition3D = Pos;
            SetPro(value, m_trsRectSelf.position, endPos, effTrailType);
        }

        IEnumerator IESelfMove(Vector3 targetPos)
        {
            var ieInitTime = Timer.S.currentScaleTime;
            float lerpValue = 0;
            var normalDir = (targetPos - m_Pos).normalized;
            // Perpendicular axis: the direction rotated 90 degrees clockwise, so travel along +X
            // bows the path toward -Y.
            normalDir = new Vector3(normalDir.y, -normalDir.x, 0);
            var waitForEndOfFram = new WaitForEndOfFrame();
            yield return waitForEndOfFram;
            while (Timer.S.currentScaleTime - ieInitTime < m_ExpEffMoveTime)
            {
                lerpValue = Mathf.Clamp01((Timer.S.currentScaleTime - ieInitTime) / m_ExpEffMoveTime);
                var curPos = Vector3.Lerp(m_Pos, targetPos, lerpValue);
                var distFromMid = Mathf.Abs(Mathf.Abs(0.5f - lerpValue) * 2);
                // With OffsetLength 2 the sideways bulge is 1 unit at the midpoint (lerpValue 0.5
                // gives distFromMid 0) and 0 at start and end.
                curPos += normalDir * 0.5f * OffsetLength * (1 - Mathf.Pow(distFromMid, 2));
                m_trsRectSelf.position = curPos;
                yield return waitForEndOfFram;
            }

            m_trsRectSelf.position = targetPos;
            yield return waitForEndOfFram;
            ExpEffMoveEnd();
        }

        private void ExpEffMoveEnd()
        {
            switch (m_EffTrailType)
            {
                case EffTrailType.ExpReward:
                    // The long value is narrowed to int for exp.
                    PlayerInfoMgr.AddExp((int)m_AddValue);
                    TopPanel topPanel = UIMgr.S.FindPanel(UIID.TopPanel) as TopPanel;
                    if (topPanel != null)
                    {
                        EffectControl.S.PlaySingleEff(Define.EFF_EXP_WON, m_trsRectSelf.position, topPanel.transform);
                    }

                        break;
                case EffTrailType.CoinsReward:
                    BigInteger rewardValue = new BigInteger(m_AddValue);
                    PlayerInfoMgr.AddCoins(rewardValue);
                    break;
            }
            // The reward is already paid on arrival; the object stays visible for the longest
            // particle lifetime and only then is recycled.
            this.CallWithDelay((() =>
            {
                GameObjectPoolMgr.S.Recycle(m_trsRectSelf.gameObject);
            }), m_effPsMaxLiftTime);
        }
    }
}
