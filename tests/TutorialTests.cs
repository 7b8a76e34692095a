/*
 * Plays through the tutorial with GameRun and checks tutorialManager.currentTutorialStep together
 * with the scene dump from Show. The tests cover the guided first level and its hand prompt, and a
 * restart that resumes on level 2. They also cover the roulette intro, reached through the VIP
 * popup or without it, and the bag tutorial once all ten levels of pack 0 are done. Levels after
 * the first are cleared with ProgressTests.SolveLevel.
 */
using System.Collections.Generic;
using System.Linq;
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

				// Dragging across the bones of word 0 solves the only word. That ends level 1, so
				// the pack counter reads 1/10, the hand is removed and the step becomes
				// Level_1_WinScene.
				run.Do("drag " + string.Join(" ", GameRun.BonesOfWord(0)), "wait 4");
				Assert.Contains("LevelsInPack \"1/10 LEVELS DONE\"", run.Show());
				Assert.DoesNotContain("TutorialHand(Clone)", run.Show());
				Assert.Equal(Constants.TutorialStep.Level_1_WinScene, Toolbox.Instance.tutorialManager.currentTutorialStep);

				run.Do("tap NextLevelButton", "wait 5");
				Assert.Equal(new List<string> { "SUN", "DOG" }, GameRun.Field<List<string>>(manager, "_wordsOnThisLevel"));
				Assert.Contains("A COLOURED BONE GOES ONLY TO A FRAME OF ITS COLOUR", run.Show());
				Assert.Equal(Constants.TutorialStep.Level_2_RunShowAllOneColored, Toolbox.Instance.tutorialManager.currentTutorialStep);
			}
			// The second run uses the same save directory, so level 2 and its tutorial step have
			// to come back from saved state.
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3", "tap PlayButton", "wait 5");
				Assert.Equal(new List<string> { "SUN", "DOG" }, GameRun.Field<List<string>>(Object.FindObjectOfType<MainGameManager>(), "_wordsOnThisLevel"));
				Assert.Equal(Constants.TutorialStep.Level_2_RunShowAllOneColored, Toolbox.Instance.tutorialManager.currentTutorialStep);
			}
		}

		[Fact]
		public void TheBookMeetsThePlayerWithTheRouletteAfterTheVipPopupAndWithTheBagAfterTheLastLevel()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3", "tap PlayButton", "wait 5");
				var tutorial = Toolbox.Instance.tutorialManager;
				var sp = Toolbox.Instance.statePersister;
				// Three solved levels followed by HomeButton is what brings up the VIP popup and
				// puts the tutorial in Roulette_Intro.
				for (int level = 0; level < 3; level++)
				{
					ProgressTests.SolveLevel(run, Object.FindObjectOfType<MainGameManager>());
					run.Do("tap NextLevelButton", "wait 5");
				}
				run.Do("tap HomeButton", "wait 5");
				Assert.Equal(Constants.TutorialStep.Roulette_Intro, tutorial.currentTutorialStep);
				Assert.Contains("VipPopup(Clone)", run.Show());
				run.Do("tap VipClose", "wait 2");
				Assert.Contains("RoulettePopup(Clone)", run.Show());
				// The roulette must hold exactly two ElementController objects with hints equal to
				// 2 that also display the text 2.
				Assert.Equal(2, Object.FindObjectsOfType<ElementController>().Count(e => e.hints == 2 && e.GetComponentInChildren<UnityEngine.UI.Text>().text == "2"));
				int hints = sp.NumberOfHints;
				// The spin needs the long wait to settle before NewHintsOk can be tapped, and it
				// must add hints.
				run.Do("tap SpinButton", "wait 15", "tap NewHintsOk", "wait 3");
				Assert.True(sp.NumberOfHints > hints);
				run.Do("tap RouletteClose", "wait 2");
				Assert.Equal(Constants.TutorialStep.TutorialEnded, tutorial.currentTutorialStep);

				run.Do("tap PlayPack0", "wait 6");
				// Levels 3 to 9 finish the rest of pack 0's ten levels, which returns the player
				// to LevelsScene with the bag tutorial showing.
				for (int level = 3; level < 10; level++)
				{
					ProgressTests.SolveLevel(run, Object.FindObjectOfType<MainGameManager>(), "Green\\nValley");
					run.Do("tap NextLevelButton", "wait 6");
				}
				Assert.StartsWith("scene LevelsScene", run.Show());
				Assert.True(tutorial.ShowingBagTutorial);
				Assert.NotNull(Start.Player.Find("BagButton/TutorialHand(Clone)"));
				// While the bag tutorial is showing, taps on DailyPuzzleButton and VideoButton
				// must leave the scene unchanged and open no popup.
				run.Do("tap NewsClose", "wait 1", "tap DailyPuzzleButton", "tap VideoButton", "wait 3");
				Assert.StartsWith("scene LevelsScene", run.Show());
				Assert.DoesNotContain("Popup(Clone)", run.Show());
				hints = sp.NumberOfHints;
				run.Do("tap BagButton", "wait 1", "tap NewHintsOk", "wait 3");
				// The bag adds exactly BagHints to the count. For example, 5 hints with BagHints
				// of 3 must end at 8.
				Assert.Equal(hints + sp.BagHints, sp.NumberOfHints);
				Assert.False(tutorial.ShowingBagTutorial);
				Assert.True(sp.TutorialBagPassed);
				Assert.DoesNotContain("TutorialHand(Clone)", run.Show());
			}
		}

		[Fact]
		public void ABookInTheRouletteIntroWithNoVipPopupComingOpensTheTutorialRoulette()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				var sp = Toolbox.Instance.statePersister;
				// The state is set directly instead of played: levels 0 to 3 are passed and level
				// 4 is current. LastPackVipPopupShowed is 0 and the step is Roulette_Intro.
				// Returning home must then open the tutorial roulette with no VIP popup first.
				for (int level = 0; level < 4; level++) sp.SetLevelAsPassed(0, level);
				sp.CurrentLevel = 4;
				sp.LastPackVipPopupShowed = 0;
				Toolbox.Instance.tutorialManager.currentTutorialStep = Constants.TutorialStep.Roulette_Intro;
				run.Do("tap PlayButton", "wait 5", "tap HomeButton", "wait 5");
				Assert.DoesNotContain("VipPopup(Clone)", run.Show());
				Assert.Equal(2, Object.FindObjectsOfType<ElementController>().Count(e => e.hints == 2 && e.GetComponentInChildren<UnityEngine.UI.Text>().text == "2"));
				run.Do("tap RouletteClose", "wait 2");
				Assert.Equal(Constants.TutorialStep.TutorialEnded, Toolbox.Instance.tutorialManager.currentTutorialStep);
			}
		}
	}
}
