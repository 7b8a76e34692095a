/*
 * Drives the game's start-up through GameRun, which takes text commands in Do and returns a scene
 * dump from Show. The tests check that the loader scene gives way to the start scene, that Toolbox
 * and its managers each come up as a single registered instance, and that player state set in one
 * run is read back by a second run opened on the same save directory.
 */
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void LoaderSceneEndsInStartScene()
		{
			using (var run = new GameRun())
			{
				Assert.StartsWith("scene LoaderScene", run.Show());
				run.Do("wait 3");
				Assert.StartsWith("scene StartScene", run.Show());
				Assert.DoesNotContain("ProgressElement", run.Show());
				Assert.Contains("VersionText \"v. 1.0\"", run.Show());
			}
		}

		[Fact]
		public void ManagersComeUpOnceAndRegister()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3", "tap PlayButton", "wait 1");
				var toolbox = Toolbox.Instance;
				Assert.Single(Object.FindObjectsOfType<Toolbox>());
				Assert.Same(toolbox, Singleton<Toolbox>.Instance);
				Assert.NotNull(toolbox.statePersister);
				// Object here is UnityEngine.Object, so != null uses Unity's overloaded comparison
				// and also fails for a manager that has been destroyed.
				Assert.All(new Object[] { toolbox.wordsDBManager, toolbox.levelsDBManager, toolbox.tutorialManager, toolbox.soundManager,
					toolbox.sceneSwitcher, toolbox.facebookManager, toolbox.popupManager, toolbox.parseManager, toolbox.inAppManager,
					toolbox.specialOfferManager, toolbox.missionsManager }, m => Assert.True(m != null));
				// Both TimeManager access paths must resolve to the same object.
				Assert.Same(Singleton<HM.TimeManagerSingleton.TimeManager>.Instance, ELBELIA.TimeManagerSingleton.TimeManager.Instance);
				Assert.Single(Object.FindObjectsOfType<PopupManager>());
				Assert.Empty(EngineHost.Errors);
			}
		}

		[Fact]
		public void NewPlayerGoesToFirstLevelAndProgressSurvivesRestart()
		{
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				run.Do("wait 3", "tap PlayButton", "wait 1");
				Assert.StartsWith("scene MainScene", run.Show());
				var sp = Toolbox.Instance.statePersister;
				sp.NumberOfHints = 3;
				sp.CurrentLevelPack = 2;
				sp.CurrentLevel = 4;
				// Marking level 9 of pack 0 as passed is the state the second run relies on to
				// report TutorialFinishedAll and to send PlayButton to LevelsScene rather than
				// MainScene.
				sp.SetLevelAsPassed(0, 9);
			}
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3");
				var sp = Toolbox.Instance.statePersister;
				Assert.Equal(new[] { 3, 2, 4 }, new[] { sp.NumberOfHints, sp.CurrentLevelPack, sp.CurrentLevel });
				Assert.True(sp.TutorialFinishedAll);
				run.Do("tap PlayButton", "wait 1");
				Assert.StartsWith("scene LevelsScene", run.Show());
			}
		}
	}
}
