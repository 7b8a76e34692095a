/*
 * Coordinates every modal popup in the game: it creates popup prefabs under the UI canvases, plays
 * the popup sound, and routes button presses back to game state and analytics. A single
 * `_popupActive` flag lets only one regular popup show at a time. Most "WhenPossible" methods put
 * a `PopupQ` request on a queue instead of showing it, and `CloseCurrentPopup` dequeues the next
 * request once the current popup is gone. Reward ("new hints") popups are tracked apart from this,
 * as a portrait and landscape pair whose rewards are granted when the player presses yes. The
 * object registers itself on `Toolbox` and survives scene loads, and each scene change resets its
 * activity flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
	/// <summary>
	/// Secure-prefs key holding how many launches have happened since the tutorial finished; it is
	/// read and written only by `IncrementAppStartCounter`.
	/// </summary>
	private const string kAppStartCounterKey = "AppStartCounterKey";

	#region INSPECTOR FIELDS

	[Header("Popups")]
	public GameObject notifyPopupPrefab;
	public GameObject ratePopupPrefab;
	public GameObject roulettePopupPrefab;
	public GameObject dailyPuzzlePortraitPopupPrefab;
	public GameObject dailyPuzzleLandscapePopupPrefab;
	public GameObject facebookSignInPopupPrefab;
	public GameObject newHintsPopupPrefabPortrait;
	public GameObject newHintsPopupPrefabLandscape;
	public GameObject failedToConnectPopupPrefab;
	public GameObject vipPopupPrefab;
	/// <summary>
	/// Chosen by `ShowVipPopup` when `withoutFrame` is false; `vipPopupPrefab` is used otherwise.
	/// </summary>
	public GameObject vipPopupFramePrefab;
	public GameObject gotFriendsLeavesAndAskForPopupPrefab;
	public GameObject friendsMessageSentPopupPrefab;
	public GameObject friendsMesssageNotSendPopupPrefab;
	public GameObject offerPopupPrefab;
	public GameObject languagePopupPrefab;
	public GameObject resetProgressPopupPrefab;
	public GameObject potPopupPrefab;
	public GameObject newsPopupPrefab;

	[Space]
	[SerializeField]
	private GameObject _leafParticlePrefab;

	[Space]
	public RectTransform mainCanvas;
	public RectTransform landscapeCanvas;
	public RectTransform portraitCanvas;
	/// <summary>
	/// Passed to the offer popup and used to fly reward potions after hints are granted; when null,
	/// `NewHintsPressedYes` grants nothing and raises no events.
	/// </summary>
	public DownUIBlockController downUIBlockController;
    /// <summary>
    /// Handed to each roulette popup created by `ShowRoulettePopupNow`.
    /// </summary>
    public RectTransform currentRouletteButton;

	#endregion

	#region HIDDEN INSPECTOR FIELDS

	[HideInInspector]
	public Vector3 recieveButtonPos;
	/// <summary>
	/// Index into `_sp.DailyPuzzleRewards` and the day shown by the solved daily popup;
	/// `UpdateDayForDaily` sets it.
	/// </summary>
	[HideInInspector]
	public int dayForDaily;
	/// <summary>
	/// Set from outside; when true, the next yes press on a friends popup, or the next close that
	/// has no reward popup open, raises `OnNeedToOpenInbox` instead of advancing the queue.
	/// </summary>
	[HideInInspector]
	public bool needToOpenInbox;

	#endregion

	#region PRIVATE FIELDS

	/// <summary>
	/// The one regular popup on screen; the daily puzzle popup also fills `_currentPopupLandscape`
	/// with its landscape twin.
	/// </summary>
	private GameObject _currentPopup;
	private GameObject _currentPopupLandscape;
	/// <summary>
	/// Reward popups exist as two instances, one per orientation canvas, and are destroyed together
	/// by `CloseCurrentPopupNewHints`.
	/// </summary>
	private GameObject _newHintsCurrentPopupPortrait;
	private GameObject _newHintsCurrentPopupLandscape;

	private StatePersister _sp;

	private bool _facebookSignInShowedThisSession;
	private int _appStartCounter;
	/// <summary>
	/// Remembers which reward flow opened the reward popups, so `NewHintsPressedYes` knows what to
	/// grant.
	/// </summary>
	private NewHintsPopupType _newHintsCurrentPopupType;
	private Queue<PopupQ> _popupsQueue;
	/// <summary>
	/// Gate for regular popups: most Show methods return early while it is true. It is cleared by
	/// `CloseCurrentPopup` and on every scene change.
	/// </summary>
	private bool _popupActive;
	/// <summary>
	/// When true, a yes press on a reward popup leaves the underlying roulette popup open instead
	/// of closing it.
	/// </summary>
	private bool _showingNewHintsPopupFromRoulette;
	/// <summary>
	/// Makes `CloseCurrentPopup` raise `OnDailyQuestRewardScreenClosed` once, for a daily popup
	/// shown in its "soon" form.
	/// </summary>
	private bool _showingDailyPuzzleSoon;
	private bool _showingRoulette;
    /// <summary>
    /// Hints shown by the last roulette reward popup, granted and reset to 0 on yes.
    /// </summary>
    private int _lastHintsForRoulette;
	/// <summary>
	/// Mission button index carried through to the mission reward events.
	/// </summary>
	private int _missionPopupButtonIndex;
    /// <summary>
    /// Stored by the subscription enqueue call and later applied, negated, to the subscription
    /// timestamp when the reward is taken.
    /// </summary>
    private int _timePassedFromLastSubscrPeriod;
    private int _hintsForSubscription;
    /// <summary>
    /// Set when a queued sign-in popup is dequeued, so
    /// `ShowFacebookSignInPopupIfNeededWhenPossible` stops queueing it for the rest of the session.
    /// </summary>
    private bool _fbPopupShowed;

    /// <summary>
    /// Set only by `ShowVipPopup`, so `PopupClosePressed` raises `OnVIPPopupClosed` once per
    /// opening.
    /// </summary>
    private bool _vipPopupOpened;

    #endregion

    /// <summary>
    /// Identifies both queued requests and which popup a yes press came from.
    /// </summary>
    public enum PopupType
    {
        Notification,
        Rate,
        Roulette,
        FacebookSignIn,
        NewHints,
        FailedToConnectToFB,
        VIP,
        GotFriendsLeaves,
        FriendsMessageSent,
        FriendsMessageNotSent,
        GotFriendsAskFor,
        GotFriendsLeavesAndAskFor,
        Offer,
        Language,
        ResetProgress,
        Pot,
        News,

        Instagram,
    }

    /// <summary>
    /// Selects the reward flow, and so what `NewHintsPressedYes` grants when yes is pressed.
    /// </summary>
    public enum NewHintsPopupType
	{
		Video,
        SharingScore,
        SharingPack,
		Bag,
		SignIn,
		FollowUs,
        No,
        SubscriptionHints,
        RouletteHints,
        RouletteTokens,
		MissionHints,
		MissionTokens,
    }

	/// <summary>
	/// One deferred popup request. Each enqueue method fills only the fields its `pType` needs, and
	/// `ShowNextPopupFromQueue` reads those fields back.
	/// </summary>
	private struct PopupQ
	{
		public PopupType pType;
		public NewHintsPopupType nhpType;
		public bool allTodayVideosEnded;
		public int timeLeft;
        public int hintsNumber;
		public int spinsNumber;
		public int leavesNumber;
		public bool soon;
		public string[] friendIDs;
		public string[] friendIDs2;
		public int messageIndex;
		public bool woFrame;
	}

    #region EVENTS

    public event System.Action<int> OnNewHintsForMissionScreenClosed;
    public event System.Action<int> OnNewSpinsForMissionScreenClosed;
    public event System.Action OnNewHintsForRouletteScreenClosed;
    public event System.Action OnNewSpinsForRouletteScreenClosed;
    public event System.Action OnNewHintsScreenClosed;
    public event System.Action OnDailyQuestRewardScreenClosed;
	public event System.Action OnNeedToOpenInbox;
    public event System.Action OnVIPPopupClosed;


    #endregion

    #region LIFECYCLE

    void Awake ()
	{
		// Registers in Awake so other components can reach the manager through `Toolbox` before
		// any Start runs.
		Toolbox.Instance.popupManager = this; 
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		// The queue is created here, so enqueue calls made before Start would hit a null queue.
		_sp = Toolbox.Instance.statePersister;

		_popupsQueue = new Queue<PopupQ>();

		UpdateDayForDaily();

		// Launches are counted only after the whole tutorial is done, so earlier runs leave
		// `_appStartCounter` at 0.
		if (_sp.TutorialFinishedAll)
		{
			IncrementAppStartCounter();
		}
	}

	/// <summary>
	/// Picks the daily reward slot from the persisted day number. A value of 0 maps to 6, and any
	/// other value maps to one less, so 3 gives 2.
	/// </summary>
	public void UpdateDayForDaily()
	{
		if (_sp.PlayingDailyPuzzleDayNumber == 0)
		{
			dayForDaily = 6;
		}
		else
		{
			dayForDaily = _sp.PlayingDailyPuzzleDayNumber - 1;
		}
	}

	void OnEnable()
	{
		// The handler is attached while enabled, so every active-scene change clears the popup
		// flags.
		SceneManager.activeSceneChanged += ClearFlags;
	}

	void OnDisable()
	{
		SceneManager.activeSceneChanged -= ClearFlags;
	}

	#endregion

	#region PUBLIC METHODS

	public void OnDiscountStarted()
	{
		ShowOfferPopupWhenPossible();
	}

	/// <summary>
	/// Unlike the other reward popups, this checks `portraitCanvas` rather than `mainCanvas` before
	/// building the pair.
	/// </summary>
	public void ShowNotAvailablePopupBag (int timeLeft = 0)
	{
		// Type `No` makes a later yes press grant nothing but still raise
		// `OnNewHintsScreenClosed`.
		_newHintsCurrentPopupType = NewHintsPopupType.No;

		if (portraitCanvas != null) {
			InstantinateNewHintsPopus ();

			Toolbox.Instance.soundManager.PlayPopupSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToNoHintsForBagNow(timeLeft);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToNoHintsForBagNow(timeLeft);
		}
	}

	public void ShowNotAvailablePopupVideoNoInternet ()
	{
		_newHintsCurrentPopupType = NewHintsPopupType.No;

		if (portraitCanvas != null)
		{
			InstantinateNewHintsPopus ();

			Toolbox.Instance.soundManager.PlayPopupSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToNoHintsForVideoNoInternetNow();
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToNoHintsForVideoNoInternetNow();
		}
	}

	/// <summary>
	/// Shows at once and does not enqueue, despite its name.
	/// </summary>
	public void ShowAfterVideoHintsPopupWhenPossible(bool allTodayVideosEnded = false, int timeLeft = 0)
	{
		ShowAfterVideoHintsPopup(allTodayVideosEnded, timeLeft);
	}

	public void ShowAfterVideoHintsPopup(bool allTodayVideosEnded = false, int timeLeft = 0)
	{
		// Only the popup sound plays when the day's videos are used up; otherwise the reward sound
		// plays.
		_newHintsCurrentPopupType = NewHintsPopupType.Video;

		if (portraitCanvas != null)
		{
			InstantinateNewHintsPopus ();

			if (allTodayVideosEnded)
			{
				Toolbox.Instance.soundManager.PlayPopupSound();
			}
			else
			{
				Toolbox.Instance.soundManager.PlayNewHintsSound();
			}

			// `VideoAdsDailyNumber - 1` is used as the index of the video that was just watched;
			// after a count of 2, slot 1 is shown.
			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHintsForVideo(_sp.VideoAdsDailyNumber - 1, _sp.VideoADHints, allTodayVideosEnded, timeLeft);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHintsForVideo(_sp.VideoAdsDailyNumber - 1, _sp.VideoADHints, allTodayVideosEnded, timeLeft);
		}
	}

	public void ShowBagHintsPopup()
	{
		_newHintsCurrentPopupType = NewHintsPopupType.Bag;

		if (portraitCanvas != null)
		{
			InstantinateNewHintsPopus ();

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHintsForBag(_sp.BagHints);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHintsForBag(_sp.BagHints);
		}
	}

	public void ShowSignInHintsPopupWhenPossible()
	{
		ShowSignInHintsPopup();
	}

	public void ShowSignInHintsPopup()
	{
		_newHintsCurrentPopupType = NewHintsPopupType.SignIn;

		if (portraitCanvas != null)
		{
			InstantinateNewHintsPopus ();

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHintsForSignIn(_sp.FBLoginBonusHints);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHintsForSignIn(_sp.FBLoginBonusHints);
		}
	}

	/// <summary>
	/// The subscription reward is the only reward popup that goes through the queue. The elapsed
	/// time is stored at once, so a second enqueue before dequeue overwrites it.
	/// </summary>
	public void ShowSubscriptionHintsPopupWhenPossible(int hintsNumber, int timePassedFromLastPeriod)
	{
        _timePassedFromLastSubscrPeriod = timePassedFromLastPeriod;

        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.NewHints;
        poppy.nhpType = NewHintsPopupType.SubscriptionHints;
        poppy.hintsNumber = hintsNumber;

        _popupsQueue.Enqueue(poppy);
        Debug.Log("PopupManager: Queueing subscription popup");
    }

    public void ShowSubscriptionHintsPopup(int hintsNumber)
    {
        _newHintsCurrentPopupType = NewHintsPopupType.SubscriptionHints;
        // Kept until yes is pressed, because that is when the hints are granted.
        _hintsForSubscription = hintsNumber;

        if (portraitCanvas != null)
        {
            InstantinateNewHintsPopus(false);

            Toolbox.Instance.soundManager.PlayNewHintsSound();

            _newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController>().SwitchToHintsForSubscription(hintsNumber);
            _newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController>().SwitchToHintsForSubscription(hintsNumber);
        }
    }

    /// <summary>
    /// Roulette rewards check `mainCanvas`, and they set `_showingNewHintsPopupFromRoulette` so the
    /// roulette popup survives the yes press.
    /// </summary>
    public void ShowRouletteTokensPopup(int tokens)
	{
		_newHintsCurrentPopupType = NewHintsPopupType.RouletteTokens;

		if (mainCanvas != null)
		{
			InstantinateNewHintsPopus (true);

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToTokensForRoulette(tokens);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToTokensForRoulette(tokens);

			_showingNewHintsPopupFromRoulette = true;
		}
	}

	public void ShowRouletteHintsPopup(int hints)
	{
        // Granted later, in `NewHintsPressedYes`, from this field.
        _lastHintsForRoulette = hints;

		_newHintsCurrentPopupType = NewHintsPopupType.RouletteHints;

		if (mainCanvas != null)
		{
			InstantinateNewHintsPopus (false);

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHintsForRoulette(hints);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHintsForRoulette(hints);

			_showingNewHintsPopupFromRoulette = true;
		}
	}

	/// <summary>
	/// Spins are credited at once, when the popup shows. Yes only raises
	/// `OnNewSpinsForMissionScreenClosed` with `buttonIndex`.
	/// </summary>
	public void ShowMissionTokensPopup(int tokens, string missionDesc, int buttonIndex)
	{
		_newHintsCurrentPopupType = NewHintsPopupType.MissionTokens;

		_missionPopupButtonIndex = buttonIndex;

		_sp.NumberOfSpins += tokens;

		if (mainCanvas != null)
		{
			InstantinateNewHintsPopus (true);

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToTokensForMission(tokens, missionDesc);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToTokensForMission(tokens, missionDesc);
		}
	}

	public void ShowMissionHintsPopup(int hints, string missionDesc, int buttonIndex)
	{
		_newHintsCurrentPopupType = NewHintsPopupType.MissionHints;

		_missionPopupButtonIndex = buttonIndex;

		// As with mission tokens, the hints are added before display rather than on yes.
		_sp.NumberOfHints += hints;

		if (mainCanvas != null)
		{
			InstantinateNewHintsPopus (false);

			Toolbox.Instance.soundManager.PlayNewHintsSound();

			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHintsForMission(hints, missionDesc);
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHintsForMission(hints, missionDesc);
		}
	}

	/// <summary>
	/// Shows at most one request per call, and only when no regular popup is active, so a request
	/// waits until a close path calls this again.
	/// </summary>
	public void ShowNextPopupFromQueue()
	{
		if (_popupsQueue != null && _popupsQueue.Count > 0 && !_popupActive)
		{
			PopupQ poppy = _popupsQueue.Dequeue();

			if (poppy.pType == PopupType.NewHints)
			{
                // `SubscriptionHints` is the only `NewHints` kind that shows anything here; any
                // other kind is dequeued and dropped.
                if (poppy.nhpType == NewHintsPopupType.SubscriptionHints)
                {
                    ShowSubscriptionHintsPopup(poppy.hintsNumber);
                }
            }
			else if (poppy.pType == PopupType.FacebookSignIn)
			{
				// Marked before showing so the sign-in popup is queued at most once per session.
				_fbPopupShowed = true;
				ShowFacebookSignInPopup();
			}
			else if (poppy.pType == PopupType.Notification)
			{
				// A cross-promo ad is requested alongside the notification-permission popup.
				SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowCrossPromo();
				ShowAskNotificationPermissionPopup();
			}
			else if (poppy.pType == PopupType.FailedToConnectToFB)
			{
				ShowFailedToConnectPopup();
			}
			else if (poppy.pType == PopupType.Roulette)
			{
				ShowRoulettePopupNow();
			}
            else if (poppy.pType == PopupType.VIP)
            {
				// The queued `soon` flag becomes `ShowVipPopup`'s `regular` argument, which
				// records the current pack as having had its VIP popup.
				bool s = poppy.soon;
				bool w = poppy.woFrame;
                ShowVipPopup(false, false, s, w);
            }
            else if (poppy.pType == PopupType.GotFriendsLeavesAndAskFor)
			{
				ShowGotFriendsLeavesAndAskForPopup(poppy.friendIDs, poppy.friendIDs2, poppy.leavesNumber);
			}
			else if (poppy.pType == PopupType.FriendsMessageSent)
			{
				ShowFriendsSendPopup();
			}
			else if (poppy.pType == PopupType.FriendsMessageNotSent)
			{
				ShowFriendsNotSendPopup();
			}
			else if (poppy.pType == PopupType.Language)
			{
				ShowLanguagePopup();
			}
			else if (poppy.pType == PopupType.Rate)
			{
				ShowRateUsPopupNow();
			}
			else if (poppy.pType == PopupType.News)
			{
				ShowNewsPopup(poppy.messageIndex);
			}
            else if (poppy.pType == PopupType.Offer)
            {
				// When the shop has closed since this offer was queued, the flag is consumed and
				// the offer is skipped without trying the next request.
				if (_sp.shopJustClosed)
				{
                    _sp.shopJustClosed = false;
				}
				else
				{
					ShowOfferPopup();
				}
            }
		}
	}

    #region SOCIAL POPUPS

    /// <summary>
    /// Queues the combined friends popup together with the sender and asker ID lists and the leaf
    /// count.
    /// </summary>
    public void ShowGotFriendsLeavesAndAskForPopupWhenPossible(string[] friendSendIDs, string[] friendAskIDs, int numberOfLeaves)
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.GotFriendsLeavesAndAskFor;
        poppy.friendIDs = friendSendIDs;
        poppy.friendIDs2 = friendAskIDs;
        poppy.leavesNumber = numberOfLeaves;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing got friends leaves and ask popup");
    }

    public void ShowGotFriendsLeavesAndAskForPopup(string[] friendSendIDs, string[] friendAskIDs, int numberOfLeaves)
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            // The controller gets both ID arrays and the leaf count after creation and before it
            // is parented.
            _currentPopup = Instantiate(gotFriendsLeavesAndAskForPopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            _currentPopup.GetComponent<GotFriendsLeavesAndAskForController>().friendIDsSend = friendSendIDs;
            _currentPopup.GetComponent<GotFriendsLeavesAndAskForController>().friendIDsAsk = friendAskIDs;
            _currentPopup.GetComponent<GotFriendsLeavesAndAskForController>().leaves = numberOfLeaves;

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    /// <summary>
    /// Queues the language picker with no extra data.
    /// </summary>
    public void ShowLanguagePopupWhenPossible()
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.Language;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing language popup");
    }

    public void ShowLanguagePopup()
    {
        if (_popupActive)
        {
            return;
        }

        if (mainCanvas != null)
        {
            _currentPopup = Instantiate(languagePopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    public void ShowFriendsSendWhenPossible()
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.FriendsMessageSent;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing friends sent popup");
    }

    public void ShowFriendsSendPopup()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            _currentPopup = Instantiate(friendsMessageSentPopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    public void ShowFriendsNotSendWhenPossible()
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.FriendsMessageNotSent;

        _popupsQueue.Enqueue(poppy);
        Debug.Log("PopupManager: Queueing friends not sent popup");
    }

    public void ShowFriendsNotSendPopup()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            _currentPopup = Instantiate(friendsMesssageNotSendPopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    /// <summary>
    /// Checked at enqueue time: the tutorial must be finished, at least one pack opened, and the
    /// secure-prefs key unset. Index 4, for example, uses the key "UpdateMessage4".
    /// </summary>
    public void ShowNewsPopupWhenPossible(int messageIndex)
	{
		string messKey = "UpdateMessage" + messageIndex;

		bool cond = _sp.TutorialFinishedAll && _sp.LastOpenedLevelPack > 0 && !SecPlayerPrefs.SecurePlayerPrefs.HasKey(messKey);

		if (!cond)
		{
			return;
		}

		PopupQ poppy = new PopupQ();
		poppy.pType = PopupType.News;
		poppy.messageIndex = messageIndex;
		_popupsQueue.Enqueue(poppy);
		Debug.Log("PopupManager: Queueing NEWS popup");
	}

	/// <summary>
	/// Shows one news message and records it as seen, so the same index is never queued again.
	/// </summary>
	public void ShowNewsPopup(int messageIndex)
	{
		if (_popupActive) { return; }

		if (mainCanvas != null)
		{
			string messKey = "UpdateMessage" + messageIndex;

            Toolbox.Instance.facebookManager.RegisterEventPopupNewsShow(messageIndex);

            // Setting the key on show keeps the message from coming back even if the popup is
            // never confirmed.
            SecPlayerPrefs.SecurePlayerPrefs.SetBool(messKey, true);
            _currentPopup = Instantiate(newsPopupPrefab);
            _currentPopup.GetComponent<NewsPopupController>().messasgeIndex = messageIndex;
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
		}
	}

	#endregion

    /// <summary>
    /// Queues the VIP offer when its pack has come; true when a VIP popup is coming.
    /// </summary>
    public bool ShowVipPopupOnLevelsSceneWhenPossible()
    {
        int lastPack = _sp.LastOpenedLevelPack;

		// The pack must not have had the VIP popup yet and must be a multiple of the period in
		// force. Packs below 20 use period 1 and later packs period 2; with a period of 3, pack 6
		// qualifies and pack 7 does not. There must also be no active subscription, received store
		// info and no running discount.
		bool cond = _sp.LastPackVipPopupShowed != lastPack 
					&& lastPack % (lastPack < 20 ? _sp.VIPPopupShowPacksPeriod1 : _sp.VIPPopupShowPacksPeriod2) == 0
					&& !_sp.SubscriptionActive
					&& Toolbox.Instance.inAppManager.InfoRecieved
					&& !Toolbox.Instance.specialOfferManager.DiscountActive;

        if (!cond)
        {
            return false;
        }

        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.VIP;
        poppy.soon = true;
		// Players who have not used their trial get the frameless VIP prefab.
		poppy.woFrame = !_sp.TrialSubscriptionUsed;

        foreach (var p in _popupsQueue)
        {
            if (p.pType == PopupType.VIP)
            {
                return true;
            }
        }

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing VIP popup");
        return true;
    }

    /// <summary>
    /// Exposed as an inspector button through EasyButtons. The state shown is Subscribed whenever a
    /// subscription is active, whatever `freeTrial` says.
    /// </summary>
    [EasyButtons.Button]
    public void ShowVipPopup(bool fromShop = false, bool freeTrial = false, bool regular = false, bool withoutFrame = false)
    {
        // Also refuses to open while the bag tutorial is on screen.
        if (_popupActive || Toolbox.Instance.tutorialManager.ShowingBagTutorial)
        {
            return;
        }

        if (mainCanvas != null)
        {
            Toolbox.Instance.facebookManager.RegisterEventPopupVIPSubscShow();

			if (regular)
			{
				_sp.LastPackVipPopupShowed = _sp.LastOpenedLevelPack;
			}

			if (withoutFrame)
			{
				_currentPopup = Instantiate(vipPopupPrefab);
			}
			else
			{
				_currentPopup = Instantiate(vipPopupFramePrefab);
			}
            
            VipPopupController vpc = _currentPopup.GetComponent<VipPopupController>();
            vpc.calledFromShop = fromShop;

            if (_sp.SubscriptionActive)
            {
                vpc.popupState = VipPopupController.State.Subscribed;
            }
            else if (freeTrial)
            {
                vpc.popupState = VipPopupController.State.FreeTrialOnly;
            }
            else
            {
                vpc.popupState = VipPopupController.State.AllSubscriptions;
            }

            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            _vipPopupOpened = true;

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    /// <summary>
    /// Queues the push-notification permission request.
    /// </summary>
    public void ShowAskNotificationPermissionPopupWhenPossible()
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.Notification;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing ask notification popup");
    }

    [EasyButtons.Button]
	public void ShowAskNotificationPermissionPopup()
	{
		if (_popupActive) { return; }

		if (mainCanvas != null)
		{
			_currentPopup = Instantiate(notifyPopupPrefab);
			_currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
		}
	}

	/// <summary>
	/// Skips when the prompt was already shown this session, the user is logged in, or the bag
	/// tutorial has not been passed.
	/// </summary>
	public void ShowFacebookSignInPopupIfNeededWhenPossible()
	{
        if (_fbPopupShowed || Toolbox.Instance.facebookManager.UserLoggedIn || !_sp.TutorialBagPassed)
		{
			return;
		}

		// The sign-in popup is offered on launch 3 and then every `WhichLaunchOfferFB` launches;
		// with a period of 5 that is launches 3, 8, 13 and so on.
		bool cond = _appStartCounter == 3 || (_appStartCounter - 3) % _sp.WhichLaunchOfferFB == 0;

		if (!cond)
		{
			return;
		}

		// Does not queue while a regular popup reference is held, and requires that the sign-in
		// reward has not been earned yet.
		if (_currentPopup == null && !Toolbox.Instance.statePersister.FBLoginAchieved && Toolbox.Instance.statePersister.TutorialFinishedAll
			&& Toolbox.Instance.statePersister.TutorialBagPassed)
		{
			PopupQ poppy = new PopupQ();
			poppy.pType = PopupType.FacebookSignIn;

			_popupsQueue.Enqueue(poppy);
			Debug.Log("PopupManager: Queueing facebook signIn popup");
		}
	}

	[EasyButtons.Button]
	public void ShowFacebookSignInPopup()
	{
		if (mainCanvas != null)
		{
			Toolbox.Instance.facebookManager.RegisterEventPopupFacebookShow();

			_currentPopup = Instantiate(facebookSignInPopupPrefab);
			_currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
		}
	}

	/// <summary>
	/// Builds both orientation variants, and only the variant on an active canvas plays its appear
	/// animation. The solved form shows `dayForDaily`.
	/// </summary>
	public void ShowDailyPuzzlePopup(bool soon)
	{
		if (_popupActive) { return; }

		if (soon)
		{
			// Remembered so closing raises the daily reward event once.
			_showingDailyPuzzleSoon = true;
		}

		_currentPopup = Instantiate (dailyPuzzlePortraitPopupPrefab);
		_currentPopup.GetComponent<RectTransform>().SetParent(portraitCanvas, false);

		_currentPopupLandscape = Instantiate (dailyPuzzleLandscapePopupPrefab);
		_currentPopupLandscape.GetComponent<RectTransform>().SetParent(landscapeCanvas, false);

		if (portraitCanvas.gameObject.activeSelf) {
			_currentPopup.GetComponent<Animator> ().SetTrigger ("Appear");
		}

		if (landscapeCanvas.gameObject.activeSelf)
		{
			_currentPopupLandscape.GetComponent<Animator>().SetTrigger("Appear");
		}

		if (soon)
		{
			_currentPopup.GetComponent<DailyPuzzleViewController>().ShowAsNewPuzzleSoon();
			_currentPopupLandscape.GetComponent<DailyPuzzleViewController>().ShowAsNewPuzzleSoon();
		}
		else
		{
			_currentPopup.GetComponent<DailyPuzzleViewController>().ShowAsPuzzleSolved(dayForDaily);
			_currentPopupLandscape.GetComponent<DailyPuzzleViewController>().ShowAsPuzzleSolved(dayForDaily);
		}

		Toolbox.Instance.soundManager.PlayPopupSound();

		_popupActive = true;
	}

    public void ShowRateUsPopupWhenPossible()
    {
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.Rate;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing rate us popup");
    }

    [EasyButtons.Button]
    public void ShowRateUsPopupNow()
    {
        if (mainCanvas != null && _currentPopup == null)
        {
			Toolbox.Instance.facebookManager.RegisterEventPopupRateUsShow();

            _currentPopup = Instantiate(ratePopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    /// <summary>
    /// Returns the new roulette controller, or null when a popup is active or `mainCanvas` is
    /// missing.
    /// </summary>
    public PopupRouletteController ShowRoulettePopupNow()
	{
		if (_popupActive) { return null; }

        if (mainCanvas != null)
        {
            // Spins are topped up before the popup reads them.
            _sp.CheckIfNeedToAddNewSpins();

			_currentPopup = Instantiate(roulettePopupPrefab);
			_currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;

			_showingRoulette = true;

            PopupRouletteController c = _currentPopup.GetComponent<PopupRouletteController>();

            c.rouletteButton = currentRouletteButton;

			return c;
		}

		return null;
	}

	/// <summary>
	/// Failure notices are only queued once the tutorial is finished.
	/// </summary>
	public void ShowFailedToConnectPopupWhenPossible()
	{
		if (!_sp.TutorialFinishedAll)
		{
			return;
		}

		PopupQ poppy = new PopupQ();
		poppy.pType = PopupType.FailedToConnectToFB;

		_popupsQueue.Enqueue(poppy);
		MyDebug.Log("PopupManager: Queueing facebook failed to connect popup");
	}

	[EasyButtons.Button]
	public void ShowFailedToConnectPopup()
	{
		if (_popupActive) { return; }

		if (mainCanvas != null)
		{
			_currentPopup = Instantiate(failedToConnectPopupPrefab);
			_currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
		}
	}

	/// <summary>
	/// Clearing `shopJustClosed` here means only a shop closing after this call can suppress the
	/// offer at dequeue.
	/// </summary>
	public void ShowOfferPopupWhenPossible()
	{
		_sp.shopJustClosed = false;
        PopupQ poppy = new PopupQ();
        poppy.pType = PopupType.Offer;

        _popupsQueue.Enqueue(poppy);
        MyDebug.Log("PopupManager: Queueing special offer popup");
    }

    [EasyButtons.Button]
    public void ShowOfferPopup()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            _currentPopup = Instantiate(offerPopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);
            _currentPopup.GetComponent<OfferPopupController>().dowunUIBlockController = downUIBlockController;

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
        }
    }

    public void ShowResetProgressPopup()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
			_currentPopup = Instantiate(resetProgressPopupPrefab);
            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
        }
    }

	/// <summary>
	/// Sets the game state to `SettingsScreen` while open; `CloseCurrentPopup` restores
	/// `WaitingTurn` when it destroys a popup carrying a `PotPopupController`.
	/// </summary>
	public void ShowPotPopup(PotButtonController btnCtrl, MainSceneButtonsManager btnManager)
	{
		if (_popupActive) { return; }

		if (mainCanvas != null)
		{
            Toolbox.Instance.statePersister.gameState = Constants.GameState.SettingsScreen;

            _currentPopup = Instantiate(potPopupPrefab);
			_currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);
			_currentPopup.GetComponent<PotPopupController>().potBtnCtrl = btnCtrl;
			_currentPopup.GetComponent<PotPopupController>().btnManager = btnManager;

			Toolbox.Instance.soundManager.PlayPopupSound();

			_popupActive = true;
		}
	}

	/// <summary>
	/// First runs the action for the popup type, then closes according to the type, then always
	/// plays the popup sound.
	/// </summary>
	public void PopupYesPressed(PopupType popupType)
	{
		if (popupType == PopupType.Notification)
		{
			_sp.AskForNotificationsPermission();
		}
		else if (popupType == PopupType.Rate)
		{
		    Toolbox.Instance.facebookManager.RegisterEventPopupRateUsPressedYes();

			_sp.ShowRateUs(false);
		}
		else if (popupType == PopupType.FacebookSignIn)
		{
    		Toolbox.Instance.facebookManager.RegisterEventPopupFacebookPressedYes();

			Toolbox.Instance.facebookManager.Login();
		}
		else if (popupType == PopupType.NewHints)
		{
            // The reward pair is destroyed before the rewards are granted;
            // `_newHintsCurrentPopupType` still holds the flow that opened it.
            CloseCurrentPopupNewHints();

            NewHintsPressedYes();
        }
        else if (popupType == PopupType.VIP)
        {
            Toolbox.Instance.facebookManager.RegisterEventPopupVIPSubscrPressedYes();
        }
        else if (popupType == PopupType.FailedToConnectToFB)
        {

        }
        else if (popupType == PopupType.GotFriendsLeaves)
        {
            Toolbox.Instance.facebookManager.RegisterEventButtonGotLeavesPressed();
        }
        else if (popupType == PopupType.GotFriendsLeavesAndAskFor)
        {
            Toolbox.Instance.facebookManager.RegisterEventButtonGotAndAskLeavesPressed();
        }
        else if (popupType == PopupType.FriendsMessageSent)
        {

        }
        else if (popupType == PopupType.FriendsMessageNotSent)
        {

        }
        else if (popupType == PopupType.News)
		{
        }
        else if (popupType == PopupType.GotFriendsAskFor)
        {
            Toolbox.Instance.facebookManager.RegisterEventButtonSendFromAskForPressed();
        }
        else if (popupType == PopupType.Language)
        {
            Toolbox.Instance.facebookManager.RegisterEventButtonPressedStartLanguageSelected();
        }
        else if (popupType == PopupType.ResetProgress)
        {
            _sp.DeleteAllProgress();
        }
		else if (popupType == PopupType.Pot)
		{
            
        }

		// Pot closes without advancing the queue.
		if (popupType == PopupType.Pot)
		{
			CloseCurrentPopup(false);
		}
		else if (((popupType == PopupType.GotFriendsLeaves) || (popupType == PopupType.GotFriendsAskFor)) && needToOpenInbox)
		{
			CloseCurrentPopup(false);

			needToOpenInbox = false;

			if (OnNeedToOpenInbox != null)
			{
				OnNeedToOpenInbox();
			}
		}
		else
		{
			// After a roulette reward, the roulette popup stays open and only the flag resets. In
			// every other case the regular popup closes and the next queued request may show.
			if (!_showingNewHintsPopupFromRoulette)
			{
				CloseCurrentPopup ();
			}
			else
			{
				_showingNewHintsPopupFromRoulette = false;
			}
		}

		Toolbox.Instance.soundManager.PlayPopupSound();
	}

	/// <summary>
	/// Reward popups take priority: when either reward instance is still alive, only that pair is
	/// destroyed, and neither the queue nor the regular popup is touched.
	/// </summary>
	public void PopupClosePressed()
	{
		// The reward fields are not nulled after destruction; Unity's overloaded null check treats
		// them as null once destroyed, so later calls fall through to the other branches.
		if (_newHintsCurrentPopupPortrait != null || _newHintsCurrentPopupLandscape != null)
		{
			CloseCurrentPopupNewHints();
		}
		else if (needToOpenInbox)
		{
			CloseCurrentPopup(false);

			needToOpenInbox = false;

			if (OnNeedToOpenInbox != null)
			{
				OnNeedToOpenInbox();
			}
		}
		else if (_currentPopup != null)
		{
		    CloseCurrentPopup();
		}

		if (_showingRoulette)
		{
			_showingRoulette = false;
		}

        if (_vipPopupOpened)
        {
            if (OnVIPPopupClosed != null)
            {
                OnVIPPopupClosed();
            }
            _vipPopupOpened = false;
        }
    }

	/// <summary>
	/// The reward is looked up after the popup closes, using the slot chosen by
	/// `UpdateDayForDaily`.
	/// </summary>
	public void PopupDailyPuzzleClose()
	{
		PopupClosePressed();

		int rewardHints = _sp.DailyPuzzleRewards[dayForDaily];
		_sp.AddHint(rewardHints);

		if (downUIBlockController != null)
		{
			downUIBlockController.FlyPotionsFromDaily(rewardHints);
		}
	}

	#endregion

	#region PRIVATE METHODS

    /// <summary>
    /// Creates the portrait and landscape reward instances together, so orientation changes can
    /// show the matching one. Only instances on an active canvas get the appear trigger and
    /// `firstStarted`. The caller then switches both to its specific content.
    /// </summary>
    private void InstantinateNewHintsPopus (bool forTokens = false)
	{
		_newHintsCurrentPopupPortrait = Instantiate(newHintsPopupPrefabPortrait);
		_newHintsCurrentPopupPortrait.GetComponent<RectTransform>().SetParent(portraitCanvas, false);

		if (portraitCanvas.gameObject.activeSelf) {
			_newHintsCurrentPopupPortrait.GetComponent<Animator>().ResetTrigger("Default");
			_newHintsCurrentPopupPortrait.GetComponent<Animator> ().SetTrigger ("Appear");
            _newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController>().firstStarted = true;
        }

        _newHintsCurrentPopupLandscape = Instantiate(newHintsPopupPrefabLandscape);
		_newHintsCurrentPopupLandscape.GetComponent<RectTransform>().SetParent(landscapeCanvas, false);

		if (landscapeCanvas.gameObject.activeSelf)
		{
			_newHintsCurrentPopupLandscape.GetComponent<Animator>().ResetTrigger("Default");
			_newHintsCurrentPopupLandscape.GetComponent<Animator>().SetTrigger("Appear");
            _newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController>().firstStarted = true;
        }
		
		// `forTokens` selects the token layout instead of the hints layout before the caller's
		// specific switch.
		if (!forTokens) {
			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToHints ();
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToHints ();
		}
		else
		{
			_newHintsCurrentPopupPortrait.GetComponent<NewHintsCanvasController> ().SwitchToTokens ();
			_newHintsCurrentPopupLandscape.GetComponent<NewHintsCanvasController> ().SwitchToTokens ();
		}
	}

	/// <summary>
	/// The first counted launch stores 1; each later one reads the stored value, adds 1 and writes
	/// it back.
	/// </summary>
	private void IncrementAppStartCounter()
	{
		if (SecPlayerPrefs.SecurePlayerPrefs.HasKey (kAppStartCounterKey)) {
			_appStartCounter = SecPlayerPrefs.SecurePlayerPrefs.GetInt (kAppStartCounterKey);
		    _appStartCounter++;
		    SecPlayerPrefs.SecurePlayerPrefs.SetInt (kAppStartCounterKey, _appStartCounter);
		} else {
			SecPlayerPrefs.SecurePlayerPrefs.SetInt (kAppStartCounterKey, 1);
			_appStartCounter = 1;
		}
	}

	/// <summary>
	/// Destroys the regular popup, plus the daily popup's landscape twin if present, and releases
	/// the active gate. It then raises the daily event and runs the roulette tutorial hook, and
	/// shows the next queued request unless `showNext` is false.
	/// </summary>
	private void CloseCurrentPopup(bool showNext = true)
	{
        if (_currentPopup != null && _currentPopup.GetComponent<PotPopupController>() != null)
        {
            Toolbox.Instance.statePersister.gameState = Constants.GameState.WaitingTurn;
        }

		// During the roulette intro step, a VIP popup is destroyed after a 1 second delay instead
		// of at once.
		if (Toolbox.Instance.tutorialManager.currentTutorialStep == Constants.TutorialStep.Roulette_Intro && _vipPopupOpened)
		{
			Destroy (_currentPopup, 1f);
		}
		else
		{
			Destroy(_currentPopup);
		}

		if (_currentPopupLandscape != null) {
			Destroy(_currentPopupLandscape);
		}
		// A destroyed popup still compares non-null until the frame ends, so the reference is
		// dropped for the popups shown next in this frame.
		_currentPopup = null;

		// Released before the queue is consulted; `ShowNextPopupFromQueue` would otherwise refuse
		// to dequeue.
		_popupActive = false;

		if (_showingDailyPuzzleSoon)
		{
			_showingDailyPuzzleSoon = false;

			if (OnDailyQuestRewardScreenClosed != null)
			{
				OnDailyQuestRewardScreenClosed();
			}
		}

		// When the roulette tutorial is in its perform phase, closing any popup restricts the
		// levels scene to the first pack.
		if (Toolbox.Instance.tutorialManager.currentTutorialStep == Constants.TutorialStep.ShowRouletteTutorial_Phase2_PerformRoulette)
		{
			Toolbox.Instance.tutorialManager.LevelsSceneShowFirstPackOnly();
		}

		if (showNext)
		{
			ShowNextPopupFromQueue();
		}
	}

	/// <summary>
	/// Raises `OnNewHintsScreenClosed` and destroys both reward instances; the active gate and the
	/// queue are left untouched.
	/// </summary>
	private void CloseCurrentPopupNewHints()
	{
        if (OnNewHintsScreenClosed!= null)
        {
            OnNewHintsScreenClosed();
        }

		Destroy(_newHintsCurrentPopupPortrait);
		Destroy(_newHintsCurrentPopupLandscape);
	}

	/// <summary>
	/// Grants the reward for the current flow and fires the matching events. Nothing happens at all
	/// when `downUIBlockController` is null. On this path `OnNewHintsScreenClosed` fires a second
	/// time, after the first call from `CloseCurrentPopupNewHints`.
	/// </summary>
	private void NewHintsPressedYes()
	{
        if (downUIBlockController != null) {
        	if (_newHintsCurrentPopupType == NewHintsPopupType.Video)
        	{
        		// Uses the same slot the popup displayed: `VideoAdsDailyNumber - 1`.
        		int rewardHints = _sp.VideoADHints[_sp.VideoAdsDailyNumber - 1];
        		_sp.AddHint (rewardHints);
        		downUIBlockController.FlyPotionsFromVideo (rewardHints);
        	}
        	else if (_newHintsCurrentPopupType == NewHintsPopupType.Bag)
        	{
				// Opening a free bag counts toward missions, so missions are checked after the
				// hints are added.
				_sp.MissionOpenFreeBagNumber++;

        		int rewardHints = _sp.BagHints;
        		_sp.AddHint (rewardHints);
        		downUIBlockController.FlyPotionsFromBag (rewardHints);

				Toolbox.Instance.missionsManager.CheckMissionsForCompletition(true);
        	}
        	else if (_newHintsCurrentPopupType == NewHintsPopupType.SignIn)
        	{
        		int rewardHints = _sp.FBLoginBonusHints;
        		_sp.AddHint (rewardHints);
        		downUIBlockController.FlyPotionsFromCenter (rewardHints);
        	}
            else if (_newHintsCurrentPopupType == NewHintsPopupType.SubscriptionHints)
            {
                // Read and zeroed so the same subscription reward cannot be granted twice.
                int rewardHints = _hintsForSubscription;
                _hintsForSubscription = 0;


                _sp.NumberOfHints += rewardHints;
                // Shifts the `"CheckSubcriptionLastTime"` stamp by the negated elapsed time stored
                // at enqueue, then refreshes the hints counter without a flying animation.
                Singleton<HM.TimeManagerSingleton.TimeManager>.Instance.ResetTimeStampForKey("CheckSubcriptionLastTime", -_timePassedFromLastSubscrPeriod);

				_sp.UpdateHintsButtonNumber();
            }
            else if (_newHintsCurrentPopupType == NewHintsPopupType.RouletteHints)
			{
				int rewardHints = _lastHintsForRoulette;
                _lastHintsForRoulette = 0;

				_sp.AddHint (rewardHints);
				downUIBlockController.FlyPotionsFromCenter (rewardHints, true);

				Toolbox.Instance.missionsManager.CheckMissionsForCompletition(true);

                if (OnNewHintsForRouletteScreenClosed != null)
                {
                    OnNewHintsForRouletteScreenClosed();
                }
			}
			else if (_newHintsCurrentPopupType == NewHintsPopupType.RouletteTokens)
			{
				if (OnNewSpinsForRouletteScreenClosed != null)
				{
					OnNewSpinsForRouletteScreenClosed();
				}
			}

			// Mission rewards were credited when the popup was shown, so here only the button
			// index is passed to listeners.
			if (_newHintsCurrentPopupType == NewHintsPopupType.MissionHints)
			{
				if (OnNewHintsForMissionScreenClosed != null)
				{
					OnNewHintsForMissionScreenClosed(_missionPopupButtonIndex);
				}
			}
			else if (_newHintsCurrentPopupType == NewHintsPopupType.MissionTokens)
			{
				if (OnNewSpinsForMissionScreenClosed != null)
				{
					OnNewSpinsForMissionScreenClosed(_missionPopupButtonIndex);
				}
			}

			if (OnNewHintsScreenClosed!= null)
			{
				OnNewHintsScreenClosed();
			}
		}
	}

    /// <summary>
    /// Runs on every active-scene change, so a popup left active in the old scene cannot block the
    /// queue in the new one. The queue itself is kept.
    /// </summary>
    private void ClearFlags(Scene s1, Scene s2)
	{
		_popupActive = false;
		_showingNewHintsPopupFromRoulette = false;
		_showingRoulette = false;
	}

	/// <summary>
	/// Parents the particle to `mainCanvas` without keeping world position, then moves it to the
	/// given world position.
	/// </summary>
	private void AnimateLeafsParticle(Vector3 pos)
	{
		GameObject partObj = Instantiate(_leafParticlePrefab);
		partObj.transform.SetParent(mainCanvas, false);
		partObj.transform.position = pos;
	}

    /// <summary>
    /// The test VIP popups set a fixed state and prefab and skip analytics and `_vipPopupOpened`,
    /// so closing them does not raise `OnVIPPopupClosed`.
    /// </summary>
    [EasyButtons.Button]
    public void TestVIPPopupSubscribed()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            _currentPopup = Instantiate(vipPopupFramePrefab);

            VipPopupController vpc = _currentPopup.GetComponent<VipPopupController>();
            vpc.calledFromShop = false;
            vpc.popupState = VipPopupController.State.Subscribed;

            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    [EasyButtons.Button]
    public void TestVIPPopupFreeOnly()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            // Uses the frameless prefab with the free-trial-only state.
            _currentPopup = Instantiate(vipPopupPrefab);

            VipPopupController vpc = _currentPopup.GetComponent<VipPopupController>();
            vpc.calledFromShop = false;
            vpc.popupState = VipPopupController.State.FreeTrialOnly;

            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    [EasyButtons.Button]
    public void TestVIPPopupStart()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            // Builds the same frameless, free-trial-only popup as `TestVIPPopupFreeOnly`.
            _currentPopup = Instantiate(vipPopupPrefab);

            VipPopupController vpc = _currentPopup.GetComponent<VipPopupController>();
            vpc.calledFromShop = false;
            vpc.popupState = VipPopupController.State.FreeTrialOnly;

            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    [EasyButtons.Button]
    public void TestVIPPopupAll()
    {
        if (_popupActive) { return; }

        if (mainCanvas != null)
        {
            // Uses the framed prefab with every subscription option offered.
            _currentPopup = Instantiate(vipPopupFramePrefab);

            VipPopupController vpc = _currentPopup.GetComponent<VipPopupController>();
            vpc.calledFromShop = false;
            vpc.popupState = VipPopupController.State.AllSubscriptions;

            _currentPopup.GetComponent<RectTransform>().SetParent(mainCanvas, false);

            Toolbox.Instance.soundManager.PlayPopupSound();

            _popupActive = true;
        }
    }

    #endregion
}
