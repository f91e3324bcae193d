/*
 * Shows one fish level from a shared ItemInfo in a board slot, where ShowID 0 means empty and
 * isStage marks a fish sent to the stage. A press lifts a copy of the icon (m_MoveIcon) onto the
 * gaming panel. EasyTouch touch-down events drag that copy, and touch-up raycasts under the finger
 * to decide whether to merge, swap, put the fish on stage, delete it or fly it back. Refesh
 * redraws the slot from m_info and clears m_IsMoving, so each animation that changes the data ends
 * by calling it or ResetMoveIconPro. GamingMergeBtnController supplies the hover hit-test and the
 * same-level highlight.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using Qarth;
namespace SydaTia.Game
{
    /// <summary>
    /// One slot on the merge board. Press starts a drag; on release the fish merges, swaps, goes to
    /// the stage, is deleted, or flies back. m_IsMoving blocks a new drag from, or a drop onto, a
    /// slot while any of its icon animations runs.
    /// </summary>
    public class GamingMergeBtn : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] GameObject m_UnlockRoot;
        [SerializeField] Image m_ImgIcon;
        [SerializeField] Button m_BtnBack;
        [SerializeField] RectTransform m_MoveIcon;
        [SerializeField] Image m_ImgSame;
        [SerializeField] GameObject m_LockedRoot;
        [SerializeField] Button m_BtnUnlock;

        [SerializeField] Canvas canvas;
        [SerializeField] RectTransform canvasRectTransform;
        [SerializeField] Transform m_TransMergeEffect;
        [SerializeField] Image m_ImgMergeEffectLight1;
        [SerializeField] Image m_ImgMergeEffectLight2;
        [SerializeField] Image m_ImgBox;
        [SerializeField] Button m_BtnBox;
        [SerializeField] Transform m_BoxRoot;

        /// <summary>
        /// Gap between the dragged icon and the touch point, taken once per drag so the icon keeps
        /// its place under the finger instead of jumping its center onto it.
        /// </summary>
        private Vector2 m_v2DragOffset = Vector2.zero;
        /// <summary>
        /// Added on top of the drag offset, so the dragged icon sits 10 units higher than the
        /// finger holds it.
        /// </summary>
        private Vector2 m_v2IconOffset = new Vector2(0f, 10f);
        private bool m_IsCalculateOffset = false;
        /// <summary>
        /// Icon's local position as read in Init; the merge animation snaps both icons back to it.
        /// </summary>
        private Vector3 m_OriginPos;
        private bool m_IsMoving = false;
        /// <summary>
        /// Set only by a press that starts a drag on this slot; every slot gets the EasyTouch
        /// events, and this flag keeps the others from acting on that touch.
        /// </summary>
        private bool m_IsPointerDownMergeBtn = false;
        ItemInfo m_info;
        private ResLoader m_Loader;

        public ItemInfo Info
        {
            get
            {
                return m_info;
            }
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            // UpdateBackBtn shows the back button exactly when the fish is on stage, so only a
            // filled, off-stage slot that is not animating can be picked up.
            if (m_info.ShowID > 0 && !m_BtnBack.gameObject.activeSelf && !m_IsMoving)
            {
                AudioMgr.S.PlaySound(Define.AUDIO_EFFECT_CLICK);
                this.SetMoveIconActive(true);
                this.SetIconMode(true);
                m_IsPointerDownMergeBtn = true;
                m_IsCalculateOffset = false;
                m_IsMoving = true;
                this.SetMoveIconParentIsGamePanel();
            }
        }

        private void SetMoveIconParentIsGamePanel()
        {
            // On the gaming panel the icon draws over, and can move across, every slot while it is
            // dragged or flying.
            m_MoveIcon.gameObject.transform.SetParent(UIMgr.S.FindPanel(UIID.GamingPanel).transform);
        }


        private void SetMoveIconParentIsSelfBtn()
        {
            m_MoveIcon.gameObject.transform.SetParent(m_UnlockRoot.transform);
            // The icon goes back as the second child of the unlock root, which sets its draw order
            // among its siblings there.
            m_MoveIcon.gameObject.transform.SetSiblingIndex(1);
        }

        public void On_TouchDown(Gesture gesture)
        {
            // Runs on every slot for every touch; only the slot whose own press started the drag
            // moves its icon.
            if (m_IsMoving && m_IsPointerDownMergeBtn)
            {
                Vector2 endPos = gesture.position;
                this.FollowTouchMove(endPos);
                // Repeating this on each event costs little, because the controller ignores it
                // once the highlight is already on.
                GamingMergeBtnController.S.HighlightSameItem(this.m_info.ShowID, true);
            }
        }

        public void On_TouchUp(Gesture gesture)
        {
            if (m_IsMoving && m_IsPointerDownMergeBtn)
            {
                m_IsPointerDownMergeBtn = false;
                SetIconMode(false);
                // The drop is tried in this order: another open, idle slot, then the stage area if
                // FishMgr allows another fish, then the delete image; any other drop flies the
                // icon home.
                GamingMergeBtn btn = GamingMergeBtnController.S.GetHoverMergeBtn(gesture.position);
                if (btn != null && btn != this && btn.m_UnlockRoot.activeSelf && !btn.m_IsMoving)
                {
                    // A merge needs the same level, a target not on stage, and a level below
                    // TDFishTable.count. For example, dropping a level-3 fish on another level-3
                    // fish empties this slot and the target animates, then becomes level 4.
                    if (btn.m_info.ShowID == this.m_info.ShowID && !btn.m_info.isStage && this.m_info.ShowID < TDFishTable.count)
                    {
                        this.Reset();
                        btn.ShowMergeEffect();
                        AudioMgr.S.PlaySound("MergePlane");
                        ResetMoveIconPro();
                    }
                    else if (!btn.m_info.isStage)
                    {
                        ResetMoveIconPro();
                        // Anything else on an off-stage slot is a swap of the two levels,
                        // including a drop onto an empty slot, which just moves the fish.
                        int tmpShowId = this.m_info.ShowID;

                        this.m_info.ShowID = btn.m_info.ShowID;
                        btn.m_info.ShowID = tmpShowId;

                        btn.Refesh();
                        this.Refesh();

                        AudioMgr.S.PlaySound("ExchangePlane");
                        btn.m_info.ShowID = tmpShowId;
                        // After the swap this slot holds the target's former fish; if the target
                        // was empty, this slot is now empty and nothing flies back.
                        if (m_info.ShowID != 0)
                        {
                            // The copy starts over the target's icon and flies here, showing the
                            // displaced fish moving into this slot.
                            this.MoveIcon2originPos(btn.m_ImgIcon.transform.position, this.m_ImgIcon.transform.position);
                            btn.ChangeSelfScale();
                        }
                    }
                    else //已经在关卡，就返回
                    {
                        this.ReturnToOriginPos();
                    }
                }
                else if (IsGotoField(gesture.position) && FishMgr.S.CanOnStage())
                {
                    AudioMgr.S.PlaySound("PutPlane");
                    ResetMoveIconPro();
                    FishMgr.S.AddFishToStage(this);
                    Qarth.EventSystem.S.Send(EventID.OnStage);

                    // The fish stays in the slot but is marked on stage, so Refesh shows it at
                    // half alpha with the back button, which blocks further drags.
                    m_info.isStage = true;
                    StageIconController.S.RefeshUsedCount();
                    SetMoveIconActive(false);
                    Refesh();
                    EffectControl.S.PlaySingleEff(Define.EFF_PUTFISH, StageIconController.S.GetSelfWorldV3Pos(), WorldUIPanel.S.ScoreTextRoot);
                }
                else if (IsGotoDel(gesture.position))
                {
                    ResetMoveIconPro();
                    // Deleting empties the slot and clears the stage flag as well.
                    this.m_info.ShowID = 0;
                    this.m_info.isStage = false;
                    this.Refesh();
                }
                else
                {
                    ReturnToOriginPos();
                }
            }
            else
            {
                // The slots that are not dragging take this branch when the finger lifts, so the
                // highlight is cleared even after a drag.
                GamingMergeBtnController.S.HighlightSameItem(0, false);
            }
        }


        void Start()
        {
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnUnlock.onClick.AddListener(OnClickUnlock);
            m_BtnBox.onClick.AddListener(OnClickBox);
            // Subscribing in Start means a slot reacts to touches only after it has started.
            EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
            EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);

        }



        public void Init(ResLoader loader, ItemInfo info, int beginIndex = 0)
        {
            m_Loader = loader;
            m_info = info;

            // A saved on-stage fish is registered with FishMgr once, at position beginIndex,
            // unless it is already on stage.
            if (m_info != null && m_info.isStage && !FishMgr.S.IsOnStage(this))
            {
                FishMgr.S.AddFishToStage(this, beginIndex);
            }

            // The highlight pulses between alpha 0.1 and 1, 0.7 s each way, and loops forever.
            // Init runs on every SetItemCount, so the sequence of the last call is killed first.
            m_ImgSame.DOKill();
            DOTween.Sequence().Append(m_ImgSame.DOFade(0.1f, 0.7f)).Append(m_ImgSame.DOFade(1, 0.7f)).SetLoops(-1).SetTarget(m_ImgSame);
            // Read after any earlier animation, so this assumes the icon is at rest when Init
            // runs.
            m_OriginPos = m_ImgIcon.transform.localPosition;

            SetIsHighlight(false);
            Refesh();


            m_ImgMergeEffectLight1.gameObject.SetActive(false);
            m_ImgMergeEffectLight2.gameObject.SetActive(false);

            if (m_BoxRoot != null)
            {
                m_BoxRoot.gameObject.SetActive(false);
            }

        }

        void SetIconMode(bool isUp)
        {
            // Half alpha marks a fish that is lifted or already on stage.
            bool isLiftUp = isUp || m_info.isStage;
            m_ImgIcon.color = new Color(1, 1, 1, isLiftUp ? 0.5f : 1f);
        }

        void FollowTouchMove(Vector3 pos)
        {
            // The icon only follows the touch on a camera-space canvas; in other render modes it
            // stays where it was.
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                Vector2 localPos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, pos, canvas.worldCamera, out localPos);
                // 偏移多少
                if (!m_IsCalculateOffset)
                {
                    m_IsCalculateOffset = true;
                    // Example: icon at (100,200), first touch at (90,180) gives offset (10,20); a
                    // later touch at (150,250) puts the icon at (160,270) plus (0,10), so at
                    // (160,280).
                    m_v2DragOffset = this.m_MoveIcon.anchoredPosition - localPos;
                }
                m_MoveIcon.anchoredPosition = localPos + m_v2DragOffset + m_v2IconOffset;
            }
        }

        #region 返回原位置
        /// <summary>
        /// 返回原始位置
        /// </summary>
        public void ReturnToOriginPos()
        {
            m_MoveIcon.DOKill();
            // A 0.1 s flight back to the slot icon; the slot stays busy until the flight ends in
            // ResetMoveIconPro.
            m_MoveIcon.DOMove(m_ImgIcon.transform.position, 0.1f).OnComplete(() =>
            {
                this.ResetMoveIconPro();
            });
        }

        //强制移动完成
        public void ResetMoveIconPro()
        {
            // Ends any drag or flight at once by clearing the busy flag, snapping the copy onto
            // the slot icon, parenting it back under the slot and hiding it.
            m_IsMoving = false;
            m_MoveIcon.transform.position = m_ImgIcon.transform.position;
            this.SetMoveIconParentIsSelfBtn();
            SetMoveIconActive(false);
        }

        /// <summary>
        /// 返回原始位置从鱼的位置
        /// </summary>
        /// <param name="initPos"></param>
        public void RetureTOoriginPosFromFishPos(Vector3 initPos)
        {
            // The icon flies from the UI point over the fish, at its own depth.
            Vector2 pos = GameExtensions.ScenePosition2UIPosition(GameCamMgr.S.gameplayCamera, UIMgr.S.uiRoot.uiCamera, initPos, m_MoveIcon.transform);
            // The fish's world position is turned into a UI point through the gameplay and UI
            // cameras.
            this.MoveIcon2originPos(new Vector3(pos.x, pos.y, m_MoveIcon.transform.position.z), m_ImgIcon.transform.position);
        }

        public void MoveIcon2originPos(Vector3 endPos)
        {
            // Reparented and marked busy for the 0.1 s flight, so no new drag or drop can touch
            // this slot meanwhile.
            this.SetMoveIconParentIsGamePanel();
            SetMoveIconActive(true);
            m_IsMoving = true;
            m_MoveIcon.DOKill();
            m_MoveIcon.DOMove(endPos, 0.1f).OnComplete(() =>
            {
                this.SetMoveIconParentIsSelfBtn();
                SetMoveIconActive(false);
                // Refesh redraws from m_info, which the caller has already changed, and also
                // clears the busy flag.
                Refesh();
                m_IsMoving = false;
            });
        }


        void MoveIcon2originPos(Vector3 initPos, Vector3 endPos)
        {
            // Sets the start point before the flight; the single-argument overload flies from
            // wherever the icon already is.
            m_MoveIcon.transform.position = initPos;
            MoveIcon2originPos(endPos);

        }

        #endregion

        public void ChangeSelfScale()
        {
            // A 0.2 s pop to 1.2 scale and back on the swap target, during which it counts as
            // busy.
            m_IsMoving = true;
            m_ImgIcon.transform.localScale = Vector3.one;
            DOTween.Sequence().Append(m_ImgIcon.transform.DOScale(1.2f, 0.1f)).Append(m_ImgIcon.transform.DOScale(1, 0.1f))
                .OnComplete(() => {
                    m_IsMoving = false;
                });
        }

        #region 碰撞检测
        bool IsGotoField(Vector2 pos)
        {
            // True when any UI object under the point carries a StageRoot component.
            UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
            var eventData = new PointerEventData(eventSystem);
            eventData.position = pos;
            List<RaycastResult> results = new List<RaycastResult>();
            results.Clear();
            eventSystem.RaycastAll(eventData, results);
            for (int i = 0; i < results.Count; i++)
            {
                StageRoot stage = results[i].gameObject.GetComponent<StageRoot>();

                if (stage != null)
                {
                    return true;
                }
            }

            return false;
        }

        bool IsGotoDel(Vector2 pos)
        {
            UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
            var eventData = new PointerEventData(eventSystem);
            eventData.position = pos;
            List<RaycastResult> results = new List<RaycastResult>();
            results.Clear();
            eventSystem.RaycastAll(eventData, results);
            for (int i = 0; i < results.Count; i++)
            {
                // The delete area is found by object name alone, so renaming that object turns off
                // deleting.
                if (results[i].gameObject.name == "DelImage")
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
        void UpdateIcon()
        {
            if (m_info == null)
            {
                return;
            }
            if (m_info.ShowID > 0)
            {
                // The sprite name comes from the level, for example FishIcon_4 for ShowID 4; the
                // dragged copy gets the same sprite and native size.
                m_ImgIcon.sprite = GameExtensions.FindSprite(m_Loader, "FishIconSpritesData", string.Format("FishIcon_{0}", m_info.ShowID));
                m_MoveIcon.GetComponent<Image>().sprite = m_ImgIcon.sprite;
                m_ImgIcon.SetNativeSize();
                m_ImgIcon.gameObject.SetActive(true);

                m_MoveIcon.GetComponent<Image>().SetNativeSize();
            }
            else
            {
                m_ImgIcon.gameObject.SetActive(false);
            }
            SetMoveIconActive(false);
        }

        void UpdateBackBtn()
        {
            this.SetBtnBackActive(m_info.isStage);
            // Overwrites any half alpha from SetIconMode; an off-stage fish shows at full alpha
            // again.
            m_ImgIcon.color = new Color(1, 1, 1, m_info.isStage ? 0.5f : 1f);
        }

        void SetBtnBackActive(bool isActive)
        {
            if (this.m_BtnBack.gameObject.activeSelf != isActive)
            {
                this.m_BtnBack.gameObject.SetActive(isActive);
            }
        }

        void SetMoveIconActive(bool isActive)
        {
            if (this.m_MoveIcon.gameObject.activeSelf != isActive)
            {
                this.m_MoveIcon.gameObject.SetActive(isActive);
            }
        }

        public void Refesh()
        {
            if (m_info == null)
            {
                return;
            }
            // Clearing the busy flag here means any refresh ends an icon animation's lock on the
            // slot.
            this.m_IsMoving = false;
            UpdateIcon();
            UpdateBackBtn();
        }

        void Reset()
        {
            m_info.ShowID = 0;
            Refesh();
        }

        public void MergeEntity(int levelStep = 1)
        {
            Qarth.EventSystem.S.Send(EventID.OnMerge);
            // The reward uses the merge_exp of the level before the step is added.
            PlayerRewardTrailMgr.S.PlayExpTrailEff(this.transform.position, TDFishPriceTable.GetData(this.m_info.ShowID).merge_exp);
            m_info.ShowID += levelStep;
            Refesh();

            // A true result from AddMerge is taken as the first merge to this level and opens
            // FirstMergePanel with the new level.
            if (DataClassHandler<GameData>.data.fishData.AddMerge(m_info.ShowID))
            {
                UIMgr.S.OpenPanel(UIID.FirstMergePanel, this.m_info.ShowID);
            }
        }

        void ShowMergeEffect()
        {
            // The slot stays busy until MergeEntity's Refesh, so no other fish lands on it meanwhile.
            m_IsMoving = true;
            m_ImgIcon.gameObject.SetActive(true);
            SetMoveIconActive(true);
            m_ImgIcon.transform.localPosition = m_OriginPos;
            m_MoveIcon.transform.localPosition = m_OriginPos;
            if (m_TransMergeEffect != null)
            {
                m_TransMergeEffect.localPosition = m_OriginPos;
            }
            // The slot icon and the copy slide 50 units apart, left and right, and back over 0.4
            // s; only then does the level go up.
            DOTween.Sequence().Append(m_ImgIcon.transform.DOLocalMoveX(-50f + m_OriginPos.x, 0.2f))
                .Append(m_ImgIcon.transform.DOLocalMoveX(m_OriginPos.x, 0.2f)).OnComplete(() => {
                    DOTween.Sequence().Append(m_ImgIcon.transform.DOScale(Vector3.one * 1.2f, 0.2f)).Append(m_ImgIcon.transform.DOScale(Vector3.one, 0.1f));
                    ShowMergeLightEffect();
                    MergeEntity();
                });

            DOTween.Sequence().Append(m_MoveIcon.transform.DOLocalMoveX(50f + m_OriginPos.x, 0.2f))
                .Append(m_MoveIcon.transform.DOLocalMoveX(m_OriginPos.x, 0.2f));
        }

        void ShowMergeLightEffect()
        {
            m_ImgMergeEffectLight1.gameObject.SetActive(true);
            m_ImgMergeEffectLight2.gameObject.SetActive(true);

            // The two lights turn in opposite directions, 5.1 s per turn for two turns, fade in
            // over 0.2 s, hold 0.7 s and fade out over 0.3 s, then hide.
            m_ImgMergeEffectLight1.transform.DOLocalRotate(new Vector3(0f, 0f, 360), 5.1f, RotateMode.FastBeyond360).SetLoops(2);
            DOTween.Sequence().Append(m_ImgMergeEffectLight1.DOFade(1, 0.2f)).Append(m_ImgMergeEffectLight1.DOFade(0, 0.3f).SetDelay(0.7f));

            m_ImgMergeEffectLight2.transform.DOLocalRotate(new Vector3(0f, 0f, -360), 5.1f, RotateMode.FastBeyond360).SetLoops(2);
            DOTween.Sequence().Append(m_ImgMergeEffectLight2.DOFade(1, 0.2f)).Append(m_ImgMergeEffectLight2.DOFade(0, 0.3f).SetDelay(0.7f))
                .OnComplete(() =>
                {
                    m_ImgMergeEffectLight1.gameObject.SetActive(false);
                    m_ImgMergeEffectLight2.gameObject.SetActive(false);
                });

        }

        private void OnClickBack()
        {
            // BackToMenu gives the fish's world position, from which the icon flies home.
            var initPos = FishMgr.S.BackToMenu(this);
            StageIconController.S.RefeshUsedCount();
            m_info.isStage = false;
            this.SetBtnBackActive(m_info.isStage);
            RetureTOoriginPosFromFishPos(initPos);
        }

        public void SetIsLock(bool isLock)
        {
            // Locked and unlocked views are always set opposite to each other.
            m_LockedRoot.SetActive(isLock);
            m_UnlockRoot.SetActive(!isLock);
        }

        void OnClickUnlock()
        {
        }

        public void SetIsHighlight(bool isHightlight)
        {
            m_ImgSame.gameObject.SetActive(isHightlight);
        }
        public void ShowBox()
        {
            // The slot's content stays hidden, and the box unclickable, until the box has landed.
            m_UnlockRoot.SetActive(false);
            m_BtnBox.interactable = false;
            m_BoxRoot.gameObject.SetActive(true);
            m_ImgBox.transform.localPosition = new Vector3(0, 700, 0);
            // The box starts 700 units above the slot and is parented to the panel so it falls
            // over the other slots with a 0.45 s bounce.
            m_ImgBox.transform.SetParent(Qarth.UIMgr.S.FindPanel(UIID.GamingPanel).transform);
            DOTween.Sequence().Append(m_ImgBox.transform.DOMoveY(m_BoxRoot.position.y, 0.45f)).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                m_BtnBox.interactable = true;
                m_ImgBox.transform.SetParent(m_BoxRoot);
            });
        }

        void OnClickBox()
        {
            // Wobbles ±15 degrees for 0.5 s in all, then plays the light effect and shows the
            // slot's fish.
            DOTween.Sequence().Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, 15f), 0.05f)).Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, -15f), 0.1f))
                .Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, 15f), 0.1f))
                .Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, -15f), 0.1f))
                .Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, 15f), 0.1f))
                .Append(m_BtnBox.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.05f))
                .OnComplete(
            () =>
            {
                ShowMergeLightEffect();
                m_BoxRoot.gameObject.SetActive(false);
                m_UnlockRoot.SetActive(true);
            }
            );
        }
    }

}
