/*
 * Countdown timers that call Create repeatedly. Tick subtracts elapsed time; when the countdown
 * reaches zero, it draws a new countdown and calls Create. BirdCreater uses Create to spawn a
 * bird, and AutoFishCreater leaves it empty.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class AutoFishCreater : TimeCreater
    {
        public AutoFishCreater(float time) : base(time)
        {
            Init(time);
        }

        public override void Create()
        {
        }
    }
    public class BirdCreater : TimeCreater
    {
        public BirdCreater(float time):base(time)
        {
            Init(time);
        }

        public override void Create()
        {
            TMonoSingleton<BirdMgr>.S.CreateBird();
        }
    }
    public class TimeCreater
    {
        //基相时间
        float m_BaseTime;
        //计时时间
        float m_CalcTimer;
        bool isInit = false;

        public TimeCreater(float time)
        {
            Init(time);
        }

        public void Init(float time)
        {
            m_BaseTime = time;
            Reset();
            isInit = true;
        }

        public void Tick(float dt)
        {
            if (!isInit)
                return;
            //当计时时间大于0s时，计时时间-dt，直到小于等于0s
            if(m_CalcTimer > 0f)
            {
                m_CalcTimer -= dt;
                //当计时时间<0时，重置计时器，并创建
                if(m_CalcTimer <= 0f)
                {
                    Reset();
                    Create();
                }
            }
        }

        public void Reset()
        {
            //计时器时间设置为基相时间
            m_CalcTimer = m_BaseTime + RandomHelper.Range(-m_BaseTime * 0.05f, m_BaseTime * 0.05f);
        }

        public void ResetCreateTime(float time)
        {
            // Changes only the base; the running countdown continues, and the new base applies at
            // the next Reset.
            m_BaseTime = time;
        }

        public void Alloe()
        {
            // Makes Create fire once 0.1 seconds have been ticked.
            m_CalcTimer = 0.1f;
        }

        public virtual void Create() { }
    }
}
