/*
 * One wheel slice: SetReward stores its TDSpin row, which GetData returns, and shows the amount as
 * "x" plus reward_num, for example x50.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField] Text m_RewardText;
        [SerializeField] Image m_RewardImage;
        [SerializeField] Image m_BgImage;

        TDSpin m_Data;

        public TDSpin GetData()
        {
            return m_Data;
        }

        public void SetReward(ResLoader loader, TDSpin data)
        {
            m_Data = data;
            
            m_RewardText.text = string.Format("x{0}", m_Data.reward_num);
        }
    }
}
