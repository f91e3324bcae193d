/*
 * Tutorial trigger that reports once when a miss event arrives after Start. Start clears the flag,
 * keeps the listener and subscribes to OnMiss. The first event sets isReady, calls the listener
 * with true and drops it, so later events are ignored until Start runs again. Stop drops the
 * listener and unsubscribes.
 */
using Qarth;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 新手引导触发器:BOSS未抓到时检测
    /// </summary>
    public class BossMissTrigger : ITrigger
    {
        private bool m_BossJustMiss;

        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get { return m_BossJustMiss; }
        }

        public void SetParam(object[] param)
        {
            
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_BossJustMiss = false;
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.OnMiss, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMiss, OnEventListerner);
        }

        void OnEventListerner(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }

            m_BossJustMiss = true;
            m_Listener(true, this);
            m_Listener = null;
        }
    }
}
