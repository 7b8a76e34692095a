/*
 * Holds the texts of one shop row and runs its one-second discount countdown, raising TimerZero
 * when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopTableElementController : MonoBehaviour
{

    public UnityEvent TimerZero;
    [Space]

    public Text hintsNumberText;
    public Text hintsText;
    [Space]

    public Text priceText;
    public Text commentText;

    public Text discountText;

    [Space]
    public GameObject centerElement;
    [Space]
    public GameObject specialOfferBlock;
    public Text specialOfferHintsNumberText;
    public Text specialOfferTimerText;

    private int _timeLeft;


    public void StartTimerFrom(int timeLeft)
    {
        _timeLeft = timeLeft;

        // Cancelling first keeps a restart from running two counters at once; a start below 1
        // stops the countdown without raising TimerZero or changing the text.
        CancelInvoke();

        if(_timeLeft >= 1)
        {
            specialOfferTimerText.text = ConvertSecondsToString(_timeLeft);
            InvokeRepeating("UpdateTimer", 1, 1);
        }
    }

    void UpdateTimer()
    {
        _timeLeft -= 1;

        // At zero, TimerZero is raised before the text is updated, so the row still ends up
        // showing 0:00:00.
        CheckTimer();

        specialOfferTimerText.text = ConvertSecondsToString(_timeLeft);
    }

    void CheckTimer()
    {
        if(_timeLeft < 1)
        {
            CancelInvoke();
            TimerZero.Invoke();
        }
    }

    /// <summary>
    /// Formats as hours:minutes:seconds with only minutes and seconds padded, so 3725 gives
    /// 1:02:05.
    /// </summary>
    string ConvertSecondsToString(int seconds)
    {
        float finalSeconds = seconds;

        int hours = Mathf.FloorToInt(finalSeconds / 60 / 60);
        int minutes = Mathf.FloorToInt((finalSeconds - (hours * 60 * 60)) / 60);

        string _min = minutes.ToString();
        if(_min.Length < 2)
        {
            _min = "0" + _min;
        }

        int mins = Mathf.FloorToInt(finalSeconds - (hours * 60 * 60) - (minutes * 60));

        string _mins = mins.ToString();
        if (_mins.Length < 2)
        {
            _mins = "0" + _mins;
        }

        string result = hours.ToString() + ":" + _min + ":" + _mins;

        return result;
    }
}
