/*
 * Owns the board's slots and sizes the board from saved ItemInfo entries, creating any missing
 * ones up to the open count. Init must run first; it allocates the sprite loader the slots use and
 * starts a repeating timer that drops a level-1 fish into the first empty slot once guide 1 is
 * finished. Slots call back here to find the slot under a touch and to switch the same-level
 * highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
	public class GamingMergeBtnController : TMonoSingleton<GamingMergeBtnController>
	{
        [SerializeField] GamingMergeBtn[] m_Items;
        /// <summary>
        /// Largest slot count SetItemCount acts on; larger counts are stored but leave the slots
        /// unchanged.
        /// </summary>
        int MAX_ITEM_COUNT = 15;
		private ResLoader m_Loader;
		private int m_Count;
        public int BtnCount {
			get {
				return m_Count;
			}
            set {
                m_Count = value;
            }
		}
		bool m_IsHighlighting = false;

		public void Init()
		{
			m_Loader = ResLoader.Allocate("GamingMergeBtnController");
            Timer.S.Post2Really((i)=> { AutoAddItem(i); }, 40, -1);
		}

		/// <summary>
		/// 设置是否锁定
		/// </summary>
		/// <param name="count">Count.</param>
		public void SetItemCount(int count)
		{
            m_Count = count;
            if (count > MAX_ITEM_COUNT)
            {
                return;
            }
            // Starts at -1 so the first on-stage item gets stage index 0, the next 1, and so on.
            int stageCount = -1;
            for (var i = 0; i < m_Items.Length; i++)
            {
                var item = DataClassHandler<GameData>.data.GetItemInfoByIndex(i);
                if (item == null && i < count)
                {
                    item = new ItemInfo();
                    item.ID = i;
                    item.isStage = false;
                    item.ShowID = 0;
                    DataClassHandler<GameData>.data.m_ItemInfo.Add(item);
                    DataClassHandler<GameData>.data.SetDataDirty();
                }

                if (item != null && item.isStage)
                {
                    stageCount++;
                }
                m_Items[i].Init(m_Loader, item, stageCount);
                // Example with count 3: slots 0 to 2 are open, slot 3 is shown locked, and slots 4
                // and up are hidden.
                m_Items[i].gameObject.SetActive(i <= count);

                m_Items[i].SetIsLock(i == count);
            }

            StageIconController.S.RefeshUsedCount();
        }

        public GamingMergeBtn GetHoverMergeBtn(Vector2 pos)
		{
			UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;
			var eventData = new PointerEventData(eventSystem);
			eventData.position = pos;
			List<RaycastResult> results = new List<RaycastResult>();
			results.Clear();
			eventSystem.RaycastAll(eventData, results);
			// Returns the first hit in raycast order that has a slot component, or null when none
			// does.
			for (int i = 0; i < results.Count; i++)
			{
				GamingMergeBtn gamingMergeBtn = results[i].gameObject.GetComponent<GamingMergeBtn>();

				if (gamingMergeBtn != null)
				{
					return gamingMergeBtn;
				}
			}

			return null;
		}

		// The first empty unlocked slot, or null when every slot is full.
		GamingMergeBtn GetFreeBtn()
		{
			// Only the first m_Count slots are searched, so the locked slot is never filled.
			for (int i = 0; i < m_Count; i++)
			{
				if (m_Items[i].Info.ShowID == 0)
				{
					return m_Items[i];
				}
			}
			return null;
		}

		public bool HasFreeBtn()
		{
			return GetFreeBtn() != null;
		}

		public void AddItemToFreeBtn(int showlevel, bool ShowBox = true)
		{
			GamingMergeBtn btn = GetFreeBtn();
			if (btn == null)
			{
				return;
			}
			// Nothing is placed when every open slot is full; the box drop plays only when asked.
			btn.Info.ShowID = showlevel;
			if (ShowBox)
			{
				btn.ShowBox();
			}
			btn.Refesh();
		}

        void AutoAddItem(int time)
        {
            // Called by the timer set up in Init; until guide 1 is finished it adds nothing.
            if (!GuideMgr.S.IsGuideFinish(1))
            {
                return;
            }
            int showLevel = 1;
            AddItemToFreeBtn(showLevel);
        }

		public void HighlightSameItem(int showId, bool ishigh)
		{
			// The highlight is only switched on or off, never changed in place. A call that keeps
			// the same state is ignored, even with a different showId.
			if (ishigh == m_IsHighlighting)
			{
				return;
			}

			m_IsHighlighting = ishigh;
			for (int i = 0; i < m_Count; i++)
			{
				if (ishigh)
				{
                    if (m_Items[i].Info.ShowID == showId)
					{
						m_Items[i].SetIsHighlight(true);
					}
				}
				else
				{
					m_Items[i].SetIsHighlight(false);	
				}
			}
		}
	}
}
