/*
 * Plays the bottom-menu rewards of a player past the tutorial (the hint bag, the rewarded video,
 * the daily puzzle and the roulette) and checks each one against the StatePersister's hint count
 * and the name and quoted text pairs that run.Show() lists. Every test starts from Book and then
 * taps objects by name, with waits between steps.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class BottomMenuTests
	{
		/// <summary>The book of a player past the tutorial, its first popups closed.</summary>
		internal static StatePersister Book(GameRun run)
		{
			var sp = run.PastTutorial(1);
			sp.AskForNotificationsPermission();
			// The sign-in popup and the news panel are closed after Play, so each test starts at
			// the bottom menu.
			run.Do("tap PlayButton", "wait 3", "tap FacebookSignInPopup(Clone)/CloseButton", "wait 1", "tap NewsClose", "wait 1");
			return sp;
		}

		[Fact]
		public void TheBagAndTheVideoGiveTheirHintsAndStartTheirCooldowns()
		{
			using (var run = new GameRun())
			{
				var sp = Book(run);
				int hints = sp.NumberOfHints;
				run.Do("tap BagButton", "wait 1");
				Assert.Contains("NewHintsCaption \"2 HINTS\"", run.Show());
				run.Do("tap NewHintsOk", "wait 3");
				Assert.Equal(hints + sp.BagHints, sp.NumberOfHints);
				Assert.Contains("HintsCount \"" + sp.NumberOfHints + "\"", run.Show());
				// Three seconds into the bag's four-hour cooldown the timer reads 3:59:5x, so only
				// the first digit of the seconds is checked.
				Assert.Contains("TimeLeft \"3:59:5", run.Show());
				run.Do("tap BagButton", "wait 1");
				Assert.Contains("COME BACK LATER", run.Show());
				run.Do("tap NewHintsBack", "wait 1");

				hints = sp.NumberOfHints;
				run.Do("tap VideoButton", "wait 3");
				Assert.Contains("YOU EARNED 1 HINT", run.Show());
				run.Do("tap NewHintsOk", "wait 3");
				// The first video of the day pays VideoADHints[0] and sets the day's video count
				// to 1.
				Assert.Equal(hints + sp.VideoADHints[0], sp.NumberOfHints);
				Assert.Equal(1, sp.VideoAdsDailyNumber);
			}
		}

		[Fact]
		public void TheDailyPuzzleOfTheDayGivesThatDaysReward()
		{
			using (var run = new GameRun())
			{
				var sp = Book(run);
				// Day 3 pays DailyPuzzleRewards[3], shown as +2, and solving it moves the day
				// number to 4.
				sp.PlayingDailyPuzzleDayNumber = 3;
				int hints = sp.NumberOfHints;
				run.Do("tap DailyPuzzleButton", "wait 6");
				Assert.True(sp.playingDailyPuzzle);
				ProgressTests.SolveLevel(run, Object.FindObjectOfType<MainGameManager>());
				run.Do("wait 2");
				Assert.StartsWith("scene LevelsScene", run.Show());
				Assert.Contains("DailyCaption \"Daily puzzle solved!\"", run.Show());
				Assert.Contains("Reward \"+2\"", run.Show());
				Assert.Equal(4, sp.PlayingDailyPuzzleDayNumber);
				run.Do("tap DailyOk", "wait 3");
				Assert.Equal(hints + sp.DailyPuzzleRewards[3], sp.NumberOfHints);
				run.Do("tap DailyPuzzleButton", "wait 1");
				Assert.Contains("A new puzzle comes soon", run.Show());
				hints = sp.NumberOfHints;
				run.Do("tap DailyOk", "wait 3");
				Assert.Equal(hints, sp.NumberOfHints);
				Assert.DoesNotContain("DailyPuzzlePopup(Clone)", run.Show());
			}
		}

		[Fact]
		public void ARouletteSpinGivesThePrizeItLandsOn()
		{
			using (var run = new GameRun())
			{
				var sp = Book(run);
				sp.NumberOfSpins = 2;
				run.Do("tap RouletteButton", "wait 1", "tap SpinButton", "wait 15");
				int hints = sp.NumberOfHints;
				Assert.Equal(1, sp.NumberOfSpins);
				Assert.Contains("THE WHEEL GIVES YOU", run.Show());
				// Reads the first word inside the quotes of the NewHintsCaption line, so a caption
				// of 5 HINTS gives 5.
				int prize = int.Parse(run.Show().Split('\n').First(l => l.Contains("NewHintsCaption")).Split('"')[1].Split(' ')[0]);
				Assert.True(prize > 1);
				run.Do("tap NewHintsOk", "wait 3");
				Assert.Equal(hints + prize, sp.NumberOfHints);
				Assert.Contains("RoulettePopup(Clone)", run.Show());
				Assert.Contains("SpinsLeft \"You have 1 spin\"", run.Show());
			}
		}
	}
}
