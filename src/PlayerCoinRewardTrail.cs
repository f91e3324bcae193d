/*
 * Coin trail item that is placed at a start point and can glide along a shallow arc to a target.
 * SetPro sets the world start position and resets scale and rotation; SetAcPos takes a UI anchored
 * position instead and converts it through the RectTransform. The move coroutine reads its start
 * from m_Pos, so placement must come first.
 */
using System.Collections;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayerCoinRewardTrail : MonoBehaviour
    {
        /// <summary>
        /// Flight time in scaled seconds, shared by all instances because it is static.
        /// </summary>
        public static float m_ExpEffMoveTime = 0.5f;
        private RectTransform m_trsRectSelf;
        private long m_AddCoinValue;
        private Vector3 m_Pos;
        private Vector3 MoveSelfOffset = Vector3.zero;
        private float OffsetLength = 0.01f;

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
        }

        public void SetPro(long coinValue, Vector3 Pos)
        {
            if (m_trsRectSelf == null)
            {
                Init();
            }

            m_AddCoinValue = coinValue;
            m_Pos = Pos;
            m_trsRectSelf.localScale = Vector3.one;
            m_trsRectSelf.localEulerAngles = Vector3.zero;
            m_trsRectSelf.position = m_Pos;
        }

        public void SetAcPos(long coinValue, Vector3 Pos)
        {
            if (m_trsRectSelf == null)
            {
                Init();
            }
            m_trsRectSelf.anchoredPosition3D = Pos;
            SetPro(coinValue, m_trsRectSelf.position);
        }

        IEnumerator IESelfMove(Vector3 targetPos)
        {
            var startTime = Timer.S.currentScaleTime;
            float progress = 0;
            var sideDir = (targetPos - m_Pos).normalized;
            // Rotates the travel direction 90 degrees clockwise in the XY plane, e.g. (1,0,0)
            // becomes (0,-1,0), giving the sideways axis for the arc.
            sideDir = new Vector3(sideDir.y, -sideDir.x, 0);
            var frameWait = new WaitForEndOfFrame();
            yield return frameWait;
            while (Timer.S.currentScaleTime - startTime < m_ExpEffMoveTime)
            {
                progress = Mathf.Clamp01((Timer.S.currentScaleTime - startTime) / m_ExpEffMoveTime);
                var pos = Vector3.Lerp(m_Pos, targetPos, progress);
                var distFromMid = Mathf.Abs(Mathf.Abs(0.5f - progress) * 2);
                // The offset peaks mid-flight at 0.5 × 0.01 = 0.005 units (progress 0.5 gives
                // distFromMid 0) and falls to 0 at both ends.
                pos += sideDir * 0.5f * OffsetLength * (1 - Mathf.Pow(distFromMid, 2));
                m_trsRectSelf.position = pos;
                yield return frameWait;
            }

            // Snaps to the exact target because the last loop frame stops short of progress 1.
            m_trsRectSelf.position = targetPos;
            yield return frameWait;
            ExpEffMoveEnd();
        }

        private void ExpEffMoveEnd()
        {
        }
    }
}
