/*
 * Singleton that launches reward trail effects from a screen position toward the top panel's level
 * text, with the enum choosing what the trail pays on arrival.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public enum EffTrailType
    {
        ExpReward,
        CoinsReward,
    }

    /// <summary>
    /// 玩家经验 金币加成管理类
    /// </summary>
    public class PlayerRewardTrailMgr : TSingleton<PlayerRewardTrailMgr>
    {
        /// <summary>
        /// 播放经验加成
        /// </summary>
        public void PlayExpTrailEff(Vector3 pos, int expValue)
        {
            TopPanel topPanel = UIMgr.S.FindPanel(UIID.TopPanel) as TopPanel;
            GamingPanel gamingPanel = UIMgr.S.FindPanel(UIID.GamingPanel) as GamingPanel;
            // Both panels are required: the effect is parented under the gaming panel and flies to
            // the top panel's level text.
            if (topPanel == null || gamingPanel == null)
            {
                Log.e("toppanel   or  gamingPanel    equit  null");
                return;
            }

            /* 经验特效 */
            ParticleSystem expEff = EffectControl.S.GetPlayEff(Define.EFF_EXP_REWARD_TRAIL, gamingPanel.transform);
            if (expEff.rectTransform() != null)
            {
                // Moving it to the last sibling draws it above the panel's other children.
                expEff.rectTransform().SetAsLastSibling();
            }
            PlayerRewardTrail expRewardTrail = expEff.transform.GetComponent<PlayerRewardTrail>();
            expRewardTrail.SetPro(expValue,  pos, topPanel.LevelTxtPos, EffTrailType.ExpReward);
        }
    }

}
