using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A countdown text that runs once a second and raises TimerZero when it reaches zero.
/// </summary>
public class TimerController : MonoBehaviour
{
    public UnityEvent TimerZero;
    public Text timerText;

    private int _timeLeft;

    public void StartTimerFrom(int timeLeft)
    {
        _timeLeft = timeLeft;
        CancelInvoke();
        timerText.text = Constants.ConvertSecondsToString(_timeLeft);
        if (_timeLeft >= 1)
        {
            InvokeRepeating("UpdateTimer", 1, 1);
        }
    }

    void UpdateTimer()
    {
        _timeLeft -= 1;
        timerText.text = Constants.ConvertSecondsToString(_timeLeft);
        if (_timeLeft < 1)
        {
            CancelInvoke();
            TimerZero.Invoke();
        }
    }
}
