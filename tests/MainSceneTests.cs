/*
 * Plays levels of the main scene by dragging over bones and checks solving, wrong drags, restarts,
 * the stuck message, multi-letter bones, ice, bombs and floors. Level, Words, Floor and Drag are
 * helpers that other test classes use too. Level makes a player past the tutorial and opens the
 * pack's level. Words and Floor read the manager's private word lists, and Drag builds a drag
 * command over a word's bones in spelling order.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class MainSceneTests
	{
		/// <summary>A player past the tutorial, on the level book's page of the pack, who plays it.</summary>
		internal static MainGameManager Level(GameRun run, int pack)
		{
			run.PastTutorial(pack);
			// The tile name takes pack % 4, so pack 9 taps PlayPack1 and pack 18 taps PlayPack2.
			run.Do("tap PlayButton", "wait 3", "tap PlayPack" + pack % 4, "wait 8");
			return Object.FindObjectOfType<MainGameManager>();
		}

		/// <summary>
		/// Both read private lists of the manager by reflection through GameRun.Field: Words holds
		/// every word of the level, Floor those of the current floor.
		/// </summary>
		internal static List<string> Words(MainGameManager manager) { return GameRun.Field<List<string>>(manager, "_wordsOnThisLevel"); }
		internal static List<string> Floor(MainGameManager manager) { return GameRun.Field<List<string>>(manager, "_wordsOnFloor"); }

		/// <summary>
		/// Looks the word up in the level's list and turns its index into the names of its bones,
		/// in order.
		/// </summary>
		internal static string Drag(MainGameManager manager, string word) { return "drag " + string.Join(" ", GameRun.BonesOfWord(Words(manager).IndexOf(word))); }

		[Fact]
		public void DragOverAWordsBonesSolvesItAWrongOneDropsBackAndRestartBringsItBack()
		{
			using (var run = new GameRun())
			{
				var manager = Level(run, 1);
				var word = Floor(manager)[0];
				Assert.All(Words(manager), w => Assert.True(Toolbox.Instance.wordsDBManager.IsWordInDB(w)));
				int score = Toolbox.Instance.statePersister.AllScore;
				var bones = GameRun.BonesOfWord(Words(manager).IndexOf(word));

				// Dragging the right bones backwards spells the word reversed, which must not
				// solve it: the game waits for a turn again, the first bone still prints with its
				// marker, and no score shows.
				run.Do("drag " + string.Join(" ", bones.Reverse()), "wait 1");
				Assert.Equal(Constants.GameState.WaitingTurn, Toolbox.Instance.statePersister.gameState);
				Assert.Contains("  " + bones[0] + " <", run.Show());
				Assert.DoesNotContain("ScoreText", run.Show());

				run.Do(Drag(manager, word), "wait 3");
				var show = run.Show();
				Assert.DoesNotContain("  " + bones[0] + " <", show);
				// Joins the trimmed Char lines of the board in order so the solved word's letters
				// can be found as one run.
				var opened = string.Concat(show.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Char \"")));
				Assert.Contains(string.Concat(word.Select(c => "Char \"" + c + "\"")), opened);
				// The score rises by one per letter: from 0, a four-letter word makes the text
				// read "* 4".
				Assert.Contains("ScoreText \"* " + (score + word.Length) + "\"", show);
				Assert.Contains("Notification Success", TapticManager.played);

				run.Do("tap RestartButton", "wait 5");
				Assert.Contains("  " + bones[0] + " <", run.Show());

				// Calls the stuck action on the manager directly, then checks its message in
				// English and, after the language changes, in Russian.
				Object.FindObjectOfType<MainGameManager>().LevelCannotBeSolvedActions();
				Assert.Contains("RestartText \"Stuck, as with BONE and STONE? Restart the level\"", run.Show());
				run.Do("tap BlackRestartButton", "wait 5");
				Toolbox.Instance.statePersister.ChangeLanguageTo(Constants.Languages.Russian);
				Object.FindObjectOfType<MainGameManager>().LevelCannotBeSolvedActions();
				Assert.Contains("RestartText \"Застрял, как с КОСТЬ и КАМЕНЬ? Начни уровень заново\"", run.Show());
				Assert.Empty(EngineHost.Errors);
			}
		}

		[Fact]
		public void AMultiLetterBoneServesBothItsWordsAndLeavesNothingBehind()
		{
			using (var run = new GameRun())
			{
				var manager = Level(run, 9);
				// Pack 9 has a bone whose Kolvo is above one; its position must lie in exactly two
				// of the level's words.
				var multi = Object.FindObjectsOfType<BoneController>().First(b => b.Kolvo > 1);
				Assert.Contains("THIS BONE CARRIES MORE THAN ONE LETTER", run.Show());
				var positions = GameRun.Field<List<List<SerializableVector3>>>(manager, "_positionsOnThisLevel");
				var sharing = Enumerable.Range(0, positions.Count).Where(i => positions[i].Any(p => (Vector3)p == multi.gameFieldCoords)).ToList();
				Assert.Equal(2, sharing.Count);
				var bones = sharing.Select(i => GameRun.BonesOfWord(i)).ToList();
				foreach (var word in bones) run.Do("drag " + string.Join(" ", word), "wait 3");
				var show = run.Show();
				// After both words are solved, no flying bone is left, and none of their bones
				// still prints with its marker.
				Assert.DoesNotContain("FlyingBone", show);
				Assert.All(bones.SelectMany(b => b), b => Assert.DoesNotContain("  " + b + " <", show));
			}
		}

		[Fact]
		public void IceThawsAsWordsAreSolvedAndABombEndsTheLevel()
		{
			using (var run = new GameRun())
			{
				var manager = Level(run, 18);
				var bones = Object.FindObjectsOfType<BoneController>();
				int iced = bones.Count(b => b.underIce);
				Assert.True(iced > 0);
				// Picks a floor word that is not under ice, so it can be dragged at once.
				var free = Floor(manager).First(w => !manager.wordsView.IfWordIsUnderIce(Floor(manager).IndexOf(w)));
				run.Do(Drag(manager, free), "wait 2");
				Assert.True(Object.FindObjectsOfType<BoneController>().Count(b => b.underIce) < iced);

				var bomb = Object.FindObjectsOfType<BombTimerController>().First();
				Assert.True(bomb.gameObject.activeInHierarchy);
				// Two minutes of waiting let the bomb run out, which stops the level until a
				// restart.
				run.Do("wait 120");
				Assert.Equal(Constants.GameState.WaitingRestart, Toolbox.Instance.statePersister.gameState);
				Assert.Contains("A BOMB WENT OFF", run.Show());
				run.Do("tap RestartButton", "wait 6");
				Assert.Equal(Constants.GameState.WaitingTurn, Toolbox.Instance.statePersister.gameState);
				Assert.Contains("  Bone_0 <", run.Show());
			}
		}

		[Fact]
		public void AClearedFloorRevealsTheNextAndComesBackAfterARestart()
		{
			// Kept outside the first run so the second can reopen the same save folder and compare
			// the words.
			string saveDir;
			List<string> words;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				var manager = Level(run, 4);
				words = new List<string>(Words(manager));
				int top = GameRun.Field<int>(manager, "_currentFloor");
				foreach (var word in Floor(manager).ToList()) run.Do(Drag(manager, word), "wait 3");
				// Clearing every word of the top floor moves the current floor down by one.
				Assert.Equal(top - 1, GameRun.Field<int>(manager, "_currentFloor"));
			}
			using (var run = new GameRun(saveDir))
			{
				// Pack 4 sits on the PlayPack0 tile, since 4 % 4 is 0.
				run.Do("wait 3", "tap PlayButton", "wait 3", "tap PlayPack0", "wait 8");
				var manager = Object.FindObjectOfType<MainGameManager>();
				Assert.Equal(words, Words(manager));
				int floor = GameRun.Field<int>(manager, "_currentFloor");
				// After reloading, the current floor is the position list's count minus two, and
				// it is also the highest z of any bone left.
				Assert.Equal(GameRun.Field<List<List<SerializableVector3>>>(manager, "_posList").Count - 2, floor);
				Assert.Equal(floor, Object.FindObjectsOfType<BoneController>().Max(b => (int)b.gameFieldCoords.z));
			}
		}
	}
}
