/*
 * Counts a bomb down once per second after StartTimer and shows the time in minutes format. Once
 * the time reaches lowTime it tints the background and starts the Pulse animation, and at zero it
 * fires onTimeEnd. Ticks are skipped while the settings screen is open, and the lowest remaining
 * time is written to the shared timeToBang.
 */
using UnityEngine;
using UnityEngine.Events;

public class BombTimerController : MonoBehaviour {

    [SerializeField]
    private float lowTime = 10f;
    [SerializeField]
    private Color lowTimeColor;
    [SerializeField]
    private SpriteRenderer bgSprite;

    [SerializeField]
    private UnityEvent onTimeEnd;

    [SerializeField]
    private TextMesh timerText;



    private float _timeLeft = 0;

    private bool _boom = false;
    private bool _pulsing = false;

    private StatePersister _sp;


    void Start () {
        _sp = Toolbox.Instance.statePersister;
    }

    public void StartTimer(float timeLeft)
    {
        _timeLeft = timeLeft;
        UpdateTimerText();
        // The first tick comes one second after the call, then one every second.
        InvokeRepeating("DecTimer", 1f, 1f);
    }

    public void StopTimer()
    {
        if (!_boom)
        {
            CancelInvoke("DecTimer");
        }
    }

    private void UpdateTimerText()
    {
        if (!_boom)
        {
            timerText.text = Constants.ConvertSecondsToStringMinutes(Mathf.RoundToInt(_timeLeft));
        }
    }

    private void DecTimer()
    {
        if (!_boom && _sp.gameState != Constants.GameState.SettingsScreen)
        {
            _timeLeft--;

            // Keeps the smallest remaining time seen; the float is truncated when stored.
            if (_sp.timeToBang > _timeLeft)
            {
                _sp.timeToBang = (int)_timeLeft;
            }

            if (_timeLeft <= 0)
            {
                // StopTimer cancels only while _boom is false, so it must run before _boom is set.
                StopTimer();
                _boom = true;
                onTimeEnd.Invoke();
            }
            else if (_timeLeft <= lowTime)
            {
                bgSprite.color = lowTimeColor;
                if (!_pulsing)
                {
                    _pulsing = true;
                    timerText.GetComponent<Animator>().SetBool("Pulse", true);
                }
            }

            UpdateTimerText();
        }


    }
}
