using System.Collections.Generic;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void FirstTutorialLevelIsGuidedLeadsToTheNextAndARestartResumesThere()
		{
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				run.Do("wait 3", "tap PlayButton", "wait 5");
				var manager = Object.FindObjectOfType<MainGameManager>();
				Assert.Equal(new List<string> { "CAT" }, GameRun.Field<List<string>>(manager, "_wordsOnThisLevel"));
				Assert.Contains("FIND THE WORD HIDDEN IN THE BONES", run.Show());
				Assert.Contains("TutorialHand(Clone)", run.Show());

				run.Do("drag " + string.Join(" ", GameRun.BonesOfWord(0)), "wait 4");
				Assert.Contains("LevelsInPack \"1/10 LEVELS DONE\"", run.Show());
				Assert.DoesNotContain("TutorialHand(Clone)", run.Show());
				Assert.Equal(Constants.TutorialStep.Level_1_WinScene, Toolbox.Instance.tutorialManager.currentTutorialStep);

				run.Do("tap NextLevelButton", "wait 5");
				Assert.Equal(new List<string> { "SUN", "DOG" }, GameRun.Field<List<string>>(manager, "_wordsOnThisLevel"));
				Assert.Contains("A COLOURED BONE GOES ONLY TO A FRAME OF ITS COLOUR", run.Show());
				Assert.Equal(Constants.TutorialStep.Level_2_RunShowAllOneColored, Toolbox.Instance.tutorialManager.currentTutorialStep);
			}
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3", "tap PlayButton", "wait 5");
				Assert.Equal(new List<string> { "SUN", "DOG" }, GameRun.Field<List<string>>(Object.FindObjectOfType<MainGameManager>(), "_wordsOnThisLevel"));
				Assert.Equal(Constants.TutorialStep.Level_2_RunShowAllOneColored, Toolbox.Instance.tutorialManager.currentTutorialStep);
			}
		}
	}
}
