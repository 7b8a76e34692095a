/*
 * Checks progress through packs: solving the tenth level or a level's keyword opens the next pack,
 * and the level book turns pages and starts a pack. SolveLevel drags the level's words one at a
 * time and taps away the unlock screen when it shows. The first test uses it to finish a level.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class ProgressTests
	{
		/// <summary>Solves the level's words one by one, until the win screen shows or the level is left.</summary>
		internal static void SolveLevel(GameRun run, MainGameManager manager, string unlockedPack = "Quiet\\nForest")
		{
			// Runs at most 12 passes and stops once the win screen's next button shows or the
			// manager has left the scene.
			for (int guard = 0; guard < 12 && !run.Show().Contains("NextLevelButton") && Object.FindObjectOfType<MainGameManager>() != null; guard++)
			{
				// An unlock screen must name the expected pack; tapping it away uses up one pass
				// of the loop.
				if (run.Show().Contains("UnlockOkButton"))
				{
					Assert.Contains("PackName \"" + unlockedPack + "\"", run.Show());
					run.Do("tap UnlockOkButton", "wait 1");
					continue;
				}
				var floor = MainSceneTests.Floor(manager);
				var solved = GameRun.Field<List<int>>(manager, "_solvedWordsOnTheFloorIndexes");
				// Takes the first floor word, by index, that is neither solved nor under ice.
				var word = floor.Where((w, i) => !solved.Contains(i) && !manager.wordsView.IfWordIsUnderIce(i)).First();
				run.Do("drag " + string.Join(" ", GameRun.BonesOfWord(MainSceneTests.Words(manager).IndexOf(word))), "wait 4");
			}
		}

		[Fact]
		public void TheTenthLevelUnlocksTheNextPackShownInTheBook()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				var sp = Toolbox.Instance.statePersister;
				// Passing levels 0 to 8 makes level 9, the tenth, the current one.
				for (int level = 0; level < 9; level++) sp.SetLevelAsPassed(1, level);
				var manager = MainSceneTests.Level(run, 1);
				Assert.Equal(9, sp.CurrentLevel);
				SolveLevel(run, manager);
				Assert.Contains("LevelsInPack \"10/10 LEVELS DONE\"", run.Show());
				Assert.Equal(2, sp.LastOpenedLevelPack);
				Assert.Equal(2, sp.CurrentLevelPack);

				// The book then shows pack 1 as done, pack 2 as selected and pack 3 as not yet
				// open.
				run.Do("tap NextLevelButton", "wait 3");
				Assert.StartsWith("scene LevelsScene", run.Show());
				var tiles = Object.FindObjectsOfType<LevelPackViewController>().OrderBy(v => v.LevelPackNumber).ToArray();
				Assert.Equal(LevelPackViewController.LPState.Active, tiles[1].LevelPackState);
				Assert.Equal(LevelPackViewController.LPState.Selected, tiles[2].LevelPackState);
				Assert.Equal(LevelPackViewController.LPState.Passive, tiles[3].LevelPackState);
			}
		}

		[Fact]
		public void TheKeywordUnlocksTheNextPackAndItsLightningsCountOnce()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				var sp = Toolbox.Instance.statePersister;
				for (int level = 0; level < 6; level++) sp.SetLevelAsPassed(1, level);
				var manager = MainSceneTests.Level(run, 1);
				Assert.Contains("WOOD", MainSceneTests.Words(manager));
				// Solving WOOD opens pack 2 before the level is finished.
				run.Do(MainSceneTests.Drag(manager, "WOOD"), "wait 6");
				Assert.Contains("UnlockOkButton", run.Show());
				Assert.Equal(2, sp.LastOpenedLevelPack);
				// The unlock screen hides the lightnings in flight; each counts once.
				Assert.Contains("ScoreText \"* 4\"", run.Show());
			}
		}

		[Fact]
		public void TheBookTurnsPagesAndStartsAPack()
		{
			using (var run = new GameRun())
			{
				var sp = run.PastTutorial(5);
				// Passing level 0 of pack 5 makes level 1 current there; CurrentLevelPack is set
				// back to 1 so the book opens on page 1.
				sp.SetLevelAsPassed(5, 0);
				sp.CurrentLevelPack = 1;
				run.Do("tap PlayButton", "wait 3");
				Assert.Contains("PageText \"1/5\"", run.Show());
				// LeftArrow on the first page leaves it at 1/5.
				run.Do("tap LeftArrow", "wait 1");
				Assert.Contains("PageText \"1/5\"", run.Show());
				run.Do("tap RightArrow", "wait 1");
				Assert.Contains("PageText \"2/5\"", run.Show());
				Assert.Contains("Number \"6\"", run.Show());
				// Dragging from the swipe area to the start point turns back one page.
				run.Do("drag SwipeArea StartPoint", "wait 1");
				Assert.Contains("PageText \"1/5\"", run.Show());

				run.Do("tap BookmarkButton", "wait 3");
				Assert.Contains("Percent \"6%\"", run.Show());
				run.Do("tap CloseBookmark", "wait 1");
				Assert.DoesNotContain("Percent", run.Show());

				// Page 2 holds pack 5 on the PlayPack1 tile, so play goes to pack 5, level 1.
				run.Do("tap RightArrow", "wait 1", "tap PlayPack1", "wait 4");
				Assert.StartsWith("scene MainScene", run.Show());
				Assert.Equal(new[] { 5, 1 }, new[] { sp.CurrentLevelPack, sp.CurrentLevel });
				Assert.Empty(EngineHost.Errors);
			}
		}
	}
}
