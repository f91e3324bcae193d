// Stand-in for the Qarth framework: SDK-like services (ads, purchase, social, analytics, float message) and the sign-in system.
using System;
using System.Globalization;
using UnityEngine;

namespace Qarth
{
	public class AdInterface
	{
		public bool isAdReady { get { return AdsMgr.S.testAdReady; } }
	}

	// No ad network here: no ad is ready unless a test says so (TestSetAdReady).
	public class AdsMgr : TSingleton<AdsMgr>
	{
		private AdInterface m_Interface = new AdInterface();
		internal bool testAdReady;

		public void InitAllAdData()
		{
		}

		public AdInterface GetAdInterface(string name)
		{
			return m_Interface;
		}

		// Test-only switch.
		public void TestSetAdReady(bool ready)
		{
			testAdReady = ready;
		}
	}

	// Fluent builder: Show reports "not shown" (false, false, ...) unless a test made an ad ready.
	public class AdDisplayer
	{
		private Action<bool, bool, string> m_Callback;
		private string m_PlacementID;

		public static AdDisplayer Builder() { return new AdDisplayer(); }

		public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback) { m_Callback = callback; return this; }
		public AdDisplayer SetForceShow(bool force) { return this; }
		public AdDisplayer SetPlacementID(string id) { m_PlacementID = id; return this; }

		public void Show(string tag)
		{
			bool shown = AdsMgr.S.testAdReady;
			Log.i("[Ads] " + tag + (shown ? " shown (test)" : " not shown: no ad"));
			m_Callback(shown, shown, m_PlacementID);
		}
	}

	// The store answers unpaid; only a test's TestPay makes a purchase succeed.
	public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
	{
		public void DoPurchase(TDPurchase item)
		{
			Log.i("[Purchase] " + (item != null ? item.id : "null") + " not paid: no store");
		}

		// Test-only switch.
		public void TestPay(TDPurchase item)
		{
			Log.i("[Purchase] " + (item != null ? item.id : "null") + " paid (test)");
			EventSystem.S.Send(SDKEventID.OnPurchaseSuccess, item);
		}
	}

	public class PurchaseModule : TSingleton<PurchaseModule>
	{
		public string GetPriceText(TDPurchase item)
		{
			return item == null ? "" : "$" + item.price.ToString("F2", CultureInfo.InvariantCulture);
		}
	}

	public class SocialMgr : TSingleton<SocialMgr>
	{
		public void OpenMarketRatePage()
		{
			Log.i("[Social] open market rate page");
		}
	}

	public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
	{
		public void CustomEvent(string eventId, string label)
		{
			Log.i("[Analytics] " + eventId + " " + label);
		}

		public void CustomEventDailySingle(string eventId)
		{
			Log.i("[Analytics] " + eventId);
		}
	}

	public class FloatMessage : TSingleton<FloatMessage>
	{
		public void ShowMsg(string msg)
		{
			Log.i("[FloatMessage] " + msg);
		}
	}

	// A week of daily check-ins: one claim a day, the next day of the week each time; persisted in PlayerPrefs.
	public class WeekSignState
	{
		private const string KEY_INDEX = "Qarth_SignIndex";
		private const string KEY_DATE = "Qarth_SignDate";

		private static string today { get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }

		public bool isSignAble { get { return PlayerPrefs.GetString(KEY_DATE, "") != today; } }

		public int lastSignIndex
		{
			get
			{
				int last = PlayerPrefs.GetInt(KEY_INDEX, -1);
				return isSignAble && last >= 6 ? -1 : last;
			}
		}

		public int signAbleIndex { get { return isSignAble ? lastSignIndex + 1 : -1; } }

		public void Sign()
		{
			if (!isSignAble)
				return;
			int index = signAbleIndex;
			PlayerPrefs.SetInt(KEY_INDEX, index);
			PlayerPrefs.SetString(KEY_DATE, today);
			Log.i("[Sign] day " + index);
		}
	}

	public class SignSystem : TSingleton<SignSystem>
	{
		private WeekSignState m_State = new WeekSignState();

		public WeekSignState weekSignState { get { return m_State; } }

		public void InitSignSystem()
		{
		}
	}
}
