/*
 * Checks hints and the leaf pot on a live level: a hint opens one more letter and costs one hint,
 * and a dictionary word that is not one of the level's words adds a leaf to the pot, which, once
 * full, trades its leaves for a hint. HintChars counts the opened hint letters in Show's text.
 * BonusPath searches the board for such an extra word, so the test need not know the level's
 * layout in advance.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class HintsAndPotTests
	{
		/// <summary>
		/// Counts the lines of the printed scene that, once trimmed, start with HintChar and a
		/// quote, one per opened hint letter.
		/// </summary>
		static int HintChars(GameRun run) { return run.Show().Split('\n').Count(l => l.Trim().StartsWith("HintChar \"")); }

		[Fact]
		public void AHintOpensALetterAndCostsOneAndNoneOpensNothing()
		{
			using (var run = new GameRun())
			{
				MainSceneTests.Level(run, 1);
				var sp = Toolbox.Instance.statePersister;
				sp.NumberOfHints = 2;
				int opened = HintChars(run);
				run.Do("tap HintButton", "wait 2");
				Assert.Equal(1, sp.NumberOfHints);
				Assert.Contains("HintsNumber \"1\"", run.Show());
				Assert.Equal(opened + 1, HintChars(run));

				// With no hints left the tap must open nothing, so the count stays at one above
				// the start.
				sp.NumberOfHints = 0;
				run.Do("tap HintButton", "wait 2");
				Assert.Equal(opened + 1, HintChars(run));
			}
		}

		/// <summary>A path over neighbouring bones of the current floor that spells a dictionary word of a
		/// floor word's length and colours, and is none of the level's words.</summary>
		internal static string[] BonusPath(MainGameManager manager)
		{
			var floor = MainSceneTests.Floor(manager);
			var words = MainSceneTests.Words(manager);
			// Only bones of the current floor that are not under ice take part in the search.
			var bones = Object.FindObjectsOfType<BoneController>().Where(b => b.gameFieldCoords.z == GameRun.Field<int>(manager, "_currentFloor") && !b.underIce).ToList();
			var colors = GameRun.Field<List<List<Constants.BoneColor>>>(manager, "_colorsOnFloor");
			var path = new List<BoneController>();
			string[] found = null;
			// Declared as null first so the lambda can call itself.
			System.Action<int> extend = null;
			extend = length =>
			{
				// Ends the whole search once one path has been found.
				if (found != null) return;
				if (path.Count == length)
				{
					var word = string.Concat(path.Select(b => b.Symbol));
					var shape = path.Select(b => b.GetComponent<ChangeSpriteController>().BoneColor).ToList();
					// A full path is kept only if its word is none of the level's words, its
					// colours match some colour row of the floor, and the dictionary holds it.
					if (!words.Contains(word) && colors.Any(c => c.SequenceEqual(shape)) && Toolbox.Instance.wordsDBManager.IsWordInDB(word))
						found = path.Select(b => b.name).ToArray();
					return;
				}
				// The first bone can be any; each next one must be unused and within two cells of
				// the last in both x and y, so a last bone at (3,4) admits (5,2) but not (6,4).
				foreach (var b in bones.Where(b => !path.Contains(b) && (path.Count == 0 || (Mathf.Abs(b.gameFieldCoords.x - path.Last().gameFieldCoords.x) <= 2 && Mathf.Abs(b.gameFieldCoords.y - path.Last().gameFieldCoords.y) <= 2))))
				{
					path.Add(b);
					extend(length);
					// Backtracks so the next candidate starts from the same prefix.
					path.RemoveAt(path.Count - 1);
				}
			};
			// Tries each distinct length of the floor's words once: a floor of CAT, DOG and FISH
			// tries 3, then 4. If no path fits, found stays null.
			foreach (var length in floor.Select(w => w.Length).Distinct()) extend(length);
			return found;
		}

		[Fact]
		public void AnExtraWordSendsALeafAndTheFullPotGivesAHint()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				var sp = Toolbox.Instance.statePersister;
				sp.TutorialRewardPotPassed = true;
				// One leaf short of a hint, so a single extra word fills the pot.
				sp.AllLeaves = sp.LeavesToHint - 1;
				var manager = MainSceneTests.Level(run, 2);
				var bonus = BonusPath(manager);
				Assert.NotNull(bonus);
				int hints = sp.NumberOfHints;

				run.Do("drag " + string.Join(" ", bonus), "wait 3");
				Assert.Equal(sp.LeavesToHint, sp.AllLeaves);
				Assert.Contains("LeavesNumber \"10/10\"", run.Show());
				// The same extra word a second time adds no leaf, so the count stays at the full
				// value.
				run.Do("drag " + string.Join(" ", bonus), "wait 3");
				Assert.Equal(sp.LeavesToHint, sp.AllLeaves);

				run.Do("tap PotButton", "wait 1");
				Assert.Contains("BonusReady", run.Show());
				run.Do("tap PotYesButton", "wait 2");
				Assert.Equal(hints + 1, sp.NumberOfHints);
				// Claiming trades the full pot for one hint and empties it to zero leaves.
				Assert.Equal(0, sp.AllLeaves);
				Assert.DoesNotContain("PotPopup", run.Show());
				Assert.Empty(EngineHost.Errors);
			}
		}
	}
}
