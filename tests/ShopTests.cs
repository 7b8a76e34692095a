/*
 * Checks the shop from a level: a purchase adds hints only when the test store approves it, and
 * the VIP popup shows its terms in both languages and closes. Five minutes of play start a
 * discount, which shows in an offer popup and in the shop.
 */
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		[Fact]
		public void APurchaseEndsUnpaidUnlessTheStorePaysAndTheVipPopupCloses()
		{
			using (var run = new GameRun())
			{
				MainSceneTests.Level(run, 1);
				var sp = Toolbox.Instance.statePersister;
				int hints = sp.NumberOfHints;
				run.Do("tap ShopButton", "wait 1");
				Assert.Contains("Hints \"25\"", run.Show());
				Assert.Contains("Price \"$1.99\"", run.Show());
				Assert.Contains("BigSpins \"Spins of the wheel: 10\"", run.Show());

				// Without approval the purchase ends with no hints added;
				// ApproveNextPurchaseForTest lets the next one go through and add 25.
				run.Do("tap BuyPack1", "wait 2");
				Assert.Equal(hints, sp.NumberOfHints);
				Store.AppStore.ApproveNextPurchaseForTest();
				run.Do("tap BuyPack1", "wait 3");
				Assert.Equal(hints + 25, sp.NumberOfHints);
				Assert.Contains("ShopHints \"" + (hints + 25) + "\"", run.Show());

				run.Do("tap VipButton", "wait 1");
				Assert.Contains("VipWeek [button]", run.Show());
				Assert.Contains("VipHintsPerDay \"Hints every day: " + sp.HintsPerDayForSubscribe + "\"", run.Show());
				Assert.Matches("VipTrial \"Days free: 3, then \\$[\\d.]+ a week\"", run.Show());
				sp.ChangeLanguageTo(Constants.Languages.Russian);
				Assert.Contains("VipHintsPerDay \"Подсказок каждый день: " + sp.HintsPerDayForSubscribe + "\"", run.Show());
				Assert.Matches("VipTrial \"Дней бесплатно: 3, затем \\$[\\d.]+ в неделю\"", run.Show());
				Assert.Contains("BigSpins \"Вращений колеса: 10\"", run.Show());
				run.Do("tap VipClose", "wait 1");
				Assert.DoesNotContain("VipPopup", run.Show());
				run.Do("tap ShopBackButton", "wait 1");
				Assert.DoesNotContain("Shop(Clone)", run.Show());
			}
		}

		[Fact]
		public void ADiscountAfterFiveMinutesOfPlayShowsInTheShopAndItsOffer()
		{
			string saveDir;
			using (var run = new GameRun())
			{
				saveDir = run.SaveDir;
				// The first run only leaves a save past the tutorial; the discount is checked in a
				// second run over that save.
				run.PastTutorial(0);
			}
			using (var run = new GameRun(saveDir))
			{
				MainSceneTests.Level(run, 1);
				// Five minutes of play, 300 seconds, turn the discount on.
				run.Do("wait 300");
				Assert.True(Toolbox.Instance.specialOfferManager.DiscountActive);
				run.Do("tap HomeButton", "wait 4");
				Assert.Contains("OfferPopup(Clone)", run.Show());
				Assert.Contains("OfferPrice \"$", run.Show());
				run.Do("tap OfferClose", "wait 1", "tap PlayPack1", "wait 6", "tap ShopButton", "wait 1");
				Assert.Contains("SpecialOffer", run.Show());
				// The offer timer shows 23 or 24 hours left.
				Assert.Matches("Timer \"2[34]:\\d\\d:\\d\\d\"", run.Show());
			}
		}
	}
}
