/*
 * Guide step that waits, once started, for the next OnStage event. It then finishes the step and
 * unsubscribes, so later stage events do not call FinishStep again.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 升级引导指令
    /// </summary>
    public class StageCommand : AbstractGuideCommand
    {
        protected override void OnStart()
        {
            base.OnStart();

            TSingleton<EventSystem>.S.Register(EventID.OnStage, OnStage);
        }

        void OnStage(int key, params object[] args)
        {
            FinishStep();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnStage, OnStage);
        }
    }
}
