/*
 * Shop window with two pages, the fish list and the equip list, chosen by toggles. It feeds both
 * grid lists through cell renderers that hand the shared loader to each row view. It reloads the
 * equip list whenever OnBuyEquip is sent, so every equip row redraws against the new level.
 */
using System;
using System.Collections.Generic;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class ShopPanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_BtnMaskClose;
		[SerializeField]
		Button m_BtnClose;

		[SerializeField]
		UGridListView m_ItemListView;
		[SerializeField]
		UGridListView m_OtherListView;
		[SerializeField]
		Toggle[] m_Toggles;

		[SerializeField]
		Button m_BtnCheck;

		ResLoader m_Loader;

		protected override void OnUIInit ()
		{
			base.OnUIInit();

			m_Loader = ResLoader.Allocate("ShopPanel");

			m_BtnClose.onClick.AddListener(OnClickClose);
			m_BtnMaskClose.onClick.AddListener(OnClickClose);

			m_BtnCheck.onClick.AddListener(OnClickCheck);

			m_ItemListView.SetCellRenderer(OnCellRenderer);
			m_OtherListView.SetCellRenderer(OnOtherCellRenderer);

			for (int i = 0; i < m_Toggles.Length; i++)
			{
				var index = i;
				var tras = m_Toggles[i].transform;
				m_Toggles[i].onValueChanged.AddListener((bool isSelect) =>
				{
					AudioMgr.S.PlaySound("ButtonPress");

					if (isSelect)
					{
						// The selected toggle is moved last among its siblings so that it draws in
						// front of the others.
						tras.SetAsLastSibling();
						ShowPage(index);
					}
				});
			}

			ShowPage(0);

			RegisterEvent<EventID>(EventID.OnBuyEquip, OnBuyEquip);
		}
			
		protected override void OnOpen()
		{
			base.OnOpen();

			// Loads the equip list before any equip cell is rendered, because OnOtherCellRenderer
			// indexes m_lstEquip and needs it set.
			OnBuyEquip(0);

			m_ItemListView.SetDataCount(TDFishTable.count);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			// The first argument must be an int that is a valid toggle index; turning that toggle
			// on runs its listener, which shows the matching page.
			int index = (int)args[0];

			m_Toggles[index].isOn = true;
		}

		protected override void OnClose()
		{
			base.OnClose();

		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();

			CloseSelfPanel();
		}

		void OnCellRenderer(Transform root, int index)
		{
			root.GetComponent<ShopItemPrefeb>().SetData(m_Loader, index);
		}

		List<TDEquip> m_lstEquip;

		void OnOtherCellRenderer(Transform root, int index)
		{
			var data = m_lstEquip[index];
			root.GetComponent<OtherItemPrefeb>().SetData(m_Loader, data);
		}

		public void ShowPage(int type)
		{
			m_ItemListView.gameObject.SetActive(type == 0);
			m_OtherListView.gameObject.SetActive(type == 1);
		}

		void OnBuyEquip(int key, params object[] args)
		{
			m_lstEquip = TDEquipTable.GetEquipOrderList();
			m_OtherListView.SetDataCount(m_lstEquip.Count);
		}

		void OnClickCheck()
		{
			// Adds a fixed number of coins.
			PlayerInfoMgr.AddCoins(1231231454);
		}

		void OnClickClose ()
		{
			AudioMgr.S.PlaySound("ButtonPress");

			HideSelfWithAnim();
		}
	}
}
