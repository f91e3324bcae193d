/*
 * Guide step that waits, once started, for the next OnMerge event. It then finishes the step and
 * unsubscribes, so later merges do not call FinishStep again.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 合成引导指令
    /// </summary>
    public class MergeCommand : AbstractGuideCommand
    {
        protected override void OnStart()
        {
            base.OnStart();

            TSingleton<EventSystem>.S.Register(EventID.OnMerge, OnMerge);
        }

        void OnMerge(int key, params object[] args)
        {
            FinishStep();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMerge, OnMerge);
        }
    }
}
