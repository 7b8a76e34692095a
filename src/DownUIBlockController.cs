/*
 * Runs a bottom bar of four buttons (bonus puzzle, bag, video ad and hints) and lays them out by
 * screen aspect. It keeps their cooldown timers in step with keys kept by TimeManager and checks
 * each press against game state, tutorial state and a one-press latch. It also flies potion
 * objects into the hints button and raises the button's counter as each one lands. OnEnable
 * subscribes to state persister, popup manager, time manager and advertising events and registers
 * itself with the popup manager, and OnDisable undoes each of these. The latch is cleared only by
 * UpdateButtonsTimers, which many of those events call, and by the video ad callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;
using ELBELIA.TimeManagerSingleton;

public class DownUIBlockController : MonoBehaviour {

    public Canvas mainCanvas;
	public RotationManager rotationManager;

	[Header("Options")]
	public string mainSceneName = "MainScene";

    [Header("Children")]
    public GameObject bonusPuzzleButton;
    public GameObject bagButton;
    public GameObject videoADButton;
	public GameObject videoAdButtonSign;
	public SkeletonAnimation  videoSAnim;
	public GameObject buyHintsButton;
    public GameObject leftDevider;
    public GameObject middleDevider;
    public GameObject rightDevider;
    public ButtonTimerController bonusPuzzleButtonTimer;
    public ButtonTimerController bagButtonTimer;
    public ButtonTimerController videoADButtonTimer;

    public GameObject potionPrefab;
    public GameObject potionPrefabUI;
    public GameObject sprToScale;

    [Header("Positioning")]
    public float koefWidthPortarit = 0.95f;
	public float koefWidthLandscaape = 0.95f;
	/// <summary>
	/// The horizontal distance between the bonus and bag buttons as placed in the scene; the
	/// landscape layout uses it as button spacing.
	/// </summary>
	private float standartGap;


    [Header("Potion")]
    public float potionFlyUpTime = 0.5f;
    public float potionFlyDownTime = 0.5f;
    public float potionFlyHeight = 5f;
	public Ease potionEaseTypeUp = Ease.OutSine;
	public Ease potionEaseTypeDown = Ease.InSine;

	/// <summary>
	/// Set by a bag press while notification permission has not been asked; consumed once by
	/// AskForNotificationsIfNeeded.
	/// </summary>
	private bool _needToShowAskNotifyPopup;
	private StatePersister _sp;

	/// <summary>
	/// Blocks further presses after one is accepted, until UpdateButtonsTimers or OnAdVideoFinished
	/// clears it.
	/// </summary>
	private bool _buttonJustPressed;

	void Awake () {
		// Read in Awake, before Start calls RepositionNow and moves the buttons, so it holds the
		// spacing the scene was laid out with.
		standartGap = Mathf.Abs (bonusPuzzleButton.transform.localPosition.x - bagButton.transform.localPosition.x);
	}


	void Start () {
        _sp = Toolbox.Instance.statePersister;

        // Timers and hint count are set before layout, and the daily results popup is checked
        // last.
        UpdateButtonsTimers ();
        UpdateHintsButtonNumber ();

        RepositionNow ();

		CheckIfReturnedFromSolvedDailyPuzzle ();
    }

	/*very important function which is calls when visibility state is changed*/
	void OnEnable () {

		// OnEnable can run more than once; the check stops a second repeating poll from being
		// stacked on the first.
		if ( ! IsInvoking ("UpdateVideoADButtonSign")) {
			InvokeRepeating ("UpdateVideoADButtonSign", 0.5f, 0.5f);
		}

		TimeManager.Instance.OnTimeManagerUpdated += TimeManagerUpdated;

		Toolbox.Instance.statePersister.onUpdateHintsButtonNumber += UpdateHintsButtonNumber;
		Toolbox.Instance.statePersister.onLanguageChanged += UpdateButtonsTimers;
		Toolbox.Instance.statePersister.onSpecialScreenClosed += UpdateButtonsTimers;
		Toolbox.Instance.popupManager.OnNewHintsScreenClosed += UpdateButtonsTimers;
		Toolbox.Instance.popupManager.OnDailyQuestRewardScreenClosed += UpdateButtonsTimers;
		// The popup manager holds this instance only while it is enabled; OnDisable sets the
		// reference back to null.
		Toolbox.Instance.popupManager.downUIBlockController = this;

		AdvertisingManager.OnVideoAdStarted += OnADPlaceStarted;
		AdvertisingManager.OnVideoAdFinish += OnAdPlaceFinished;

		// This may deactivate the object right after the subscriptions above, and OnDisable then
		// removes them again.
		CheckTutorialState ();
	}

	void OnDisable()
	{
		CancelInvoke("UpdateVideoADButtonSign");

		// Each manager is unsubscribed only if its Instance is not null.
		if (TimeManager.Instance != null) {
			TimeManager.Instance.OnTimeManagerUpdated -= TimeManagerUpdated;
		}

		if (Toolbox.Instance != null) {
			Toolbox.Instance.statePersister.onUpdateHintsButtonNumber -= UpdateHintsButtonNumber;
			Toolbox.Instance.statePersister.onLanguageChanged -= UpdateButtonsTimers;
			Toolbox.Instance.statePersister.onSpecialScreenClosed -= UpdateButtonsTimers;
			Toolbox.Instance.popupManager.OnNewHintsScreenClosed -= UpdateButtonsTimers;
			Toolbox.Instance.popupManager.OnDailyQuestRewardScreenClosed -= UpdateButtonsTimers;
			Toolbox.Instance.popupManager.downUIBlockController = null;
		}

		AdvertisingManager.OnVideoAdFinish -= OnAdPlaceFinished;
		AdvertisingManager.OnVideoAdStarted -= OnADPlaceStarted;
	}

    //--------- FOR POSITIONING

    public void RepositionNow()
    {
        // activeSelf checks only this object's own flag, not its parents'.
        if (!gameObject.activeSelf)
            return;
        // Aspect is width over height; a 1080x1920 screen gives 0.5625, so square and portrait
        // screens take the portrait layout.
        if (Camera.main.aspect <= 1)
        {
            PositionForPortrait();
		}
		else{
			PositionForLandscape ();
		}
    }

	public void StartDailyPuzzle()
	{
		Toolbox.Instance.soundManager.PlayDailyGameMusic();
		// The flag is set before the scene switch so the persister already holds it when the
		// switch happens.
		_sp.playingDailyPuzzle = true;
		Toolbox.Instance.sceneSwitcher.SwitchToMainScene();
	}

	/*UpdateHintsButtonNumber*/
	public void UpdateHintsButtonNumber()
	{
		buyHintsButton.GetComponent<ShopHintsButtonController>().CurrentKolvo = _sp.NumberOfHints;
	}

	public void TimeManagerUpdated(TimeManager tm)
	{
		UpdateButtonsTimers ();
	}

    public void FlyPotionToHints(Vector3 startPoint, int numberOfPotions = 3, bool useCanvas = false, int multiplier = 1)
    {
        for (int i = 0; i < numberOfPotions; i++)
        {

			// Staggers the potions by 0.2 s each: potions 0, 1 and 2 start at 0, 0.2 and 0.4 s.
			float delay = ((i) / 10f) * 2;

            GameObject potion;
            Vector3 flyUpVector;

            if (useCanvas)
            {
                potion = Instantiate(potionPrefabUI, startPoint, Quaternion.identity);
                potion.transform.SetParent(mainCanvas.transform, false);
                // Canvas units: x within ±150, y = potionFlyHeight*20 ± potionFlyHeight*10; with
                // the default height of 5 that is 100 ± 50.
                flyUpVector = new Vector3(UnityEngine.Random.Range(-150f, 150f), potionFlyHeight * 20f + UnityEngine.Random.Range(-potionFlyHeight * 100f * 0.1f, potionFlyHeight * 100f * 0.1f), 0f);
            }
            else
            {
                potion = Instantiate(potionPrefab, startPoint, Quaternion.identity);
                // World units: x within ±1.5, y = potionFlyHeight ± 10%; with 5 that is 4.5 to
                // 5.5.
                flyUpVector = new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), potionFlyHeight + UnityEngine.Random.Range(-potionFlyHeight * 0.1f, potionFlyHeight * 0.1f), 0f);
            }

            // The integer Random.Range returns 0 or 1, so each colour has an equal chance.
            if (UnityEngine.Random.Range(0, 2) == 0)
                potion.GetComponent<Animator>().SetTrigger("ColorBlue");
            else
                potion.GetComponent<Animator>().SetTrigger("ColorGreen");

			// The potion is removed after its delay plus both flight phases plus 0.1 s, so after
			// it lands; with the defaults the third potion goes at 1.5 s.
			potion.GetComponent<RemoveObject> ().removeTime = potionFlyUpTime + potionFlyDownTime + 0.1f + delay;
			potion.GetComponent<RemoveObject>().StartRemoveTimer ();

            // SetRelative makes flyUpVector an offset from startPoint; the second phase, toward
            // the hints button, starts when this tween completes.
            potion.transform.DOMove(flyUpVector, potionFlyUpTime, false).SetRelative (true)
				.SetDelay (delay)
				.SetEase (Ease.OutCirc)
                .OnStart(
                    PlayPotionStartSound)
                    .OnComplete(() =>
                    {
                        FlyPotionToHintsPhase2(potion, useCanvas, multiplier);
                    });

            // Scheduled once per potion, without the per-potion delay; the first call clears
            // _needToShowAskNotifyPopup, so the later ones do nothing.
            Invoke("AskForNotificationsIfNeeded", potionFlyUpTime + potionFlyDownTime);
        }
    }


	public void DisableButtons () {
		bonusPuzzleButton.GetComponent<ButtonReaction> ().enabled = false;
        bagButton.GetComponent<ButtonReaction>().enabled = false;
        buyHintsButton.GetComponent<ButtonReaction>().enabled = false;
        videoADButton.GetComponent<ButtonReaction>().enabled = false;
	}

    public void EnableButtons () {
       bonusPuzzleButton.GetComponent<ButtonReaction>().enabled = true;
       bagButton.GetComponent<ButtonReaction>().enabled = true;
       buyHintsButton.GetComponent<ButtonReaction>().enabled = true;
       videoADButton.GetComponent<ButtonReaction>().enabled = true;
	}

	public void CheckVideosTimer(){
		// The number of entries in VideoADHints is used as the number of video ads allowed per
		// period.
		int numberOfSteps = _sp.VideoADHints.Length;

		if (_sp.VideoAdsDailyNumber >= numberOfSteps) {

			// A result above 1 is used as the seconds left on the video button timer; otherwise
			// the period is treated as over and the count is reset so the button works again.
			int seconds = Singleton<TimeManager>.Instance.FireTimeWithTimeInterval (_sp.VideoAdsPeriodTime, "VideoADTimer");
			if (seconds > 1) {
				videoADButtonTimer.StartTimerWithTime (seconds);
			} else {
				if (_sp.VideoAdsDailyNumber >= numberOfSteps)
					_sp.VideoAdsDailyNumber = 0;
			}
		} else {
			// Below the limit, the video timer is stopped.
			videoADButtonTimer.StopTimerWithNotify (false, true);
		}

	}

    //---------------VIDEO AD--------------------------

    public void FlyPotionsFromVideo(int numberOfHints)
    {
		// Starts from the button's world position and takes the world-space path, not the canvas
		// one.
		FlyPotionToHints(videoADButton.transform.position, numberOfHints);
    }

    public void FlyPotionsFromDaily(int numberOfHints)
    {
        FlyPotionToHints(bonusPuzzleButton.transform.position, numberOfHints);
    }

    public void FlyPotionsFromCenter(int numberOfHints, bool useCanvas = false, int multiplier = 1)
    {
        // With useCanvas the potion is parented with worldPositionStays false, so zero becomes its
        // local position, the canvas centre.
        FlyPotionToHints(Vector3.zero, numberOfHints, useCanvas, multiplier);
    }

    public void FlyPotionsFromBag(int numberOfHints)
    {
        FlyPotionToHints(bagButton.transform.position, numberOfHints);
    }

    private void OnADPlaceStarted()
    {
		Singleton<Toolbox> .Instance.soundManager.PauseStartMusic();
		MyDebug.Log ("Down: VIDEO STARTED");
    }

    private void OnAdPlaceFinished()
    {
		Singleton<Toolbox> .Instance.soundManager.ResumeStartMusic();
		MyDebug.Log ("Down: VIDEO ENDED");
    }

	/// <summary>
	/// Callback passed to ShowVideo by VideoADButtonPressed; the latch is cleared whether or not
	/// the video was watched.
	/// </summary>
	void OnAdVideoFinished(bool videoViewed) {
		_buttonJustPressed = false;

		if (!videoViewed)
			return;

		// Seconds since the first ad of the current period. E.g. with a 3600 s period, 3 hint
		// steps, 2 ads already watched and 120 s elapsed, the count becomes 3 and CheckVideosTimer
		// starts the cooldown.
		int iDiff = Singleton<TimeManager>.Instance.ElapsedTimeForKey("VideoADTimer");
		MyDebug.Log("DOWN: Video # " + _sp.VideoAdsDailyNumber + " time from first " + iDiff);

		//if it is time to reset
		if (iDiff > _sp.VideoAdsPeriodTime) {
			// resetting timer back to the first
			Singleton<TimeManager>.Instance.ResetTimeStampForKey("VideoADTimer", 0);
			// and increasing counter
			_sp.VideoAdsDailyNumber = 1;

		} else {
			_sp.VideoAdsDailyNumber++;
		}

		// Recomputes the video cooldown now that the count has changed.
		CheckVideosTimer ();

		MyDebug.Log("DOWN: Video # " + _sp.VideoAdsDailyNumber + " time from first " + iDiff);

		Singleton<Toolbox>.Instance.facebookManager.RegisterEventVideoAD ();

		Singleton<Toolbox>.Instance.popupManager.ShowAfterVideoHintsPopup ();
	}


	/*
	 * at the start - if needed show Daily Puzzle Results popup 
	 */
	void CheckIfReturnedFromSolvedDailyPuzzle() {
		// The flag is cleared first so the results popup is shown only once.
		if (_sp.dailyLevelJustSolved) {
			_sp.dailyLevelJustSolved = false;
			Singleton<Toolbox>.Instance.popupManager.ShowDailyPuzzlePopup(false);
		}
	}

    void PositionForPortrait()
    {
        middleDevider.SetActive(true);
        // The orthographic size is half the view height, so width = aspect × height, scaled by the
        // portrait factor.
        float camHeight = Camera.main.orthographicSize * 2;
        float camWidth = Camera.main.aspect * camHeight * koefWidthPortarit;

        // The four buttons sit at the centres of four equal quarters. E.g. width 10 gives -3.75,
        // -1.25, 1.25 and 3.75, with the outer dividers at -2.5 and 2.5.
        bonusPuzzleButton.transform.localPosition = new Vector3(-0.375f *camWidth,
            bonusPuzzleButton.transform.localPosition.y,
            bonusPuzzleButton.transform.localPosition.z);

        bagButton.transform.localPosition = new Vector3(-0.125f *camWidth,
            bagButton.transform.localPosition.y,
            bagButton.transform.localPosition.z);

        videoADButton.transform.localPosition = new Vector3(0.125f *camWidth,
            videoADButton.transform.localPosition.y,
            videoADButton.transform.localPosition.z);

        buyHintsButton.transform.localPosition = new Vector3(0.375f *camWidth,
            buyHintsButton.transform.localPosition.y,
            buyHintsButton.transform.localPosition.z);


        leftDevider.transform.localPosition = new Vector3(-0.25f *camWidth,
            leftDevider.transform.localPosition.y,
            leftDevider.transform.localPosition.z);

        rightDevider.transform.localPosition = new Vector3(0.25f *camWidth,
            rightDevider.transform.localPosition.y, rightDevider.transform.localPosition.z);

    }


	void PositionForLandscape ()
	{
		// Landscape hides the middle divider and packs the buttons in pairs at each edge. E.g.
		// width 20 and gap 2 give bonus -9, bag -7, video 7, hints 9 and dividers -8 and 8.
		middleDevider.SetActive (false);
		float camHeight = Camera.main.orthographicSize * 2;
		float camWidth = Camera.main.aspect * camHeight * koefWidthLandscaape;

		bonusPuzzleButton.transform.localPosition = new Vector3 (-camWidth / 2 +standartGap/2,
			bonusPuzzleButton.transform.localPosition.y,
			bonusPuzzleButton.transform.localPosition.z);

		// Reads the bonus button's new x, so it has to come after that assignment; the same holds
		// for the video button and the hints button.
		bagButton.transform.localPosition = new Vector3 (bonusPuzzleButton.transform.localPosition.x + standartGap,
			bagButton.transform.localPosition.y,
			bagButton.transform.localPosition.z);


		buyHintsButton.transform.localPosition = new Vector3 (camWidth / 2 - standartGap / 2,
			buyHintsButton.transform.localPosition.y,
			buyHintsButton.transform.localPosition.z);

		videoADButton.transform.localPosition = new Vector3 (buyHintsButton.transform.localPosition.x-standartGap,
			videoADButton.transform.localPosition.y,
			videoADButton.transform.localPosition.z);

        leftDevider.transform.localPosition = new Vector3(bonusPuzzleButton.transform.localPosition.x +standartGap/2,
            leftDevider.transform.localPosition.y,
            leftDevider.transform.localPosition.z);

        rightDevider.transform.localPosition = new Vector3(buyHintsButton.transform.localPosition.x-standartGap/2,
            rightDevider.transform.localPosition.y,
            rightDevider.transform.localPosition.z);
    }

	void UpdateVideoADButtonSign() {
		if (videoAdButtonSign != null) {
			// Polled every 0.5 s by the repeating invoke started in OnEnable.
			bool videoReady = SingletonMonoBehaviour<AdvertisingManager>.Instance.IsVideoAvailable;

			videoAdButtonSign.SetActive ( ! videoReady);

			if (videoSAnim != null) {
				if (! videoReady) {
					videoSAnim.state.SetEmptyAnimation (0, 0f);
				} else {
					// The looping animation is started only when no cooldown is left and it is not
					// already playing, so each poll does not restart it.
					if (videoADButtonTimer.TimeLeft <= 0 && videoSAnim.AnimationName != videoADButtonTimer.animName) {
						videoSAnim.state.SetAnimation (0, videoADButtonTimer.animName, true);
					}
				}
			}
		}
	}

    public void UpdateButtonsTimers()
	{
        // Events can call this while the bar is hidden; then nothing is updated.
        if(!gameObject.activeSelf)
            return;

		// Clearing the latch here lets buttons work again after the popups and screens whose close
		// events call this method.
		_buttonJustPressed = false;

		if (_sp == null) {
			_sp = Toolbox.Instance.statePersister;
		}

		TimeManager tm = Singleton<TimeManager>.Instance;

		if (tm != null)
		{
	        // A result of 0 or less means the bag is ready; otherwise the result is the cooldown's
	        // starting time.
	        int iDiffBag = tm.FireTimeWithTimeInterval (_sp.BagAvailTime, "BagTimerTimer");

	        if (iDiffBag <= 0)
	        {
	            bagButtonTimer.StopTimerWithNotify (false, true);
	        }
	        else
	        {
				bagButtonTimer.StartTimerWithTime(iDiffBag);
	        }

	        // The daily key is prefixed with the language string, so each language keeps its own
	        // daily timer.
	        int iDiffDaily = Singleton<TimeManager> .Instance.FireTimeWithTimeInterval(_sp.DailyPuzzlePeriodTime, _sp.LanguageStr + "DailyTimerTimer");
	        if (iDiffDaily <= 0)
	        {
	            bonusPuzzleButtonTimer.StopTimerWithNotify (false, true);
	        }
	        else
	        {
				bonusPuzzleButtonTimer.StartTimerWithTime(iDiffDaily);
	        }

	        CheckVideosTimer();
		}
    }

	/// <summary>
	/// Timers are refreshed when the application gains focus.
	/// </summary>
	void OnApplicationFocus (bool pauseStatus)
	{
		if (pauseStatus) {
			UpdateButtonsTimers ();
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// Timers are refreshed when the application resumes from pause.
		if (!pauseStatus) {
			UpdateButtonsTimers ();
		}
	}

    private void FlyPotionToHintsPhase2(GameObject potion, bool useCanvas = false, int multiplier = 1)
    {
        if (useCanvas)
        {
            // Converts the hints button's world position to screen coordinates and uses that as
            // the target for the canvas potion.
            potion.transform.DOMove(Camera.main.WorldToScreenPoint (buyHintsButton.transform.position), potionFlyDownTime, false).SetEase (potionEaseTypeDown)

			.OnComplete(() =>
                {
                    PotionCatchedByHintsButton(multiplier);
                });
        }
        else
        {
            potion.transform.DOMove(buyHintsButton.transform.position, potionFlyDownTime, false).SetEase (potionEaseTypeDown)
			
			.OnComplete(() =>
                {
                    PotionCatchedByHintsButton(multiplier);
                });
        }
    }

    void PlayPotionStartSound()
    {
        Toolbox.Instance.soundManager.PlayPotionDropStartSound();
    }

    private void PotionCatchedByHintsButton(int multiplier = 1)
    {
        AnimateHintsButtonBulb();
        
		// Each landed potion adds multiplier, so three potions with multiplier 2 raise the count
		// by 6.
		buyHintsButton.GetComponent<ShopHintsButtonController>().CurrentKolvo += multiplier;
    }

    private void AnimateHintsButtonBulb()
    {
        Toolbox.Instance.soundManager.PlayPotionDropSound();

        if (sprToScale != null)
        {
            // A pulse still running is killed, so potions landing close together restart the 1.1x
            // and back scale pulse, 0.1 s in all, from the current scale.
            if (DOTween.IsTweening("BulbButton"))
            {
                DOTween.Kill("BulbButton");
            }

            Sequence s = DOTween.Sequence();
            s.SetId("BulbButton");

            s.Append(sprToScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.05f));
            s.Append(sprToScale.transform.DOScale(Vector3.one, 0.05f));
        }
    }

    void AskForNotificationsIfNeeded()
    {
        if (_needToShowAskNotifyPopup)
        {
            _needToShowAskNotifyPopup = false;
            Toolbox.Instance.popupManager.ShowAskNotificationPermissionPopupWhenPossible();
            Toolbox.Instance.popupManager.ShowNextPopupFromQueue();
        }
    }

    void CheckTutorialState()
    {
        // Before the whole tutorial is finished, the bar is hidden in the start scene.
        if (!Singleton<Toolbox> .Instance.statePersister.TutorialFinishedAll)
        {
            if (SceneManager.GetActiveScene().name == "StartScene")
            {
                gameObject.SetActive(false);
                return;
            }
        }
    }

	public void BonusPuzzleButtonPressed()
	{
		// The press is ignored on the settings screen, while the latch is set, or while the bag or
		// roulette tutorial is showing.
		if (_sp.gameState == Constants.GameState.SettingsScreen || _buttonJustPressed || Toolbox.Instance.tutorialManager.ShowingBagTutorial || Toolbox.Instance.tutorialManager.ShowingRouletteTutorial) {
            return;
        }

        if (!_sp.TutorialFinishedAll)
		{
			return;
		}

        Toolbox.Instance.facebookManager.RegisterEventButtonDailyPressed();

		_buttonJustPressed = true;

        // While the daily cooldown runs, a popup is shown with true; otherwise the puzzle starts.
        if (bonusPuzzleButtonTimer.TimeLeft > 0)
        {
            Toolbox.Instance.popupManager.ShowDailyPuzzlePopup(true);
        }
        else
        {
            StartDailyPuzzle();
        }
	}

	public void BagButtonPressed()
	{
        if (_sp.gameState == Constants.GameState.SettingsScreen || _buttonJustPressed || Toolbox.Instance.tutorialManager.ShowingRouletteTutorial) {
            return;
        }

		if (! _sp.TutorialFinishedAll) {
			return;
		}

		Toolbox.Instance.facebookManager.RegisterEventButtonBagPressed();

        _buttonJustPressed = true;

        // When the bag is ready, its cooldown restarts for the full BagAvailTime, and the
        // timestamp key is reset so later UpdateButtonsTimers calls count from this press.
        if (bagButtonTimer.TimeLeft <= 0)
		{
			bagButtonTimer.StartTimerWithTime (_sp.BagAvailTime);
            Singleton<TimeManager>.Instance.ResetTimeStampForKey("BagTimerTimer", 0);
            // Only sets the flag; the popup is requested from AskForNotificationsIfNeeded, which
            // FlyPotionToHints schedules.
            if (!_sp.NotificationPermissionsAsked)
            {
                _needToShowAskNotifyPopup = true;
            }

			Toolbox.Instance.tutorialManager.CheckIfNeedToFinishBagTutorial ();

			if (!_sp.TutorialBagPassed) {
				_sp.TutorialBagPassed = true;
			}

            Toolbox.Instance.popupManager.ShowBagHintsPopup();

			if (Toolbox.Instance.tutorialManager.ShowingBagTutorial) {
				Toolbox.Instance.tutorialManager.ShowingBagTutorial = false;
			}

		}
		else
		{
			// The remaining cooldown is truncated to whole seconds for the popup.
			Toolbox.Instance.popupManager.ShowNotAvailablePopupBag((int)bagButtonTimer.TimeLeft);
		}
	}

	public void VideoADButtonPressed()
	{
        if (_sp.gameState == Constants.GameState.SettingsScreen || _buttonJustPressed || Toolbox.Instance.tutorialManager.ShowingBagTutorial || Toolbox.Instance.tutorialManager.ShowingRouletteTutorial) {
            return;
        }

		if (! _sp.TutorialFinishedAll) {
			return;
		}

		Toolbox.Instance.facebookManager.RegisterEventButtonVideoPressed();

		int numberOfSteps = _sp.VideoADHints.Length;
		// Below the per-period limit an ad is played, with OnAdVideoFinished as its callback, or a
		// no-internet popup is shown; at the limit a popup shows the seconds left.
		if ( _sp.VideoAdsDailyNumber < numberOfSteps) {

			if (SingletonMonoBehaviour<AdvertisingManager>.Instance.IsVideoAvailable) {
				SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo (OnAdVideoFinished);
			} else {
				Toolbox.Instance.popupManager.ShowNotAvailablePopupVideoNoInternet ();
			}
        }
        else
        {
			Toolbox.Instance.popupManager.ShowAfterVideoHintsPopup (true, (int)videoADButtonTimer.TimeLeft);
        }

	}

    public void BonusPuzzleButtonTimerFinished()
    {
    }

    public void BagButtonTimerFinished()
    {
    }

    public void VideoADButtonTimerFinished()
    {
		// When the video cooldown ends, the check runs again so the daily count can reset.
		CheckVideosTimer ();
    }
}
