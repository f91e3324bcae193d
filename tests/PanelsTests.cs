/*
 * xUnit tests that drive the side panels and helper classes through GameSession commands such as
 * wait, tap, open, drag, type, back and show. They check the printed screen, the playerprefs.json
 * in the session folder, captured console output, or object state read by reflection. Each test
 * builds its own session, so statics and saves start fresh. The helpers resolve types from the
 * session's own loaded assemblies. T finds a type next to GameData or UIMgr. Call chooses an
 * overload by argument types, and M follows a path of member names.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace SydaTia.Game.Tests
{
	/// <summary>The side panels and the parts with no screen of their own.</summary>
	public class PanelsTests
	{
		/// <summary>
		/// Covers static and instance members alike, so the same flags serve a Type target and an
		/// object target.
		/// </summary>
		private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

		// A type of the game's or the stand-ins' assembly, as loaded by this session.
		private static Type T(GameSession game, string name) => new[] { "SydaTia.Game.GameData", "Qarth.UIMgr" }
			.Select(n => game.Static(n, n.EndsWith("Data") ? "data" : "S").GetType().Assembly.GetType(name)).First(t => t != null);

		// Calls a (static, if target is a Type) method whose parameters take these arguments.
		private static object Call(object target, string name, params object[] args)
		{
			// Takes the first non-generic method with this name whose parameter count matches and
			// where each argument is null or an instance of its parameter type. Boxed numbers must
			// match exactly. For example, Range(1f, 2f, 0.3f) picks the float overload and
			// Range(0, 10, 5) the int one. No match makes First throw InvalidOperationException.
			var method = (target as Type ?? target.GetType()).GetMethods(ALL).First(m => m.Name == name && !m.IsGenericMethodDefinition
				&& m.GetParameters().Length == args.Length && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
			// Static methods get a null target, whether they were found through a Type or an
			// object.
			return method.Invoke(method.IsStatic ? null : target, args);
		}

		/// <summary>
		/// Folds the path left to right through GameSession.Member. For example, (wheel,
		/// "m_WheelBg", "transform", "localEulerAngles", "z") reads
		/// wheel.m_WheelBg.transform.localEulerAngles.z.
		/// </summary>
		private static object M(object target, params string[] path) => path.Aggregate(target, GameSession.Member);
		/// <summary>
		/// The final member must be exactly float or bool, since the value is unboxed with a cast.
		/// </summary>
		private static float F(object target, params string[] path) => (float)M(target, path);
		private static bool B(object target, params string[] path) => (bool)M(target, path);
		/// <summary>
		/// Writes a field directly, so no game method runs; tests use it to seed save values and
		/// callbacks.
		/// </summary>
		private static void Set(object target, string field, object value) => target.GetType().GetField(field, ALL).SetValue(target, value);
		/// <summary>
		/// FindPanel on the UIMgr singleton; tests expect null for a panel that has closed.
		/// </summary>
		private static object Panel(GameSession game, string name) => Call(game.Static("Qarth.UIMgr", "S"), "FindPanel", name);
		/// <summary>
		/// Vector3 and BigInteger are built from the session's own types, because types loaded in
		/// GameContext are distinct from same-named types elsewhere.
		/// </summary>
		private static object Vec(GameSession game, float x, float y, float z) => Activator.CreateInstance(T(game, "UnityEngine.Vector3"), x, y, z);
		private static object Big(GameSession game, long v) => Activator.CreateInstance(T(game, "Qarth.BigInteger"), v);
		private static void Has(string screen, params string[] lines) { foreach (var line in lines) Assert.Contains(line, screen); }
		private static void Lacks(string screen, params string[] lines) { foreach (var line in lines) Assert.DoesNotContain(line, screen); }

		/// <summary>
		/// Empty when the game has not written the file yet, so a Lacks check still passes before
		/// any save.
		/// </summary>
		private static string Prefs(GameSession game)
		{
			var file = Path.Combine(game.dataDir, "playerprefs.json");
			return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
		}

		/// <summary>
		/// Array.Copy unboxes each object into a typed array of the session's element type, which a
		/// typed array parameter needs for Invoke to accept it.
		/// </summary>
		private static Array Arr(GameSession game, string type, params object[] values)
		{
			var array = Array.CreateInstance(T(game, type), values.Length);
			Array.Copy(values, array, values.Length);
			return array;
		}

		// A copy of the prefab of that class (layout plus placeholders) under parent; returns its script.
		private static object Spawn(GameSession game, string type, object parent) => Call(Call(T(game, "UnityEngine.Object"), "Instantiate",
			Call(T(game, "UnityEngine.Resources"), "Load", type), parent), "GetComponent", T(game, "SydaTia.Game." + type));

		// What the game logs while the commands run.
		private static string Log(GameSession game, params string[] lines)
		{
			// Only output written through Console is captured. The finally block puts the old
			// writer back even if a command throws, so later output is not lost.
			var old = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { game.Run(lines); }
			finally { Console.SetOut(old); }
			return log.ToString();
		}

		[Fact]
		public void PlayerInfoSwitchesPagesMutesAudioAndOpensRankAndShop()
		{
			using (var game = new GameSession())
			{
				var s = game.Run("wait 3", "tap TopPanel/m_BtnPlayerInfo", "wait 0.5", "show");
				// With both upgrade levels at their starting values, the two images show the same
				// sprite.
				Has(s, "InfoRootPage/m_ImgRunway: ui-shop-touxiang-0", "InfoRootPage/m_ImgDiscount: ui-shop-touxiang-0");
				s = game.Run("tap PlayerInfoPanel/Tabs/Glory", "show");
				Has(s, "PlayerInfoPanel/Tabs/Glory: on");
				// Switching to the Glory tab drops InfoRootPage from the printout entirely.
				Lacks(s, "InfoRootPage");
				s = game.Run("tap PlayerInfoPanel/Tabs/Setting", "tap PlayerInfoPanel/SettingRootPage/m_ToggleMusic", "tap PlayerInfoPanel/SettingRootPage/m_ToggleSound", "show");
				Has(s, "SettingRootPage/m_ToggleMusic: on", "SettingRootPage/m_ToggleSound: on");
				var audio = game.Static("Qarth.AudioMgr", "S");
				// Each toggle was tapped once and prints "on" while AudioMgr reports both
				// disabled, so "on" here goes with muted.
				Assert.False(B(audio, "isMusicEnable") || B(audio, "isSoundEnable"));
				Has(game.Run("tap PlayerInfoPanel/Tabs/Info", "tap PlayerInfoPanel/InfoRootPage/m_BtnRank", "wait 0.5", "show"), "== RankPanel");
				// Closing RankPanel and then "back" leaves neither panel open.
				Lacks(game.Run("tap RankPanel/m_BtnClose", "wait 0.5", "back", "wait 0.5", "show"), "== RankPanel", "== PlayerInfoPanel");

				var data = game.Static("SydaTia.Game.GameData", "data");
				// Written straight into the loaded save; the panel reopened below reads these
				// levels and shows level-specific sprites.
				Set(data, "RunwayLevel", 2);
				Set(data, "DiscountLevel", 1);
				s = game.Run("tap TopPanel/m_BtnPlayerInfo", "wait 0.5", "show");
				Has(s, "InfoRootPage/m_ImgRunway: ui-shop-other-hangxianLV2", "InfoRootPage/m_ImgDiscount: ui-shop-other-dazheLV1");
				// Equip1 closes PlayerInfoPanel and opens the shop on its Upgrade tab.
				s = game.Run("tap PlayerInfoPanel/InfoRootPage/Equip1", "wait 0.5", "show");
				Lacks(s, "== PlayerInfoPanel");
				Has(s, "ShopPanel/Tabs/Upgrade: on");
			}
		}

		[Fact]
		public void RankShowsHundredRowsMedalsOnTopThreeAndTheFixedPlayerRow()
		{
			using (var game = new GameSession())
			{
				var s = game.Run("wait 3", "tap GamingPanel/Rank", "wait 0.5", "show");
				// Exactly 100 list cells carry the name Other.
				Assert.Equal(100, Regex.Matches(s, @"RankPanel/m_ListView/Cell_\d+/m_TxtName: Other").Count);
				// Only cells 0 to 2 print an m_ImgRank line, each with its own medal sprite in
				// order.
				Assert.Equal(new[] { "0 ui-paihang-jiangpai1", "1 ui-paihang-jiangpai2", "2 ui-paihang-jiangpai3" },
					Regex.Matches(s, @"Cell_(\d+)/m_ImgRank: (.*)").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
				// The fixed player row sits outside the list, and its three lines print one after
				// another.
				Has(s, "Cell_99/m_TxtScore: 99", "m_MyRank/m_TxtRank: 921\nRankPanel/m_MyRank/m_TxtName: YOU\nRankPanel/m_MyRank/m_TxtScore: 123123123");
			}
		}

		[Fact]
		public void SettingsSwitchSoundAndQualityKeepTheNameAndCheat()
		{
			using (var game = new GameSession())
			{
				var s = game.Run("wait 3", "open SettingPanel", "wait 0.5", "show");
				Has(s, "m_BtnMusic/Text: SOUND:ON", "m_BtnQuality/Text: QUALITY:HIGH", "SettingPanel/m_NameInput: UserName");
				// One tap each on sound, quality and cheat, plus a typed name; the panel is then
				// closed and reopened to show that all of it was kept.
				s = game.Run("tap SettingPanel/m_BtnMusic", "tap SettingPanel/m_BtnQuality", "type SettingPanel/m_NameInput Nemo",
					"tap SettingPanel/m_BtnCheat", "tap SettingPanel/m_BtnClose", "wait 0.5", "open SettingPanel", "wait 0.5", "show");
				// The cheat's coins and gems show on the gaming and top panels.
				Has(s, "m_BtnMusic/Text: SOUND:OFF", "m_BtnQuality/Text: QUALITY:LOW", "SettingPanel/m_NameInput: Nemo",
					"GamingPanel/m_TxtTotalCoin: 100.00T", "TopPanel/m_TxtGem: 72");
				var fx = game.Static("SydaTia.Game.EffectControl", "S");
				// Low quality turns off both water renderers.
				Assert.False(B(fx, "m_WaterRefractRender", "enabled") || B(fx, "m_Water2dRender", "enabled"));
				// Low quality is also written to player prefs as the integer 0.
				Has(Prefs(game), "\"Quailty123123\":\"i:0\"");
				Has(game.Run("tap SettingPanel/m_BtnQuality", "show"), "m_BtnQuality/Text: QUALITY:HIGH");
				// A second quality tap turns both renderers back on.
				Assert.True(B(fx, "m_WaterRefractRender", "enabled") && B(fx, "m_Water2dRender", "enabled"));
			}
		}

		[Fact]
		public void SignInClaimsOnlyTodayOnce()
		{
			using (var game = new GameSession())
			{
				var s = game.Run("wait 3", "open SignPanel", "wait 0.5", "show");
				// Only Day0 is enabled; Days 1 to 6 print as disabled.
				Lacks(s, "Day0/m_GetButton:  [disabled]");
				Has(s, Enumerable.Range(1, 6).Select(i => "Day" + i + "/m_GetButton:  [disabled]").ToArray());
				// Tapping the disabled Day1 keeps the panel open and writes no sign index.
				Has(game.Run("tap SignPanel/Day1/m_GetButton", "wait 0.5", "show"), "== SignPanel");
				Lacks(Prefs(game), "Qarth_SignIndex");
				Lacks(game.Run("tap SignPanel/Day0/m_GetButton", "wait 0.5", "show"), "== SignPanel");
				Has(Prefs(game), "\"Qarth_SignIndex\":\"i:0\"");
				// After Day0 is claimed it shows disabled on reopening, and a second tap leaves
				// the stored index at 0.
				s = game.Run("open SignPanel", "wait 0.5", "tap SignPanel/Day0/m_GetButton", "wait 0.5", "show");
				Has(s, "Day0/m_GetButton:  [disabled]", "Day1/m_GetButton:  [disabled]");
				Has(Prefs(game), "\"Qarth_SignIndex\":\"i:0\"");
			}
		}

		[Fact]
		public void SpinWheelWarnsOfflineGivesThreeFreeSpinsToSliceTwoThenNeedsAnAd()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 3");
				// Opening the wheel while offline logs a float message.
				Has(Log(game, "open SpinPanel", "wait 0.5"), "[FloatMessage] Without the Internet");
				// The four reward texts, in slice order.
				Assert.Equal(new[] { "x500", "x5", "x2000", "x20" }, Regex.Matches(game.Show(), @"Node\(Clone\)/m_RewardText: (.*)").Select(m => m.Groups[1].Value));
				var wheel = M(Panel(game, "SpinPanel"), "m_Wheel");
				for (int spin = 0; spin < 3; spin++)
				{
					// After each spin plus 3 seconds the button is still not interactable, and the
					// spins left have dropped: 2, then 1, then 0.
					game.Run("tap SpinPanel/Wheel/m_BtnWheel", "wait 3");
					Assert.False(B(wheel, "m_BtnWheel", "interactable"));
					Assert.Equal(2 - spin, (int)M(wheel, "m_LeftSpinNum"));
					var s = game.Run("wait 0.6", "show");
					Has(s, "SpinPanel/Wheel/m_BtnWheel/Text");
					Lacks(s, "m_BtnWheel:  [disabled]");
					// Normalises the angle into 0 to 360, so -180 and 540 both become 180; each
					// spin must stop at 180 degrees.
					Assert.InRange((F(wheel, "m_WheelBg", "transform", "localEulerAngles", "z") % 360 + 360) % 360, 179.9f, 180.1f);
					// slice 2 is Spin row 3: 2000 coins
					Assert.Equal((4000 + 2000 * spin).ToString(), game.Coins());
				}
				// no ad: no spin, and the button can be pressed again
				Has(Log(game, "tap SpinPanel/Wheel/m_BtnWheel", "wait 4"), "not shown");
				// A spin refused for lack of an ad leaves the button enabled.
				Lacks(game.Show(), "m_BtnWheel:  [disabled]");
				var ads = game.Static("Qarth.AdsMgr", "S");
				// Marks an ad as ready through the test method on the AdsMgr singleton.
				ads.GetType().GetMethod("TestSetAdReady").Invoke(ads, new object[] { true });
				game.Run("tap SpinPanel/Wheel/m_BtnWheel", "wait 4");
				// 8000 after three spins, plus 2000 from the ad-paid spin onto slice two again.
				Assert.Equal("10000", game.Coins());
			}
		}

		[Fact]
		public void RateRandomUpAndLoadingPanels()
		{
			using (var game = new GameSession())
			{
				// Tapping Star2 lights stars 0 to 2.
				var s = game.Run("wait 3", "open RatePanel", "wait 0.5", "tap RatePanel/Star2", "show");
				Has(s, "RatePanel/Star0: on\nRatePanel/Star1: on\nRatePanel/Star2: on\nRatePanel/Star3: off\nRatePanel/Star4: off");
				// The panel closes half a second later and stores HasRate as 1.
				Lacks(game.Run("wait 0.5", "show"), "== RatePanel");
				Has(Prefs(game), "\"HasRate\":\"i:1\"");
				// A five-star rating logs the market rate page.
				Has(Log(game, "open RatePanel", "wait 0.5", "tap RatePanel/Star4", "wait 0.5"), "[Social] open market rate page");
				// So does the OK button.
				Has(Log(game, "open RatePanel", "wait 0.5", "tap RatePanel/m_OKButton", "wait 0.5"), "[Social] open market rate page");

				// Without gems the diamond button leaves RandomUpPanel open.
				Has(game.Run("open RandomUpPanel", "wait 0.5", "tap RandomUpPanel/m_DiamondButon", "show"), "== RandomUpPanel");
				Lacks(game.Run("tap RandomUpPanel/m_CloseButton", "show"), "== RandomUpPanel");
				// After two cheat taps the same tap closes it.
				Lacks(game.Run("open SettingPanel", "tap SettingPanel/m_BtnCheat", "tap SettingPanel/m_BtnCheat", "tap SettingPanel/m_BtnClose",
					"wait 0.5", "open RandomUpPanel", "wait 0.5", "tap RandomUpPanel/m_DiamondButon", "show"), "== RandomUpPanel");

				game.Run("open LoadingPanel 2", "wait 1");
				var mask = M(Panel(game, "LoadingPanel"), "m_ImgMask");
				// Mask alpha is near 0.5 one second after opening with argument 2, and fully 1
				// after 2.1 seconds.
				Assert.InRange(F(mask, "color", "a"), 0.4f, 0.6f);
				game.Run("wait 1.1");
				Assert.Equal(1f, F(mask, "color", "a"));
			}
		}

		// Nothing in the game opens these two; the guide would, with a target Transform first (a test's own call here).
		[Fact]
		public void GuideClipAndHandPanelsFollowTheirTarget()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 2", "tap GamingPanel/m_BtnQuickBuy", "wait 0.5");
				var gaming = M(Panel(game, "GamingPanel"), "transform");
				// The hand sits 61 to 75 units above the quick-buy button.
				Assert.InRange(F(M(Panel(game, "GuideSpineHandPanel"), "m_Hand"), "position", "y") - F(Call(gaming, "Find", "m_BtnQuickBuy"), "position", "y"), 61f, 75f);
				// The second quick-buy and the drag close the hand panel and open the clip panel
				// on StageRoot with radius 130. A drag onto StageRoot closes the clip panel.
				game.Run("tap GamingPanel/m_BtnQuickBuy", "drag GamingPanel/Board/Slot0 GamingPanel/Board/Slot1", "wait 1");
				Assert.Null(Panel(game, "GuideSpineHandPanel"));
				var clip = M(Panel(game, "UIClipPanel"), "m_ClipImage");
				Assert.Same(Call(gaming, "Find", "StageRoot"), M(clip, "m_Target"));
				Assert.Equal(130f, F(clip, "m_Radius"));
				game.Run("drag GamingPanel/Board/Slot1 GamingPanel/StageRoot");
				Assert.Null(Panel(game, "UIClipPanel"));
			}
		}

		[Fact]
		public void NumbersFormulasGradientsAndRandomStepsFollowTheirRules()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 1");
				var shortType = T(game, "SydaTia.Game.BigIntToShortHelper+ShortType");
				Func<long, int, string, string> text = (v, type, seq) => (string)Call(T(game, "SydaTia.Game.BigIntToShortHelper"),
					"BigToShortString", Big(game, v), Enum.ToObject(shortType, type), seq);
				// With type 0, 1000 stays unshortened while 1000000 becomes 1000.00K. 1239 gives
				// 1.23K, so digits are cut, not rounded. Type 1 spells out Million after the
				// separator, and the separator also shows before Qua.
				Assert.Equal(new[] { "1000", "1000.00K", "1.23K", "1.23 Million", "2.50-Qua" }, new[] { text(1000, 0, ""), text(1000000, 0, ""),
					text(1239, 0, "-"), text(1234567, 1, " "), text(2500000000000000, 0, "-") });

				Func<int, int, long[], string> calc = (type, lvl, args) => Call(T(game, "SydaTia.Game.FormulaCaculator"), "CalcFormulaVal",
					type, lvl, Arr(game, "Qarth.BigInteger", args.Select(a => Big(game, a)).ToArray())).ToString();
				// Each case is one formula type, level and argument list. The last yields 2 to the
				// 60th, which is beyond int range.
				Assert.Equal(new[] { "25", "19", "18", "21", "25", "0", "1152921504606846976" }, new[] { calc(1, 3, new long[] { 10, 5 }), calc(2, 3, new long[] { 10, 2, 1 }),
					calc(3, 1, new long[] { 2, 3, 1 }), calc(4, 1, new long[] { 5, 1 }), calc(7, 4, new long[] { 10, 2, 3 }), calc(5, 3, new long[] { 1, 1, 1 }),
					calc(3, 1, new long[] { 1, 60, 0 }) });

				var color = T(game, "UnityEngine.Color");
				var colors = Arr(game, "UnityEngine.Color", Activator.CreateInstance(color, 0f, 0f, 0f, 1f), Activator.CreateInstance(color, 1f, 1f, 1f, 1f), Activator.CreateInstance(color, 1f, 0f, 0f, 1f));
				var mid = Call(T(game, "SydaTia.Game.ColorGradientHelper"), "CalcualteColor", colors, 0.75f);
				// Black, white and red as evenly spaced stops: 0.75 is halfway between white and
				// red, which gives (1, 0.5, 0.5, 1) after rounding to three places.
				Assert.Equal(new[] { 1f, 0.5f, 0.5f, 1f }, new[] { "r", "g", "b", "a" }.Select(c => (float)Math.Round(F(mid, c), 3)));

				var random = T(game, "SydaTia.Game.CustomRandomHelper");
				for (int i = 0; i < 30; i++)
				{
					// A float draw from 1 to 2 in steps of 0.3 only lands on 1.0, 1.3, 1.6 or 1.9,
					// since 2.2 would pass the maximum.
					Assert.Contains(Math.Round((float)Call(random, "Range", 1f, 2f, 0.3f), 3), new[] { 1.0, 1.3, 1.6, 1.9 });
					// The int version includes the maximum itself: 0, 5 or 10.
					Assert.Contains((int)Call(random, "Range", 0, 10, 5), new[] { 0, 5, 10 });
				}

				// Free level-up: the chance is the FreeLevelUp rate of the gap (max level - level): 0 for gap 0, 50 for gap 10.
				T(game, "Qarth.RandomHelper").GetProperty("seed").SetValue(null, 7);
				Func<int, bool> freeUp = lvl => (bool)Call(T(game, "SydaTia.Game.TDFreeLevelUpTable"), "CheckFreeUp", lvl);
				int max = (int)M(game.Static("SydaTia.Game.GameData", "data"), "fishData", "maxLevel");
				Assert.DoesNotContain(true, Enumerable.Range(0, 50).Select(i => freeUp(max)));
				// At gap 10 about half of 100 draws succeed; the check allows 30 to 70.
				Assert.InRange(Enumerable.Range(0, 100).Count(i => freeUp(max - 10)), 30, 70);
				// A level above the maximum never succeeds.
				Assert.False(freeUp(max + 1));
			}
		}

		[Fact]
		public void CameraFollowsZoomsAndKeepsOneShakeAndTheDiamondEffectCallsBack()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 1");
				var cam = game.Static("SydaTia.Game.GameCamMgr", "S");
				Call(cam, "AddCamTarget", Call(M(game.Static("SydaTia.Game.GameplayMgr", "S"), "transform"), "Find", "EntityRoot/PathRoot/Waypoint003"));
				Call(cam, "SetFollowState", true);
				Call(cam, "SmoothCam", 2f, 0.3f);
				game.Run("wait 0.4");
				// After 0.4 seconds the smoothed camera reaches (4, 3.5, -2) with orthographic
				// size 20.
				Assert.Equal(new[] { 4f, 3.5f, -2f }, new[] { "x", "y", "z" }.Select(c => F(cam, "camPosition", c)));
				Assert.Equal(20f, F(cam, "gameplayCamera", "orthographicSize"));

				Call(cam, "StartShakeCam", 0.1f, 5f, 0.2f);
				var shake = M(cam, "m_ShakeInstance");
				Call(cam, "StartShakeCam", 0.3f, 8f, 0.2f);
				// A second shake while one is running keeps the same instance and only takes the
				// new magnitude.
				Assert.Same(shake, M(cam, "m_ShakeInstance"));
				Assert.Equal(0.3f, F(shake, "ScaleMagnitude"));

				int called = 0;
				Call(game.Static("SydaTia.Game.EffectControl", "S"), "PlayGetDiamondEffect", M(Panel(game, "TopPanel"), "transform"),
					Vec(game, 0, 0, 0), Vec(game, 0, 0, 0), (Action)(() => called++), 0.6f);
				game.Run("wait 1.2");
				// The callback has not run 1.2 seconds after the effect starts.
				Assert.Equal(0, called);
				game.Run("wait 0.5");
				// It has run exactly once by 1.7 seconds.
				Assert.Equal(1, called);
			}
		}

		[Fact]
		public void BirdGemRedPointAndFishShadowKeepTheirRules()
		{
			using (var game = new GameSession())
			{
				game.Run("wait 1");
				var parent = M(Panel(game, "GamingPanel"), "transform");
				var bird = Spawn(game, "BirdCtrller", parent);
				int collected = 0;
				// The callback field is set before Init so the bird has it once collection
				// happens.
				Set(bird, "collectedCB", (Action)(() => collected++));
				Call(bird, "Init");
				Call(bird, "OnHit");
				var gem = M(bird, "animGem", "transform");
				var offset = M(gem, "localPosition").ToString();
				// A hit moves the gem under the given parent and speeds the body animation to 1.5.
				Assert.Same(parent, M(gem, "parent"));
				Assert.Equal(1.5f, F(bird, "animBody", "timeScale"));
				// The bird is moved away before waiting.
				Call(M(bird, "transform"), "set_position", Vec(game, 5, 1, 0));
				game.Run("wait 1.2");
				// After 1.2 seconds the gem is collected once, then put back under the bird at its
				// old local offset; the offset is compared through ToString.
				Assert.Equal(1, collected);
				Assert.Same(M(bird, "transform"), M(gem, "parent"));
				Assert.Equal(offset, M(gem, "localPosition").ToString());

				// The dot follows its checker whenever one of its two events is sent (the cheat sends both).
				var dot = Spawn(game, "RedPoint", parent);
				var eventId = T(game, "SydaTia.Game.EventID");
				bool show = false;
				Func<bool> check = () => show;
				// StartChecker is closed over EventID. The checker is built by binding the game's
				// RedPointChecker delegate type to check's Invoke, because a Func<bool> cannot be
				// cast to that type.
				dot.GetType().GetMethod("StartChecker").MakeGenericMethod(eventId).Invoke(dot, new[] { Enum.Parse(eventId, "OnGemAdd"),
					Enum.Parse(eventId, "OnCoinsAdd"), Delegate.CreateDelegate(T(game, "SydaTia.Game.RedPoint+RedPointChecker"), check, "Invoke") });
				// The checker returns false, so the dot starts hidden.
				Assert.False(B(dot, "m_RedPoint", "gameObject", "activeSelf"));
				show = true;
				game.Run("open SettingPanel", "tap SettingPanel/m_BtnCheat");
				// With the checker now returning true, a cheat tap makes the dot appear.
				Assert.True(B(dot, "m_RedPoint", "gameObject", "activeSelf"));

				var binder = Spawn(game, "FishAnimBinder", parent);
				// Low quality shows the sprite shadow and hides the animated one.
				Call(binder, "SwitchQuality", false);
				Assert.True(B(binder, "sprShadow", "gameObject", "activeSelf"));
				Assert.False(B(binder, "animShadow", "gameObject", "activeSelf"));
				// Turning shadows off disables the animated shadow's renderer and leaves the
				// animUp renderer enabled.
				Call(binder, "SetShadowState", false);
				var renderer = T(game, "UnityEngine.Renderer");
				Assert.False(B(Call(M(binder, "animShadow"), "GetComponent", renderer), "enabled"));
				Assert.True(B(Call(M(binder, "animUp"), "GetComponent", renderer), "enabled"));
			}
		}
	}
}
