/*
 * Settings tab whose sound and music toggles are inverted: a toggle that is on means that audio
 * channel is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class SettingRootPage : BaseRootPage
    {
        [SerializeField] private Toggle m_ToggleSound;
        [SerializeField] private Toggle m_ToggleMusic;

        private void Awake()
        {
            m_ToggleMusic.onValueChanged.AddListener((isSelect)=>
            {
                AudioMgr.S.isMusicEnable = !isSelect;
            });
            m_ToggleSound.onValueChanged.AddListener((isSelect)=>
            {
                AudioMgr.S.isSoundEnable = !isSelect;
            });
        }

        public override void OnOpen()
        {
            UpdateToggle();
        }

        private void UpdateToggle()
        {
            // Setting isOn can fire the listeners, which write back the same enabled value, so
            // syncing leaves the audio settings unchanged.
            m_ToggleMusic.isOn = !AudioMgr.S.isMusicEnable;
            m_ToggleSound.isOn = !AudioMgr.S.isSoundEnable;
        }
    }
}
