/*
 * Info tab page that opens the rank panel, sends every equip button to the shop, and shows the
 * runway and discount upgrade levels as shop sprites. Button listeners are added in Start, so they
 * exist only after the page object has first been active; OnOpen reloads the sprites on each call.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class InfoRootPage : BaseRootPage
    {
        [SerializeField] private Button m_BtnRank;
        [SerializeField] private Button[] m_BtnEquips;
        [SerializeField] private Text m_TxtLevel;
        [SerializeField] private Text m_TxtName;
        [SerializeField] private Text m_TxtEarnDPS;
        [SerializeField] private Text m_TxtEarnTotal;
        [SerializeField] private Image m_ImgRunway;
        [SerializeField] private Image m_ImgDiscount;

        private ResLoader m_Loader;

        // Start is called before the first frame update
        void Start()
        {
            m_BtnRank.onClick.AddListener(OnClickRank);
            for (int i = 0; i < m_BtnEquips.Length; i++)
            {
                // Each equip button does the same thing: it closes the player info panel if it is
                // open, then opens the shop with argument 1.
                m_BtnEquips[i].onClick.AddListener(() =>
                {
                    var panel = UIMgr.S.FindPanel(UIID.PlayerInfoPanel);
                    if (panel != null)
                    {
                        panel.CloseSelfPanel();
                    }
                    AudioMgr.S.PlaySound("ButtonPress");
                    UIMgr.S.OpenPanel(UIID.ShopPanel, 1);
                });
            }
        }

        public override void OnOpen()
        {
            m_Loader = ResLoader.Allocate("InfoRootPage");
            var lv = DataClassHandler<GameData>.data.RunwayLevel;
            // Level 0 uses a shared default sprite; any other level fills the format, so level 3
            // looks up ui-shop-other-hangxianLV3.
            var spriteName = lv == 0?"ui-shop-touxiang-0":string.Format("ui-shop-other-hangxianLV{0}", lv);
            m_ImgRunway.sprite = m_Loader.FindSprite("ShopSpritesData", spriteName);

            lv = DataClassHandler<GameData>.data.DiscountLevel;
            spriteName = lv == 0?"ui-shop-touxiang-0":string.Format("ui-shop-other-dazheLV{0}",lv);
            m_ImgDiscount.sprite = m_Loader.FindSprite("ShopSpritesData", spriteName);
        }

        void OnClickRank()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.RankPanel);
        }

        private void SetTxtShow()
        {
            m_TxtName.text = "Cat Dog";
        }
    }
}
