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
				Assert.Contains("== GuideWordsPanel", screen);
			}
		}
	}
}
