/*
 * Shows one upgrade row on the shop's second page and buys it with gold. SetData stores the loader
 * and table row and draws the row. A purchase writes the new level into the shared GameData, marks
 * it dirty and sends OnBuyEquip, which makes ShopPanel reload its equip list and redraw every row.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class OtherItemPrefeb : IUListItemView
	{
		[SerializeField]
		Image m_ImgIcon;
		[SerializeField]
		Text m_TxtTitle;
		[SerializeField]
		Text m_TxtTips;
		[SerializeField]
		Button m_BtnBuy;
		[SerializeField]
		Text m_TxtPrice;

		TDEquip m_Data;
		ResLoader m_Loader;

		void Awake()
		{
			m_BtnBuy.onClick.AddListener(OnClickBuy);
		}

		public void SetData(ResLoader loader, TDEquip data)
		{
			m_Loader = loader;
			m_Data = data;

			UpdateUI();
		}

		enum EquipType
		{
			Own,
			Unlock, // 可以解锁
			Lock, // 锁住的
		}
		/// <summary>
		/// Type 1 rows compare against RunwayLevel and other rows against DiscountLevel. With a
		/// current level of 2, a level-3 row is Unlock and level 4 or higher is Lock. Level 2 or
		/// lower is Own, with "own" in place of the price. Only Unlock rows get a clickable button.
		/// </summary>
		void UpdateUI()
		{
			m_TxtTitle.text = m_Data.equip_name;
			m_TxtTips.text = m_Data.equip_value.ToString();

			m_TxtPrice.text = m_Data.equip_price.ToString();

			var buyType = EquipType.Own;
			var curLevel = m_Data.equip_type == 1 ? DataClassHandler<GameData>.data.RunwayLevel : DataClassHandler<GameData>.data.DiscountLevel;

			if (m_Data.equip_type == 1)
			{
				m_ImgIcon.sprite = m_Loader.FindSprite("ShopSpritesData", $"ui-shop-other-hangxianLV{m_Data.equip_level}");

			}
			else
			{
				m_ImgIcon.sprite = m_Loader.FindSprite("ShopSpritesData", $"ui-shop-other-dazheLV{m_Data.equip_level}");
			}

			if (m_Data.equip_level == curLevel + 1)
			{
				buyType = EquipType.Unlock;
			}
			else if (m_Data.equip_level > curLevel)
			{
				buyType = EquipType.Lock;

			}
			else if (m_Data.equip_level < curLevel + 1)
			{
				buyType = EquipType.Own;
				m_TxtPrice.text = "own";
			}
			
			m_BtnBuy.interactable = buyType == EquipType.Unlock;
		}

		void OnClickBuy()
		{
			// AddGold with a negative price spends gold; when it returns false, nothing else
			// happens.
			if (PlayerInfoMgr.AddGold(-m_Data.equip_price))
			{
				
				AudioMgr.S.PlaySound("BuyClip");
				if (m_Data.equip_type == 1)
				{
					DataClassHandler<GameData>.data.RunwayLevel = m_Data.equip_level;
				}
				else
				{
					DataClassHandler<GameData>.data.DiscountLevel = m_Data.equip_level;
				}
				DataClassHandler<GameData>.data.SetDataDirty();

				EventSystem.S.Send(EventID.OnBuyEquip);

				UpdateUI();
			}
		}
	}
}
