/*
 * Drives whole game sessions through text commands and checks the screen dumps, the save file and
 * reflected game state at start, across a quit and restart, on the timed and pause-triggered
 * saves, and for the offline reward. Each test builds a GameSession, sometimes seeded with a
 * hand-written GameData.json from OldSave, and sends it commands through Run. The private helpers
 * cut screen dumps down to the board lines, read or forge the last-play stamp, and read members by
 * reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SydaTia.Game.Tests
{
	public class StartAndSaveTests
	{
		[Fact]
		public void StartShowsTheBoardWithStartingMoney()
		{
			using (var game = new GameSession())
			{
				// Three seconds of waiting are asserted to leave the logo panel gone and the
				// board, top bar and guide panel showing.
				var screen = game.Run("wait 3", "show");
				Assert.DoesNotContain("== LogoPanel", screen);
				Assert.Contains("== GamingPanel", screen);
				Assert.Contains("== TopPanel", screen);
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 2.00K", screen);
				Assert.Contains("TopPanel/m_TxtLevel: 1", screen);
				Assert.Contains("Gameplay/StageIcons/Label: 0/2", screen);
				for (int i = 0; i < 4; i++)
				{
					Assert.Contains("GamingPanel/Board/Slot" + i + ": slot", screen);
					Assert.DoesNotContain("Slot" + i + "/m_LockedRoot", screen);
				}
				Assert.Contains("GamingPanel/Board/Slot4/m_LockedRoot/m_BtnUnlock: lock", screen);
				Assert.DoesNotContain("Slot5", screen);
				Assert.DoesNotContain("m_BtnBack", screen);
				Assert.Contains("== GuideWordsPanel", screen);
			}
		}

		/// <summary>
		/// Commands append a digit to this prefix, so "tap " + WP + "3" names Waypoint003.
		/// </summary>
		private const string WP = "Gameplay/EntityRoot/PathRoot/Waypoint00";

		[Fact]
		public void QuitAndStartAgainKeepsProgressBoardStageAndSettings()
		{
			string dir, before;
			using (var game = new GameSession())
			{
				// The data directory is kept so the second session can be opened on the same save.
				dir = game.dataDir;
				game.Run("wait 2", "tap " + WP + "3", "tap GamingPanel/m_BtnQuickBuy", "tap GamingPanel/m_BtnQuickBuy",
					"drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 2", "tap GamingPanel/m_BtnQuickBuy",
					"drag GamingPanel/Board/Slot1 GamingPanel/StageRoot", "open SettingPanel", "tap SettingPanel/m_BtnCheat", "tap SettingPanel/m_BtnMusic",
					"tap SettingPanel/m_BtnQuality", "type SettingPanel/m_NameInput Bob", "wait 1");
				before = Board(game.Show());
				Assert.Null(game.Run("quit"));
			}
			// Passing the old directory makes this session load what the first one saved instead
			// of starting fresh.
			using (var game = new GameSession(dir))
			{
				var s = game.Run("wait 2", "show");
				Assert.Equal(before, Board(s));
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 100.00T", s);
				Assert.Contains("TopPanel/m_TxtGem: 72", s);
				Assert.Contains("TopPanel/m_SliderLevel: 0.1", s);
				Assert.Contains("GamingPanel/m_BtnQuickBuy/m_TxtQuickPrice: $400", s);
				Assert.Contains("GamingPanel/Board/Slot1/m_UnlockRoot/m_ImgIcon: FishIcon_2\nGamingPanel/Board/Slot1/m_BtnBack: back", s);
				Assert.Contains("Gameplay/StageIcons/Label: 1/2", s);
				// the staged fish swims again
				var fish = ((IList)GameSession.Member(game.Static("SydaTia.Game.FishMgr", "S"), "m_Fishs"))[0];
				var at = Pos(fish);
				game.Run("wait 1");
				Assert.NotEqual(at, Pos(fish));
				// Reads GameData.data.fishData.lstFishes by reflection; Counts renders each entry
				// as BuyNum/MergeNum.
				var lst = (IList)GameSession.Member(game.Static("SydaTia.Game.GameData", "data").GetType().GetField("fishData").GetValue(game.Static("SydaTia.Game.GameData", "data")), "lstFishes");
				Assert.Equal("3/0 0/1", Counts(lst));
				s = game.Run("open SettingPanel", "wait 1", "show");
				Assert.Contains("SettingPanel/m_BtnMusic/Text: SOUND:OFF", s);
				Assert.Contains("SettingPanel/m_NameInput: Bob", s);
				Assert.Contains("SettingPanel/m_BtnQuality/Text: QUALITY:LOW", s);
				Assert.False((bool)GameSession.Member(GameSession.Member(game.Static("SydaTia.Game.EffectControl", "S"), "m_Water2dRender"), "enabled"));
			}
		}

		[Fact]
		public void TheMinuteRecordAndFocusLossWriteTheSave()
		{
			using (var game = new GameSession())
			{
				var file = Path.Combine(game.dataDir, "GameData.json");
				game.Run("wait 2");
				var first = LastPlay(File.ReadAllText(file));
				File.Delete(file);
				game.Run("pause");
				Assert.True(File.Exists(file));
				File.Delete(file);
				// Together with the next wait this brackets the minute record: no file after 50
				// seconds, a file after 61, with a newer stamp than the first save.
				game.Run("wait 50");
				Assert.False(File.Exists(file));
				game.Run("wait 11");
				Assert.True(long.Parse(LastPlay(File.ReadAllText(file))) > long.Parse(first));
				// each resume restarts the minute record; the timer of the one before is gone
				game.Run("resume", "wait 30", "pause", "resume");
				File.Delete(file);
				game.Run("wait 40");
				Assert.False(File.Exists(file));
				game.Run("wait 25");
				Assert.True(File.Exists(file));
			}
		}

		[Fact]
		public void OfflineRewardOpensAtStartAndOnResume()
		{
			// The save holds 500 coins and was stamped 10.5 minutes ago, with 5 gems.
			using (var game = new GameSession(null, OldSave(10.5, 5)))
			{
				var s = game.Run("wait 1", "show");
				Assert.Contains("OfflinePanel/m_TxtReward: 1000\n", s);
				Assert.Contains("OfflinePanel/m_BtnDouble:  [disabled]", s);
				s = game.Run("tap OfflinePanel/m_BtnTripple", "wait 1", "show");
				Assert.DoesNotContain("== OfflinePanel", s);
				// Triple adds three times the 1000 reward to the saved 500, so 500 + 3000 = 3500,
				// shown as 3.50K; the gems drop from 5 to 0.
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 3.50K", s);
				Assert.Contains("TopPanel/m_TxtGem: 0", s);
				// back after 5 minutes away, without gems: Triple opens the fish shop, Collect pays
				game.Run("pause");
				// The stamp is rewritten while paused, so the resume sees 5.5 minutes away and
				// offers 500.
				SetLastPlay(game, 5.5);
				s = game.Run("resume", "wait 1", "tap OfflinePanel/m_BtnTripple", "wait 1", "show");
				Assert.Contains("OfflinePanel/m_TxtReward: 500\n", s);
				Assert.Contains("ShopPanel/Tabs/Fish: on", s);
				s = game.Run("tap OfflinePanel/m_BtnClose", "wait 1", "show");
				Assert.DoesNotContain("== OfflinePanel", s);
				// Collect pays the 500 once: 3500 + 500 = 4000.
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 4.00K", s);
			}
		}

		[Fact]
		public void OfflineRewardNeedsMoreThanTwoMinutesAndDoubleNeedsAnAd()
		{
			using (var game = new GameSession(null, OldSave(2.9, 0)))
			{
				// A save from 2.9 minutes ago opens no offline panel, while the 4.5-minute save
				// below does.
				Assert.DoesNotContain("OfflinePanel", game.Run("wait 1", "show"));
			}
			using (var game = new GameSession(null, OldSave(4.5, 0)))
			{
				var s = game.Run("wait 1", "tap OfflinePanel/m_BtnDouble", "wait 1", "show");
				Assert.Contains("OfflinePanel/m_BtnDouble:  [disabled]", s);
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 500", s);
				var ads = game.Static("Qarth.AdsMgr", "S");
				// The ad manager is told an ad is ready through reflection; before this, tapping
				// Double left the coins at 500.
				ads.GetType().GetMethod("TestSetAdReady").Invoke(ads, new object[] { true });
				s = game.Run("wait 0.1", "tap OfflinePanel/m_BtnDouble", "wait 1", "show");
				Assert.DoesNotContain("== OfflinePanel", s);
				// Double raised the coins from 500 to 1300, a gain of 800.
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 1.30K", s);
			}
		}

		private static string Board(string screen)
		{
			// Only board, top bar and gameplay lines are kept, so open panels such as SettingPanel
			// don't enter the before/after comparison.
			return string.Join("\n", screen.Split('\n').Where(l => l.StartsWith("GamingPanel/") || l.StartsWith("TopPanel/") || l.StartsWith("Gameplay/")));
		}

		private static string Pos(object component)
		{
			return GameSession.Member(GameSession.Member(component, "transform"), "position").ToString();
		}

		private static string Counts(IList fishes)
		{
			return string.Join(" ", fishes.Cast<object>().Select(f => GameSession.Member(f, "BuyNum") + "/" + GameSession.Member(f, "MergeNum")));
		}

		private static string LastPlay(string json)
		{
			// The pattern expects a space after the colon, matching the saved file's layout rather
			// than OldSave's compact JSON.
			return Regex.Match(json, "\"lastPlayTimeString\": \"(\\d+)\"").Groups[1].Value;
		}

		private static string Stamp(double minutesAgo)
		{
			// Milliseconds since 1970 minus the given minutes; for 10.5 minutes, 630000 ms are
			// taken off the current count.
			return ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds - (long)(minutesAgo * 60000)).ToString();
		}

		private static void SetLastPlay(GameSession game, double minutesAgo)
		{
			var data = game.Static("SydaTia.Game.GameData", "data");
			// Writes the field on the live GameData.data, not the file, so it takes effect without
			// a reload.
			data.GetType().GetField("lastPlayTimeString").SetValue(data, Stamp(minutesAgo));
		}

		/// <summary>A save of 500 coins, an empty board and the given gems, last played minutesAgo.</summary>
		private static Action<string> OldSave(double minutesAgo, int gems)
		{
			// Four item entries with IDs 0 to 3, a runway count of 2 and an empty fish list.
			return dir => File.WriteAllText(Path.Combine(dir, "GameData.json"), "{\"strCoins\":\"500\",\"strGolds\":\"0\",\"strGems\":\"" + gems
				+ "\",\"lastPlayTimeString\":\"" + Stamp(minutesAgo) + "\",\"doubleSpeedTimeString\":\"0\",\"fishData\":{\"maxLevel\":1,\"lstFishes\":[]},"
				+ "\"playerLevel\":1,\"playerExp\":0,\"m_ItemInfo\":[{\"ID\":0},{\"ID\":1},{\"ID\":2},{\"ID\":3}],\"MaxRunwayCount\":2}");
		}
	}
}
