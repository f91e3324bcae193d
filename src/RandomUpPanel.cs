/*
 * Offer panel that grants an upgrade for diamonds or a rewarded ad and reports the choice to
 * subscribers. Callers pass a ship id on open, register a FreeUpDelegate through AddListener and
 * call HandleUpData to set the scale. Button listeners are added once in OnUIInit and removed in
 * OnClose. Each grant calls the delegates with the scale and false; closing calls them with 0 and
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class RandomUpPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_NowImage;

        [SerializeField]
        private Image m_NextImage;

        [SerializeField]
        private Text m_NowLvText;

        [SerializeField]
        private Text m_NextLvText;

        [SerializeField]
        private Text m_DiamondText;

        [SerializeField]
        private Button m_AdButton;

        [SerializeField]
        private Button m_DiamondButon;

        [SerializeField]
        private Button m_CloseButton;

        [SerializeField]
        private Image m_ButtonDisImage;

        private int m_ShipId;

        private int m_UpScale;

        private int m_FreeUpDiamondCost;

        /// <summary>
        /// Receives m_UpScale and false on a diamond or ad grant, and 0 and true on close.
        /// </summary>
        public delegate void FreeUpDelegate(int scale, bool noUp);

        private FreeUpDelegate m_FreeUpDelegate;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            InitData();
            InitWidget();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if (args == null || args.Length <= 0)
            {
                return;
            }
            m_ShipId = (int)args[0];
        }

        private void InitData()
        {
            m_FreeUpDiamondCost = 100;
        }

        /// <summary>
        /// 检查购买按钮是否可用
        /// </summary>
        private bool CheckButtonEnable()
        {
            // The cost is 100, so with 80 gems the button is disabled.
            if ((BigInteger)m_FreeUpDiamondCost > DataClassHandler<GameData>.data.GetGems())
            {
                return false;
            }
            return true;
        }

        private void InitWidget()
        {
            m_DiamondText.text = m_FreeUpDiamondCost.ToString();

            // Whether the button is enabled is decided once here at init, from the gem count at
            // that time.
            if (CheckButtonEnable())
            {
                m_DiamondButon.onClick.AddListener(() => {
  
                    if (m_FreeUpDelegate != null)
                    {
                        m_FreeUpDelegate(m_UpScale, false);
                    }
                    CloseSelfPanel();
                });
            }
            else
            {
                m_ButtonDisImage.enabled = true;
                m_DiamondButon.GetComponent<PopButton>().enabled = false;
                // The disabled state shows an overlay image and turns off the PopButton press
                // effect; the listener does nothing.
                m_DiamondButon.onClick.AddListener(() => { });
            }

            m_AdButton.onClick.AddListener(() => {
                AdDisplayer.Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetForceShow(true)
                .SetPlacementID("ShopReward")
                .Show("ShopReward");
            });

            m_CloseButton.onClick.AddListener(() => {
                if (m_FreeUpDelegate != null) {
                    m_FreeUpDelegate(0,true);
                }
                CloseSelfPanel();
            });

        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Both the show and the reward must succeed; otherwise only a log line is written and
            // the panel stays open.
            if (isShowSuccess && isRewardSuccess)
            {
                if (m_FreeUpDelegate != null)
                {
                    m_FreeUpDelegate(m_UpScale, false);
                }
                CloseSelfPanel();
            }
            else
            {
                Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

            m_DiamondButon.onClick.RemoveAllListeners();
            m_AdButton.onClick.RemoveAllListeners();
            m_CloseButton.onClick.RemoveAllListeners();
        }

 

        public void AddListener(FreeUpDelegate del)
        {
            // Delegates are combined, so each registered handler runs on every grant or close.
            m_FreeUpDelegate += del;
        }

        public void HandleUpData()
        {
            // Any id of 0 or more gives scale 1 (e.g. id 0: 0+2 > 1); only a negative id gives 2.
            // m_UpScale stays 0 until this runs.
            if (m_ShipId + 2 > 1)
            {
                m_UpScale = 1;
            }
            else
            {
                m_UpScale = 2;
            }
        }

        public Sprite GetTextureByName(string _strIconName)
        {
            var loader = ResLoader.Allocate("ShipItemResLoader");
            Texture2D t = loader.LoadSync(_strIconName) as Texture2D;
            // Wraps the whole loaded texture in a sprite pivoted at its center; a new loader is
            // allocated on each call.
            return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
        }
    }
}
