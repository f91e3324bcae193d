/*
 * Leaderboard row view with two fillers: one for list rows built from an index, one for the
 * player's own rank and score.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RankPrefeb : UListItemView
    {
        [SerializeField] private Text m_TxtRank;
        [SerializeField] private Text m_TxtName;
        [SerializeField] private Text m_TxtScore;
        [SerializeField] private Image m_ImgRank;
        
        public void SetData(ResLoader loader, int index)
        {
            m_TxtRank.text = index.ToString();
            m_TxtName.text = "Other";
            m_TxtScore.text = index.ToString();
            // Only indexes 0 to 2 get a medal, with sprite suffix index + 1, so index 0 loads
            // ui-paihang-jiangpai1; other rows hide the image.
            if (index < 3)
            {
                m_ImgRank.sprite = loader.FindSprite("RankSpritesData", string.Format("ui-paihang-jiangpai{0}", index+1));
            }
            m_ImgRank.gameObject.SetActive(index < 3);
        }

        public void SetData(int index, BigInteger score)
        {
            m_TxtName.text = "YOU";
            m_TxtRank.text = index.ToString();
            m_TxtScore.text = score.ToString();
        }
    }
}
