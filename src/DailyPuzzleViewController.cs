using I2.Loc;
using UnityEngine;

/// <summary>
/// The daily puzzle popup: the seven days of the week with their rewards, opened up to the day
/// just solved, or the note that the next puzzle comes soon.
/// </summary>
public class DailyPuzzleViewController : MonoBehaviour
{
    public Localize caption;
    public WeekElementController[] days;

    private bool _soon;

    void ShowRewards()
    {
        int[] rewards = Toolbox.Instance.statePersister.DailyPuzzleRewards;
        for (int i = 0; i < days.Length; i++)
        {
            days[i].dropText.text = "+" + rewards[i];
        }
    }

    /// <summary>
    /// The days already solved this week show opened.
    /// </summary>
    public void ShowAsNewPuzzleSoon()
    {
        _soon = true;
        caption.SetTerm(ScriptTerms.UI.NewPuzzleSoon);
        ShowRewards();
        int solvedDays = Toolbox.Instance.statePersister.PlayingDailyPuzzleDayNumber;
        for (int i = 0; i < solvedDays && i < days.Length; i++)
        {
            days[i].SwitchToOpened();
        }
    }

    /// <summary>
    /// OK pays the solved day's reward; on the note that a puzzle comes soon it only closes, as
    /// close does.
    /// </summary>
    public void OkPressed()
    {
        if (_soon)
        {
            Toolbox.Instance.popupManager.PopupClosePressed();
        }
        else
        {
            Toolbox.Instance.popupManager.PopupDailyPuzzleClose();
        }
    }

    /// <summary>
    /// The days before dayIndex show opened, and dayIndex opens with its animation.
    /// </summary>
    public void ShowAsPuzzleSolved(int dayIndex)
    {
        caption.SetTerm(ScriptTerms.Popups.DailyRewardCaption);
        ShowRewards();
        for (int i = 0; i < dayIndex && i < days.Length; i++)
        {
            days[i].SwitchToOpened();
        }
        days[dayIndex].SwitchToOpened(0.5f, true, true);
    }
}
