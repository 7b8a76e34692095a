using Xunit;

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
			}
		}
	}
}
