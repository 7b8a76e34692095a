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

				run.Do("rotate landscape");
				Assert.True(Camera.main.aspect > 1);
				Assert.Equal(1125f / 2 / 100 / Camera.main.aspect, Camera.main.orthographicSize, 3);
				Assert.Contains("  LandscapeCanvas", run.Show());
				Assert.DoesNotContain("  PortraitCanvas", run.Show());
				run.Do("tap Bone_0", "wait 0.3");
				Assert.Contains("landscapeBackLeft", run.Show());
				Assert.DoesNotContain("portraitLeftBack", run.Show());
				run.Do("tap Bone_0", "wait 0.3");

				run.Do("rotate portrait");
				Assert.Equal(5f, Camera.main.orthographicSize, 3);
				Assert.Contains("  PortraitCanvas", run.Show());
			}
		}

		[Fact]
		public void LeavingTheAppSavesTheOfferStateAndComingBackRereadsTheTimersAndPlaysTheMusic()
		{
			using (var run = new GameRun())
			{
				BottomMenuTests.Book(run);
				run.Do("tap BagButton", "wait 1", "tap NewHintsOk", "wait 40");
				Assert.Contains("TimeLeft \"3:59:2", run.Show());
				PlayerPrefs.DeleteKey("SOCurrentDiscountStateKey");
				run.Do("pause");
				Assert.True(PlayerPrefs.HasKey("SOCurrentDiscountStateKey"));
				InAudio.Music.StopAll();
				run.Do("resume");
				Assert.Contains("TimeLeft \"3:59:5", run.Show());
				Assert.True(InAudio.Music.IsPlaying(Toolbox.Instance.soundManager.startMusicTheme));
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
