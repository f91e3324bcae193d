/*
 * Tutorial trigger that reacts to each OnCoinsAdd event between Start and Stop by calling the
 * stored listener with isReady's value. Because isReady always returns false, each coin event
 * reports false and the listener is kept. The true branch, which would report once and then drop
 * the listener, is therefore not reached.
 */
using Qarth;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 新手引导触发器:第一次升级时检测
    /// </summary>
    public class FirstUpgradeTrigger : ITrigger
    {
        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                return false;
            }
        }
        
        public void SetParam(object[] param)
        {

        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;

            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;

            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, OnEventListerner);
        }
        void OnEventListerner(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }

            if (isReady)
            {
                m_Listener(true, this);
                m_Listener = null;
            }
            else
            {
                m_Listener(false, this);
            }
        }
    }
}
