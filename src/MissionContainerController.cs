/*
 * Drives one mission card: it shows the current mission's localized task and reward text, and
 * either a progress bar or a claim button depending on how far the mission has progressed.
 * FlyAwayAndChangeToNextMission plays the outgoing sound and fires an Animator trigger chosen by
 * whereToMove. OnOutOfScreen then copies nextMission into currentMission, redraws the card and
 * plays the incoming sound. So nextMission must be set before OnOutOfScreen runs, or the card just
 * redraws whatever it already held.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MissionContainerController : MonoBehaviour
{
    /// <summary>
    /// These strings must match trigger parameter names on this object's Animator, or SetTrigger
    /// has no effect.
    /// </summary>
    private const string kChangeLeftTrigger = "ChangeByLeft";
    private const string kChangeRightTrigger = "ChangeByRight";

    public enum SideToMove
    {
        Left, Right
    };


    [SerializeField] private SideToMove whereToMove;

    public MissionsDB.MissionStruct currentMission, nextMission;

    [Header("Children")]
    //children
    [SerializeField] private GameObject progressContainer;
    [SerializeField] private GameObject claimButtonContainer;
    [SerializeField] private GameObject selectSign;
    [SerializeField] private Text taskText;
    [SerializeField] private LocalizationParamsManager taskLocParams;
    [SerializeField] private Localize taskLocalize;
    [SerializeField] private Image progressBar;
    [SerializeField] private Text progressText;

    [Space]
    //children
    [SerializeField] private LocalizationParamsManager hintsLocParams;
    [SerializeField] private LocalizationParamsManager spinsLocParams;
    [SerializeField] private Text hintsRewardText;
    [SerializeField] private Text spinsRewardText;

    [Space]
    [SerializeField] private Color solvedColor;
    [SerializeField] private Color notSolvedColor;

    public void FlyAwayAndChangeToNextMission()
    {
        //play sound
       Singleton<Toolbox>.Instance.soundManager.PlayMissionOutSound();
        
        //animate
        var triggerName = kChangeLeftTrigger;
        // Left is the default, so only an explicit Right picks the right-hand trigger.
        if (whereToMove == SideToMove.Right)
            triggerName = kChangeRightTrigger;

        GetComponent<Animator>().SetTrigger(triggerName);
    }

    public void OnOutOfScreen()
    {
        //update from next mission
        UpdateValuesFromNextMission();
        
        //play sound
        Singleton<Toolbox>.Instance.soundManager.PlayMissionInSound();
    }

    public void UpdateValuesFromCurrentMission()
    {
        // The term is set first and the parameters after it, so the parameters fill in the
        // placeholders of the newly chosen term.
        taskLocalize.SetTerm(currentMission.description);
        //sets the string parameters for the task description
        taskLocParams.SetParameterValue("M_POINTS", currentMission.targetValue.ToString());      
        taskLocParams.SetParameterValue("TIMES", Constants.TimesStringForNumber(currentMission.targetValue));
        
        //sets the string parameters for the hints reward description
        hintsLocParams.SetParameterValue("HINTSFORMISSION", currentMission.rewardValue.ToString());
        // Both reward labels get the same rewardValue; the reward-type check at the end decides
        // which of them is visible.
        spinsLocParams.SetParameterValue("SPINSFORMISSION", currentMission.rewardValue.ToString());
        
        hintsLocParams.SetParameterValue("HINT", 
            Constants.HintsStringForNumber(currentMission.rewardValue));
        spinsLocParams.SetParameterValue("SPIN",
            Constants.SpinsStringForNumber(currentMission.rewardValue));


        // currentProgress is read as a fraction where 1 means complete; any value of 1 or more
        // shows the claim state.
        if (currentMission.currentProgress >= 1f)
        {
            //active claim button
            selectSign.SetActive(true);
            progressContainer.SetActive(false);
            claimButtonContainer.SetActive(true);

            taskText.color = solvedColor;
        }
        else
        {
            //active progress bar
            selectSign.SetActive(false);
            progressContainer.SetActive(true);
            claimButtonContainer.SetActive(false);
            
            taskText.color = notSolvedColor;
            
            // The reward text colors are only set in the unsolved branch, so in the solved state
            // they keep whatever color they had before.
            hintsRewardText.color = solvedColor;
            spinsRewardText.color = solvedColor;

            // The percentage is rounded down, so a progress of 0.756 becomes 75.6 and is shown as
            // "75%".
            progressText.text = (Mathf.FloorToInt(currentMission.currentProgress * 100f)).ToString() + "%";
            progressBar.fillAmount = currentMission.currentProgress;
        }
        
        //active reward types accordingly
        if (currentMission.rewardType == MissionsDB.MissionRewardType.Hint)
        {
            hintsLocParams.gameObject.SetActive(true);
            spinsLocParams.gameObject.SetActive(false);
        }
        else
        {
            spinsLocParams.gameObject.SetActive(true);
            hintsLocParams.gameObject.SetActive(false);
        }

    }

    public void UpdateValuesFromNextMission()
    {
        // Overwrites the shown mission; nextMission itself is left as it was.
        currentMission = nextMission;

        UpdateValuesFromCurrentMission();
    }

    public RectTransform GetButtonTransform()
    {
        // Returns the claim button container's RectTransform even while that container is
        // inactive.
        return claimButtonContainer.GetComponent<RectTransform>();
    }
}
