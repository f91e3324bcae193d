/*
 * Checks the merge board through the same text-driven GameSession: quick-buy pricing and slot
 * filling, merging, moving, swapping, deleting, staging, lap pay and the free-fish box. Results
 * come from the screen printed by show, from game.Coins() and from game state read by reflection.
 * Icon builds the expected screen line for a slot, and Drag builds the drag command for one.
 * Merged gives a session already past its first merge, which the caller must dispose.
 */
using System.Collections;
using Xunit;

namespace SydaTia.Game.Tests
{
	public class BoardTests
	{
		private const string BUY = "tap GamingPanel/m_BtnQuickBuy";
		private const string BOARD = "GamingPanel/Board/";

		private static string Icon(int slot, int level)
		{
			// Icon(1, 2) gives "GamingPanel/Board/Slot1/m_UnlockRoot/m_ImgIcon: FishIcon_2".
			return BOARD + "Slot" + slot + "/m_UnlockRoot/m_ImgIcon: FishIcon_" + level;
		}

		private static string Drag(int from, string to)
		{
			// Drag(0, BOARD + "Slot1") gives "drag GamingPanel/Board/Slot0
			// GamingPanel/Board/Slot1".
			return "drag " + BOARD + "Slot" + from + " " + to;
		}

		/// <summary>Two buys and a merge: a level-2 fish in slot 1, guide 1 at its stage step.</summary>
		private static GameSession Merged()
		{
			var game = new GameSession();
			game.Run("wait 3", BUY, BUY, "wait 1", Drag(0, BOARD + "Slot1"), "wait 4");
			return game;
		}

		[Fact]
		public void QuickBuySpendsThePriceAndFillsTheFirstEmptySlot()
		{
			using (var game = new GameSession())
			{
				var screen = game.Run("wait 3", BUY, "wait 1", "show");
				// The start of 2000 coins minus the first price of 100 leaves 1900, and the label
				// moves on to the next price.
				Assert.Equal("1900", game.Coins());
				Assert.Contains(Icon(0, 1), screen);
				Assert.Contains("GamingPanel/m_BtnQuickBuy/m_TxtQuickPrice: $200", screen);
			}
		}

		[Fact]
		public void QuickBuyWithoutEnoughCoinsOrAFreeSlotChangesNothing()
		{
			using (var game = new GameSession())
			{
				// 100+200+300+400 fill the four slots; a fifth buy on the full board spends nothing.
				game.Run("wait 3", BUY, BUY, BUY, BUY, BUY);
				Assert.Equal("1000", game.Coins());
				// 500 after a delete leave 500; the next costs 600.
				game.Run(Drag(0, "GamingPanel/DelImage"), "wait 1", BUY, "wait 1", Drag(0, "GamingPanel/DelImage"), "wait 1");
				// This buy finds a free slot, but 500 coins are under the 600 price, so neither
				// the coins nor the label change.
				var screen = game.Run(BUY, "wait 1", "show");
				Assert.Equal("500", game.Coins());
				Assert.Contains("GamingPanel/m_BtnQuickBuy/m_TxtQuickPrice: $600", screen);
			}
		}

		[Fact]
		public void MergeRaisesTheTargetAndGrantsExpOnce()
		{
			using (var game = Merged())
			{
				var screen = game.Show();
				Assert.DoesNotContain(BOARD + "Slot0/m_UnlockRoot/m_ImgIcon", screen);
				Assert.Contains(Icon(1, 2), screen);
				Assert.Contains("== FirstMergePanel", screen);
				Assert.Contains("FirstMergePanel/m_BtnClose", screen);
				// The highest level reached is read from game.Data.fishData.
				Assert.Equal(2, GameSession.Member(GameSession.Member(game.Data, "fishData"), "maxLevel"));
				Assert.True((int)GameSession.Member(game.Data, "playerExp") > 0);
				// A second merge to the same level opens no new reveal.
				screen = game.Run("tap FirstMergePanel/m_BtnClose", "wait 1", BUY, BUY, "wait 1", Drag(0, BOARD + "Slot2"), "wait 3", "show");
				Assert.Contains(Icon(2, 2), screen);
				Assert.DoesNotContain("== FirstMergePanel", screen);
			}
		}

		[Fact]
		public void DragOntoAnEmptyOrOtherLevelSlotMovesOrSwaps()
		{
			using (var game = Merged())
			{
				// The buy puts a level-1 fish into Slot0, and dragging it to the empty Slot2 moves
				// it.
				var screen = game.Run("tap FirstMergePanel/m_BtnClose", BUY, "wait 1", Drag(0, BOARD + "Slot2"), "wait 1", "show");
				Assert.DoesNotContain(BOARD + "Slot0/m_UnlockRoot/m_ImgIcon", screen);
				Assert.Contains(Icon(2, 1), screen);
				// A level-1 fish dropped on the level-2 fish in Slot1 swaps places with it instead
				// of merging.
				screen = game.Run(Drag(2, BOARD + "Slot1"), "wait 1", "show");
				Assert.Contains(Icon(2, 2), screen);
				Assert.Contains(Icon(1, 1), screen);
			}
		}

		[Fact]
		public void DragOntoTheDeleteZoneEmptiesTheSlot()
		{
			using (var game = new GameSession())
			{
				var screen = game.Run("wait 3", BUY, "wait 1", Drag(0, "GamingPanel/DelImage"), "wait 1", "show");
				Assert.DoesNotContain(BOARD + "Slot0/m_UnlockRoot/m_ImgIcon", screen);
			}
		}

		[Fact]
		public void StageTakesFishUpToTheRunwayCountAndRecallReturnsThem()
		{
			using (var game = new GameSession())
			{
				// The three buys fill Slot0 to Slot2. A staged fish keeps its icon in the slot and
				// gains a back button.
				game.Run("wait 3", BUY, BUY, BUY, "wait 1", Drag(0, "GamingPanel/StageRoot"), "wait 1");
				var screen = game.Show();
				Assert.Contains("Gameplay/StageIcons/Label: 1/2", screen);
				Assert.Contains(BOARD + "Slot0/m_BtnBack: back", screen);
				Assert.Contains(Icon(0, 1), screen);
				Assert.Equal(1, FishCount(game));
				// With both runways taken, the third drag is refused, so Slot2 gets no back
				// button.
				screen = game.Run(Drag(1, "GamingPanel/StageRoot"), "wait 1", Drag(2, "GamingPanel/StageRoot"), "wait 1", "show");
				Assert.Contains("Gameplay/StageIcons/Label: 2/2", screen);
				Assert.DoesNotContain(BOARD + "Slot2/m_BtnBack", screen);
				Assert.Equal(2, FishCount(game));
				// Recall: the back button takes the fish off the path.
				screen = game.Run("tap " + BOARD + "Slot0/m_BtnBack", "wait 1", "show");
				Assert.Contains("Gameplay/StageIcons/Label: 1/2", screen);
				Assert.DoesNotContain(BOARD + "Slot0/m_BtnBack", screen);
				Assert.Contains(Icon(0, 1), screen);
				Assert.Equal(1, FishCount(game));
			}
		}

		private static int FishCount(GameSession game)
		{
			// The list is counted through ICollection because its element type lives in the loaded
			// assembly.
			return ((ICollection)GameSession.Member(game.Static("SydaTia.Game.FishMgr", "S"), "m_Fishs")).Count;
		}

		[Fact]
		public void AFishOnStagePaysItsProfitEachLap()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 3", BUY, "wait 1", Drag(0, "GamingPanel/StageRoot"));
				var before = int.Parse(game.Coins());
				var label = false;
				// Polls in 0.5 s steps, up to 20 s, until a "$ 10" pay label appears.
				for (int i = 0; i < 40 && !label; i++)
				{
					label = game.Run("wait 0.5", "show").Contains(": $ 10\n");
				}
				Assert.True(label);
				Assert.Equal(before + 10, int.Parse(game.Coins()));
				// 1900 plus the 10 paid is 1910, which the coin label prints as 1.91K.
				Assert.Contains("GamingPanel/m_TxtTotalCoin: 1.91K", game.Show());
			}
		}

		[Fact]
		public void FreeFishDropsInABoxOnceTheGuideIsDone()
		{
			using (var game = Merged())
			{
				// Staging the level-2 fish is the step that finishes guide 1.
				game.Run("tap FirstMergePanel/m_BtnClose", "wait 1", Drag(1, "GamingPanel/StageRoot"), "wait 1");
				Assert.True((bool)GameSession.Call(game.Static("Qarth.GuideMgr", "S"), "IsGuideFinish", 1));
				var screen = game.Run("wait 41", "show");
				Assert.Contains(BOARD + "Slot0/m_BoxRoot/m_ImgBox: box", screen);
				// Tapping the box opens it into a level-1 fish.
				screen = game.Run("tap " + BOARD + "Slot0/m_BoxRoot/m_BtnBox", "wait 2", "show");
				Assert.DoesNotContain("m_ImgBox", screen);
				Assert.Contains(Icon(0, 1), screen);
			}
		}
	}
}
