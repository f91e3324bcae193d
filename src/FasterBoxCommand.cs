/*
 * Guide command whose parameter setup, start and finish all do nothing, so running it changes no
 * state by itself.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    //加速鱼竿
    public class FasterBoxCommand : AbstractGuideCommand
    {
        //设置参数，接收参数，一般是在starter内部使用
        public override void SetParam(object[] pv)
        {
            
        }
        protected override void OnStart()
        {
            
        }

        protected override void OnFinish(bool forceClean)
        {
           

        }
    }
}
