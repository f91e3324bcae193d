/*
 * Guide step finished by the next EasyTouch touch start anywhere on screen. OnStart subscribes,
 * any touch calls FinishStep, and OnFinish unsubscribes; SetParam ignores its parameters.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 触控屏幕新手指命令
    /// </summary>
    public class ScreenTouchCommand : AbstractGuideCommand
    {
        //设置参数，接收参数，一般是在starter内部使用
        public override void SetParam(object[] pv)
        {
            
        }

        protected override void OnStart()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }
        
        protected override void OnFinish(bool forceClean)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        void OnTouchStart(Gesture ges)
        {
            FinishStep();
        }

    }
}
