/*
 * Resident resource module that synchronously loads everything in the shared ResHolder loader when
 * the component wakes.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        //加载全场景常驻
        protected override void OnComAwake()
        {
            TSingleton<ResHolder>.S.loader.LoadSync();
        }

        void HolderCommondAudio()
        {

        }
    }
}
