/*
 * Draws one fish row of the shop and handles buying it. SetData turns the list position into a
 * fish id and picks a state from the player's highest fish level: gold purchase, gem purchase,
 * locked, or free through a rewarded ad. UpdateUI lays out the row for that state and sets the
 * price. Each purchase puts the fish into a free board slot and records the buy in fishData.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class ShopItemPrefeb : UListItemView
	{
		[SerializeField]
		Text m_TxtName;
		[SerializeField]
		Image m_ImgIcon;
		[SerializeField]
		Slider m_SliderSpeed;
		[SerializeField]
		Slider m_SliderEarn;
		[SerializeField]
		Button m_BtnBuy;
		[SerializeField]
		Text m_TxtPrice;
		[SerializeField]
		Image m_ImgBtnIcon;
		[SerializeField]
		Image m_ImgCost;
		[SerializeField]
		Image m_ImgAD;


		[SerializeField]
		Text[] m_Txtlocks;

		[SerializeField]
		GameObject m_GoDiscount;
		[SerializeField]
		Text m_TxtDiscount;

		int m_Index;
		TDFish m_FishData;
		TDFishPrice m_PriceData;

		BigInteger m_BuyPrice;
		ResLoader m_Loader;

		enum ShopState
		{
			Normal,
			Diamond,
			Locked,
			AD
		}

		ShopState m_ShowState;

		void Awake()
		{
			m_BtnBuy.onClick.AddListener(OnClickBuy);
		}

		public void SetData(ResLoader loader, int index)
		{
			m_Loader = loader;
			// List cells are 0-based while fish ids start at 1, so cell 0 shows fish 1.
			m_Index = index + 1;
			m_FishData = TDFishTable.GetData(m_Index);
			m_PriceData = TDFishPriceTable.GetData(m_Index);
			// With maxLevel 10, ids 1 to 8 are gold buys, and id 6 becomes the ad offer when the
			// Reward0 ad is ready. Ids 9 and 10 cost gems, and 11 and up are locked.
			if (m_Index <= DataClassHandler<GameData>.data.fishData.maxLevel - 2)
			{
				m_ShowState = ShopState.Normal;
				if(TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
				   if (m_Index == DataClassHandler<GameData>.data.fishData.maxLevel - 4)
					   m_ShowState = ShopState.AD;
			}
			else if (m_Index <= DataClassHandler<GameData>.data.fishData.maxLevel)
			{
				m_ShowState = ShopState.Diamond;
			} 
			else
			{
				m_ShowState = ShopState.Locked;

			}

			UpdateUI();
		}

		void UpdateUI()
		{
			m_ImgIcon.sprite = m_Loader.FindSprite("FishIconSpritesData", $"fish{m_Index}_400");
			m_ImgBtnIcon.sprite = m_ImgIcon.sprite;
			m_ImgIcon.SetNativeSize();
			m_ImgBtnIcon.SetNativeSize();
			// Colors, name and sliders are reset first because the Locked case darkens and blanks
			// them, and the same view can be redrawn in another state.
			m_ImgIcon.color = Color.white;
			m_ImgBtnIcon.color = Color.white;
			m_TxtName.text = m_FishData.plane_name;
			m_SliderSpeed.value = m_FishData.speed;
			m_SliderEarn.value = m_FishData.earnings;

			for (int i = 0; i < m_Txtlocks.Length; i++)
			{
				m_Txtlocks[i].gameObject.SetActive(m_ShowState == ShopState.Locked);
			}

			m_ImgBtnIcon.gameObject.SetActive(m_ShowState == ShopState.Locked);

			m_BtnBuy.interactable = m_ShowState != ShopState.Locked;
			m_TxtPrice.gameObject.SetActive(m_ShowState == ShopState.Normal || m_ShowState == ShopState.Diamond);

			// The discount badge is shown whenever any discount level has been bought.
			m_GoDiscount.SetActive(DataClassHandler<GameData>.data.DiscountLevel > 0);
			m_ImgCost.gameObject.SetActive(m_ShowState != ShopState.AD);
			m_ImgAD.gameObject.SetActive(m_ShowState == ShopState.AD);


			switch (m_ShowState)
			{
				case ShopState.Normal:
					// The gold price is read from fishData by id, so it is fetched again on every
					// redraw; the gem price is a fixed table value.
					m_BuyPrice = DataClassHandler<GameData>.data.fishData.GetBuyPriceById(m_Index);
					m_ImgCost.sprite = m_Loader.FindSprite("CommonSpritesData", "gold");
					m_BtnBuy.GetComponent<Image>().sprite = m_Loader.FindSprite("ShopSpritesData", "ui-shop-fish-8");
					break;
				case ShopState.Diamond:
					m_BuyPrice = m_PriceData.price_Diamond;
					m_ImgCost.sprite = m_Loader.FindSprite("CommonSpritesData", "ui-jiangli-zhuanshi");
					m_BtnBuy.GetComponent<Image>().sprite = m_Loader.FindSprite("ShopSpritesData", "ui-shop-other-anniu1");
					break;
				case ShopState.Locked:
					m_BuyPrice = 0;
					m_TxtName.text = "????";
					m_SliderSpeed.value = 0;
					m_SliderEarn.value = 0;
					m_ImgIcon.color = Color.black;
					m_ImgBtnIcon.color = Color.black;
					m_ImgCost.sprite = m_Loader.FindSprite("ShopSpritesData", "ui-shop-fish-9");
					m_BtnBuy.GetComponent<Image>().sprite = m_Loader.FindSprite("ShopSpritesData", "ui-shop-other-anniu2");
					break;
				case ShopState.AD:
					m_BuyPrice = 0;
					m_ImgCost.gameObject.SetActive(false);
					m_BtnBuy.GetComponent<Image>().sprite = m_Loader.FindSprite("ShopSpritesData", "ui-shop-other-anniu1");
					break;
			}

			
			UpdatePrice();
		}

		void UpdatePrice()
		{
			m_TxtPrice.text = BigIntToShortHelper.BigToShortString(m_BuyPrice, BigIntToShortHelper.ShortType.ShortLine);
		}

		void OnClickBuy()
		{
			// No buy of any kind, and no charge, while the board has no free slot.
			if (!TMonoSingleton<GamingMergeBtnController>.S.HasFreeBtn())
			{
				return;
			}
			if (m_ShowState == ShopState.Normal)
			{
				// AddCoins with a negative amount spends coins and returns false when it cannot,
				// in which case nothing is given. A gold buy redraws the whole row so the new
				// fishData price shows, while a gem buy only reformats the unchanged table price.
				if (PlayerInfoMgr.AddCoins(-m_BuyPrice))
				{
					AudioMgr.S.PlaySound("BuyClip");
					TMonoSingleton<GamingMergeBtnController>.S.AddItemToFreeBtn(m_Index);
					DataClassHandler<GameData>.data.fishData.AddBuy(m_Index);
					UpdateUI();
				}
			} 
			else if (m_ShowState == ShopState.Diamond)
			{
				if (PlayerInfoMgr.AddGems(-m_BuyPrice))
				{
					AudioMgr.S.PlaySound("BuyClip");
					TMonoSingleton<GamingMergeBtnController>.S.AddItemToFreeBtn(m_Index);
					DataClassHandler<GameData>.data.fishData.AddBuy(m_Index);
					UpdatePrice();
				}
			}
			else if (m_ShowState == ShopState.AD)
			{

				// The fish is given only in OnAdFinishedEvent, after the ad reports both a show
				// and a reward.
				AdDisplayer.Builder()
						   .SetOnAdShowResultCallback(OnAdFinishedEvent)
						   .SetForceShow(true)
						   .SetPlacementID("ShopReward")
						   .Show(nameof(ShopPanel));

			
				
			}
			
		}

		void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TMonoSingleton<GamingMergeBtnController>.S.AddItemToFreeBtn(m_Index);
				DataClassHandler<GameData>.data.fishData.AddBuy(m_Index);
				// Switching to Normal stops this row from offering the ad again until SetData
				// recalculates its state.
				m_ShowState = ShopState.Normal;
				UpdateUI();
			}

		
		}
	}
}
