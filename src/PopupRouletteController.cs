/*
 * Runs a horizontal roulette popup. A row of RectTransform elements scrolls left in Update at a
 * speed that decays each frame, and any element that passes x < 0 is moved behind the rightmost
 * one. Once the speed falls below a threshold, Justify tweens the row so the element nearest the
 * center lands exactly on it. SpinEnded then reads that element's hints value as the prize
 * (negative is extra spins, zero is nothing, positive is hints), updates the persisted spin count
 * and shows a result popup. The spin button is enabled only while spins remain; otherwise a
 * once-per-second invoke shows the countdown until the persister can add spins. _cantClose blocks
 * closing from the spin press until SpinEnded, and won spins fly as chips when the popup manager
 * reports that the new-spins screen closed.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Debug = UnityEngine.Debug;
using System;

public class PopupRouletteController : MonoBehaviour
{

    /// <summary>
    /// Roulette cells laid out along x. The spin rotates their anchoredPosition.x values, and the
    /// element whose x is nearest Length * elementWidth / 2 - elementWidth / 2 is the result.
    /// </summary>
    public RectTransform[] rouletteElements;

    [Space]
    public Button spinButton;
    public GameObject spinText;
    public GameObject sandClock;
    public Text timerText;

    public GameObject closeButton;

    public Transform rouletteButton;
    public Transform container;
    public GameObject chipPrefab;

    [Space]
    public Text coin1text;
    public Text coin2text;
    public ElementController coin1controller;
    public ElementController coin2controller;

    [Space]
    public GameObject youHaveText;
    public GameObject youDontHaveText;

    /// <summary>
    /// Raised at the end of every SpinEnded, after the result popup has been requested and closing
    /// is allowed again.
    /// </summary>
    public event Action onSpinEnded;
    public event Action onSpinStarted;
    public event Action onAppear;

    [Header("Roulette settings")]
    public float speedToStop = 1f;
    /// <summary>
    /// Decay rate per second: each frame the speed becomes speed * (1 - drag * deltaTime) via Lerp,
    /// so drag 1 at 50 fps cuts about 2% per frame.
    /// </summary>
    public float drag = 1f;
    public float elementWidth = 380f;
    /// <summary>
    /// Base spin speed in units per second. Each spin picks a random value within ±30%, so 10 gives
    /// 7 to 13.
    /// </summary>
    public float startSpeed = 10f;
    /// <summary>
    /// Duration of the snap tween that centers the winning element.
    /// </summary>
    public float timeToJustify = 0.5f;
    [Space]
    public float speedToStartKick = 1000f;
    /// <summary>
    /// Width of the window around center in which a kick fires. It is asymmetric: it reaches half
    /// of this value left of center but only a quarter of it right of center.
    /// </summary>
    public float maxRangeToKickElement = 50f;
    /// <summary>
    /// Kick size at speedToStop. It shrinks linearly to 0 as the speed rises to speedToStartKick.
    /// </summary>
    public float maxRangeToMoveElement = 100f;
    public float kickSpeedFactor = 10f;

    private bool _spining;
    private bool _cantClose;
    /// <summary>
    /// Current scroll speed in units per second, applied as speed * Time.deltaTime each frame.
    /// </summary>
    private float _spinCurrentStep;
    private float _borderOffset;
    private ElementController[] rouletteElementControllers;
    private SoundManagerController _soundManager;
    private int _spinResult;
    private StatePersister _sp;
    /// <summary>
    /// Set for the first roulette ever shown. That spin keeps rolling until an element with hints
    /// above 1 is centered.
    /// </summary>
    private bool _needToWin;
    /// <summary>
    /// Spins won by the last coin result; AnimateFlyingChips reads it to decide how many chips to
    /// fly.
    /// </summary>
    private int _lastSpinsWon = 0;

    #region unity

    void Awake()
    {
        _sp = Toolbox.Instance.statePersister;
    }

    void Start()
    {
        Toolbox.Instance.facebookManager.RegisterEventButtonRouletteOpened();
        _borderOffset = rouletteElements.Length * elementWidth / 2 - elementWidth / 2;
        rouletteElementControllers = new ElementController[rouletteElements.Length];
        for (int i = 0; i < rouletteElements.Length; i++)
        {
            rouletteElementControllers[i] = rouletteElements[i].GetComponent<ElementController>();
        }
        _soundManager = Toolbox.Instance.soundManager;

        // In the tutorial roulette phase, up to two empty elements are upgraded before positions
        // are shuffled.
        if (Toolbox.Instance.tutorialManager.currentTutorialStep == Constants.TutorialStep.ShowRouletteTutorial_Phase2_PerformRoulette)
        {
            SwitchToTutorialState();
        }
        
        UpdateSpinsLeftText();

        RandomizeElementsPositions();

        // display chips numbers
        PrepareCoinsSpinsNumbers();

        // Disabling first matters: StartTimerIfNeededOrEnableButton starts the countdown only when
        // the button is not interactable.
        DisableSpinButton();
        StartTimerIfNeededOrEnableButton();


    }

    void OnEnable()
    {
        // Subscribed per enable, so chips fly only while this popup is active.
        Toolbox.Instance.popupManager.OnNewSpinsForRouletteScreenClosed += AnimateFlyingChips;
    }

    void OnDisable()
    {
        // Skips unsubscribing when Toolbox.Instance is already null.
        if (Toolbox.Instance != null)
        {
            Toolbox.Instance.popupManager.OnNewSpinsForRouletteScreenClosed -= AnimateFlyingChips;
        }
    }

    void OnDestroy()
    {
        // Stops the countdown repeat and any pending SpinEnded invoke, so neither runs after the
        // popup is destroyed.
        CancelInvoke();
    }

    void Update()
    {
        if (_spining)
        {
            // Distance to move this frame. Every element shifts left by the same amount, so the
            // spacing stays elementWidth.
            float scaledSpeed = _spinCurrentStep * Time.deltaTime;
            for (int i = 0; i < rouletteElements.Length; i++)
            {
                RectTransform rt = rouletteElements[i];
                rt.anchoredPosition -= new Vector2(scaledSpeed, 0);
                rouletteElements[i] = rt;

                // Integer division: Length / 2 is the center index, so with 5 elements of width
                // 380 the center x is 2 * 380 = 760.
                float offset = rouletteElements.Length / 2 * elementWidth;

                if (_spinCurrentStep < speedToStartKick)
                {

                    if (rt.anchoredPosition.x > -maxRangeToKickElement / 2 + offset)
                    {

                        if (rt.anchoredPosition.x < maxRangeToKickElement / 4 + offset)
                        {

                            // The kick grows as the spin slows. With speedToStop 1,
                            // speedToStartKick 1000 and a range of 100, a speed of 500.5 gives 100
                            // - 0.5 * 100 = 50, and the spring time 50 / speed lengthens too.
                            float kickOffset = maxRangeToMoveElement - (_spinCurrentStep - speedToStop) / (speedToStartKick - speedToStop) * maxRangeToMoveElement;

                            rouletteElementControllers[i].SpringWithTime(50f / _spinCurrentStep, kickOffset);
                        }
                    }
                }
            }

            // A forced win stops at twice speedToStop, so the result check happens while the row
            // still moves.
            if (_spinCurrentStep < (_needToWin ? speedToStop * 2 : speedToStop))
            {

                if (!_needToWin)
                {
                    _spining = false;
                    Justify();
                }
                else
                {
                    RectTransform el = GetClosestToCenterElement();
                    int spinResult = el.GetComponent<ElementController>().hints;
                    // Only results above 1 hint end a forced-win spin; coins (negative), empty (0)
                    // and single hints keep it rolling.
                    if (spinResult > 1)
                    {
                        _spining = false;
                        Justify();
                    }
                    else
                    {
                        // Pins the speed at speedToStop, which skips the decay branch. The row
                        // then creeps at constant speed until a winning element reaches center.
                        _spinCurrentStep = speedToStop;
                    }
                }

            }
            else
            {
                // Lerp toward 0 multiplies the speed by (1 - drag * deltaTime) each frame, giving
                // an exponential slowdown.
                _spinCurrentStep = Mathf.Lerp(_spinCurrentStep, 0, drag * Time.deltaTime);
            }

            // Wrapping runs right after the move in the same frame.
            CheckAndTransferElement();
        }
    }

    #endregion

    public void JustAppeared()
    {
        if (onAppear != null)
        {
            onAppear();
        }
    }

    /// <summary>
    /// Fills the FREESPINS count and the matching SPIN word form, then shows exactly one of the two
    /// texts; zero or negative counts show the no-spins text.
    /// </summary>
    private void UpdateSpinsLeftText()
    {
        int spins = _sp.NumberOfSpins;
        youHaveText.GetComponent<LocalizationParamsManager>().SetParameterValue("FREESPINS", spins.ToString());
        youHaveText.GetComponent<LocalizationParamsManager>().SetParameterValue("SPIN", Constants.SpinsStringForNumber(spins));


        if (spins <= 0)
        {
            youDontHaveText.SetActive(true);
            youHaveText.SetActive(false);
        }
        else
        {
            youHaveText.SetActive(true);
            youDontHaveText.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while a spin is running, so a second call cannot reset the speed or the forced-win
    /// flag. Sets _cantClose until SpinEnded clears it.
    /// </summary>
    private void SpinNow(float speed, bool needToWin = false)
    {
        if (!_spining)
        {
            _spinCurrentStep = speed;
            _spining = true;
            _needToWin = needToWin;
            _cantClose = true;
        }
    }

    /// <summary>
    /// Check if element is behind screen and if needed move it to right side
    /// </summary>
    private void CheckAndTransferElement()
    {
        // At most one tick sound plays per frame, and only while the spin is faster than
        // speedToStartKick.
        bool soundPlayed = false;
        for (int i = 0; i < rouletteElements.Length; i++)
        {
            if (rouletteElements[i].anchoredPosition.x < 0)
            {
                // put it in new right position
                RectTransform rt = rouletteElements[i];
                // The rightmost x is found anew for each wrapped element, so two elements wrapping
                // in one frame stack. With width 380 and the rightmost at 1520, the first goes to
                // 1900 and the next to 2280.
                float maxHint = rouletteElements[i].anchoredPosition.x;
                for (int j = 0; j < rouletteElements.Length; j++)
                {
                    if (rouletteElements[j].anchoredPosition.x > maxHint)
                        maxHint = rouletteElements[j].anchoredPosition.x;
                }
                Vector2 v = rt.anchoredPosition;
                v.x = (maxHint + elementWidth);
                rt.anchoredPosition = v;
                if (!soundPlayed && _spinCurrentStep > speedToStartKick)
                {
                    _soundManager.PlayRouletteTickSound();
                    soundPlayed = true;
                }
            }
        }
    }

    private void DisableSpinButton()
    {
        spinButton.interactable = false;
        spinText.SetActive(false);
        sandClock.SetActive(true);
        timerText.gameObject.SetActive(false);
    }

    private void EnableSpinButton()
    {
        spinButton.interactable = true;
        spinText.SetActive(true);
        sandClock.SetActive(false);
        timerText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Spins left enable the button. With none, the countdown starts only when the button is
    /// disabled, which callers ensure through DisableSpinButton. The first UpdateTimerString runs
    /// immediately, then once per second.
    /// </summary>
    private void StartTimerIfNeededOrEnableButton()
    {
        if (_sp.NumberOfSpins > 0)
        {
            EnableSpinButton();
        }
        else if (!spinButton.interactable)
        {
            sandClock.SetActive(false);
            timerText.gameObject.SetActive(true);
            InvokeRepeating("UpdateTimerString", 0, 1f);
        }
    }


    /// <summary>
    /// Invoked by Justify after the snap tween. Counts the spin for missions and reads the centered
    /// element's hints as the prize.
    /// </summary>
    void SpinEnded()
    {
        _soundManager.PlayRouletteStopSound();
        _sp.MissionSpinsPerformedNumber++;
        Toolbox.Instance.missionsManager.CheckMissionsForCompletition(true);
        // get result of spin
        RectTransform el = GetClosestToCenterElement();
        _spinResult = el.GetComponent<ElementController>().hints;
        // Negative hints mark a coin element. Its absolute value is added to the persisted spins
        // and remembered for the chip animation.
        if (_spinResult < 0)
        {
            int spinsWon = Mathf.Abs(_spinResult);
            _lastSpinsWon = spinsWon;
            MyDebug.Log("Roulette: " + spinsWon + " new spins");
            _sp.NumberOfSpins += spinsWon;
            UpdateSpinsLeftText();

            Toolbox.Instance.popupManager.ShowRouletteTokensPopup(spinsWon);
        }
        else if (_spinResult == 0)
        {
            MyDebug.Log("Roulette: No win");
            Toolbox.Instance.popupManager.ShowRouletteHintsPopup(_spinResult);
        }
        else
        {
            MyDebug.Log("Roulette: Won " + _spinResult + " hints!");
            Toolbox.Instance.popupManager.ShowRouletteHintsPopup(_spinResult);
        }

        // With spins left the button returns at once; otherwise the countdown starts, since the
        // button was disabled when the spin began.
        if (_sp.NumberOfSpins > 0)
        {
            EnableSpinButton();
        }
        else
        {
            StartTimerIfNeededOrEnableButton();
        }

        // Closing is allowed again only here, after the result is known.
        _cantClose = false;

        if (onSpinEnded != null)
        {
            onSpinEnded();
        }

    }

    /// <summary>
    /// Runs only after the spin has stopped. Moves all elements by the same relative offset so the
    /// nearest element lands on the center x; quick mode snaps in zero time.
    /// </summary>
    private void Justify(bool quick = false)
    {
        if (!_spining)
        {
            float v;
            RectTransform centerEl = GetCenterElement(out v);

            MyDebug.Log("CenterElement: " + centerEl.name);

            // Center x 760 and a nearest element at 790 give an offset of -30, so every element
            // shifts 30 left.
            float offset = v - centerEl.anchoredPosition.x;
            for (int i = 0; i < rouletteElements.Length; i++)
            {
	            if (!quick)
            	{
                    rouletteElements[i].DOLocalMoveX(offset, timeToJustify).SetRelative().SetEase(Ease.InOutCirc).SetDelay(0.2f);
		        }
	            else
            	{
	                rouletteElements[i].DOLocalMoveX(offset, 0f).SetRelative().SetEase(Ease.InOutCirc);
		        }
            }
            // The snap's 0.2 s delay is waited out too before the spin ends.
            Invoke("SpinEnded", quick ? timeToJustify : timeToJustify + 0.2f);
        }
    }

    /// <summary>
    /// Compares distances from the exact center x. Ties keep the earlier element because the
    /// comparison is strict.
    /// </summary>
    private RectTransform GetCenterElement(out float closestPointToCenter)
    {
        RectTransform centerElement = rouletteElements[0];

        closestPointToCenter = rouletteElements.Length * elementWidth / 2 - elementWidth / 2;
        for (int i = 0; i < rouletteElements.Length; i++)
        {
            if (Mathf.Abs(rouletteElements[i].anchoredPosition.x - closestPointToCenter) <
                Mathf.Abs(centerElement.anchoredPosition.x - closestPointToCenter))
            {
                centerElement = rouletteElements[i];
            }
        }
        return centerElement;
    }

    /// <summary>
    /// Same search as GetCenterElement, but without returning the target x. Used to read the result
    /// both during a forced win and in SpinEnded.
    /// </summary>
    private RectTransform GetClosestToCenterElement()
    {
        float closestPointToCenter = rouletteElements.Length * elementWidth / 2 - elementWidth / 2;
        RectTransform closestToCenterElement = rouletteElements[0];
        for (int i = 0; i < rouletteElements.Length; i++)
        {
            if (Mathf.Abs(rouletteElements[i].anchoredPosition.x - closestPointToCenter) <
                Mathf.Abs(closestToCenterElement.anchoredPosition.x - closestPointToCenter))
            {
                closestToCenterElement = rouletteElements[i];
            }
        }
        return closestToCenterElement;
    }

    /// <summary>
    /// Repeats each second, taking the remaining seconds from the time manager for the roulette
    /// timer key and persisted interval. Below 1, the repeat stops, the persister may add spins,
    /// and the button is enabled.
    /// </summary>
    private void UpdateTimerString()
    {
        int seconds = Singleton<HM.TimeManagerSingleton.TimeManager>.Instance.FireTimeWithTimeInterval(Toolbox.Instance.statePersister.RouletteTimeToAddSpins, "RouletteCanAddSpinsTimer");
        if (seconds >= 1)
        {
            string timeString = ConvertSecondsToString(seconds);
            timerText.text = timeString;
        }
        else
        {
            CancelInvoke("UpdateTimerString");
            Toolbox.Instance.statePersister.CheckIfNeedToAddNewSpins();
            UpdateSpinsLeftText();
            EnableSpinButton();
        }
    }


    #region buttons
    public void SpinButtonPressed()
    {
	Toolbox.Instance.facebookManager.RegisterEventButtonRouletteStartSpin();
	
	// Until all tutorials are finished, the roulette timer stamp is reset on each press.
	bool firstTimeTutorial = !_sp.TutorialFinishedAll;
	if (firstTimeTutorial)
	{
		Singleton<HM.TimeManagerSingleton.TimeManager>.Instance.ResetTimeStampForKey("RouletteCanAddSpinsTimer", 0);
	}    

        if (onSpinStarted != null)
        {
            onSpinStarted();
        }

        Toolbox.Instance.soundManager.PlayButtonSound();
        DisableSpinButton();
        // The spin is paid for before it starts, and the text refresh shows the new count
        // immediately.
        _sp.NumberOfSpins--;
        UpdateSpinsLeftText();

        // The first spin after the roulette is first shown is forced to win. The flag is
        // persisted, so later spins are not forced.
        bool needToWinSpin = !_sp.FirstTimeRouletteShowed;
        if (needToWinSpin)
        {
            _sp.FirstTimeRouletteShowed = true;
        }

        SpinNow(UnityEngine.Random.Range(startSpeed - startSpeed * 0.3f, startSpeed + startSpeed * 0.3f),
            needToWinSpin);
        Toolbox.Instance.soundManager.PlayRouletteStartSound();
    }

    public void CloseButtonPressed()
    {
        // Blocked from spin start until SpinEnded.
        if (_cantClose)
        {
            return;
        }
        Toolbox.Instance.soundManager.PlayButtonSound();
        ShowDisappearAnimation();
    }

    public void DisappearAnimationComplete()
    {
        Toolbox.Instance.popupManager.PopupClosePressed();
    }

    private void ShowDisappearAnimation()
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetTrigger("Disappear");
        }
    }
    #endregion

    /// <summary>
    /// Handler for the popup manager's new-spins-screen-closed event. Flies one chip per spin last
    /// won, starting from the container.
    /// </summary>
    private void AnimateFlyingChips()
    {
        FlyChipToChips(container.position, _lastSpinsWon);
    }

    /// <summary>
    /// Chips start 0.2 s apart (i / 10 * 2), so chip 3 waits 0.6 s. Each removes itself after 0.5 s
    /// out, 0.5 s back and 0.1 s slack plus its wait, which is 1.7 s for chip 3.
    /// </summary>
    private void FlyChipToChips(Vector3 startPoint, int numberOfSpins = 1)
    {
        float baseMoveTime = 0.5f;
        for (int i = 0; i < numberOfSpins; i++)
        {
            float waitTime = i/10f*2f;
            GameObject chip = Instantiate(chipPrefab, startPoint, Quaternion.identity);
            chip.transform.SetParent(GetComponent<RectTransform>(), false);
            // SetParent with worldPositionStays false keeps the local position, so the world start
            // point is set again.
            chip.transform.position = startPoint;
            chip.GetComponent<RemoveObject>().removeTime = baseMoveTime + 0.5f + 0.1f + waitTime;
            chip.GetComponent<RemoveObject>().StartRemoveTimer();
            chip.transform.DOMove(new Vector3( UnityEngine.Random.Range(-200f,100f), UnityEngine.Random.Range(-100f,100f)),baseMoveTime).SetRelative().SetDelay(waitTime)
                .SetEase(Ease.OutCirc).OnStart(PlayPotionStartSound).OnComplete( () => { FlyChipToChipsPhase2(chip); });
        }
    }

    private void PlayPotionStartSound()
    {
        Toolbox.Instance.soundManager.PlayPotionDropStartSound();
    }

    private void FlyChipToChipsPhase2(GameObject chip)
    {

        
        // Targets a point 138 units down-left of the roulette button, scaled by this popup's local
        // scale; at scale 0.5 that is 69 each way.
        chip.transform.DOMove(rouletteButton.position +
                              new Vector3(-138 * GetComponent<RectTransform>().localScale.x,
                                  -138 * GetComponent<RectTransform>().localScale.y), 0.5f).SetEase(Ease.InSine).OnComplete(ChipCatchedByRouletteButton);

    }

    private void ChipCatchedByRouletteButton()
    {
        Toolbox.Instance.soundManager.PlayPotionDropSound();
    }

    #region tutorial methods
    /// <summary>
    /// Turns up to two elements with 0 hints into good ones, in array order, and stops after the
    /// second.
    /// </summary>
    private void SwitchToTutorialState()
    {
        int elementsForReplacing = 2;
        for (int i = 0; i < rouletteElementControllers.Length; i++)
        {
            if (rouletteElementControllers[i].hints == 0)
            {
                rouletteElementControllers[i].SwitchToGood();
                elementsForReplacing--;
                if (elementsForReplacing <= 0)
                    break;
            }
        }

    }

    #endregion

    /// <summary>
    /// Makes ten random pair swaps of positions, skipping picks of the same element. The set of
    /// slots stays the same; only their occupants change.
    /// </summary>
    private void RandomizeElementsPositions()
    {
        for (int i = 0; i < 10; i++)
        {
            RectTransform el1 = rouletteElements[UnityEngine.Random.Range(0, rouletteElements.Length)],
                el2 = rouletteElements[UnityEngine.Random.Range(0, rouletteElements.Length)];
            if (el1 != el2)
            {
                Vector2 v = el1.anchoredPosition;
                el1.anchoredPosition = el2.anchoredPosition;
                el2.anchoredPosition = v;
            }
        }
    }

    /// <summary>
    /// Coin elements store their spin reward as a negative hints value, which SpinEnded turns back
    /// into spins. The labels show it as +N.
    /// </summary>
    private void PrepareCoinsSpinsNumbers()
    {
        coin1text.text = "+" + _sp.RouletteTokenSpins1.ToString();
        coin2text.text = "+" + _sp.RouletteTokenSpins2.ToString();
        coin1controller.hints = -_sp.RouletteTokenSpins1;
        coin2controller.hints = -_sp.RouletteTokenSpins2;

    }

    /// <summary>
    /// Formats as H:MM:SS with unpadded hours: 3725 gives 1 h with 125 s left, then 2 min and 5 s,
    /// so 1:02:05.
    /// </summary>
    string ConvertSecondsToString(int seconds)
    {

        float remainingSeconds = seconds;
        int hoursNum = Mathf.FloorToInt(remainingSeconds / 60f / 60f);

        remainingSeconds -= hoursNum * 60f * 60f;
        int minutesNum = Mathf.FloorToInt((remainingSeconds) / 60f);

        string minutesString = minutesNum.ToString();
        if (minutesString.Length < 2)
        {
            minutesString = "0" + minutesString;
        }

        remainingSeconds = remainingSeconds - minutesNum * 60f;
        int secondsNum = Mathf.FloorToInt(remainingSeconds);

        string secondsString = secondsNum.ToString();
        if (secondsString.Length < 2)
        {
            secondsString = "0" + secondsString;
        }

        string timeString = hoursNum.ToString() + ":" +
                            minutesString + ":" + secondsString;

        return timeString;
    }
}
