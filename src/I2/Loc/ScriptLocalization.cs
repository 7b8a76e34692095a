/*
 * Each property asks LocalizationManager for its ScriptTerms term every time it is read, and
 * nothing is cached. A read after a language switch therefore gives the new language, and two
 * reads make two lookups. The nested classes follow the nested groups of ScriptTerms.
 */
namespace I2.Loc
{
    /// <summary>
    /// The translations of the ScriptTerms terms that the code reads, in the current language.
    /// </summary>
    public static class ScriptLocalization
    {
		/// <summary>
		/// Counted words are not here: Constants.PluralFor picks the one, few or many term itself
		/// and translates it, so a number's word needs that method rather than a property here.
		/// </summary>
		public static string BonusReady { get { return LocalizationManager.GetTranslation(ScriptTerms.BonusReady); } }
		public static string ExtraWord { get { return LocalizationManager.GetTranslation(ScriptTerms.ExtraWord); } }
		public static string ExtraWordsKettle { get { return LocalizationManager.GetTranslation(ScriptTerms.ExtraWordsKettle); } }
		public static string Free { get { return LocalizationManager.GetTranslation(ScriptTerms.Free); } }
		public static string LevelsOfPackCompleted { get { return LocalizationManager.GetTranslation(ScriptTerms.LevelsOfPackCompleted); } }

		/// <summary>
		/// Only the translated text comes back; code that needs the term key itself must use
		/// ScriptTerms.Missions.
		/// </summary>
		public static class Missions
		{
			public static string RestartExW1 { get { return LocalizationManager.GetTranslation(ScriptTerms.Missions.RestartExW1); } }
			public static string RestartExW2 { get { return LocalizationManager.GetTranslation(ScriptTerms.Missions.RestartExW2); } }
		}

		/// <summary>
		/// DailyPuzzleViewController passes ScriptTerms.Popups.DailyRewardCaption to
		/// Localize.SetTerm, which takes the key; the DailyRewardCaption property here gives the
		/// translated text instead, for code that sets text directly.
		/// </summary>
		public static class Popups
		{
			/// <summary>
			/// Each getter here is one lookup with no arguments, so any number or name that goes
			/// into the text has to be added by the caller after the read.
			/// </summary>
			public static string ALeaf { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.ALeaf); } }
			public static string BagReward { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.BagReward); } }
			public static string DailyRewardCaption { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.DailyRewardCaption); } }
			public static string Discount { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.Discount); } }
			public static string EarnedHintsForVideo { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.EarnedHintsForVideo); } }
			public static string Empty { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.Empty); } }
			public static string FriendsAsked { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.FriendsAsked); } }
			public static string Leaves { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.Leaves); } }
			public static string RewardFollow { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.RewardFollow); } }
			public static string RewardNotAvail { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.RewardNotAvail); } }
			public static string RewardRoulette { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.RewardRoulette); } }
			public static string RewardSignIn { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.RewardSignIn); } }
			public static string RewardSubscription { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.RewardSubscription); } }
			public static string ShareReward { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.ShareReward); } }
			public static string TryNextTime { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.TryNextTime); } }
			public static string VideoNotAvailTime { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.VideoNotAvailTime); } }
			public static string VideoNotLoaded { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.VideoNotLoaded); } }
			public static string VideoReward { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.VideoReward); } }
			public static string VideoRewardCaption { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.VideoRewardCaption); } }
			public static string YouGetDailyLeavesFrom { get { return LocalizationManager.GetTranslation(ScriptTerms.Popups.YouGetDailyLeavesFrom); } }
		}

		/// <summary>
		/// A translation read into a string stays in the old language after a switch; only a new
		/// read of the property follows the switch.
		/// </summary>
		public static class Tutorial
		{
			public static string Tutorial7hint { get { return LocalizationManager.GetTranslation(ScriptTerms.Tutorial.Tutorial7hint); } }
			public static string TutorialBombed { get { return LocalizationManager.GetTranslation(ScriptTerms.Tutorial.TutorialBombed); } }
			public static string TutorialBombs { get { return LocalizationManager.GetTranslation(ScriptTerms.Tutorial.TutorialBombs); } }
			public static string TutorialMultibone { get { return LocalizationManager.GetTranslation(ScriptTerms.Tutorial.TutorialMultibone); } }
			public static string TutorialRestart0 { get { return LocalizationManager.GetTranslation(ScriptTerms.Tutorial.TutorialRestart0); } }
		}

		/// <summary>
		/// Localize.SetTerm callers, such as the daily puzzle caption, pass
		/// ScriptTerms.UI.NewPuzzleSoon directly and do not go through this class.
		/// </summary>
		public static class UI
		{
			public static string FBInviteMessage { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.FBInviteMessage); } }
			public static string HereIsAskFor { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.HereIsAskFor); } }
			public static string Month { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.Month); } }
			public static string TryForFree { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.TryForFree); } }
			public static string Week { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.Week); } }
			public static string Year { get { return LocalizationManager.GetTranslation(ScriptTerms.UI.Year); } }
		}
    }
}
