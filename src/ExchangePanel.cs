/*
 * Lets the player convert coins into gold at a fixed rate of 10000 coins per unit of gold. The
 * buttons change m_ExchangeNum, which always stays between zero and what the current coins can pay
 * for. UpdateUI turns that count into the cost shown and stores it in m_CacalEndCost, and
 * OnClickExchange then charges that cost. While the panel is open, two light images spin in
 * opposite directions.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
	public class ExchangePanel : AbstractAnimPanel
	{
		[SerializeField] private RectTransform[] m_RectLight;
		[SerializeField] private Button m_BtnClose;

		[SerializeField] private Button m_BtnAdd;
		[SerializeField] private Button m_BtnReduce;
		[SerializeField] private Button m_BtnMin;
		[SerializeField] private Button m_BtnMax;
		[SerializeField] private Button m_BtnExchange;

		[SerializeField] private Text m_TxtCost;
		[SerializeField] private Text m_TxtExchange;
		private BigInteger m_ExchangeAmount;
		/// <summary>
		/// Set only by UpdateUI. OnClickExchange reads it as the amount to charge, so it always
		/// matches the last count shown.
		/// </summary>
		private BigInteger m_CacalEndCost;
		//兑换的数量
		private long m_ExchangeNum;
		private int EXCHANGERATE = 10000;
		protected override void OnUIInit()
		{
			base.OnUIInit();


			m_BtnClose.onClick.AddListener(OnClickClose);

			m_BtnAdd.onClick.AddListener(OnClickAdd);
			m_BtnReduce.onClick.AddListener(OnClickReduce);
			m_BtnMax.onClick.AddListener(OnClickMax);
			m_BtnMin.onClick.AddListener(OnClickMin);
			m_BtnExchange.onClick.AddListener(OnClickExchange);

		}



		protected override void OnOpen()
		{
			base.OnOpen();
	
			// The count goes back to zero on every open, so a previous choice never carries over.
			m_ExchangeNum = 0;
			InitBigInterCost();
			LightRotate();
		
		}
		void OnClickClose()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
			HideSelfWithAnim();

		}
		void LightRotate()
		{
			// Kills any running spins first, so opening again or looping does not stack tweens on
			// the same transforms.
			DoKill();
			m_RectLight[0].transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 25f, RotateMode.LocalAxisAdd)
			.OnComplete(() =>
				{
					LightRotate();
				});
			m_RectLight[1].transform.DOLocalRotate(new Vector3(0f, 0f, -360f), 25f, RotateMode.LocalAxisAdd);
		}
		void DoKill()
		{
			m_RectLight[0].DOKill(false);
			m_RectLight[1].DOKill(false);
		}
		protected override void OnClose()
		{
			base.OnClose();
			
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			// Stops the looping spin, which would otherwise keep restarting itself after the panel
			// is gone.
			DoKill();

			CloseSelfPanel();
		}

		void InitBigInterCost()
		{
			
			m_ExchangeAmount = new BigInteger(m_ExchangeNum);
			UpdateUI(m_ExchangeAmount);
		}

		void UpdateUI(BigInteger exchangeAmount)
		{
			this.m_TxtExchange.text = BigIntToShortHelper.BigToShortString(exchangeAmount, BigIntToShortHelper.ShortType.ShortLine,string.Empty);

			m_CacalEndCost = exchangeAmount * EXCHANGERATE;
			this.m_TxtCost.text = BigIntToShortHelper.BigToShortString(m_CacalEndCost, BigIntToShortHelper.ShortType.ShortLine,string.Empty);

		}
		void OnClickAdd()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            m_ExchangeNum += 1;
			m_ExchangeAmount = new BigInteger(m_ExchangeNum);
			// With 25000 coins and a count of 2, pressing add tries 3 × 10000 = 30000. That is
			// more than 25000, so the count goes back to 2 and the display stays as it was.
			if(m_ExchangeAmount*EXCHANGERATE <=GameData.data.GetCoins())
			{
				//画面换数据
				UpdateUI(m_ExchangeAmount);
			}
			else
			{
				m_ExchangeNum -= 1;
			}
		}
		void OnClickReduce()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            m_ExchangeNum -= 1;
			// Clamps at zero, so pressing reduce at zero has no effect.
			m_ExchangeNum = m_ExchangeNum < 0 ? 0 : m_ExchangeNum;
			InitBigInterCost();
		}
		void OnClickMax()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            // Uses the same 10000 rate as the cost, so the count never costs more coins than the
            // player holds. For example, 123456 coins gives 12 here.
            m_ExchangeNum = long.Parse((GameData.data.GetCoins() /EXCHANGERATE).ToString());
			InitBigInterCost();
		}
		void OnClickMin()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            m_ExchangeNum = 0;
			InitBigInterCost();
		}
		//兑换
		void OnClickExchange()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound("ButtonPress", false);
            // A zero cost means nothing is selected, so no coins are charged and no gold is given.
            if (m_CacalEndCost==0)
				return;
			// AddCoins gets a negative amount. Gold is added only when that call reports success,
			// and then the count resets to zero.
			if(PlayerInfoMgr.AddCoins(-m_CacalEndCost))
			{
				PlayerInfoMgr.AddGold(new BigInteger(m_ExchangeNum));
				m_ExchangeNum = 0;
				InitBigInterCost();
			}
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();
			// Removes the listeners added in OnUIInit.
			m_BtnClose.onClick.RemoveAllListeners();

			m_BtnAdd.onClick.RemoveAllListeners();
			m_BtnReduce.onClick.RemoveAllListeners();
			m_BtnMax.onClick.RemoveAllListeners();
			m_BtnMin.onClick.RemoveAllListeners();
			m_BtnExchange.onClick.RemoveAllListeners();
		}
	}
}
