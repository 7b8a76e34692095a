/*
 * Plays the game through GameRun command scripts and checks the friends sign-in flow: signing in
 * from the leaderboard, the one-time sign-in bonus, gifts from friends, the inbox that sends
 * leaves to friends and asks them for some, and running without the friends data file. The first
 * test runs twice over one save folder, so what the first run saved decides whether the bonus
 * comes again. Each test reads game state from Toolbox.Instance alongside the printed scene from
 * Show.
 */
using System;
using Xunit;

namespace Game.Tests
{
	public class FacebookTests
	{
		[Fact]
		public void SigningInShowsTheFriendsInScoreOrderTheBonusOnceAndTheirGifts()
		{
			// Declared outside the first using block so the second run can reopen the same saves
			// after the first is disposed.
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				var sp = BottomMenuTests.Book(run);
				// The hint count is read before signing in so the bonus can be checked below as an
				// exact difference.
				int hints = sp.NumberOfHints;
				run.Do("tap BookmarkButton", "wait 1", "tap LeadersButton", "wait 1");
				Assert.Contains("FacebookConnect [button]", run.Show());
				run.Do("tap FacebookConnect", "wait 2");
				var show = run.Show();
				// Show's text may hold carriage returns; stripping them lets the two-line match of
				// the first leader row and its name work with either line ending.
				Assert.Contains("Leader1\n        Name \"Alice Reed\"", show.Replace("\r", ""));
				Assert.Contains("Score \"340\"", show);
				// Score order is checked by position in the printed scene: Alice Reed, at 340,
				// must print before Boris Lane.
				Assert.True(show.IndexOf("Alice Reed") < show.IndexOf("Boris Lane"));
				Assert.Contains("A GIFT FOR SIGNING IN", show);
				run.Do("tap NewHintsOk", "wait 3");
				Assert.Equal(hints + sp.FBLoginBonusHints, sp.NumberOfHints);

				// Leaves are counted before going home, so accepting the gifts popup must raise
				// them.
				int leaves = sp.AllLeaves;
				run.Do("tap LeaderboardBack", "wait 1", "tap CloseBookmark", "tap PlayPack1", "wait 5", "tap HomeButton", "wait 4");
				Assert.Contains("GiftsPopup(Clone)", run.Show());
				run.Do("tap YesButton", "wait 2");
				Assert.True(sp.AllLeaves > leaves);
				Assert.Contains("FriendsMessageSentPopup(Clone)", run.Show());
				Assert.False(Toolbox.Instance.facebookManager.PendingSendRequests);
				// Signs out before the run ends, so the second run signs in again through the
				// FacebookConnect tap.
				Toolbox.Instance.facebookManager.Logout();
			}
			// Reopens the first run's save folder: the bonus was already given there, so signing
			// in again shows no gift and leaves the hint count as it was.
			using (var run = new GameRun(saveDir))
			{
				run.Do("wait 3", "tap PlayButton", "wait 3", "tap NewsClose", "wait 1");
				int hints = Toolbox.Instance.statePersister.NumberOfHints;
				run.Do("tap BookmarkButton", "wait 1", "tap LeadersButton", "wait 1", "tap FacebookConnect", "wait 2");
				Assert.True(Toolbox.Instance.facebookManager.UserLoggedIn);
				Assert.DoesNotContain("A GIFT FOR SIGNING IN", run.Show());
				Assert.Equal(hints, Toolbox.Instance.statePersister.NumberOfHints);
			}
		}

		[Fact]
		public void TheInboxSendsALeafToAndAsksTheFriendsToggledOn()
		{
			using (var run = new GameRun())
			{
				run.Do("wait 3");
				Toolbox.Instance.statePersister.TutorialRewardPotPassed = true;
				var facebook = Toolbox.Instance.facebookManager;
				facebook.Login();
				MainSceneTests.Level(run, 1);
				// The handlers keep the friend ids each send or ask passes out; null means the
				// event has not fired since the last reset.
				string[] sent = null, asked = null;
				facebook.onSentLeaves += ids => sent = ids;
				facebook.onSentAskFor += ids => asked = ids;
				run.Do("tap PotButton", "wait 1", "tap SwapButton", "wait 1");
				Assert.Contains("Alice Reed [on]", run.Show());
				Assert.Contains("Boris Lane [on]", run.Show());

				// Both friends start on, so tapping Alice Reed turns her off and leaves only id
				// 100003 to receive the leaf and, later, the ask.
				run.Do("tap Alice Reed", "tap InboxSend", "wait 1");
				Assert.Equal(new[] { "100003" }, sent);
				Assert.Contains("FriendsMessageSentPopup(Clone)", run.Show());
				run.Do("tap CloseButton", "wait 1", "tap InboxAsk", "wait 1");
				Assert.Equal(new[] { "100003" }, asked);
				run.Do("tap CloseButton", "wait 1");

				sent = asked = null;
				// Turning Boris Lane off too leaves no friend on: the send button is disabled and
				// neither event fires, so both stay null.
				run.Do("tap Boris Lane", "tap InboxSend", "tap InboxAsk", "wait 1");
				Assert.Contains("InboxSend [button, disabled]", run.Show());
				Assert.Null(sent);
				Assert.Null(asked);
				run.Do("tap InboxBack", "wait 1");
				Assert.DoesNotContain("Inbox(Clone)", run.Show());
			}
		}

		[Fact]
		public void WithoutItsDataFileTheGameRunsSignedOut()
		{
			// Points the friends data at a path that does not exist; the finally block clears it
			// so later tests, which run one at a time, get the default again.
			Environment.SetEnvironmentVariable("GAME_FACEBOOK_DATA", "/nonexistent/facebook.json");
			try
			{
				using (var run = new GameRun())
				{
					BottomMenuTests.Book(run);
					run.Do("tap BookmarkButton", "wait 1", "tap LeadersButton", "wait 1", "tap FacebookConnect", "wait 2");
					// Connecting fails: the user stays signed out, the connect button stays and a
					// failure popup shows.
					Assert.False(Toolbox.Instance.facebookManager.UserLoggedIn);
					Assert.Contains("FacebookConnect [button]", run.Show());
					Assert.Contains("FailedToConnectPopup(Clone)", run.Show());
				}
			}
			finally { Environment.SetEnvironmentVariable("GAME_FACEBOOK_DATA", null); }
		}
	}
}
