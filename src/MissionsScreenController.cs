using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The missions screen: a card (MissionContainerController) for each of the first missions in play,
/// with its progress. A done mission's reward is claimed through PopupManager; once its popup closes,
/// the card flies away and the next mission of its line comes in, or the card goes when the line
/// has no more.
/// </summary>
public class MissionsScreenController : MonoBehaviour
{
    public MissionContainerController[] cards;

    void OnEnable()
    {
        Toolbox.Instance.popupManager.OnNewHintsForMissionScreenClosed += RewardClosed;
        Toolbox.Instance.popupManager.OnNewSpinsForMissionScreenClosed += RewardClosed;

        MissionsManager missionsManager = Toolbox.Instance.missionsManager;
        missionsManager.CheckMissionsForCompletition(false);
        List<MissionsDB.MissionStruct> missions = missionsManager.ActiveMissions;
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].gameObject.SetActive(i < missions.Count);
            if (i < missions.Count)
            {
                cards[i].currentMission = missions[i];
                cards[i].UpdateValuesFromCurrentMission();
            }
        }
    }

    void OnDisable()
    {
        if (Toolbox.Instance != null)
        {
            Toolbox.Instance.popupManager.OnNewHintsForMissionScreenClosed -= RewardClosed;
            Toolbox.Instance.popupManager.OnNewSpinsForMissionScreenClosed -= RewardClosed;
        }
    }

    public void ClaimPressed(int cardIndex)
    {
        MissionsDB.MissionStruct mission = cards[cardIndex].currentMission;
        if (mission == null || mission.currentProgress < 1f)
        {
            return;
        }

        cards[cardIndex].nextMission = Toolbox.Instance.missionsManager.Claim(mission);
        string description = LocalizationManager.GetTranslation(mission.description).Replace("{[M_POINTS]}", mission.targetValue.ToString()).ToUpper();
        if (mission.rewardType == MissionsDB.MissionRewardType.Hint)
        {
            Toolbox.Instance.popupManager.ShowMissionHintsPopup(mission.rewardValue, description, cardIndex);
        }
        else
        {
            Toolbox.Instance.popupManager.ShowMissionTokensPopup(mission.rewardValue, description, cardIndex);
        }
        cards[cardIndex].currentMission = null;
    }

    void RewardClosed(int cardIndex)
    {
        Toolbox.Instance.statePersister.UpdateHintsButtonNumber();
        if (cards[cardIndex].nextMission != null)
        {
            cards[cardIndex].FlyAwayAndChangeToNextMission();
        }
        else
        {
            cards[cardIndex].gameObject.SetActive(false);
        }
    }
}
