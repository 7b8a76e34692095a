/*
 * Calls StatePersister directly once the game has started. The tests cover level data saved, read
 * back and removed per level and pack, plural forms and time formats in both languages, and the
 * spin refill timer. Started waits for startup and returns the persister from Toolbox.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class PersisterTests
	{
		static StatePersister Started(GameRun run)
		{
			run.Do("wait 3");
			return Toolbox.Instance.statePersister;
		}

		[Fact]
		public void LevelSaveRestoresAndRemovalClearsEverythingOfTheLevel()
		{
			using (var run = new GameRun())
			{
				var sp = Started(run);
				var words = new List<string> { "CAT", "DOG" };
				var colors = new List<List<Constants.BoneColor>> { new List<Constants.BoneColor> { Constants.BoneColor.Pink, 0, 0 }, new List<Constants.BoneColor> { 0, 0, Constants.BoneColor.Black } };
				var positions = new List<List<SerializableVector3>> { new List<SerializableVector3> { new SerializableVector3(1, 2, 0) } };
				// Saves one level with the last flag false; each later read passes its numbers in
				// the same order as the matching save.
				sp.SaveLevelData(words, colors, positions, new List<int> { 2 }, 3, 4, false);
				sp.SaveHint(2, 1, 4, 3, false);
				sp.SaveFloorNumberData(3, 4, 1, false);
				sp.SaveIceFloorData(3, 4, 0, -1, false);
				sp.SaveRewardedWords(4, 3, new List<string> { "ACT" }, sp.currentLanguage, false);

				// The level reads back as saved; the same numbers with the last flag true find
				// nothing.
				Assert.True(sp.RetrieveLevelData(3, 4, out var w, out var c, out var p, out var f, false));
				Assert.Equal(words, w);
				Assert.Equal(Constants.BoneColor.Black, c[1][2]);
				Assert.Equal(new SerializableVector3(1, 2, 0), p[0][0]);
				Assert.False(sp.RetrieveLevelData(3, 4, out w, out c, out p, out f, true));
				Assert.Equal(new List<int> { 2 }, sp.RestoreHints(1, 4, 3, false));
				// The ice data of floor 0 was saved with no entries and reads back empty, while
				// floor 1, never saved, reads null.
				Assert.Empty(sp.RetrieveIceFloorData(3, 4, 0, false));
				Assert.Null(sp.RetrieveIceFloorData(3, 4, 1, false));

				// Removal clears every record of the level: level data, hints, floor number (read
				// back as -1), ice and rewarded words.
				sp.RemoveLevelData(3, 4, sp.currentLanguage, false);
				Assert.False(sp.RetrieveLevelData(3, 4, out w, out c, out p, out f, false));
				Assert.Empty(sp.RestoreHints(1, 4, 3, false));
				Assert.Equal(-1, sp.RetrieveFloorNumberData(3, 4, false));
				Assert.Null(sp.RetrieveIceFloorData(3, 4, 0, false));
				Assert.Empty(sp.RetrieveRewardedWords(4, 3, sp.currentLanguage, false));
			}
		}

		[Fact]
		public void PluralsAndTimesFollowTheLanguage()
		{
			using (var run = new GameRun())
			{
				var sp = Started(run);
				Assert.Equal("hint", Constants.HintsStringForNumber(1));
				Assert.Equal("hints", Constants.HintsStringForNumber(11));
				sp.ChangeLanguageTo(Constants.Languages.Russian);
				// Russian picks the form by the last digits: 21 and 101 take the singular, 3 the
				// few form, 12 and 5 the many form.
				Assert.Equal(new[] { "подсказка", "подсказки", "подсказок", "подсказок", "подсказка" },
					new[] { 21, 3, 12, 5, 101 }.Select(Constants.HintsStringForNumber));
				Assert.Equal("вращения", Constants.SpinsStringForNumber(2));
				// 3725 seconds is 1 hour, 2 minutes and 5 seconds; 75 seconds shows as 1:15.
				Assert.Equal("1:02:05", Constants.ConvertSecondsToString(3725));
				Assert.Equal("1:15", Constants.ConvertSecondsToStringMinutes(75));
			}
		}

		[Fact]
		public void SpinsRefillOnceTheTimerHasRun()
		{
			using (var run = new GameRun())
			{
				var sp = Started(run);
				sp.NumberOfSpins = 0;
				// The first check, with no spins, adds one and starts the timer; a second check
				// right after adds none.
				sp.CheckIfNeedToAddNewSpins();
				Assert.Equal(1, sp.NumberOfSpins);
				sp.NumberOfSpins = 0;
				sp.CheckIfNeedToAddNewSpins();
				Assert.Equal(0, sp.NumberOfSpins);
				// The timer that was just started has close to its full interval left, allowing a
				// five-second margin.
				Assert.InRange(Singleton<HM.TimeManagerSingleton.TimeManager>.Instance.FireTimeWithTimeInterval(sp.RouletteTimeToAddSpins, "RouletteCanAddSpinsTimer"), sp.RouletteTimeToAddSpins - 5, sp.RouletteTimeToAddSpins);
			}
		}
	}
}
