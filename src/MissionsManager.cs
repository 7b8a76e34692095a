using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The missions on offer: for each kind of task the first tier not yet claimed, and the one-time
/// missions not yet claimed, with their progress worked out from the player's state.
/// </summary>
public class MissionsManager : MonoBehaviour
{
    const string kClaimedKey = "MissionsClaimed";

    private List<MissionsDB.MissionStruct> _activeMissions = new List<MissionsDB.MissionStruct>();
    private bool _newMissionsSolved;

    public bool NewMissionsSolved
    {
        get { return _newMissionsSolved; }
    }

    /// <summary>
    /// The missions in play: the first unclaimed one of each multi-mission line, then the
    /// unclaimed one-time missions.
    /// </summary>
    public List<MissionsDB.MissionStruct> ActiveMissions
    {
        get { return _activeMissions; }
    }

    void Start()
    {
        CheckMissionsForCompletition(false);
    }

    List<string> Claimed()
    {
        return new List<string>(PlayerPrefs.GetString(kClaimedKey, "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    void UpdateActiveMissions()
    {
        List<string> claimed = Claimed();
        List<MissionsDB.MissionTaskType> taken = new List<MissionsDB.MissionTaskType>();
        _activeMissions.Clear();

        foreach (MissionsDB.MissionStruct mission in MissionsDB.multiMissions)
        {
            if (!claimed.Contains(mission.id) && !taken.Contains(mission.taskType))
            {
                taken.Add(mission.taskType);
                _activeMissions.Add(mission);
            }
        }
        foreach (MissionsDB.MissionStruct mission in MissionsDB.onetimeMissions)
        {
            if (!claimed.Contains(mission.id))
            {
                _activeMissions.Add(mission);
            }
        }
    }

    int CurrentValue(MissionsDB.MissionTaskType taskType)
    {
        StatePersister sp = Toolbox.Instance.statePersister;
        switch (taskType)
        {
            case MissionsDB.MissionTaskType.ScoreNPoints: return sp.AllScore;
            case MissionsDB.MissionTaskType.OpenLevelPackN: return sp.LastOpenedLevelPack + 1;
            case MissionsDB.MissionTaskType.SpinWheelOfFortNTimes: return sp.MissionSpinsPerformedNumber;
            case MissionsDB.MissionTaskType.GetAllStarsInNLevels: return sp.FullyPassedPacks * 10;
            case MissionsDB.MissionTaskType.OpenFreeBag: return sp.MissionOpenFreeBagNumber;
            case MissionsDB.MissionTaskType.UseHints: return sp.MissionHintsUsedNumber;
            case MissionsDB.MissionTaskType.CompleteTutorial: return sp.TutorialFinishedAll ? 1 : 0;
            case MissionsDB.MissionTaskType.LoginToFB: return sp.FBLoginAchieved ? 1 : 0;
            case MissionsDB.MissionTaskType.CompleteWeekly: return sp.MissionCompleteWeeklyChallenge ? 1 : 0;
            case MissionsDB.MissionTaskType.CompleteDaylyPuzzle: return sp.MissionCompleteDailyPuzzle ? 1 : 0;
            case MissionsDB.MissionTaskType.SolveWOHints: return sp.MissionSolvedWOHints ? 1 : 0;
            default: return 0;
        }
    }

    /// <summary>
    /// Marks the mission claimed and returns the one that follows it in its line, or null when the
    /// line has no more.
    /// </summary>
    public MissionsDB.MissionStruct Claim(MissionsDB.MissionStruct mission)
    {
        List<string> claimed = Claimed();
        claimed.Add(mission.id);
        PlayerPrefs.SetString(kClaimedKey, string.Join(",", claimed.ToArray()));
        CheckMissionsForCompletition(true);
        return _activeMissions.Find(m => m.taskType == mission.taskType);
    }

    /// <summary>
    /// Works out every active mission's progress; a mission at 1 or more is solved and waits to be
    /// claimed.
    /// </summary>
    public void CheckMissionsForCompletition(bool afterReward)
    {
        UpdateActiveMissions();
        _newMissionsSolved = false;
        foreach (MissionsDB.MissionStruct mission in _activeMissions)
        {
            mission.currentProgress = Mathf.Clamp01(CurrentValue(mission.taskType) / (float)mission.targetValue);
            if (mission.currentProgress >= 1f)
            {
                _newMissionsSolved = true;
            }
        }
    }
}
