using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The cooldown on a menu button: the time left counts down on the button, and when it runs out
/// the timer hides and onTimerFinished is raised.
/// </summary>
public class ButtonTimerController : MonoBehaviour
{
    public TextMesh timerText;
    public GameObject timerBlock;
    public string animName = "animation";
    public UnityEvent onTimerFinished;

    private float _timeLeft;

    public float TimeLeft
    {
        get { return _timeLeft; }
    }

    public void StartTimerWithTime(int seconds)
    {
        _timeLeft = seconds;
        timerBlock.SetActive(true);
        UpdateText();
    }

    /// <summary>
    /// Stops the countdown; notify raises onTimerFinished, hide takes the timer off the button.
    /// </summary>
    public void StopTimerWithNotify(bool notify, bool hide)
    {
        _timeLeft = 0;
        if (hide)
        {
            timerBlock.SetActive(false);
        }
        if (notify)
        {
            onTimerFinished.Invoke();
        }
    }

    void Update()
    {
        if (_timeLeft <= 0)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            StopTimerWithNotify(true, true);
        }
        else
        {
            UpdateText();
        }
    }

    void UpdateText()
    {
        timerText.text = Constants.ConvertSecondsToString(Mathf.CeilToInt(_timeLeft));
    }
}
