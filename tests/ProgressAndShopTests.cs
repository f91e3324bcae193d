/*
 * Tests of levelling, the fish and upgrade shops, exchange, the gem shop and the speed boost. Most
 * tests pass Save as GameSession's prepare action, so a GameData.json is written into the session
 * folder before boot. Each test then waits, taps the GuideWordsPanel mask, and drives the panels
 * with commands. It checks the printed screen along with coins, gems, gold and fields of the
 * loaded save read by reflection. CHEAT_OPEN followed by CHEAT adds currency, as the exchange and
 * speed tests rely on.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace SydaTia.Game.Tests
{
	/// <summary>Level up, the fish shop, upgrades, exchange, the gem shop and the speed boost.</summary>
	public class ProgressAndShopTests
	{
		private const string MASK = "tap GuideWordsPanel/m_BtnMask";
		private const string CHEAT_OPEN = "open SettingPanel", CHEAT = "tap SettingPanel/m_BtnCheat";
		/// <summary>
		/// Row prefixes of the fish list and the upgrade list in ShopPanel.
		/// </summary>
		private const string CELL = "ShopPanel/m_ItemListView/Cell_", UP = "ShopPanel/m_OtherListView/Cell_";

		private static long Now()
		{
			// Milliseconds since the Unix epoch, taken from local DateTime.Now; save stamps are
			// written and compared in these units.
			return (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}

		/// <summary>A save written before boot: each slot holds a fish level (0 empty); stage puts slot 0 on stage.</summary>
		private static Action<string> Save(string coins, string gems, int level, int exp, int runways, int maxLevel,
			string speed, bool stage, params int[] slots)
		{
			// One item per slot, with the slot index as ID and the fish level as ShowID. For
			// example, slots (1, 1, 0, 0) give four slots: level-1 fish in slots 0 and 1, and two
			// empty ones. isStage is true only for slot 0, and only when stage is set.
			var items = new string[slots.Length];
			for (int i = 0; i < slots.Length; i++)
			{
				items[i] = "{\"ID\":" + i + ",\"ShowID\":" + slots[i] + ",\"isStage\":" + (stage && i == 0 ? "true" : "false") + "}";
			}
			// Gold is always "1" and the last play time is now; speed is stored as given, with "0"
			// for no boost. The fish list is empty and both upgrade levels are 0.
			var json = "{\"strCoins\":\"" + coins + "\",\"strGolds\":\"1\",\"strGems\":\"" + gems + "\",\"lastPlayTimeString\":\"" + Now()
				+ "\",\"doubleSpeedTimeString\":\"" + speed + "\",\"fishData\":{\"maxLevel\":" + maxLevel + ",\"lstFishes\":[]},\"playerLevel\":"
				+ level + ",\"playerExp\":" + exp + ",\"m_ItemInfo\":[" + string.Join(",", items) + "],\"RunwayLevel\":0,\"DiscountLevel\":0,\"MaxRunwayCount\":"
				+ runways + "}";
			// Nothing is written until GameSession calls the action, after creating the folder and
			// before boot.
			return dir => File.WriteAllText(Path.Combine(dir, "GameData.json"), json);
		}

		private static int Int(GameSession game, string member)
		{
			// The member must be an int, since the value is unboxed with a cast.
			return (int)GameSession.Member(game.Data, member);
		}

		private static string Gems(GameSession game)
		{
			return GameSession.Call(game.Data, "GetGems").ToString();
		}

		private static void Has(string screen, params string[] lines)
		{
			foreach (var line in lines) Assert.Contains(line, screen);
		}

		private static object Fish(GameSession game)
		{
			// The first running fish; callers put a fish on stage before reading it.
			return ((IList)GameSession.Member(game.Static("SydaTia.Game.FishMgr", "S"), "m_Fishs"))[0];
		}

		[Fact]
		public void MergeExpPastTheLevelOpensLevelUpAndGrantsItsRewards()
		{
			using (var game = new GameSession(null, Save("2000", "0", 1, 18, 2, 1, "0", false, 1, 1, 0, 0)))
			{
				// Level 1 with 18 exp: merging the two level-1 fish levels the player up.
				var screen = game.Run("wait 2", MASK, "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 5", "show");
				// Runways were 2 and the reward adds 1, so the stage label reads 0/3. With four
				// saved slots plus one reward, Slot4 opens and Slot5 shows locked.
				Has(screen, "== PlayerUpLvPanel", "PlayerUpLvPanel/m_TxtLevel: 2", "Rewards/Slot/Text: 1", "Rewards/Runway/Text: 1",
					"Rewards/Gem/Text: 2", "Rewards/Coin/Text: 1000", "PlayerUpLvPanel/m_BtnClose", "TopPanel/m_TxtLevel: 2",
					"TopPanel/m_SliderLevel: 0\n", "TopPanel/m_TxtGem: 2", "Gameplay/StageIcons/Label: 0/3", "Slot5/m_LockedRoot/m_BtnUnlock: lock");
				Assert.DoesNotContain("Slot4/m_LockedRoot", screen);
				// 2000 saved coins plus the 1000 reward.
				Assert.Equal("3000", game.Coins());
				Assert.DoesNotContain("== PlayerUpLvPanel", game.Run("tap PlayerUpLvPanel/m_BtnClose", "wait 1", "show"));
			}
			// Level 3's 1500 coins show shortened and are paid in full.
			using (var game = new GameSession(null, Save("2000", "0", 2, 78, 3, 1, "0", false, 1, 1, 0, 0, 0)))
			{
				Has(game.Run("wait 2", MASK, "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 5", "show"), "PlayerUpLvPanel/m_TxtLevel: 3", "Rewards/Coin/Text: 1.50K");
				// 2000 plus the full 1500, although the panel shows 1.50K.
				Assert.Equal("3500", game.Coins());
			}
		}

		[Fact]
		public void LevelFourAddsASlotButNoRunway()
		{
			// PlayerLevel rows 3 and 4: Max_plane_in_play (slots) 5 -> 6, Max_plane (runways) 3 -> 3.
			using (var game = new GameSession(null, Save("2000", "0", 3, 178, 3, 1, "0", false, 1, 1, 0, 0, 0)))
			{
				var screen = game.Run("wait 2", MASK, "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 5", "show");
				Has(screen, "PlayerUpLvPanel/m_TxtLevel: 4", "Rewards/Slot/Text: 1", "Gameplay/StageIcons/Label: 0/3",
					"Slot6/m_LockedRoot/m_BtnUnlock: lock");
				Assert.DoesNotContain("Rewards/Runway", screen);
				// The runway count stays at the saved 3.
				Assert.Equal(3, Int(game, "MaxRunwayCount"));
			}
		}

		[Fact]
		public void FishShopPricesRowsByMaxLevelAndBuysOntoTheBoard()
		{
			using (var game = new GameSession(null, Save("2000", "20", 1, 0, 2, 4, "0", false, 0, 0, 0, 0)))
			{
				var screen = game.Run("wait 2", MASK, "tap GamingPanel/Shop", "wait 1", "show");
				// With max level 4, rows 0 and 1 cost gold and rows 2 and 3 cost gems; row 4 is
				// hidden and its buy button disabled.
				Has(screen, CELL + "0/m_TxtName: Minnow", CELL + "0/m_ImgCost: gold", CELL + "0/m_TxtPrice: 100",
					CELL + "1/m_ImgCost: gold", CELL + "2/m_ImgCost: ui-jiangli-zhuanshi", CELL + "2/m_TxtPrice: 20",
					CELL + "3/m_ImgCost: ui-jiangli-zhuanshi", CELL + "4/m_TxtName: ????", CELL + "4/m_BtnBuy: ui-shop-other-anniu2 [disabled]",
					CELL + "4/m_TxtLock0: ????");
				Assert.DoesNotContain(CELL + "0/m_TxtLock0", screen);
				// Three taps but only two boxes land on the board, so one coin buy and one gem buy
				// went through. Coins drop 100 and gems drop all 20, and row 0's price rises to
				// 200.
				screen = game.Run("tap " + CELL + "0/m_BtnBuy", "tap " + CELL + "2/m_BtnBuy", "tap " + CELL + "2/m_BtnBuy", "wait 1", "show");
				Assert.Equal("1900", game.Coins());
				Assert.Equal("0", Gems(game));
				Has(screen, CELL + "0/m_TxtPrice: 200", "Board/Slot0/m_BoxRoot/m_ImgBox: box", "Board/Slot1/m_BoxRoot/m_ImgBox: box");
				Assert.DoesNotContain("Board/Slot2/m_BoxRoot", screen);
				screen = game.Run("tap ShopPanel/Tabs/Upgrade", "wait 1", "show");
				Has(screen, "ShopPanel/Tabs/Upgrade: on", UP + "0/m_TxtTitle: Runway Lv1");
				Assert.DoesNotContain(CELL, screen);
			}
		}

		[Fact]
		public void UpgradesOpenFromPlayerInfoAndBuyOnlyWithGold()
		{
			// The save holds 1 gold: Runway Lv1 (1 gold) is bought, then Discount Lv1 (1 gold) is not.
			using (var game = new GameSession(null, Save("2000", "0", 1, 0, 2, 0, "0", false, 0, 0, 0, 0)))
			{
				var screen = game.Run("wait 2", MASK, "tap TopPanel/m_BtnPlayerInfo", "wait 1", "tap PlayerInfoPanel/InfoRootPage/Equip0", "wait 1", "show");
				// Row 2, Runway Lv2, cannot be bought before Lv1.
				Has(screen, "ShopPanel/Tabs/Upgrade: on", UP + "0/m_TxtTitle: Runway Lv1", UP + "1/m_TxtTitle: Discount Lv1", UP + "2/m_BtnBuy:  [disabled]");
				// Then every other level of both, the last (Lv5) included.
				for (int i = 2; i < 10; i++)
				{
					// Rows 2 to 5 are Runway Lv2 to Lv5, and rows 6 to 9 are Discount Lv2 to Lv5.
					Has(screen, UP + i + "/m_TxtTitle: " + (i < 6 ? "Runway Lv" + i : "Discount Lv" + (i - 4)));
				}
				screen = game.Run("tap " + UP + "0/m_BtnBuy", "tap " + UP + "1/m_BtnBuy", "wait 1", "show");
				Assert.Equal(1, Int(game, "RunwayLevel"));
				Assert.Equal(0, Int(game, "DiscountLevel"));
				// Once bought, Runway Lv1 moves to row 2 marked own, and Runway Lv2 takes row 0.
				// The top counter shows the single gold spent.
				Has(screen, UP + "0/m_TxtTitle: Runway Lv2", UP + "1/m_TxtPrice: 1", UP + "2/m_TxtTitle: Runway Lv1", UP + "2/m_TxtPrice: own",
					"TopPanel/m_TxtCoin: 0");
			}
		}

		[Fact]
		public void ExchangeStepsWithinTheCoinsAndBuysGold()
		{
			using (var game = new GameSession())
			{
				const string EX = "tap ExchangePanel/";
				// 2000 coins buy no gold: + is refused.
				var screen = game.Run("wait 2", MASK, "tap TopPanel/m_BtnExchange", "wait 1", EX + "m_BtnAdd", "show");
				Has(screen, "ExchangePanel/m_TxtExchange: 0", "ExchangePanel/m_TxtCost: 0");
				// After the cheat, three adds and one reduce leave 2 gold for 20.00K, which is
				// 10000 coins each.
				screen = game.Run(CHEAT_OPEN, CHEAT, "back", EX + "m_BtnAdd", EX + "m_BtnAdd", EX + "m_BtnAdd", EX + "m_BtnReduce", "show");
				Has(screen, "ExchangePanel/m_TxtExchange: 2", "ExchangePanel/m_TxtCost: 20.00K");
				Has(game.Run(EX + "m_BtnMin", "show"), "ExchangePanel/m_TxtExchange: 0");
				// Max: 100000000000000 + 2000 coins buy 10000000000 gold, past int range.
				Has(game.Run(EX + "m_BtnMax", "show"), "ExchangePanel/m_TxtExchange: 10.00B", "ExchangePanel/m_TxtCost: 100.00T");
				screen = game.Run(EX + "m_BtnExchange", "wait 1", "show");
				// The 2000 coins left over are what the maximum could not spend.
				Assert.Equal("2000", game.Coins());
				Assert.Equal("10000000000", GameSession.Call(game.Data, "GetGolds").ToString());
				Has(screen, "ExchangePanel/m_TxtExchange: 0");
			}
		}

		[Fact]
		public void GemShopShowsThePacksAndAnUnpaidBuyAddsNoGems()
		{
			using (var game = new GameSession())
			{
				var screen = game.Run("wait 2", MASK, "tap TopPanel/m_BtnDiamondShop", "wait 1", "show");
				Has(screen, "IAPPanel/Item0/m_TxtDimondcount: 60", "IAPPanel/Item0/m_TxtPrice: $0.99", "IAPPanel/Item1/m_GoExra/m_TxtExtra: +10%",
					"IAPPanel/Item2/m_ImgHot: hot", "IAPPanel/Item5/m_TxtDimondcount: 6480", "IAPPanel/Item5/m_TxtPrice: $99.99",
					"IAPPanel/Item5/m_GoExra/m_TxtExtra: +50%", "IAPPanel/m_TxtOldPrice: $9.99", "IAPPanel/m_TxtNewPrice: $4.99");
				Assert.DoesNotContain("Item0/m_GoExra", screen);
				// Splitting on the marker gives two parts, so exactly one item is hot.
				Assert.Equal(2, screen.Split("m_ImgHot").Length);
				var log = new StringWriter();
				var old = Console.Out;
				Console.SetOut(log);
				try { game.Run("tap IAPPanel/Item2/m_BtnBuy", "tap IAPPanel/m_BtnBuySpecial", "wait 1"); }
				finally { Console.SetOut(old); }
				// Items 3 and 7 are attempted and both logged unpaid.
				Has(log.ToString(), "[Purchase] 3 not paid", "[Purchase] 7 not paid");
				Assert.Equal("0", Gems(game));
			}
		}

		[Fact]
		public void SpeedBoostCostsThreeGemsAndDoublesRunningFish()
		{
			using (var game = new GameSession())
			{
				var screen = game.Run("wait 2", MASK, "tap GamingPanel/m_BtnQuickBuy", "drag GamingPanel/Board/Slot0 GamingPanel/StageRoot",
					"tap GamingPanel/Speed", "wait 1", "tap SpeedPanel/m_BtnDiamond", "show");
				// With no gems the boost is refused: time stays 0 and the saved stamp stays "0".
				Has(screen, "SpeedPanel/m_TxtTime: 0", "Gameplay/StageIcons/Label: 1/2");
				Assert.Equal("0", game.Data.GetType().GetField("doubleSpeedTimeString").GetValue(game.Data));
				screen = game.Run(CHEAT_OPEN, CHEAT, "back", "tap SpeedPanel/m_BtnDiamond", "wait 1", "show");
				// The cheat's 72 gems minus the 3-gem boost.
				Assert.Equal("69", Gems(game));
				// 149 or 150 seconds are allowed, in case a tick passes during the one-second
				// wait.
				Assert.Matches("SpeedPanel/m_TxtTime: 1(49|50)\n", screen);
				Has(screen, "GamingPanel/m_GoSpeedTip: speed_x2");
				Assert.Equal(2, GameSession.Member(Fish(game), "m_SpeedRate"));
				Has(game.Run("tap SpeedPanel/m_BtnClose", "wait 1", "show"), "== SpeedTipPanel");
				// The tip panel shown on closing goes away by itself within 3 seconds.
				Assert.DoesNotContain("== SpeedTipPanel", game.Run("wait 3", "show"));
			}
		}

		[Fact]
		public void SpeedReturnsToNormalWhenTheSavedBoostRunsOut()
		{
			// The boost stamp is a minute ahead and slot 0's fish is on stage, so the fish runs
			// boosted from boot.
			using (var game = new GameSession(null, Save("2000", "0", 1, 0, 2, 1, (Now() + 60000).ToString(), true, 1, 0, 0, 0)))
			{
				Has(game.Run("wait 1.5", "show"), "GamingPanel/m_GoSpeedTip: speed_x2");
				Assert.Equal(2, GameSession.Member(Fish(game), "m_SpeedRate"));
				// The clock passes the stamp: moved back instead of waiting a minute.
				game.Data.GetType().GetField("doubleSpeedTimeString").SetValue(game.Data, (Now() - 1000).ToString());
				Assert.DoesNotContain("m_GoSpeedTip", game.Run("wait 1", "show"));
				Assert.Equal(1, GameSession.Member(Fish(game), "m_SpeedRate"));
			}
		}
	}
}
