/*
 * Loads the saved game data on construction, enables auto-save, and exposes static currency and
 * experience helpers over that data. Each Add method refuses a spend larger than the balance;
 * otherwise it updates the data and broadcasts an event.
 */
using Qarth;

namespace SydaTia.Game
{
	public class PlayerInfoMgr : DataClassHandler<GameData>
	{
		public PlayerInfoMgr() {
			Load();

			EnableAutoSave();
		}

		public static EventSystem itemEventSystem = new EventSystem();
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

		public static BigInteger playerCoins {
			get { return m_Data.GetCoins(); }
		}

		public static BigInteger playerGolds {
			get { return m_Data.GetGolds(); }
		}

		public static BigInteger playerGems {
			get { return m_Data.GetGems(); }
		}

		public static bool AddCoins(BigInteger count) {
			// Gains always apply, and a loss is refused only if it would take the balance below
			// zero. With 50 coins, -80 fails and sends MoneyNotEnough, while -50 succeeds and
			// leaves 0.
			if (count < 0 && (playerCoins + count < 0)) {
				TSingleton<EventSystem>.S.Send((int)EventID.MoneyNotEnough, 0);
				return false;
			}
			m_Data.AddCoinCount(count);
			// The event carries true for a gain and false for a spend.
			TSingleton<EventSystem>.S.Send((int)EventID.OnCoinsAdd, count > 0);
			return true;
		}
		public static bool AddGold(BigInteger count)
		{
			if (count < 0 && (playerGolds + count < 0))
			{
				TSingleton<EventSystem>.S.Send((int)EventID.MoneyNotEnough, 0);
				return false;
			}
			m_Data.AddGoldCount(count);
			TSingleton<EventSystem>.S.Send((int)EventID.OnGoldsAdd, count > 0);
			return true;
		}
		public static bool AddGems(BigInteger count) {
			if (count < 0 && (playerGems + count < 0)) {
				// Gems report a shortage with 1 instead of 0 and also show a message. The add
				// event carries the amount as text.
				TSingleton<EventSystem>.S.Send((int)EventID.MoneyNotEnough, 1);
				TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("NoGems"));
				return false;
			}
			m_Data.AddGemCount(count);

			TSingleton<EventSystem>.S.Send((int)EventID.OnGemAdd, count.ToString());
			return true;
		}
		public static void AddExp(int exp) {
			m_Data.playerExp += exp;
			// Reaching the threshold resets exp to zero and adds one level, so the excess is
			// dropped. For example, with a threshold of 100, exp 90 plus 30 gives the next level
			// and exp 0.
			if (m_Data.playerExp >= m_Data.GetEXPByLevel(m_Data.playerLevel))
			{
				m_Data.playerExp = 0;
				m_Data.playerLevel += 1;

				UIMgr.S.OpenPanel(UIID.PlayerUpLvPanel);
			}
			m_Data.SetDataDirty();
			TSingleton<EventSystem>.S.Send((int)EventID.OnGainExp);
		}
	}
}
