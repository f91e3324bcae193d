/*
 * Level-up popup that compares the player level table rows for the current and previous level to
 * build up to four rewards, shows them with staggered pop-in animations and grants them. OnOpen
 * fills m_RewardMap and hides every reward slot; ShowAnim hides the close button and pops in the
 * level badge, and its completion calls UpdateReward, which grants each reward as its slot
 * appears. Rewards are thus granted when the intro animation ends, not when the panel closes.
 */
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PlayerUpLvPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Text m_TxtLevel;
        [SerializeField] private Transform m_LevelBg;
        [SerializeField] private Transform m_Light1;
        [SerializeField] private Transform m_Light2;
        [SerializeField] private ParticleSystem m_PsFire;
        [SerializeField] private ParticleSystem m_PsTop;

        /// <summary>
        /// Keys are fixed reward ids that double as slot indexes: 0 extra planes in play, 1
        /// max_plane increase, 2 gems, 3 coins; values are display text.
        /// </summary>
        private Dictionary<int, string> m_RewardMap;
        /// <summary>
        /// Coin amount from the last OnOpen, paid by AddReward case 3.
        /// </summary>
        private BigInteger m_CoinCount;
        [SerializeField] private List<GameObject> m_LstReward;
        [SerializeField] private List<Text> m_LstRewardText;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_RewardMap = new Dictionary<int, string>();
            m_BtnClose.onClick.AddListener(OnClickClose);
        }

        protected override void OnOpen()
        {
            UpdateUI();
            var data = TDPlayerLevelTable.GetData(DataClassHandler<GameData>.data.playerLevel);
            var preData = TDPlayerLevelTable.GetData(DataClassHandler<GameData>.data.playerLevel-1);
            /* 每关出飞机数量 */
            var repCountIn = data.max_plane_in_play - preData.max_plane_in_play;
            /* 可购买飞机上限 */
            var repCountOut = data.max_plane - preData.max_plane;
            /* 砖石奖励 */
            var gemCount = data.reward_diamond;
            /* 暂定 */
            var coinCount = m_CoinCount = (BigInteger)(int)(data.level_up_reward * 1000);
            // The coin reward is level_up_reward × 1000 truncated to int, e.g. 1.5 gives 1500. The
            // map is cleared so entries from an earlier opening don't linger; only non-zero
            // rewards get a key, and an absent key leaves that slot hidden.
            m_RewardMap.Clear();
            if (repCountIn != 0)
                m_RewardMap.Add(0,repCountIn.ToString());
            if (repCountOut != 0)
                m_RewardMap.Add(1,repCountOut.ToString());
            if (gemCount != 0)
                m_RewardMap.Add(2, gemCount.ToString());
            if (coinCount != 0)
                m_RewardMap.Add(3, BigIntToShortHelper.BigToShortString(coinCount,BigIntToShortHelper.ShortType.ShortLine));

            // Slot i shows reward key i, so m_LstReward and m_LstRewardText must follow the key
            // order and the text list must be at least as long.
            for (int i = 0; i < m_LstReward.Count; i++)
            {
                m_LstReward[i].SetActive(false);
                if (m_RewardMap.ContainsKey(i))
                    m_LstRewardText[i].text = m_RewardMap[i];
            }

            m_PsFire.Stop();
            m_PsTop.Stop();
            ShowAnim();
        }

        private void UpdateUI()
        {
            m_TxtLevel.text = DataClassHandler<GameData>.data.playerLevel.ToString();
        }

        private void ShowAnim()
        {
            // Two lights spin in opposite directions, one turn per 5.1 seconds, looping without
            // end.
            m_Light1.DOLocalRotate(new Vector3(0, 0, 360), 5.1f, RotateMode.FastBeyond360).SetLoops(-1);
            m_Light2.DOLocalRotate(new Vector3(0, 0, -360), 5.1f, RotateMode.FastBeyond360).SetLoops(-1);
            m_BtnClose.gameObject.SetActive(false);
            Anim.PlayUIShow(m_LevelBg, 1f, 0.2f, 0).OnComplete(UpdateReward);
        }

        void OnClickClose()
        {
            AudioMgr.S.PlaySound("ButtonPress");
            CloseSelfPanel();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();

            m_BtnClose.onClick.RemoveAllListeners();
        }

        void UpdateReward()
        {
            AudioMgr.S.PlaySound("LevelUp");
            m_PsFire.Play();
            m_PsTop.Play();
            var index = 0;
            for (int i = 0; i < m_LstReward.Count; i++)
            {
                m_LstReward[i].SetActive(false);
                if (m_RewardMap.ContainsKey(i))
                {
                    AddReward(i, m_RewardMap[i]);
                    Anim.PlayUIShow(m_LstReward[i].transform, 1f, 0.2f, 0.2f * index);
                    index++;
                }
            }
            // Each shown reward waits 0.2 s longer than the one before, and the close button waits
            // one extra step: three rewards start at 0, 0.2 and 0.4 s and the button at 0.8 s.
            Anim.PlayUIShow(m_BtnClose.transform, 1f, 0.2f, 0.2f*(index + 1));
        }

        void AddReward(int id,string count)
        {
            switch (id)
            {
                case 0:
                    // Key 0 raises the merge button count and pushes the new count to the
                    // controller.
                    GamingMergeBtnController.S.BtnCount++;
                    GamingMergeBtnController.S.SetItemCount(GamingMergeBtnController.S.BtnCount);
                    break;
                case 1:
                    // Key 1 raises the stored max runway count and notifies listeners through
                    // OnStageCountAdd.
                    DataClassHandler<GameData>.data.MaxRunwayCount ++;
                    EventSystem.S.Send(EventID.OnStageCountAdd);
                    break;
                case 2:
                    // Gems are parsed back from the display string stored in the map; coins are paid
                    // from the amount computed on open, since their text is shortened ("1.50K").
                    PlayerInfoMgr.AddGems(int.Parse(count));
                    break;
                case 3:
                    PlayerInfoMgr.AddCoins(m_CoinCount);
                    break;
            }
        }
    }
}
