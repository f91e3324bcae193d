/*
 * Drives a full game session through text commands (wait, tap, drag, show) and checks the gem
 * bird, the first guide and the knife trail. It checks against the printed screen and against
 * values read by reflection. A per-frame check is a handler added to the FrameUpdate event of
 * UnityEngine.Engine in the session's Stubs assembly, so it samples every frame raised while later
 * commands run. Objects are looked up through GameHost.Find in the Host assembly, and singletons
 * through game.Static. Both assemblies are found in the session's m_Context load context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using Xunit;

namespace SydaTia.Game.Tests
{
	public class AroundBoardTests
	{
		private const string WP = "Gameplay/EntityRoot/PathRoot/Waypoint00";
		private const string BIRD = "Gameplay/EntityRoot/GemBird";

		[Fact]
		public void ABirdComesAfterAbout20SecondsAndATapOnItOpensTheBonusPanel()
		{
			using (var game = new GameSession())
			{
				// At 18.5 s the bird must not exist yet, and at 21.5 s it must, which brackets its
				// arrival at about 20 s.
				game.Run("wait 18.5");
				Assert.Null(Find(game, BIRD));
				game.Run("wait 3");
				Assert.NotNull(Find(game, BIRD));
				var s = game.Run("tap " + BIRD, "wait 0.5", "show");
				Assert.Contains("== BounsPanel", s);
				Assert.Null(Find(game, BIRD));
			}
		}

		[Fact]
		public void AnUntouchedBirdSwingsThreeTimesLeavesAndIsDestroyedAndAMissOpensNothing()
		{
			using (var game = new GameSession())
			{
				var xs = new List<float>();
				OnFrame(game, () =>
				{
					var bird = Find(game, BIRD);
					// Records the bird's world x on each frame it exists, and nothing on frames
					// without it.
					if (bird != null) xs.Add((float)V(GameSession.Member(GameSession.Member(bird, "transform"), "position"), "x"));
				});
				// Waypoint3 is a world point away from the bird, so this tap is a miss.
				var s = game.Run("wait 25", "tap " + WP + "3", "wait 0.5", "show");
				Assert.DoesNotContain("BounsPanel", s);
				game.Run("wait 11");
				Assert.Null(Find(game, BIRD));
				// The first sample is right of x 10 and the last left of x -5.7, so the bird came
				// in from the right and left to the left.
				Assert.True(xs.First() > 10f && xs.Last() < -5.7f);
				int arrivals = 0;
				for (int i = 1; i < xs.Count; i++)
				{
					// An arrival counts only when x becomes exactly 3 after a frame that was not
					// 3, so a bird resting at 3 over several frames counts once.
					if (xs[i] == 3f && xs[i - 1] != 3f) arrivals++;
				}
				Assert.Equal(3, arrivals);
			}
		}

		[Fact]
		public void GuideOneRunsItsStepsThenIsSavedAndFreeFishStart()
		{
			using (var game = new GameSession())
			{
				var s = game.Run("wait 2", "show");
				Assert.Contains("GuideWordsPanel/m_TxtTitle: Guide\nGuideWordsPanel/m_TxtWords: Tap the screen to start.", s);
				s = game.Run("tap " + WP + "3", "wait 1", "show");
				Assert.Contains("GuideWordsPanel/m_TxtWords: Drag a fish onto a fish of the same level to merge them.", s);
				// The two quick buys fill Slot0 and Slot1 with level-1 fish, and the drag merges
				// them; that is the action the merge step waits for.
				s = game.Run("tap GamingPanel/m_BtnQuickBuy", "tap GamingPanel/m_BtnQuickBuy", "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 1", "show");
				Assert.Contains("GuideWordsPanel/m_TxtWords: Drag a fish onto the stage to let it swim and earn coins.", s);
				Assert.False(GuideFinished(game));
				s = game.Run("drag GamingPanel/Board/Slot1 GamingPanel/StageRoot", "wait 1", "show");
				Assert.DoesNotContain("GuideWordsPanel", s);
				Assert.True(GuideFinished(game));
				// Finishing writes guide 1 into playerprefs.json in the session's data directory.
				Assert.Contains("\"Qarth_Guide_1\":\"i:1\"", File.ReadAllText(Path.Combine(game.dataDir, "playerprefs.json")));
				// Only with the guide done does a free-fish box drop into the emptied Slot0 after
				// about 41 s.
				Assert.Contains("GamingPanel/Board/Slot0/m_BoxRoot/m_ImgBox: box", game.Run("wait 41", "show"));
			}
		}

		[Fact]
		public void GuideStepsWaitForTheirOwnActionAndAFinishedGuideDoesNotReturn()
		{
			using (var game = new GameSession())
			{
				// Here the drag moves the lone fish to the empty Slot2 instead of merging it, so
				// the guide stays on its merge step.
				var s = game.Run("wait 2", "tap GamingPanel/m_BtnQuickBuy", "tap " + WP + "3", "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot2", "wait 1", "show");
				Assert.Contains("GuideWordsPanel/m_TxtWords: Drag a fish onto a fish of the same level to merge them.", s);
				Assert.Contains("GamingPanel/Board/Slot2/m_UnlockRoot/m_ImgIcon: FishIcon_1", s);
			}
			// The callback gets the data directory and writes guide 1 as finished before the game
			// starts.
			using (var game = new GameSession(null, dir => File.WriteAllText(Path.Combine(dir, "playerprefs.json"), "{\"Qarth_Guide_1\":\"i:1\"}")))
			{
				Assert.DoesNotContain("GuideWordsPanel", game.Run("wait 2", "show"));
			}
		}

		[Fact]
		public void AWorldTouchDrawsTheTrailUnderTheFingerAndReleaseHidesIt()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 2");
				var frames = Trail(game);
				game.Run("drag " + WP + "3 " + WP + "5");
				// Counting back from the release, this frame shows the trail on at Waypoint3. The
				// second-to-last frame shows it at Waypoint5. The last frame shows it off at the
				// parking point.
				Assert.Equal("on (4.0, 3.0, -20.0)", frames[frames.Count - 8]);
				Assert.Equal("on (-2.0, 6.0, -20.0)", frames[frames.Count - 2]);
				Assert.Equal("off (-100000.0, -100000.0, 0.0)", frames.Last());
			}
		}

		[Fact]
		public void ATouchThatStartsOverUIDrawsNothingOneThatMovesOntoUIKeepsDrawing()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 2");
				var frames = Trail(game);
				// A drag that starts on the delete image, a UI element, keeps the trail off on
				// every frame.
				game.Run("drag GamingPanel/DelImage " + WP + "5");
				Assert.All(frames, f => Assert.StartsWith("off", f));
				frames.Clear();
				game.Run("drag " + WP + "2 GamingPanel/DelImage");
				// The final frame is excluded because it follows the release.
				Assert.All(frames.Take(frames.Count - 1), f => Assert.StartsWith("on", f));
			}
		}

		/// <summary>Each frame: "on"/"off" (KnifeNood's trail and particle) and its position.</summary>
		private static List<string> Trail(GameSession game)
		{
			var frames = new List<string>();
			OnFrame(game, () =>
			{
				var nood = GameSession.Member(GameSession.Member(game.Static("SydaTia.Game.EffectControl", "S"), "Knife"), "Nood");
				bool trail = (bool)GameSession.Member(GameSession.Member(nood, "m_Renderer"), "enabled");
				bool particle = (bool)GameSession.Member(GameSession.Member(nood, "m_Particle"), "activeSelf");
				// The trail renderer and the particle object must switch together on every frame.
				Assert.Equal(trail, particle);
				frames.Add((trail ? "on " : "off ") + GameSession.Member(GameSession.Member(nood, "transform"), "position"));
			});
			return frames;
		}

		private static void OnFrame(GameSession game, Action action)
		{
			// The handler is added through a null target because the event is static. It is never
			// removed, so it keeps firing for the rest of the session.
			Host(game, "Stubs").GetType("UnityEngine.Engine").GetEvent("FrameUpdate").AddEventHandler(null, action);
		}

		private static object Find(GameSession game, string path)
		{
			// Gives null when nothing is at the path, which the bird checks rely on.
			return Host(game, "Host").GetType("SydaTia.Game.Host.GameHost").GetMethod("Find").Invoke(null, new object[] { path });
		}

		private static bool GuideFinished(GameSession game)
		{
			var guide = game.Static("Qarth.GuideMgr", "S");
			return (bool)guide.GetType().GetMethod("IsGuideFinish").Invoke(guide, new object[] { 1 });
		}

		private static System.Reflection.Assembly Host(GameSession game, string name)
		{
			// First throws if the session's load context holds no assembly with that name.
			return ((AssemblyLoadContext)GameSession.Member(game, "m_Context")).Assemblies.First(a => a.GetName().Name == name);
		}

		private static object V(object vector, string axis)
		{
			// The vector's type lives in the loaded assembly, so its field is read by reflection.
			return vector.GetType().GetField(axis).GetValue(vector);
		}
	}
}
