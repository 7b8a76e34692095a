/*
 * Checks how the game answers the device: turning between portrait and landscape, screen sizes set
 * through the GAME_SCREEN variable, and pausing and resuming the app. It also checks the cloud's
 * swing and the ad test screen. Tests build a level or a past-tutorial player through the helpers
 * of MainSceneTests and BottomMenuTests, act with run.Do commands, and compare camera size, canvas
 * names, RectTransform positions and saved keys.
 */
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void RotatingReLaysTheLevelAndBack()
		{
			using (var run = new GameRun())
			{
				var manager = MainSceneTests.Level(run, 1);
				Assert.Equal(5f, Camera.main.orthographicSize, 3);
				Assert.Contains("  PortraitCanvas", run.Show());
				run.Do(MainSceneTests.Drag(manager, MainSceneTests.Floor(manager)[0]), "wait 3");
				// A bone of a word still on the floor after the drag, whose taps in landscape show
				// which sprite set is in use.
				var bone = GameRun.BonesOfWord(MainSceneTests.Words(manager).IndexOf(MainSceneTests.Floor(manager)[1]))[0];
				var score = (RectTransform)Start.Player.Find("ScoreText").transform;
				Assert.Equal(new Vector2(0, 880), score.anchoredPosition);

				run.Do("rotate landscape");
				Assert.True(Camera.main.aspect > 1);
				// In landscape the camera keeps a half-width of 5.625 units (1125 / 2 / 100), so
				// its half-height is that divided by the aspect; at an aspect of 2 it is about
				// 2.81.
				Assert.Equal(1125f / 2 / 100 / Camera.main.aspect, Camera.main.orthographicSize, 3);
				Assert.Contains("  LandscapeCanvas", run.Show());
				Assert.DoesNotContain("  PortraitCanvas", run.Show());
				// The same ScoreText object moves from (0, 880) in portrait to (-700, 400) in
				// landscape, and back again after the next rotation.
				Assert.Equal(new Vector2(-700, 400), score.anchoredPosition);
				run.Do("tap " + bone, "wait 0.3");
				Assert.Contains("landscapeBackLeft", run.Show());
				Assert.DoesNotContain("portraitLeftBack", run.Show());
				run.Do("tap " + bone, "wait 0.3");

				run.Do("rotate portrait");
				Assert.Equal(5f, Camera.main.orthographicSize, 3);
				Assert.Contains("  PortraitCanvas", run.Show());
				Assert.Equal(new Vector2(0, 880), score.anchoredPosition);
			}
		}

		static T On<T>(string name) where T : Component { return Start.Player.Find(name).GetComponent<T>(); }

		[Fact]
		public void ATallPhoneMovesItsHelpersObjectsAndATabletItsWordsAndScalers()
		{
			// GAME_SCREEN is process-wide, so the finally block clears it even after a failed
			// assert, which leaves other tests on the default screen.
			try
			{
				System.Environment.SetEnvironmentVariable("GAME_SCREEN", "1125x2436");
				using (var run = new GameRun())
				{
					MainSceneTests.Level(run, 1);
					Assert.Equal(new Vector2(-450, 790), ((RectTransform)Start.Player.Find("HomeButton").transform).anchoredPosition);
					Assert.Equal(50f, On<TMPro.TextMeshProUGUI>("HintsNumber").fontSize);
					Assert.Equal(new Vector4(10, 0, 10, 0), On<TMPro.TextMeshProUGUI>("HintsNumber").margin);
					Assert.Equal(0.627f, On<UnityEngine.UI.CanvasScaler>("MainCanvas").matchWidthOrHeight, 3);
				}
				// A 1536x2048 tablet has an aspect of 0.75, against about 0.46 for the 1125x2436
				// phone above.
				System.Environment.SetEnvironmentVariable("GAME_SCREEN", "1536x2048");
				using (var run = new GameRun())
				{
					MainSceneTests.Level(run, 1);
					Assert.Equal(new Vector2(0, 520), ((RectTransform)Start.Player.Find("WordsView").transform).anchoredPosition);
					Assert.Equal(1f, On<UnityEngine.UI.CanvasScaler>("PortraitCanvas").matchWidthOrHeight);
					run.Do("rotate landscape");
					Assert.Equal(1f, On<UnityEngine.UI.CanvasScaler>("LandscapeCanvas").matchWidthOrHeight);
				}
			}
			finally { System.Environment.SetEnvironmentVariable("GAME_SCREEN", null); }
		}

		[Fact]
		public void LeavingTheAppSavesTheOfferStateAndComingBackRereadsTheTimersAndPlaysTheMusic()
		{
			using (var run = new GameRun())
			{
				BottomMenuTests.Book(run);
				run.Do("tap BagButton", "wait 1", "tap NewHintsOk", "wait 40");
				Assert.Contains("TimeLeft \"3:59:2", run.Show());
				// Deleting the key first means that HasKey after the pause proves that pausing
				// wrote it.
				PlayerPrefs.DeleteKey("SOCurrentDiscountStateKey");
				run.Do("pause");
				Assert.True(PlayerPrefs.HasKey("SOCurrentDiscountStateKey"));
				// Stopping the music first means that IsPlaying after the resume proves that
				// resuming started it again.
				InAudio.Music.StopAll();
				run.Do("resume");
				// Only 4:00:00 or 3:59:50 to 3:59:59 match, so a timer still counting down from
				// the earlier 3:59:2x fails.
				Assert.Matches("TimeLeft \"(4:00:00|3:59:5\\d)\"", run.Show());
				Assert.True(InAudio.Music.IsPlaying(Toolbox.Instance.soundManager.startMusicTheme));
			}
		}

		[Fact]
		public void TheCloudSwingsAtItsSpeedNearItsPlace()
		{
			using (var run = new GameRun())
			{
				MainSceneTests.Level(run, 1);
				var cloud = Start.Player.Find("Cloud").GetComponent<ObjectMover>();
				float min = float.MaxValue, max = float.MinValue;
				// 26 samples half a second apart cover 13 seconds of the swing.
				for (int i = 0; i < 26; i++)
				{
					run.Do("wait 0.5");
					min = Mathf.Min(min, cloud.transform.position.x);
					max = Mathf.Max(max, cloud.transform.position.x);
				}
				// A speed of xSpeed units a second over a phase of xAmpl radians a second swings 2 * xSpeed / xAmpl.
				Assert.InRange(max - min, 1.5f * cloud.xSpeed / cloud.xAmpl, 2.05f * cloud.xSpeed / cloud.xAmpl);
			}
		}

		[Fact]
		public void TheAdTestScreenTogglesTheBannerAndTheCrossPromoTileOpensItsLink()
		{
			using (var run = new GameRun())
			{
				BottomMenuTests.Book(run);
				run.Do("tap SettingsButton", "tap MoreGamesButton", "wait 1");
				Assert.Contains("GameName \"WORD GARDEN\"", run.Show());
				run.Do("tap CrossPromoTile");
				Assert.Contains("https://apps.example.com/word-garden", Application.openedURLs);

				// Initialize, Show Banner and Hide Banner are IMGUI button labels, matched by
				// their text rather than by object names.
				run.Do("tap DebugButton", "wait 1", "tap Initialize", "wait 0.1", "tap Show Banner", "wait 0.1");
				Assert.True(LLAdmobManager.BannerShown);
				Assert.Contains("gui [Hide Banner]", run.Show());
				Assert.Matches("gui [\\d.]+ ms \\(\\d+ fps\\)", run.Show());
				run.Do("tap Hide Banner", "wait 0.1");
				Assert.False(LLAdmobManager.BannerShown);
			}
		}
	}
}
