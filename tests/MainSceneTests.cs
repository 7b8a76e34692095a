using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class MainSceneTests
	{
		static MainGameManager Level(GameRun run, int pack)
		{
			run.Do("wait 3");
			Toolbox.Instance.statePersister.CurrentLevelPack = pack;
			run.Do("tap PlayButton", "wait 6");
			return Object.FindObjectOfType<MainGameManager>();
		}

		[Fact]
		public void DragOverAWordsBonesSolvesItAndScores()
		{
			using (var run = new GameRun())
			{
				var manager = Level(run, 1);
				var words = GameRun.Field<List<string>>(manager, "_wordsOnThisLevel");
				var floor = GameRun.Field<List<string>>(manager, "_wordsOnFloor");
				Assert.All(words, w => Assert.True(Toolbox.Instance.wordsDBManager.IsWordInDB(w)));
				int score = Toolbox.Instance.statePersister.AllScore;
				var bones = GameRun.BonesOfWord(words.IndexOf(floor[0]));
				Assert.Contains(bones[0], run.Show());

				run.Do("drag " + string.Join(" ", bones), "wait 3");
				var show = run.Show();
				Assert.DoesNotContain(bones[0] + "\n", show);
				Assert.Contains(string.Concat(floor[0].Select(c => "Char \"" + c + "\"")), string.Concat(show.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Char \""))));
				Assert.Contains("ScoreText \"* " + (score + floor[0].Length) + "\"", show);
				Assert.Empty(EngineHost.Errors);
			}
		}
	}
}
