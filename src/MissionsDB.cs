/*
 * Defines the mission catalogue as static data: id prefixes, description keys, per-kind target
 * caps and default rewards, plus two tables of MissionStruct entries. multiMissions holds missions
 * in rising tiers, and onetimeMissions holds three single-step ones. Each entry's reward is
 * counted in hints or spins, and its progress is kept in the entry object itself.
 */
using UnityEngine;

public class MissionsDB
{

    /// <summary>
    /// In multiMissions each id is one of these prefixes followed by its target. For example,
    /// MissionScore_ with target 100 gives MissionScore_100, so changing a target without its id
    /// leaves the two out of step.
    /// </summary>
    public const string kMissionScoreIdPrefix = "MissionScore_";
    public const string kMissionOpenLvlPackIdPrefix = "MissionOpenLvlPack_";
    public const string kMissionSpinWheelIdPrefix = "MissionSpinWheelofFortune_";
    public const string kMissionGetAllStarsIdPrefix = "MissionGetAllStars_";
    public const string kMissionOpenFreeBagIdPrefix = "MissionOpenFreeBag_";
    public const string kMissionUseHintsIdPrefix = "MissionUseHints_";

    /// <summary>
    /// Description keys, one per kind and shared by all of its tiers. The free-bag key's value
    /// names OpenChest, and onetimeMissions writes its keys as literals instead.
    /// </summary>
    public const string kScorePointsDescriptionId = "Missions/ScorePoints";
    public const string kOpenLvlPackDescriptionId = "Missions/OpenLvlPack";
    public const string kSpinWheelDescriptionId = "Missions/SpinWheelofFortune";
    public const string kGetAllStarsDescriptionId = "Missions/GetAllStars";
    public const string kOpenFreeBagDescriptionId = "Missions/OpenChest";
    public const string kUseHintsDescriptionId = "Missions/UseHints";


    /// <summary>
    /// Upper target per kind. The tables stay far below these caps; for example, the top score tier
    /// asks for 5000 of 190000 and the top level-pack tier 31 of 175.
    /// </summary>
    public const int kScorePointsMaxTarget = 190000;
    public const int kOpenLvlPackMaxTarget = 175;
    public const int kSpinWheelMaxTarget = 420;
    public const int kGetAllStarsMaxTarget = 180;
    public const int kOpenFreeBagMaxTarget = 790;
    public const int kUseHintsMaxTarget = 6700;

    /// <summary>
    /// Default reward amounts per kind. multiMissions passes these for five kinds, while its score
    /// entries pass a literal 1.
    /// </summary>
    public const int kScorePointsRewardValueDefaultValue = 2;
    public const int kOpenLvlPackRewardValueDefaultValue = 1;
    public const int kSpinWheelRewardValueDefaultValue = 1;
    /// <summary>
    /// Get-all-stars missions pay 5 hints each, the largest of these defaults.
    /// </summary>
    public const int kGetAllStarsRewardValueDefaultValue = 5;
    public const int kOpenFreeBagRewardValueDefaultValue = 1;
    public const int kUseHintsRewardValueDefaultValue = 1;

    /// <summary>
    /// What a mission pays out; rewardValue says how many of it.
    /// </summary>
    public enum MissionRewardType
    {
        Hint = 0,
        Spin = 1
    }

    /// <summary>
    /// Task kinds with explicit values, so each name keeps its integer even if members are
    /// reordered or inserted.
    /// </summary>
    public enum MissionTaskType
    {
        OpenNewLevelPack = 0,
        CompleteTutorial = 1,
        LoginToFB = 2,
        CompleteDaylyPuzzle = 3,
        CompleteWeekly = 4,
        ScoreNPoints = 5,
        OpenLevelPackN = 6,
        SpinWheelOfFortNTimes = 7,
        GetAllStarsInNLevels = 8,
        OpenFreeBag = 9,
        UseHints = 10,
        SolveWOHints = 11
    }

    /// <summary>
    /// One mission record. As a class it is shared by reference, so setting currentProgress on a
    /// table entry changes that entry for every reader of the static array.
    /// </summary>
    public class MissionStruct
    {
        /// <summary>
        /// All ids across both tables are distinct as written, so an id alone tells missions apart.
        /// </summary>
        public string id;
        public string description;
        public int targetValue;
        public MissionRewardType rewardType;
        public int rewardValue;
        public MissionTaskType taskType;
        public float currentProgress;
        /// <summary>
        /// Positional order is reward type, reward value, then target, so (..., Hint, 1, 100) means
        /// reward value 1 and target 100. Omitted arguments give a Hint reward of 1, target 1 and
        /// zero progress.
        /// </summary>
        public MissionStruct(string id, string desc, MissionTaskType taskType, MissionRewardType rewardType = MissionRewardType.Hint, int rewardValue = 1, int targetValue = 1, float currentProgress = 0)
        {
            this.id = id;
            this.description = desc;
            this.targetValue = targetValue;
            this.rewardType = rewardType;
            this.taskType = taskType;
            this.rewardValue = rewardValue;
            this.currentProgress = currentProgress;
        }
    }

    /// <summary>
    /// Thirty entries in five tiers of six, always in the order score, level pack, wheel spin, all
    /// stars, free bag, hints. Score targets run 100, 500, 1000, 2000, 5000; level-pack targets run
    /// 7, 13, 19, 25, 31; hint-use targets run 10, 25, 50, 100, 150. Level-pack and hint-use
    /// missions pay spins, and the other four kinds pay hints.
    /// </summary>
    public static MissionStruct[] multiMissions = new MissionStruct[]{	// Missions that appear every time if it's not completed yet
			new MissionStruct("MissionScore_100",kScorePointsDescriptionId,MissionTaskType.ScoreNPoints,MissionRewardType.Hint,1,100),
            new MissionStruct("MissionOpenLvlPack_7",kOpenLvlPackDescriptionId,MissionTaskType.OpenLevelPackN,MissionRewardType.Spin,kOpenLvlPackRewardValueDefaultValue,7),
            new MissionStruct("MissionSpinWheelofFortune_10",kSpinWheelDescriptionId,MissionTaskType.SpinWheelOfFortNTimes,MissionRewardType.Hint,kSpinWheelRewardValueDefaultValue,10),
            new MissionStruct("MissionGetAllStars_10",kGetAllStarsDescriptionId,MissionTaskType.GetAllStarsInNLevels,MissionRewardType.Hint,kGetAllStarsRewardValueDefaultValue,10),
            new MissionStruct("MissionOpenFreeBag_10",kOpenFreeBagDescriptionId,MissionTaskType.OpenFreeBag,MissionRewardType.Hint,kOpenFreeBagRewardValueDefaultValue,10),
            new MissionStruct("MissionUseHints_10",kUseHintsDescriptionId,MissionTaskType.UseHints,MissionRewardType.Spin,kUseHintsRewardValueDefaultValue,10),

            new MissionStruct("MissionScore_500",kScorePointsDescriptionId,MissionTaskType.ScoreNPoints,MissionRewardType.Hint,1,500),
            new MissionStruct("MissionOpenLvlPack_13",kOpenLvlPackDescriptionId,MissionTaskType.OpenLevelPackN,MissionRewardType.Spin,kOpenLvlPackRewardValueDefaultValue,13),
            new MissionStruct("MissionSpinWheelofFortune_20",kSpinWheelDescriptionId,MissionTaskType.SpinWheelOfFortNTimes,MissionRewardType.Hint,kSpinWheelRewardValueDefaultValue,20),
            new MissionStruct("MissionGetAllStars_20",kGetAllStarsDescriptionId,MissionTaskType.GetAllStarsInNLevels,MissionRewardType.Hint,kGetAllStarsRewardValueDefaultValue,20),
            new MissionStruct("MissionOpenFreeBag_20",kOpenFreeBagDescriptionId,MissionTaskType.OpenFreeBag,MissionRewardType.Hint,kOpenFreeBagRewardValueDefaultValue,20),
            new MissionStruct("MissionUseHints_25",kUseHintsDescriptionId,MissionTaskType.UseHints,MissionRewardType.Spin,kUseHintsRewardValueDefaultValue,25),

            new MissionStruct("MissionScore_1000",kScorePointsDescriptionId,MissionTaskType.ScoreNPoints,MissionRewardType.Hint,1,1000),
            new MissionStruct("MissionOpenLvlPack_19",kOpenLvlPackDescriptionId,MissionTaskType.OpenLevelPackN,MissionRewardType.Spin,kOpenLvlPackRewardValueDefaultValue,19),
            new MissionStruct("MissionSpinWheelofFortune_30",kSpinWheelDescriptionId,MissionTaskType.SpinWheelOfFortNTimes,MissionRewardType.Hint,kSpinWheelRewardValueDefaultValue,30),
            new MissionStruct("MissionGetAllStars_30",kGetAllStarsDescriptionId,MissionTaskType.GetAllStarsInNLevels,MissionRewardType.Hint,kGetAllStarsRewardValueDefaultValue,30),
            new MissionStruct("MissionOpenFreeBag_30",kOpenFreeBagDescriptionId,MissionTaskType.OpenFreeBag,MissionRewardType.Hint,kOpenFreeBagRewardValueDefaultValue,30),
            new MissionStruct("MissionUseHints_50",kUseHintsDescriptionId,MissionTaskType.UseHints,MissionRewardType.Spin,kUseHintsRewardValueDefaultValue,50),

            new MissionStruct("MissionScore_2000",kScorePointsDescriptionId,MissionTaskType.ScoreNPoints,MissionRewardType.Hint,1,2000),
            new MissionStruct("MissionOpenLvlPack_25",kOpenLvlPackDescriptionId,MissionTaskType.OpenLevelPackN,MissionRewardType.Spin,kOpenLvlPackRewardValueDefaultValue,25),
            new MissionStruct("MissionSpinWheelofFortune_40",kSpinWheelDescriptionId,MissionTaskType.SpinWheelOfFortNTimes,MissionRewardType.Hint,kSpinWheelRewardValueDefaultValue,40),
            new MissionStruct("MissionGetAllStars_40",kGetAllStarsDescriptionId,MissionTaskType.GetAllStarsInNLevels,MissionRewardType.Hint,kGetAllStarsRewardValueDefaultValue,40),
            new MissionStruct("MissionOpenFreeBag_40",kOpenFreeBagDescriptionId,MissionTaskType.OpenFreeBag,MissionRewardType.Hint,kOpenFreeBagRewardValueDefaultValue,40),
            new MissionStruct("MissionUseHints_100",kUseHintsDescriptionId,MissionTaskType.UseHints,MissionRewardType.Spin,kUseHintsRewardValueDefaultValue,100),

            new MissionStruct("MissionScore_5000",kScorePointsDescriptionId,MissionTaskType.ScoreNPoints,MissionRewardType.Hint,1,5000),
            new MissionStruct("MissionOpenLvlPack_31",kOpenLvlPackDescriptionId,MissionTaskType.OpenLevelPackN,MissionRewardType.Spin,kOpenLvlPackRewardValueDefaultValue,31),
            new MissionStruct("MissionSpinWheelofFortune_50",kSpinWheelDescriptionId,MissionTaskType.SpinWheelOfFortNTimes,MissionRewardType.Hint,kSpinWheelRewardValueDefaultValue,50),
            new MissionStruct("MissionGetAllStars_50",kGetAllStarsDescriptionId,MissionTaskType.GetAllStarsInNLevels,MissionRewardType.Hint,kGetAllStarsRewardValueDefaultValue,50),
            new MissionStruct("MissionOpenFreeBag_50",kOpenFreeBagDescriptionId,MissionTaskType.OpenFreeBag,MissionRewardType.Hint,kOpenFreeBagRewardValueDefaultValue,50),
            new MissionStruct("MissionUseHints_150",kUseHintsDescriptionId,MissionTaskType.UseHints,MissionRewardType.Spin,kUseHintsRewardValueDefaultValue,150),
    };

    /// <summary>
    /// Each of these has target 1 and an id outside the prefix scheme. The login mission pays 5
    /// hints, and the tutorial and weekly missions pay one spin each.
    /// </summary>
    public static MissionStruct[] onetimeMissions = new MissionStruct[]{	// Missions that appear only once
																			// The same structure but they are not "multimissions"
			new MissionStruct("MissionCompleteTutor","Missions/CompleteTutorial",MissionTaskType.CompleteTutorial,MissionRewardType.Spin,1,1),	// Complete tutorial
			new MissionStruct("MissionLoginFB","Missions/LoginFB",MissionTaskType.LoginToFB,MissionRewardType.Hint,5,1),	// Login to FB
			new MissionStruct("MissionCompleteWeekly","Missions/CompleteWeeklyChallenge",MissionTaskType.CompleteWeekly,MissionRewardType.Spin,1,1),	// Complete weekly challenge
    };
}
