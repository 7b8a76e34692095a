/*
 * Checks the missions list from the book: a finished score mission is claimed for a hint and the
 * next of its line takes its place, and the badge shows only while a mission waits to be claimed.
 */
using Xunit;

namespace Game.Tests
{
	public class MissionsTests
	{
		[Fact]
		public void AScoreMissionIsDoneClaimedAndTheNextOfItsLineComesIn()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				// 120 points finish the 100-point mission; against the next, 500, they show as
				// 24%.
				Toolbox.Instance.statePersister.AddScore(120);
				var sp = BottomMenuTests.Book(run);
				Assert.Contains("MissionsBadge", run.Show());
				int hints = sp.NumberOfHints;
				run.Do("tap MissionsButton", "wait 1");
				Assert.Contains("Task \"Score 100 points\"", run.Show());
				Assert.Contains("Claim0 [button]", run.Show());

				run.Do("tap Claim0", "wait 1");
				Assert.Equal(hints + 1, sp.NumberOfHints);
				run.Do("tap NewHintsOk", "wait 2");
				Assert.Contains("HintsCount \"" + sp.NumberOfHints + "\"", run.Show());
				Assert.Contains("Task \"Score 500 points\"", run.Show());
				Assert.Contains("Percent \"24%\"", run.Show());
				Assert.DoesNotContain("Claim0", run.Show());
				Assert.Contains("MissionsBadge", run.Show());

				int spins = sp.NumberOfSpins;
				Assert.Contains("Task \"Complete the tutorial\"", run.Show());
				// Claiming the tutorial mission gives a spin; with nothing left to claim, the
				// badge goes.
				run.Do("tap Claim6", "wait 1", "tap NewHintsOk", "wait 2");
				Assert.Equal(spins + 1, sp.NumberOfSpins);
				Assert.DoesNotContain("Complete the tutorial", run.Show());
				Assert.DoesNotContain("MissionsBadge", run.Show());
			}
		}
	}
}
