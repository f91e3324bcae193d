/*
 * Tab page whose OnOpen override does nothing when the page is shown.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GloryRootPage : BaseRootPage
    {
        public override void OnOpen()
        {

        }
    }
}
