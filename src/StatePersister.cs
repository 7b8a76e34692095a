/*
 * Keeps the player's progress, currencies, settings and saved level state in PlayerPrefs
 * (currencies and score through SecurePlayerPrefs) behind typed properties and methods. Keys for
 * one level are built by LevelKey, and per-word hint keys and per-floor ice keys are found through
 * index lists ("HintWords", "IceFloors"), so RemoveLevelData can delete them all later. Ice lists
 * are read through an in-memory cache that has to be cleared whenever the stored data changes some
 * other way. Timed features (spin refill, double score, daily puzzle) depend on the TimeManager
 * singleton's per-key timestamps. Toolbox creates one instance when it wakes.
 */
using System;
using System.Collections.Generic;
using HM.TimeManagerSingleton;
using I2.Loc;
using SecPlayerPrefs;
using UnityEngine;

/// <summary>
/// The player's state: progress, currencies, settings, tutorial flags and the saved levels. Every
/// value lives in PlayerPrefs (currencies in SecurePlayerPrefs), so a restart finds it again.
/// </summary>
public class StatePersister
{
    #region Balance
    /// <summary>
    /// Read only when the key "NumberOfHints" has never been written; from then on the stored value
    /// wins, even if it is zero.
    /// </summary>
    const int kStartHints = 10;
    const int kStartSpins = 1;
    const int kRouletteSpinsRefill = 1;
    const int kLevelsInPack = 10;
    /// <summary>
    /// Evaluates to 604800 and is handed to the TimeManager as the double-score interval.
    /// </summary>
    const int kDoubleCoinsPeriod = 7 * 24 * 60 * 60;

    public int[] ShopValues = { 10, 25, 60, 150, 400 };
    public int ShopBigInappSpinsValue = 10;
    public int HintsPerDayForSubscribe = 5;
    public int[] VideoADHints = { 1, 1, 2, 2, 3 };
    public int VideoAdsPeriodTime = 4 * 60 * 60;
    public int BagHints = 2;
    public int BagAvailTime = 4 * 60 * 60;
    public int DailyPuzzlePeriodTime = 24 * 60 * 60;
    public int[] DailyPuzzleRewards = { 1, 1, 2, 2, 3, 3, 5 };
    public int FBLoginBonusHints = 5;
    public int LeavesToHint = 10;
    public int LeavesToSend = 1;
    public int RouletteTimeToAddSpins = 6 * 60 * 60;
    public int RouletteTokenSpins1 = 1;
    public int RouletteTokenSpins2 = 2;
    public int DiscountActiveRealTime = 24 * 60 * 60;
    public int DiscountWaitGameTime = 300;
    public int VIPPopupShowPacksPeriod1 = 3;
    public int VIPPopupShowPacksPeriod2 = 5;
    public int WhichLaunchOfferFB = 3;
    public int WhichGameOverShowInterstAD = 3;
    public int BombFloorOffsetTime = 10;
    public string Url1 = "https://example.com/autosubscription";
    #endregion

    public event Action onUpdateHintsButtonNumber;
    public event Action onLeavesNumberUpdated;
    public event Action onLanguageChanged;
    public event Action onSpecialScreenClosed;

    /// <summary>
    /// These public fields are held in memory only, not in PlayerPrefs, so each new instance starts
    /// with their defaults.
    /// </summary>
    public Constants.GameState gameState;
    public int timeToBang;
    public bool playingDailyPuzzle;
    public bool dailyLevelJustSolved;
    public bool shopJustClosed;
    public bool dontShowPopupsNoFocus;
    public bool needToSelectNextLevelPackOnLevelsScene;

    /// <summary>
    /// Maps an ice key to its list, or to null when PlayerPrefs has no such key, so missing keys
    /// are not looked up again until the cache is cleared.
    /// </summary>
    private readonly Dictionary<string, List<int>> _iceCache = new Dictionary<string, List<int>>();

    public StatePersister()
    {
        // Each construction counts as one session, so SessionCounter goes up once per instance.
        SetInt("SessionCounter", SessionCounter + 1);
        // Applies the saved language on startup; with no saved value this is the first Languages
        // member, because GetInt defaults to 0.
        LocalizationManager.CurrentLanguage = currentLanguage.ToString();
    }

    #region Storage helpers
    static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
    static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    /// <summary>
    /// Only a stored 1 reads as true; any other stored integer reads as false, whatever the
    /// default.
    /// </summary>
    static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
    static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    static List<int> GetIntList(string key)
    {
        // A missing key gives "", which splits into no entries, so the result is an empty list and
        // never null.
        string text = PlayerPrefs.GetString(key, "");
        List<int> list = new List<int>();
        foreach (string s in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            // int.Parse throws if an entry is not an integer, so these keys must only be written
            // by SetIntList.
            list.Add(int.Parse(s));
        }
        return list;
    }

    static void SetIntList(string key, List<int> list)
    {
        // An empty list writes "", which still creates the key; IceList tells that case apart from
        // a missing key through HasKey.
        PlayerPrefs.SetString(key, string.Join(",", list));
    }

    static string LevelKey(string what, int pack, int level, bool daily)
    {
        // Example: ("LevelPassed", 2, 5, false) gives "LevelPassed_2_5", while any pack and level
        // with daily gives "LevelPassed_daily", so there is a single daily slot for each prefix.
        return what + "_" + (daily ? "daily" : pack + "_" + level);
    }
    #endregion

    #region Progress
    public int CurrentLevel { get { return GetInt("CurrentLevel"); } set { SetInt("CurrentLevel", value); } }
    public int CurrentLevelPack { get { return GetInt("CurrentLevelPack"); } set { SetInt("CurrentLevelPack", value); } }
    public int LastOpenedLevelPack { get { return GetInt("LastOpenedLevelPack"); } }
    public int NumberOfAllDownloadedLevelPacks { get { return Toolbox.Instance.levelsDBManager.NumberOfLevelPacks; } }
    public int FullyPassedPacks { get { return GetInt("FullyPassedPacks"); } set { SetInt("FullyPassedPacks", value); } }
    public int SessionCounter { get { return GetInt("SessionCounter"); } }

    public void UnlockNewLevelPack()
    {
        // Clamps to the last pack index: with 5 packs and LastOpenedLevelPack at 4, Min(5, 4)
        // keeps it at 4.
        SetInt("LastOpenedLevelPack", Mathf.Min(LastOpenedLevelPack + 1, NumberOfAllDownloadedLevelPacks - 1));
    }

    public bool IfLevelPassed(int pack, int level)
    {
        return GetBool(LevelKey("LevelPassed", pack, level, false));
    }

    public void SetLevelAsPassed(int pack, int level)
    {
        // Without this guard a replayed level would bump PassedLevelsNumber again and inflate the
        // completion ratio.
        if (IfLevelPassed(pack, level))
        {
            return;
        }
        SetBool(LevelKey("LevelPassed", pack, level, false), true);
        SetInt("PassedLevelsNumber", GetInt("PassedLevelsNumber") + 1);
    }

    public bool CurrentLevelPassed()
    {
        // The daily puzzle never counts as passed, because its progress is not stored under a pack
        // and level.
        return !playingDailyPuzzle && IfLevelPassed(CurrentLevelPack, CurrentLevel);
    }

    public float procentOfLevelsComplited
    {
        // Example: 3 packs make 30 levels; with 15 passed the result is 15 / 30 = 0.5, and Clamp01
        // caps it at 1 if the count exceeds the total.
        get { return Mathf.Clamp01(GetInt("PassedLevelsNumber") / (float)(NumberOfAllDownloadedLevelPacks * kLevelsInPack)); }
    }

    /// <summary>
    /// The levels of pack 0 are the tutorial: they are built from its templates, one a level.
    /// </summary>
    public int TutorialLevelIndex()
    {
        // Gives -1 for the daily puzzle or any pack other than 0; otherwise the level number is
        // the template index.
        if (playingDailyPuzzle || CurrentLevelPack != 0)
        {
            return -1;
        }
        return CurrentLevel;
    }

    /// <summary>
    /// The tutorial counts as finished only once the last level of pack 0 (index 9) is passed.
    /// </summary>
    public bool TutorialFinishedAll { get { return IfLevelPassed(0, kLevelsInPack - 1); } }
    public bool TutorialRewardPotPassed { get { return GetBool("TutorialRewardPotPassed"); } set { SetBool("TutorialRewardPotPassed", value); } }
    public bool TutorialMultiboneShowed { get { return GetBool("TutorialMultiboneShowed"); } set { SetBool("TutorialMultiboneShowed", value); } }
    public bool TutorialBombShowed { get { return GetBool("TutorialBombShowed"); } set { SetBool("TutorialBombShowed", value); } }
    public bool TutorialBagPassed { get { return GetBool("TutorialBagPassed"); } set { SetBool("TutorialBagPassed", value); } }
    public bool TutorialFirstRewardPotFull { get { return GetBool("TutorialFirstRewardPotFull"); } set { SetBool("TutorialFirstRewardPotFull", value); } }
    public bool FirstTimeRouletteShowed { get { return GetBool("FirstTimeRouletteShowed"); } set { SetBool("FirstTimeRouletteShowed", value); } }
    public bool PotPopupKlichnikShowd { get { return GetBool("PotPopupKlichnikShowd"); } set { SetBool("PotPopupKlichnikShowd", value); } }
    #endregion

    #region Currencies and score
    public int NumberOfHints
    {
        // Falls back to kStartHints only while the key is absent.
        get { return SecurePlayerPrefs.HasKey("NumberOfHints") ? SecurePlayerPrefs.GetInt("NumberOfHints") : kStartHints; }
        set { SecurePlayerPrefs.SetInt("NumberOfHints", value); }
    }

    public void AddHint(int number)
    {
        // Read, add, write; a negative number spends hints. The button is not refreshed here, so
        // UpdateHintsButtonNumber has to be called afterwards.
        NumberOfHints += number;
    }

    public void UpdateHintsButtonNumber()
    {
        if (onUpdateHintsButtonNumber != null)
        {
            onUpdateHintsButtonNumber();
        }
    }

    public int NumberOfSpins
    {
        get { return SecurePlayerPrefs.HasKey("NumberOfSpins") ? SecurePlayerPrefs.GetInt("NumberOfSpins") : kStartSpins; }
        set { SecurePlayerPrefs.SetInt("NumberOfSpins", value); }
    }

    /// <summary>
    /// Once the refill period has passed since the last refill, the spins are topped up.
    /// </summary>
    public void CheckIfNeedToAddNewSpins()
    {
        TimeManager tm = Singleton<TimeManager>.Instance;
        // While the timer for "RouletteCanAddSpinsTimer" returns a positive value the period is
        // still running, and nothing changes.
        if (tm.FireTimeWithTimeInterval(RouletteTimeToAddSpins, "RouletteCanAddSpinsTimer") > 0)
        {
            return;
        }
        // Tops up to kRouletteSpinsRefill rather than adding to it: 0 spins become 1, while 3
        // spins stay at 3.
        if (NumberOfSpins < kRouletteSpinsRefill)
        {
            NumberOfSpins = kRouletteSpinsRefill;
        }
        // The timer restarts even when no spins were added, so the next refill check waits a full
        // period.
        tm.ResetTimeStampForKey("RouletteCanAddSpinsTimer", 0);
    }

    public int AllLeaves { get { return SecurePlayerPrefs.GetInt("AllLeaves"); } set { SecurePlayerPrefs.SetInt("AllLeaves", value); } }

    public void LeavesNumberUpdated()
    {
        if (onLeavesNumberUpdated != null)
        {
            onLeavesNumberUpdated();
        }
    }

    public int AllScore { get { return SecurePlayerPrefs.GetInt("AllScore"); } }

    public void AddScore(int score)
    {
        SecurePlayerPrefs.SetInt("AllScore", AllScore + score);
    }

    public bool doubleScoreEnabled
    {
        // Both the stored flag and a running timer are needed; the flag stays true after the
        // period ends, but this getter then returns false.
        get { return GetBool("DoubleScore") && Singleton<TimeManager>.Instance.FireTimeWithTimeInterval(kDoubleCoinsPeriod, "DoubleCoinsTimer") > 0; }
        set
        {
            SetBool("DoubleScore", value);
            if (value)
            {
                // Only turning it on restarts the timer; setting false clears the flag and leaves
                // the timestamp alone.
                Singleton<TimeManager>.Instance.ResetTimeStampForKey("DoubleCoinsTimer", 0);
            }
        }
    }

    public void StartDoubleCoins()
    {
        doubleScoreEnabled = true;
    }
    #endregion

    #region Daily puzzle, video, bag
    public int PlayingDailyPuzzleDayNumber { get { return GetInt("PlayingDailyPuzzleDayNumber"); } set { SetInt("PlayingDailyPuzzleDayNumber", value); } }
    public int VideoAdsDailyNumber { get { return GetInt("VideoAdsDailyNumber"); } set { SetInt("VideoAdsDailyNumber", value); } }

    public void StartDPLevelTimerToSolve()
    {
        // The timer key is prefixed with the language name, so each language has its own daily
        // solve timer.
        Singleton<TimeManager>.Instance.ResetTimeStampForKey(LanguageStr + "DPLevelTimeToSolve", 0);
    }

    /// <summary>
    /// A saved daily puzzle that was not solved within its period is dropped.
    /// </summary>
    public void CheckDailyPuzzleTimersAndRemoveIfNeeded()
    {
        // Uses the current language's timer; a saved daily level is removed once that timer
        // returns zero or less.
        if (IfDaylyPuzzleLevelSaved() && Singleton<TimeManager>.Instance.FireTimeWithTimeInterval(DailyPuzzlePeriodTime, LanguageStr + "DPLevelTimeToSolve") <= 0)
        {
            RemoveDailyPuzzleLevelData();
        }
    }
    #endregion

    #region Saved levels
    /// <summary>
    /// Serialized with System.Text.Json, which writes the public properties; colors are kept as
    /// ints and vectors as float arrays, so the JSON holds only plain numbers.
    /// </summary>
    class LevelData
    {
        public List<string> words { get; set; }
        public List<List<int>> colors { get; set; }
        public List<List<float[]>> positions { get; set; }
        public List<int> wordsPerFloor { get; set; }
    }

    public void SaveLevelData(List<string> words, List<List<Constants.BoneColor>> colors, List<List<SerializableVector3>> positions, List<int> wordsPerFloor, int pack, int level, bool daily)
    {
        LevelData data = new LevelData
        {
            words = words,
            colors = colors.ConvertAll(l => l.ConvertAll(c => (int)c)),
            positions = positions.ConvertAll(l => l.ConvertAll(p => new[] { p.x, p.y, p.z })),
            wordsPerFloor = wordsPerFloor
        };
        PlayerPrefs.SetString(LevelKey("LevelData", pack, level, daily), System.Text.Json.JsonSerializer.Serialize(data));
    }

    public bool RetrieveLevelData(int pack, int level, out List<string> words, out List<List<Constants.BoneColor>> colors, out List<List<SerializableVector3>> positions, out List<int> wordsPerFloor, bool daily)
    {
        // The outs are set to null first, because they have to be assigned before the early false
        // return.
        words = null;
        colors = null;
        positions = null;
        wordsPerFloor = null;
        string key = LevelKey("LevelData", pack, level, daily);
        if (!PlayerPrefs.HasKey(key))
        {
            return false;
        }
        LevelData data = System.Text.Json.JsonSerializer.Deserialize<LevelData>(PlayerPrefs.GetString(key));
        words = data.words;
        colors = data.colors.ConvertAll(l => l.ConvertAll(c => (Constants.BoneColor)c));
        positions = data.positions.ConvertAll(l => l.ConvertAll(p => new SerializableVector3(p[0], p[1], p[2])));
        wordsPerFloor = data.wordsPerFloor;
        return true;
    }

    public bool IfCurrentLevelSaved()
    {
        return PlayerPrefs.HasKey(LevelKey("LevelData", CurrentLevelPack, CurrentLevel, playingDailyPuzzle));
    }

    public bool IfDaylyPuzzleLevelSaved()
    {
        // The pack and level arguments have no effect when daily is true; 0 and 0 only fill the
        // parameters.
        return PlayerPrefs.HasKey(LevelKey("LevelData", 0, 0, true));
    }

    public void RemoveLevelData(int pack, int level, Constants.Languages lang, bool daily)
    {
        // Deletes the level layout and its saved floor number.
        foreach (string what in new[] { "LevelData", "Floor" })
        {
            PlayerPrefs.DeleteKey(LevelKey(what, pack, level, daily));
        }
        // Only the rewarded-words key for the given language is removed; other languages' keys for
        // the same level stay.
        PlayerPrefs.DeleteKey(LevelKey("Rewarded" + lang, pack, level, daily));
        // The HintWords index is read before it is deleted below; deleting it first would leave
        // every Hints key behind.
        foreach (int wordIndex in GetIntList(LevelKey("HintWords", pack, level, daily)))
        {
            PlayerPrefs.DeleteKey(LevelKey("Hints" + wordIndex, pack, level, daily));
        }
        PlayerPrefs.DeleteKey(LevelKey("HintWords", pack, level, daily));
        // In the same way, the IceFloors index gives the Ice and IceSeq keys to delete, so it has
        // to be deleted last.
        foreach (int floor in GetIntList(LevelKey("IceFloors", pack, level, daily)))
        {
            PlayerPrefs.DeleteKey(LevelKey("Ice" + floor, pack, level, daily));
            PlayerPrefs.DeleteKey(LevelKey("IceSeq" + floor, pack, level, daily));
        }
        PlayerPrefs.DeleteKey(LevelKey("IceFloors", pack, level, daily));
        // Clears the whole cache rather than just this level's keys, so no deleted list can be
        // read back from memory.
        _iceCache.Clear();
    }

    public void RemoveDailyPuzzleLevelData()
    {
        // Removes the rewarded words for the current language only.
        RemoveLevelData(0, 0, currentLanguage, true);
    }

    public void SaveFloorNumberData(int pack, int level, int floor, bool daily)
    {
        SetInt(LevelKey("Floor", pack, level, daily), floor);
    }

    public int RetrieveFloorNumberData(int pack, int level, bool daily)
    {
        // -1 means no floor has been saved for this level.
        return GetInt(LevelKey("Floor", pack, level, daily), -1);
    }

    public void SaveHint(int charIndex, int wordIndex, int level, int pack, bool daily)
    {
        string key = LevelKey("Hints" + wordIndex, pack, level, daily);
        List<int> opened = GetIntList(key);
        // Opening the same character twice leaves a single entry.
        if (!opened.Contains(charIndex))
        {
            opened.Add(charIndex);
        }
        SetIntList(key, opened);

        List<int> words = GetIntList(LevelKey("HintWords", pack, level, daily));
        // The word index goes into HintWords only when new, and that index is what RemoveLevelData
        // uses to find the per-word keys.
        if (!words.Contains(wordIndex))
        {
            words.Add(wordIndex);
            SetIntList(LevelKey("HintWords", pack, level, daily), words);
        }
    }

    public List<int> RestoreHints(int wordIndex, int level, int pack, bool daily)
    {
        return GetIntList(LevelKey("Hints" + wordIndex, pack, level, daily));
    }

    public void SaveRewardedWords(int level, int pack, List<string> words, Constants.Languages lang, bool daily)
    {
        // Joined with commas; an empty list is stored as "" and reads back as an empty list.
        PlayerPrefs.SetString(LevelKey("Rewarded" + lang, pack, level, daily), string.Join(",", words));
    }

    public List<string> RetrieveRewardedWords(int level, int pack, Constants.Languages lang, bool daily)
    {
        string text = PlayerPrefs.GetString(LevelKey("Rewarded" + lang, pack, level, daily), "");
        return new List<string>(text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Ice data is read through a cache; this makes the next reads come from the saved data.
    /// </summary>
    public void LoadIceDataCacheFromDisk()
    {
        // Clearing is enough: IceList reloads every key from PlayerPrefs on its next read.
        _iceCache.Clear();
    }

    List<int> IceList(string key)
    {
        List<int> list;
        if (!_iceCache.TryGetValue(key, out list))
        {
            // Missing keys are cached as null, so callers can tell "never frozen" apart from an
            // empty list.
            list = PlayerPrefs.HasKey(key) ? GetIntList(key) : null;
            _iceCache[key] = list;
        }
        return list;
    }

    /// <summary>
    /// Adds a frozen bone of the floor; -1 marks the floor as done with nothing frozen.
    /// </summary>
    public void SaveIceFloorData(int pack, int level, int floor, int boneIndex, bool daily)
    {
        string key = LevelKey("Ice" + floor, pack, level, daily);
        // Mutates the cached list in place when there is one, then writes the cache entry and
        // PlayerPrefs so they agree.
        List<int> list = IceList(key) ?? new List<int>();
        list.Add(boneIndex);
        _iceCache[key] = list;
        SetIntList(key, list);

        // Records the floor in the IceFloors index once, so RemoveLevelData can find its Ice and
        // IceSeq keys.
        List<int> floors = GetIntList(LevelKey("IceFloors", pack, level, daily));
        if (!floors.Contains(floor))
        {
            floors.Add(floor);
            SetIntList(LevelKey("IceFloors", pack, level, daily), floors);
        }
    }

    /// <summary>
    /// The frozen bones of the floor, or null when the floor was never frozen.
    /// </summary>
    public int[] RetrieveIceFloorData(int pack, int level, int floor, bool daily)
    {
        List<int> list = IceList(LevelKey("Ice" + floor, pack, level, daily));
        if (list == null)
        {
            return null;
        }
        // Drops -1 markers: a stored [3, -1, 5] gives [3, 5], and a stored [-1] gives an empty
        // array, which is different from null.
        return list.FindAll(i => i >= 0).ToArray();
    }

    public void SaveIceRemoveSeqData(int pack, int level, int floor, List<int> seq, bool daily)
    {
        SetIntList(LevelKey("IceSeq" + floor, pack, level, daily), seq);
    }

    public List<int> RetrieveIceRemoveSeqData(int pack, int level, int floor, bool daily)
    {
        // Not cached, unlike the frozen-bone lists; an empty list is returned when nothing was
        // saved.
        return GetIntList(LevelKey("IceSeq" + floor, pack, level, daily));
    }
    #endregion

    #region Restart screen
    public bool NoNeedToShowBlackRestartScreen { get { return GetBool("NoNeedToShowBlackRestartScreen"); } }

    public void AddNonSolveCurrentLevel()
    {
        SetInt("NonSolvedLevels", GetInt("NonSolvedLevels") + 1);
    }

    /// <summary>
    /// After a level that could not be solved has been solved, the restart explanation is not
    /// needed any more.
    /// </summary>
    public void CheckIfNeedToDisableBlackRestartScreen()
    {
        // The flag is set only after at least one level was recorded as not solved, and nothing
        // here clears it again except DeleteAllProgress.
        if (GetInt("NonSolvedLevels") > 0)
        {
            SetBool("NoNeedToShowBlackRestartScreen", true);
        }
    }
    #endregion

    #region Missions
    public int MissionHintsUsedNumber { get { return GetInt("MissionHintsUsedNumber"); } set { SetInt("MissionHintsUsedNumber", value); } }
    public int MissionOpenFreeBagNumber { get { return GetInt("MissionOpenFreeBagNumber"); } set { SetInt("MissionOpenFreeBagNumber", value); } }
    public int MissionSpinsPerformedNumber { get { return GetInt("MissionSpinsPerformedNumber"); } set { SetInt("MissionSpinsPerformedNumber", value); } }
    public bool MissionCompleteDailyPuzzle { get { return GetBool("MissionCompleteDailyPuzzle"); } set { SetBool("MissionCompleteDailyPuzzle", value); } }
    public bool MissionCompleteWeeklyChallenge { get { return GetBool("MissionCompleteWeeklyChallenge"); } set { SetBool("MissionCompleteWeeklyChallenge", value); } }
    public bool MissionSolvedWOHints { get { return GetBool("MissionSolvedWOHints"); } set { SetBool("MissionSolvedWOHints", value); } }
    #endregion

    #region Ads, purchases, social
    /// <summary>
    /// Reads the inverted "AdsRemoved" flag, so ads count as enabled until that key holds 1.
    /// </summary>
    public bool AdsEnabled { get { return !GetBool("AdsRemoved"); } }
    public bool ShowPurchaseRemoveADS { get { return AdsEnabled; } }
    public int InterstADShowd { get { return GetInt("InterstADShowd"); } set { SetInt("InterstADShowd", value); } }
    public bool SubscriptionActive { get { return GetBool("SubscriptionActive"); } set { SetBool("SubscriptionActive", value); } }
    public bool TrialSubscriptionUsed { get { return GetBool("TrialSubscriptionUsed"); } set { SetBool("TrialSubscriptionUsed", value); } }
    /// <summary>
    /// Defaults to -1 so that pack 0 does not look as if the popup was already shown.
    /// </summary>
    public int LastPackVipPopupShowed { get { return GetInt("LastPackVipPopupShowed", -1); } set { SetInt("LastPackVipPopupShowed", value); } }
    public bool FBLoginAchieved { get { return GetBool("FBLoginAchieved"); } set { SetBool("FBLoginAchieved", value); } }
    public bool FBLoginShowStars { get { return !FBLoginAchieved; } }

    public void SpecialScreenClosed()
    {
        if (onSpecialScreenClosed != null)
        {
            onSpecialScreenClosed();
        }
    }
    #endregion

    #region Settings
    /// <summary>
    /// These settings default to on while their keys are absent.
    /// </summary>
    public bool SoundEnabled { get { return GetBool("SoundEnabled", true); } set { SetBool("SoundEnabled", value); } }
    public bool MusicEnabled { get { return GetBool("MusicEnabled", true); } set { SetBool("MusicEnabled", value); } }
    public bool TapticEnabledByUser { get { return GetBool("TapticEnabledByUser", true); } set { SetBool("TapticEnabledByUser", value); } }
    public bool NotificationPermissionsAsked { get { return GetBool("NotificationPermissionsAsked"); } }

    public void AskForNotificationsPermission()
    {
        SetBool("NotificationPermissionsAsked", true);
    }

    public void ShowRateUs(bool show)
    {
        SetBool("ShowRateUs", show);
    }

    /// <summary>
    /// Casts the stored integer straight to the enum; an absent key gives the member with value 0.
    /// </summary>
    public Constants.Languages currentLanguage { get { return (Constants.Languages)GetInt("Language"); } }
    public int LanguageIndex { get { return (int)currentLanguage; } }
    public string LanguageStr { get { return currentLanguage.ToString(); } }

    public void ChangeLanguageTo(Constants.Languages lang)
    {
        // Stores the language before updating localization and raising the event, so listeners
        // that read currentLanguage see the new one.
        SetInt("Language", (int)lang);
        LocalizationManager.CurrentLanguage = lang.ToString();
        if (onLanguageChanged != null)
        {
            onLanguageChanged();
        }
    }

    public void DeleteAllProgress()
    {
        // Wipes every PlayerPrefs key, including the session counter, tutorial flags and language.
        PlayerPrefs.DeleteAll();
        // Cached ice lists would otherwise outlive the deleted keys.
        _iceCache.Clear();
        // With the key gone the language falls back to value 0, and localization is brought in
        // line with it.
        LocalizationManager.CurrentLanguage = currentLanguage.ToString();
    }
    #endregion
}
