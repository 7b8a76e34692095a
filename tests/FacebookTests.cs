using System;
using Xunit;

namespace Game.Tests
{
	public class FacebookTests
	{
		[Fact]
		public void SigningInShowsTheFriendsInScoreOrderAndTheirGifts()
		{
			using (var run = new GameRun())
			{
				var sp = BottomMenuTests.Book(run);
				run.Do("tap BookmarkButton", "wait 1", "tap LeadersButton", "wait 1");
				Assert.Contains("FacebookConnect [button]", run.Show());
				run.Do("tap FacebookConnect", "wait 2");
				var show = run.Show();
				Assert.Contains("Leader1\n        Name \"Alice Reed\"", show.Replace("\r", ""));
				Assert.Contains("Score \"340\"", show);
				Assert.True(show.IndexOf("Alice Reed") < show.IndexOf("Boris Lane"));

				int leaves = sp.AllLeaves;
				run.Do("tap LeaderboardBack", "wait 1", "tap CloseBookmark", "tap PlayPack1", "wait 5", "tap HomeButton", "wait 4");
				Assert.Contains("GiftsPopup(Clone)", run.Show());
				run.Do("tap YesButton", "wait 2");
				Assert.True(sp.AllLeaves > leaves);
				Assert.Contains("FriendsMessageSentPopup(Clone)", run.Show());
				Assert.False(Toolbox.Instance.facebookManager.PendingSendRequests);
			}
		}

		[Fact]
		public void WithoutItsDataFileTheGameRunsSignedOut()
		{
			Environment.SetEnvironmentVariable("GAME_FACEBOOK_DATA", "/nonexistent/facebook.json");
			try
			{
				using (var run = new GameRun())
				{
					BottomMenuTests.Book(run);
					run.Do("tap BookmarkButton", "wait 1", "tap LeadersButton", "wait 1", "tap FacebookConnect", "wait 2");
					Assert.False(Toolbox.Instance.facebookManager.UserLoggedIn);
					Assert.Contains("FacebookConnect [button]", run.Show());
					Assert.Contains("FailedToConnectPopup(Clone)", run.Show());
				}
			}
			finally { Environment.SetEnvironmentVariable("GAME_FACEBOOK_DATA", null); }
		}
	}
}
