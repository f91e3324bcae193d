/*
 * A fish that runs a waypoint path with a Spine animation. Init reads its price-table row and sets
 * the mover speed one frame later. Each time the mover reaches point 5, the fish jumps and awards
 * the row's profit_per_circle coins with a score popup, a sound and a coin effect. During a jump
 * the animation is brought to z 0, and it returns to z 5 when the jump animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using DG.Tweening;
using Spine.Unity;
using Assets.Plugins.Smart2DWaypoints.Scripts;

namespace SydaTia.Game
{
    public class RunFish : MonoBehaviour
    {
        public SkeletonAnimation _anim;


        [SerializeField]
        private WaypointsMover m_Mover;
        private bool m_IsJumping = false;

        private TDFishPrice m_Data;

        private int m_SpeedRate;

        void OnEnable()
        {
            _anim.transform.localPosition = new Vector3(0f, 0f, 5f);

            // Assigning with = replaces any earlier handler, so re-enabling never stacks
            // CheckPoint calls.
            m_Mover.OnPointReached = CheckPoint;
        }

        public void Init(int index)
        {
            m_Data = TDFishPriceTable.GetData(index);

            StartCoroutine(SetSpeed());
        }

        IEnumerator SetSpeed()
        {
            //add one frame:to avoid monitor trigger before init
            yield return null;
            // With a speedRate of 3, the speed becomes 3 * 2 = 6.
            m_Mover.Speed = m_Data.speedRate * Define.FISH_BASE_SPEED;
        }

        void OnJump()
        {
            // Reaching point 5 again in the middle of a jump doesn't restart the animation.
            if (m_IsJumping)
                return;

            m_IsJumping = true;

            _anim.transform.position = new Vector3(_anim.transform.position.x, _anim.transform.position.y, 0f);

            EffectControl.S.PlayWaterEffect(transform.position, 0.5f);

            var trackEntry = _anim.AnimationState.SetAnimation(0, "fish_x", false);
            // fish_y is queued to loop once fish_x finishes.
            _anim.AnimationState.AddAnimation(0, "fish_y", true, 0f);

            trackEntry.Complete += delegate
            {
                m_IsJumping = false;

                EffectControl.S.PlayWaterEffect(transform.position, 0.5f);
                _anim.transform.position = new Vector3(_anim.transform.position.x, _anim.transform.position.y, 5f);
            };
        }

        void CheckPoint(int index)
        {
            if (index == 5)
            {
                OnJump();

                if (m_Data == null)
                    return;

                BigInteger val = new BigInteger(m_Data.profit_per_circle);
                PlayerInfoMgr.AddCoins(val);

                WorldUIPanel.S.CreateScoreText(transform, val.ToString());

                AudioMgr.S.PlaySound("ExplodeCoins");
                EffectControl.S.PlaySingleEff(Define.EFF_SCORE_COINS_ADD, this.transform.position, WorldUIPanel.S.ScoreTextRoot);
            }
        }

        public void SetSpeedRate(int rate)
        {
            m_SpeedRate = rate;
            // Init must have run first, since this reads merge_exp from m_Data.
            float t_Exp = m_Data.merge_exp;
            m_Mover.Speed = t_Exp * m_SpeedRate;
        }
    }
}
