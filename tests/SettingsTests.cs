/*
 * Checks settings and popups from the book: the language chooser applies a choice at once but
 * keeps it only on OK, queued popups show one at a time, and the music toggle stops the music,
 * which stays off in the next run. Book makes a player past the tutorial at pack 1, opens the book
 * and closes the sign-in popup that shows first.
 */
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class SettingsTests
	{
		static StatePersister Book(GameRun run)
		{
			var sp = run.PastTutorial(1);
			run.Do("tap PlayButton", "wait 3", "tap FacebookSignInPopup(Clone)/CloseButton", "wait 1");
			return sp;
		}

		[Fact]
		public void TheLanguageArrowSwitchesAtOnceCloseRollsBackAndOkKeepsIt()
		{
			// Declared outside the first run so the second can reopen the same save folder.
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				var sp = Book(run);
				run.Do("tap NewsClose", "wait 1", "tap SettingsButton", "tap LanguageButton", "wait 1", "tap LanguageRight", "wait 0.2");
				Assert.Contains("LanguageName \"Русский\"", run.Show());
				Assert.Equal(Constants.Languages.Russian, sp.currentLanguage);
				// Closing instead of pressing OK puts English back.
				run.Do("tap LanguageClose", "wait 1");
				Assert.Equal(Constants.Languages.English, sp.currentLanguage);
				Assert.DoesNotContain("LanguagePopup", run.Show());

				run.Do("tap LanguageButton", "wait 1", "tap LanguageRight", "tap LanguageOk", "wait 1");
				Assert.Equal(Constants.Languages.Russian, sp.currentLanguage);
			}
			// The new run reopens the save: Russian is still chosen, and the level's words are all
			// in capital Cyrillic letters.
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3", "tap PlayButton", "wait 3", "tap PlayPack1", "wait 6");
				Assert.Equal(Constants.Languages.Russian, Toolbox.Instance.statePersister.currentLanguage);
				var words = MainSceneTests.Words(Object.FindObjectOfType<MainGameManager>());
				Assert.All(words, w => Assert.Matches("^[А-ЯЁ]+$", w));
			}
		}

		[Fact]
		public void QueuedPopupsShowOneAtATime()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				// A rate popup queued before the book opens shows first, ahead of the sign-in and
				// news popups.
				Toolbox.Instance.popupManager.ShowRateUsPopupWhenPossible();
				Book(run);
				Assert.Contains("RatePopup(Clone)", run.Show());
				Assert.DoesNotContain("NewsPopup(Clone)", run.Show());
				run.Do("tap CloseButton", "wait 1");
				Assert.DoesNotContain("RatePopup(Clone)", run.Show());
				Assert.Contains("FacebookSignInPopup(Clone)", run.Show());
				Assert.DoesNotContain("NewsPopup(Clone)", run.Show());
				// Queued again while the sign-in popup shows, it now waits behind the news popup
				// too.
				Toolbox.Instance.popupManager.ShowRateUsPopupWhenPossible();
				run.Do("tap CloseButton", "wait 1");
				Assert.Contains("NewsPopup(Clone)", run.Show());
				run.Do("tap NewsOk", "wait 1");
				Assert.DoesNotContain("NewsPopup(Clone)", run.Show());
				// A rate popup queued behind it comes in the frame the news popup goes.
				Assert.Contains("RatePopup(Clone)", run.Show());
			}
		}

		[Fact]
		public void TheMusicToggleStopsTheMusicAndStaysOff()
		{
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				Book(run);
				// Music plays in the book; the toggle stops it, and the next run on the same save
				// finds it stopped and the toggle off.
				var music = Toolbox.Instance.soundManager.startMusicTheme;
				Assert.True(InAudio.Music.IsPlaying(music));
				run.Do("tap NewsClose", "wait 1", "tap SettingsButton", "wait 0.2", "tap MusicToggle", "wait 0.2");
				Assert.False(InAudio.Music.IsPlaying(music));
			}
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3", "tap PlayButton", "wait 3", "tap SettingsButton", "wait 0.2");
				Assert.False(InAudio.Music.IsPlaying(Toolbox.Instance.soundManager.startMusicTheme));
				Assert.False(Object.FindObjectOfType<SettingsController>().musicToggle.IsOn);
			}
		}
	}
}
