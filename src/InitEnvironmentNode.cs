/*
 * Start-up step that initialises the resource manager and app configuration, seeds the random
 * helper from the clock, and finishes within its first OnBegin call.
 */
namespace SydaTia.Game
{
    using Qarth;
    using System;

    public class InitEnvironmentNode : ExecuteNode
    {
        public InitEnvironmentNode() { }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            TMonoSingleton<ResMgr>.S.InitResMgr();
            AppConfig.S.InitAppConfig();
            RandomHelper.seed = (int)DateTime.Now.Ticks;
            if (AppConfig.S.dumpToFile)
            {
            }

            isFinish = true;
        }
    }
}
