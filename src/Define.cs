/*
 * Shared constants: fish base speed and maximum player level, analytics event names, save keys,
 * and the audio and effect names that are looked up by string.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class Define
    {  
        /// <summary>
        /// RunFish multiplies each fish's speedRate by this value to set its mover speed.
        /// </summary>
        public const int FISH_BASE_SPEED = 2;

        public const int MAX_PLAYER_LEVEL = 40;


        /// <summary>
        /// BirdMgr sends BONUS_CLICKED as its event name when the bird is hit.
        /// </summary>
        public const string START_GAME = "StartGaming";
        public const string BONUS_CLICKED = "ClickBonus";

        public const string UPGRADE_ALWAYS_AD = "UpgradeAlwaysAD";
        public const string UPGRADE_NO_ADPOPUP_SAVEKEY = "UpgradeNoAdPopUp3365123";
        public const string QUALITY_SAVEKEY = "Quailty123123";
        public const string NAME_SAVEKEY = "username12435";
        public const string AUDIO_EFFECT_BIRD = "Effect_bird";
        public const string AUDIO_EFFECT_CLICK = "Effect_Click";

        public const string EFF_SCORE_COINS_ADD = "ScoreCoinAddEff";
        public const string EFF_EXP_REWARD_TRAIL = "exp_Trailing";

        public const string EFF_EXP_WON = "exp_won";
        public const string EFF_PUTFISH = "Eff_PutFish";
    }

}
