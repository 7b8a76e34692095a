/*
 * Connects the game to the Facebook SDK. It initialises the SDK, handles login and logout, loads
 * the player's friends and own profile, and exchanges "send" and "askfor" app requests, reporting
 * outcomes through C# events. After login, control runs in one chain: AfterLoginActions,
 * GetUserFriends, GetUserFriendsCallback, GetUser, GetUserCallback, GetFriendsFBRequests,
 * FBGetRequestsCallback and finally ProcessIncomingRequests, so the friend list exists before the
 * player's own entry is added and before requests are fetched. Incoming requests are stored in a
 * RequestsInfo cache persisted through SecurePlayerPrefs, and the two pending flags are recomputed
 * from it. The class also drives parseManager login and logs analytics through FB.LogAppEvent,
 * which every RegisterEvent method skips in debug builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using Facebook.Unity;
using VoxelBusters.NativePlugins;

// Facebook integration class
public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Event names passed to FB.LogAppEvent. The string itself is what gets reported, so editing
	/// one reports that action under a different event name.
	/// </summary>
	const string kEventVideoViewed = "VideoADShow";
	const string kEventAppClosed = "AppClosed";
	const string kEventAppPaused = "AppPaused";
	const string kEventSubscriptionBought = "SubscriptionBought";
	const string kEventScoreFBShared = "ScoreFBShared";
	const string kEventScoreTwiShared = "ScoreTwiShared";
	const string kEventLevelPackUnlocked = "LevelPackUnlocked";
	const string kEventTutorialStarted = "TutorialStarted";
	const string kEventTutorialFinished = "TutorialFinished";
	const string kEventTutorialStepStarted = "TutorialStepStarted";
	const string kEventLevelStarted = "LevelStarted";
	const string kEventLevelFinished = "LevelFinished";
	const string kEventLevelDailyStarted = "LevelDailyStarted";
	const string kEventLevelDailyFinished = "LevelDailyFinished";
	const string kEventButtonPressedPlay = "ButtonPressed-Play";
	const string kEventButtonPressedStartFBConnect = "ButtonPressed-StartSceneFBConnect";
	const string kEventButtonPressedDaily = "ButtonPressed-Daily";
	const string kEventButtonPressedBag = "ButtonPressed-Bag";
	const string kEventButtonPressedVideo = "ButtonPressed-Video";
	const string kEventButtonPressedShopMenu = "ButtonPressed-ShopMenu";
	const string kEventButtonPressedInGameShop = "ButtonPressed-InGameShop";
	const string kEventButtonPressedGotLeaves = "ButtonPressed-GotLeaves";
	const string kEventButtonPressedGotAndAskLeaves = "ButtonPressed-GotAndAskLeaves";
	const string kEventButtonPressedSendLeavesFromAskForPopup = "ButtonPressed-SendLeavesFromAskForPopup";
	const string kEventButtonPressedSendLeavesFromMenu = "ButtonPressed-SendLeavesFromMenu";
	const string kEventButtonPressedAskLeavesFromMenu = "ButtonPressed-AskLeavesFromMenu";
	const string kEventButtonPressedSwap = "ButtonPressed-Swap";
	const string kEventButtonPressedStartLanguageSelected = "ButtonPressed-StartLanguageSelected";
	const string kEventButtonPressedStartLanguageClosed = "ButtonPressed-StartLanguageClosed";
	const string kEventButtonPressedAbout = "ButtonPressed-About";
	const string kEventButtonPressedSettings = "ButtonPressed-Settings";
	const string kEventButtonRouletteOpened = "Roulette-Opened";
	const string kEventButtonRouletteStartSpin = "Roulette-StartSpin";
	const string kEventButtonFBConnected = "FB-Connected";
	const string kEventButtonFBDisconnected = "FB-Disconnected";
	const string kEventButtonFBInvited = "FB-Invited";
	const string kEventButtonWinNext = "WinScene-Next";
	const string kEventButtonWinMap = "WinScene-Map";
	const string kEventButtonWinRestart = "WinScene-Restart";
	const string kEventButtonBookmarkOpened = "Bookmark-Opened";
	const string kEventButtonBookmarkPostFB = "Bookmark-PostFB";
	const string kEventButtonBookmarkPostTwi = "Bookmark-PostTwi";
	const string kEventButtonBookmarkPostEP = "Bookmark-PostEP";
	const string kEventButtonLeadersGC = "Leaderboard-GC";
	const string kEventButtonLeadersFB = "Leaderboard-FB";
	const string kEventButtonLeadersEP = "Leaderboard-EP";
	const string kEventLunchedNotifyPressed = "NotifyPressed";
	const string kEventSpecialOpened = "SpecialOffer-Opened";
	const string kEventSpecialChangedUserStatus = "SpecialOffer-ChangeUserStatus";
	const string kEventSpecialBuyPressed = "SpecialOffer-BuyPressed";
	const string kEventMissionsOpened = "Missions-Opened";
	const string kEventMissionsClaim = "Missions-Claim";
	const string kEventLanguageChanged = "LanguageChanged";
	const string kEventHintUsed = "HintUsed";
	const string kEventNotificationsEnabled = "NotificationsEnabled";
	const string kEventShopInApp = "ButtonPressed-ShopInApp";
	const string kEventInGameRestart = "ButtonPressed-InGameRestart";
	const string kEventInGameDailyRestart = "ButtonPressed-InGameDailyRestart";
	const string kEventPopupRateUsShow = "Popup-RateUs-Show";
	const string kEventPopupNewsShow = "Popup-News-Show";
	const string kEventPopupFacebookShow = "Popup-Facebook-Show";
	const string kEventPopupSubscrShow = "Popup-VIPSubscr-Show";
	const string kEventPopupLangSelectionShow = "Popup-LangSelection-Show";
	const string kEventPopupRateUsPressedYes = "Popup-RateUs-PressedYes";
	const string kEventPopupFacebookPressedYes = "Popup-Facebook-PressedYes";
	const string kEventPopupSubscrPressedYes = "Popup-VIPSubscr-PressedYes";
	const string kEventBonusPotEnabled = "BonusPot-Enabled";
	const string kEventBonusPotGotBonus = "BonusPot-GotBonus";
	const string kEventBonusPotGotHints = "BonusPot-GotHints";
	const string kEventLevelCannonBeSolved = "InGame-LevelCannonBeSolved";
	const string kEventInAppServerFailed = "InApp-ServerFailed";
	const string kEventInAppCheckFailed = "InApp-CheckFailed";
	const string kEventStartSubscriptionPressedClose = "Subscription-StartSubscriptionPressedClose";
	const string kEventStartSubscriptionPressedWeek = "Subscription-StartSubscriptionPressedWeek";

	/// <summary>
	/// Subscribers are optional: each event is raised only after a null check. onLogin receives
	/// true only on the first login ever recorded by statePersister (see AfterLoginActions).
	/// </summary>
	public event System.Action onGotFriendsData;
	public event System.Action onGotRequests;
	public event System.Action<bool> onLogin;
	public event System.Action onLoginCanceled;
	public event System.Action onLoginError;
	public event System.Action<string[]> onSentAskFor;
	public event System.Action onNotSentAskFor;
	public event System.Action<string[]> onSentLeaves;
	public event System.Action onNotSentLeaves;
	public event System.Action onLogout;

	/// <summary>
	/// Sent as the data value of outgoing app requests and compared with the "data" field of
	/// incoming ones, which is how ProcessIncomingRequests tells a "send" request from an "askfor"
	/// request. Both sides must use the same value.
	/// </summary>
	const string FB_SEND_LEAVES_OBJECT_ID_NEW = "880104458811000";
	const string FB_SEND_ASKFOR_OBJECT_ID_NEW = "1085943508208142";

	/// <summary>
	/// PlayerPrefs key under which the serialised RequestsInfo cache is stored and read back.
	/// </summary>
	const string kRequestsDataCachePrefs = "RequestsDataCache";

	// Request strings
	const string kFBGetFriendsRequest = "me/friends?fields=id,name,picture.type(large)";
	const string kFBGetmeRequest = "me?fields=id,name,picture.type(large)";
	const string kFBGetAppRequests = "me/apprequests?fields=id,from,data,object";

	#region Public Variables

	/// <summary>
	/// Gates both LoginToParseAsFBUser and LoginToParseAsAnonymous; when false, neither calls
	/// parseManager.
	/// </summary>
	public bool loginToParse = true;

	public ParseManager parseManager;

	#endregion


	#region Private   Variables

	/// <summary>
	/// Cache of requests already handled, keyed by request id. It is created in
	/// LoadRequestsFromDisk from Start and is consulted so that a request seen again on a later
	/// fetch is not counted twice.
	/// </summary>
	RequestsInfo _requestsCache;

	/// <summary>
	/// Read permissions requested by Login. GetUserFriends queries friends only if "user_friends"
	/// is among the permissions actually granted.
	/// </summary>
	List <string> _perms = new List<string>() {
		"public_profile",
		"user_friends",
    };

	/// <summary>
	/// Friend entries holding "name", "id" and "picurl". The list is rebuilt on each successful
	/// friends fetch, and the player's own entry is appended afterwards. It stays null until the
	/// first fetch succeeds, and SendFriendLeaves does nothing while it is null.
	/// </summary>
	List<Dictionary<string, object>> _userAppFriends;
	Dictionary<string, object> _user;
	/// <summary>
	/// Leaves amount for the send in progress. It takes a new value only when it is zero and goes
	/// back to zero when a send succeeds.
	/// </summary>
	int _leavesToSend;
	/// <summary>
	/// Raw Graph request dictionaries from the latest non-empty fetch; each fetch replaces the
	/// whole list.
	/// </summary>
	List<Dictionary<string, object>> _incomingRequests;

	/// <summary>
	/// Set directly by ProcessIncomingRequests and overwritten from the cache by
	/// UpdatePendingState.
	/// </summary>
	bool _pendingAskForRequests;
	bool _pendingSendRequests;
	
	string _userName;

	/// <summary>
	/// Takes effect only in debug builds: when false there, DeleteIncomingRequests returns without
	/// deleting anything on the server.
	/// </summary>
	[Header("Tests")]
	[SerializeField] bool deleteIncomingRequests = true;
	#endregion

	#region Public Properties

	public List<Dictionary<string, object>> UserAppFriends { get { return _userAppFriends; } }

	public bool UserLoggedIn {
		get {
			return FB.IsLoggedIn;
		}
	}

	/// <summary>
	/// Null whenever the SDK reports no login, so callers must handle a missing id.
	/// </summary>
	public string UserID {
		get {
			if (UserLoggedIn) {
				return AccessToken.CurrentAccessToken.UserId;
			} else {
				return null;
			}
		}
	}

	/// <summary>
	/// Assigned only in GetUserCallback, so it is null until the player's own profile has loaded.
	/// </summary>
	public string UserName {
		get {
			return _userName;
		}
	}

	public bool PendingAskForRequests {
		get {
			return _pendingAskForRequests;
		}
	}

	public bool PendingSendRequests {
		get {
			return _pendingSendRequests;
		}
	}

	#endregion 

	#region LifeCycle

	/// <summary>
	/// The object is kept alive across scene loads and registers itself in Toolbox. FB.Init runs
	/// only when the SDK is not yet initialised. Otherwise only ActivateApp is called, InitCallback
	/// does not run, and so the login chain is not started from here.
	/// </summary>
	void Awake () {
		DontDestroyOnLoad (gameObject);
		Singleton<Toolbox>.Instance.facebookManager = this;
		if (!FB.IsInitialized)
		{
			FB.Init (InitCallback, OnHideUnity);
		}
		else
		{
			FB.ActivateApp ();
		}
	}

	void OnEnable()
	{
		// These subscriptions are paired with the removals in OnDisable. If specialOfferManager is
		// null when the object is enabled, the discount listener is not added at all.
		NotificationService.DidLaunchWithLocalNotificationEvent += RegisterEventLunchNotify;
		if (Singleton<Toolbox>.Instance.specialOfferManager != null)
		{
			Singleton<Toolbox>.Instance.specialOfferManager.onNewDiscountStarted.AddListener(RegisterEventSpecialStateChanged);
		}
	}

	void OnDisable()
	{
		NotificationService.DidLaunchWithLocalNotificationEvent -= RegisterEventLunchNotify;
		if (Singleton<Toolbox>.Instance != null && Singleton<Toolbox>.Instance.specialOfferManager != null)
		{
			Singleton<Toolbox>.Instance.specialOfferManager.onNewDiscountStarted.RemoveListener(RegisterEventSpecialStateChanged);
		}
	}

	#endregion

	void Start()
	{
		// Loads the saved request cache so the pending flags reflect earlier sessions before any
		// network reply arrives.
		LoadRequestsFromDisk();


	}

	#region Init FB

	/// <summary>
	/// If the SDK comes up with a stored login, the full after-login chain runs. If it is not
	/// logged in, or initialisation failed, the backend login falls back to an anonymous user.
	/// </summary>
	void InitCallback()
	{
		
		if (FB.IsInitialized)
		{
			FB.ActivateApp();

			if (FB.IsLoggedIn)
			{
				AfterLoginActions();
			}
			else
			{
				LoginToParseAsAnonymous();
			}
		}
		else
		{
			MyDebug.LogWhite("FB: Failed to Initialize the Facebook SDK");
			LoginToParseAsAnonymous();
		}
	}

	/// <summary>
	/// Freezes game time while SDK UI hides the game and restores normal speed when the game is
	/// shown again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0; // pause game
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	#endregion

	#region Login

	/// <summary>
	/// Success is judged by FB.IsLoggedIn rather than by fields of the result. A cancel raises only
	/// onLoginCanceled. Any other failure raises onLoginError and queues the failed-to-connect
	/// popup, then asks the popup manager to show the next queued popup.
	/// </summary>
	void AuthCallback(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			MyDebug.LogWhite("FacebookManager: fbID " + token.UserId);

			AfterLoginActions();
			return;
		}

		if (result.Cancelled)
		{
			MyDebug.LogWhite("FacebookManager: User cancelled login: " + result.Error);

			if (onLoginCanceled != null) onLoginCanceled();
		}
		else
		{
			if (onLoginError!= null) onLoginError();
			Singleton<Toolbox>.Instance.popupManager.ShowFailedToConnectPopupWhenPossible();
			Singleton<Toolbox>.Instance.popupManager.ShowNextPopupFromQueue();
		}
	}

	/// <summary>
	/// NotifyLogin runs before FBLoginAchieved is set, so listeners receive true only on the very
	/// first login and false afterwards. Swapping the two steps would make every login look like a
	/// repeat.
	/// </summary>
	void AfterLoginActions()
	{
		NotifyLogin();

		if (!Singleton<Toolbox>.Instance.statePersister.FBLoginAchieved)
		{
			Singleton<Toolbox>.Instance.statePersister.FBLoginAchieved = true;
		}

		GetUserFriends();
	}

	#endregion

	#region Router methods for app

	/// <summary>
	/// Reached only from GetUserFriendsCallback, after _userAppFriends has been built, which
	/// GetUserCallback relies on.
	/// </summary>
	void GetUser() 
	{
		if (FB.IsLoggedIn)
		{
			FB.API(kFBGetmeRequest, HttpMethod.GET, GetUserCallback);
		}
	}

	/// <summary>
	/// On success this builds _user and stores the name, then appends the player's entry to the
	/// friend list, hands that list to parseManager, logs into the backend as the Facebook user,
	/// and raises onGotFriendsData. On failure it only logs an error.
	/// </summary>
	void GetUserCallback(IGraphResult result) 
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			_user = new Dictionary<string, object>();
			IDictionary<string, object> rd = result.ResultDictionary;
			string name = rd["name"] as string;
			string fbid = rd["id"] as string;
			_userName = name;
			string picurl;
			// A silhouette picture gets an empty picurl instead of the SDK's placeholder URL.
			if ((bool)((rd["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["is_silhouette"])
			{
				picurl = string.Empty;
			}
			else
			{
				picurl = ((rd["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"] as string;
			}
			_user.Add("name", name);
			_user.Add("id", fbid);
			_user.Add("picurl", picurl);
			MyDebug.Log("FB: Self user loaded");
			foreach (Dictionary<string, object> friend in _userAppFriends)
			{
				if (friend["id"] == _user["id"])
				{
					_userAppFriends.Remove(friend);
				}
			}
			_userAppFriends.Add(_user);
			if (parseManager != null)
			{
				parseManager.fbFriends = _userAppFriends;
				LoginToParseAsFBUser();
			}

			if (onGotFriendsData != null) onGotFriendsData();
		}
		else
		{
			MyDebug.LogWhite("FB: Error while getting user or user already got: " + result.Error);
		}

		// Requests are fetched whether or not the profile lookup succeeded.
		GetFriendsFBRequests();
	}

	/// <summary>
	/// This is where the post-login chain begins. Without the user_friends grant only a log line is
	/// written, and the player's profile and incoming requests are not loaded by this chain.
	/// </summary>
	void GetUserFriends() 
	{
		if (FB.IsLoggedIn)
		{
			bool perm = false;
			foreach (string perms in AccessToken.CurrentAccessToken.Permissions)
			{
				if (perms == "user_friends")
				{
					FB.API(kFBGetFriendsRequest, HttpMethod.GET, GetUserFriendsCallback);
					perm = true;
					break;
				}
			}
			if (!perm){
				MyDebug.LogWhite("FB: No user_friends permission granted");
			}
		}
	}

	/// <summary>
	/// Replaces the friend list with one entry per returned friend, then continues to the player's
	/// own profile. On error the chain stops here and the previous list is left unchanged.
	/// </summary>
	void GetUserFriendsCallback(IGraphResult result) 
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			_userAppFriends = new List<Dictionary<string, object>>();
			List<object> datalist = (List<object>)result.ResultDictionary["data"];
			foreach(object obj in datalist)
			{
				var rd = obj as Dictionary<string, object>;
				string name = rd["name"] as string;
				string fbid = rd["id"] as string;
				string picurl;
				if ((bool)((rd["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["is_silhouette"])
				{
					picurl = string.Empty;
				}
				else
				{
					picurl = ((rd["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"] as string;
				}
				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("name", name);
				dict.Add("id", fbid);
				dict.Add("picurl", picurl);
				_userAppFriends.Add(dict);
			}
			MyDebug.LogWhite("FB: User friends loaded, loading self name and picture");

			GetUser();
		}
		else
		{
			MyDebug.LogWhite("FB: Error while getting user friends: " + result.Error);
		}
	}

    #endregion

    #region Callbacks

    /// <summary>
    /// Counts as success only if the request was not cancelled and Error is null. Cancel and error
    /// both raise onNotSentAskFor; only the log line differs.
    /// </summary>
    void FBSendAskForCallback(IAppRequestResult result)
    {
        if (!result.Cancelled && result.Error == null)
        {
            MyDebug.LogWhite("FB: Ask for sent successfully");
            NotifySendAskFor(result);
        }
        else if (result.Cancelled)
        {
            MyDebug.LogWhite("FB: User cancelled sending Ask for");

            if (onNotSentAskFor != null) onNotSentAskFor();
        }
        else
        {
            MyDebug.LogWhite("FB: Error sending Ask for");
            if (onNotSentAskFor != null) onNotSentAskFor();
        }
    }

    /// <summary>
    /// A successful send resets _leavesToSend so the next SendFriendLeaves call takes its own
    /// amount. Cancel or error raises onNotSentLeaves.
    /// </summary>
    void FBSendLeavesCallback(IAppRequestResult result)
    {
        if (!result.Cancelled && result.Error == null)
        {
            MyDebug.LogWhite("FB: Request SendLeaves sent successfully");
            _leavesToSend = 0;
            NotifySendSent(result);
        }
        else
        {
            if (onNotSentLeaves != null) onNotSentLeaves();
        }
    }

    /// <summary>
    /// Only logs the outcome. A failed delete leaves the request on the server, where the cache
    /// check in ProcessIncomingRequests skips it on the next fetch.
    /// </summary>
    void FBDeleteRequestsCallback(IGraphResult result) 
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			MyDebug.LogWhite("FB: Success deleting request");
		}
		else
		{
			MyDebug.LogWhite("FB: Error deleting request! : " + result.Error);
		}
	}

	/// <summary>
	/// Errors are ignored without a log line. An empty result list processes and deletes nothing,
	/// and leaves _incomingRequests unchanged.
	/// </summary>
	void FBGetRequestsCallback(IGraphResult result) {
		if (string.IsNullOrEmpty(result.Error))
		{
			MyDebug.LogWhite("FB: Success checking requests");
			List<object> datalist = result.ResultDictionary["data"] as List<object>;
			MyDebug.LogWhite("FB: " + datalist.Count + " requests recieved");
			if (datalist.Count > 0)
			{
				_incomingRequests = new List<Dictionary<string, object>>();
				for (int i=0;i<datalist.Count;i++)
				{
					var rd = (Dictionary<string,object>)datalist[i];
					_incomingRequests.Add(rd);
				}
				ProcessIncomingRequests();
				
			}

		}
	}

	/// <summary>
	/// Every request id is queued for server deletion, including ids already cached and ids whose
	/// data matches neither known value. Only new, recognised requests are added to the cache:
	/// "send" with a value of 1, "askfor" with 0. For example, with one cached request, one new
	/// send and one unrecognised request, all three are deleted, one cache entry is added, and
	/// onGotRequests fires once.
	/// </summary>
	void ProcessIncomingRequests()
	{
		bool newRequestsRecieved = false;
		List<string> requestIDsToRemove = new List<string>();

		for (int i = 0; i < _incomingRequests.Count; i++)
		{
			Dictionary<string, object> newrequest = _incomingRequests[i];
			if (newrequest.ContainsKey("id"))
			{
				string requestid = newrequest["id"] as string;
				requestIDsToRemove.Add(requestid);

				if (requestid != null && _requestsCache.ContainsKey(requestid))
				{
					continue;
				}

				if (requestid == null)
				{
					continue;
				}

				bool isNewRequest = false;
				string from = string.Empty;
				int valueDelta = 0;
				string requestType = "send";

				// The sender's id is taken from the nested from.id entry and stored with the
				// request in the cache.
				var fromData = newrequest["from"] as Dictionary<string, object>;
				from = fromData["id"] as string;

				if ((newrequest["data"] as string) == FB_SEND_LEAVES_OBJECT_ID_NEW)
				{
					valueDelta = 1;
					requestType = "send";
					isNewRequest = true;

					// Set here immediately; UpdatePendingState then recomputes both flags from the
					// whole cache.
					_pendingSendRequests = true;
					newRequestsRecieved = true;
				}

				if ((newrequest["data"] as string) == FB_SEND_ASKFOR_OBJECT_ID_NEW)
				{
					requestType = "askfor";
					isNewRequest = true;

					_pendingAskForRequests = true;
					newRequestsRecieved = true;
				}

				if (isNewRequest)
				{
					_requestsCache.Add(requestid, from, valueDelta, requestType);
				}
			}
		}

		// Recompute, save and notify happen only when at least one new recognised request arrived,
		// so listeners see flags that already include it.
		if (newRequestsRecieved)
		{
			UpdatePendingState();

			SaveLoadedRequestsToDisk();

			NotifyNewRequests();
		}
		// Runs even when nothing was new, so requests handled in earlier sessions are also removed
		// from the server.
		DeleteIncomingRequests(requestIDsToRemove);

	}

	/// <summary>
	/// The number of recipients in result.To is passed on as the invited-friends analytics value.
	/// </summary>
	void FBInviteCallback(IAppRequestResult result)
	{
		if (!result.Cancelled && result.Error == null)
		{
			MyDebug.LogWhite("FB: Invite success");
			int friendsInvited = result.To.Count();
			RegisterEventFBInvited(friendsInvited);
		}
		else
		{
			MyDebug.LogWhite("FB: Invite error!");
		}
	}

    #endregion



    #region Cache Operations

    /// <summary>
    /// RequestsInfo parses the saved string, and the pending flags are recomputed from it
    /// immediately.
    /// </summary>
    void LoadRequestsFromDisk()
	{
		string loadString = SecPlayerPrefs.SecurePlayerPrefs.GetString(kRequestsDataCachePrefs);

		_requestsCache = new RequestsInfo(loadString);

		UpdatePendingState();
	}

	/// <summary>
	/// Serialises the whole cache and overwrites the stored copy under the same key.
	/// </summary>
	void SaveLoadedRequestsToDisk()
	{
		string saveString = _requestsCache.SaveToString();
		SecPlayerPrefs.SecurePlayerPrefs.SetString(kRequestsDataCachePrefs, saveString);
	}

    #endregion

    #region Functional

    void FBShareResult(IShareResult result)
    {
        MyDebug.Log("FB: " + result.RawResult + ":" + result.PostId);
    }

    /// <summary>
    /// Does nothing until the SDK is initialised. dontShowPopupsNoFocus is set before the SDK login
    /// dialog opens, and the outcome arrives in AuthCallback.
    /// </summary>
    public void Login()
    {
        if (FB.IsInitialized)
        {
            RegisterEventButtonFBConnected();
            Singleton<Toolbox>.Instance.statePersister.dontShowPopupsNoFocus = true;
            FB.LogInWithReadPermissions(_perms, AuthCallback);
        }
    }

    /// <summary>
    /// The analytics event is logged even when no one is logged in. Backend disconnect and onLogout
    /// happen only for an active login. The friend list and request cache are left as they are.
    /// </summary>
    public void Logout()
    {
        RegisterEventButtonFBDisconnected();
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            parseManager.DisconnectFacebook();
            NotifyLogout();
        }
    }

    /// <summary>
    /// Passes the current user id and token string, with an empty third argument. This assumes a
    /// current access token exists, as it does when called from GetUserCallback.
    /// </summary>
    public void LoginToParseAsFBUser()
    {
        if (loginToParse && parseManager != null)
        {
            parseManager.LoginWithFacebookUser(AccessToken.CurrentAccessToken.UserId,AccessToken.CurrentAccessToken.TokenString,string.Empty);
        }
    }

    public void LoginToParseAsAnonymous()
    {
        if (loginToParse && parseManager != null)
        {
            parseManager.LoginAsAnonUser();   
        }
    }

	/// <summary>
	/// Both flags are overwritten from the cache's current contents, so pending state set earlier
	/// without a cache entry is cleared.
	/// </summary>
	public void UpdatePendingState()
	{
		MyDebug.LogWhite("Facebook manager: Checking saved requests");
		_pendingAskForRequests = _requestsCache.IsAskForRequests();
		_pendingSendRequests = _requestsCache.IsSendRequests();

		if (_pendingAskForRequests || _pendingSendRequests)
		{
			MyDebug.LogWhite("Facebook manager: There are requests!");
		}
	}

	/// <summary>
	/// No recipient list is given, and the "app_non_users" filter limits the SDK's friend picker to
	/// friends who do not use the app. The result goes to FBInviteCallback.
	/// </summary>
	public void InviteFriends()
	{
		if (UserLoggedIn)
		{
			string message = I2.Loc.ScriptLocalization.UI.FBInviteMessage;
			List<object> filters = new List<object>();
			filters.Add("app_non_users");
			FB.AppRequest( message, null,filters, null,  null, string.Empty, "Wizard's words", FBInviteCallback);
		}
	}

	/// <summary>
	/// Public, so callers can refresh requests outside the login chain; the reply goes through
	/// FBGetRequestsCallback and ProcessIncomingRequests.
	/// </summary>
	public void GetFriendsFBRequests()
	{
		if (UserLoggedIn)
		{
			MyDebug.Log("FB: Getting friends requests");
			FB.API(kFBGetAppRequests, HttpMethod.GET, FBGetRequestsCallback);
		}
	}

	/// <summary>
	/// Issues one Graph DELETE per id, using the path "/" plus the id. Each reply only produces a
	/// log line.
	/// </summary>
	public void DeleteIncomingRequests(List<string> requestsIds)
	{
		if (UnityEngine.Debug.isDebugBuild && !deleteIncomingRequests)
		{
			// Testing logic
			return;
		}

		MyDebug.Log("FB: Trying to delete incoming requests");
		MyDebug.Log("FB: Deleting  " + requestsIds.Count + " incoming requests");
		for (int i = 0; i < requestsIds.Count; i++)
		{
			FB.API("/"+requestsIds[i], HttpMethod.DELETE, FBDeleteRequestsCallback);
		}
	}

	/// <summary>
	/// Sends Ask For Request
	/// </summary>
	public void SendFriendAskFor(List<string> fbIDs)
	{
		// A null or empty list returns before any dialog is opened or any log line is written.
		if (fbIDs == null || fbIDs.Count == 0)
		{
			return;
		}

		// Removes duplicates while keeping first-seen order; for example, [a, b, a] becomes [a,
		// b]. The log line below still reports the original count.
		List<string> uniqIds = new List<string>();
		for (int i=0;i<fbIDs.Count;i++)
		{
			if (uniqIds.Contains(fbIDs[i]))
			{
				continue;
			}
			else
			{
				uniqIds.Add(fbIDs[i]);
			}
		}
		if (UserLoggedIn)
		{
			MyDebug.LogWhite("FB: Trying to send ask for to " + fbIDs.Count + " friends");
			FB.AppRequest(
							I2.Loc.ScriptLocalization.UI.HereIsAskFor,
							uniqIds, 
							null, 
							null, 
							null, 
							FB_SEND_ASKFOR_OBJECT_ID_NEW,
							"Wizard's words",
							FBSendAskForCallback
						);
		}
	}

	/// <summary>
	/// Sends Leaves Request
	/// </summary>
	public void SendFriendLeaves(List<string> ids, int leaves = 1)
	{
		// Does nothing until the friend list has been loaded at least once.
		if (_userAppFriends == null)
		{
			return;
		}

		// An amount is taken only when none is in progress. For example, a call with leaves 3
		// while an earlier amount of 1 is still set keeps 1. A call with leaves 0 while nothing is
		// set leaves it at 0 and goes to the else branch. The amount is not included in the
		// request; it only gates the send and appears in the log.
		if (_leavesToSend == 0)
		{
			_leavesToSend = leaves;
		}
		
		if (UserLoggedIn && _leavesToSend != 0)
		{
			MyDebug.LogWhite("FB: Trying to send " + leaves.ToString() + " leaves to " + ids.Count + " friends");
			FB.AppRequest(
							I2.Loc.ScriptLocalization.UI.HereIsAskFor,
							ids,
							null,
							null,
							null,
							FB_SEND_LEAVES_OBJECT_ID_NEW,
							"Wizard's words",
							FBSendLeavesCallback
						);
		}
		else
		{
			MyDebug.LogWhite("FB: User not logged in, Error sending leaves, next try in 20 seconds");
		}
	}

	/// <summary>
	/// Get FB IDs from cached requests
	/// </summary>
	public string[] GetFriendsSendIds(out int leavesNumber)
	{
		// The cache returns the sender ids of pending "send" requests and reports the leaves total
		// through leavesNumber.
		return _requestsCache.GetPendingRequestsFriendsIds("send", out leavesNumber);
	}

	/// <summary>
	/// Get FB IDs from cached requests
	/// </summary>
	public string[] GetFriendsAskForIds()
	{
		// The cache reports a count here too, but it is discarded for "askfor" requests.
		int leavesNumber;
		return _requestsCache.GetPendingRequestsFriendsIds("askfor", out leavesNumber);

	}

	/// <summary>
	/// Removes the cached "send" entries and saves the cache. The pending flags keep their old
	/// values until UpdatePendingState runs.
	/// </summary>
	public void ClearSavedSendRequests()
	{
		_requestsCache.RemovePendingRequests("send");
		SaveLoadedRequestsToDisk();
	}

	public void ClearSavedAskForRequests()
	{
		_requestsCache.RemovePendingRequests("askfor");
		SaveLoadedRequestsToDisk();
	}
	#endregion

	#region Event registration

	/// <summary>
	/// Like every RegisterEvent method, this returns early in debug builds, so app events are sent
	/// only from release builds.
	/// </summary>
	public void RegisterEventStartSubscriptionPressedWeek()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventStartSubscriptionPressedWeek);
	}

	public void RegisterEventStartSubscriptionPressedClose()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventStartSubscriptionPressedClose);
	}

	public void RegisterEventSubscriptionBought()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventSubscriptionBought);
	}

	public void RegisterEventVideoAD()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventVideoViewed);
	}

	/// <summary>
	/// levelindex is pack × 10 + level; for example, pack 3 level 4 gives 34. Pack, level, hint
	/// count and scene name are attached as parameters.
	/// </summary>
	public void RegisterEventAppClosed(int lp, int lev, int hints, string scene)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		Dictionary<string, object> cData = new Dictionary<string, object>();
		cData.Add("pack", lp);
		cData.Add("level", lev);
		cData.Add("levelindex", lp * 10 + lev);
		cData.Add("hints", hints);
		cData.Add("scene",scene);
		FB.LogAppEvent(kEventAppClosed, null, cData);
	}

	/// <summary>
	/// Same parameters and levelindex formula as RegisterEventAppClosed, under the paused event
	/// name.
	/// </summary>
	public void RegisterEventAppPaused(int lp, int lev, int hints, string scene)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		Dictionary<string, object> cData = new Dictionary<string, object>();
		cData.Add("pack", lp);
		cData.Add("level", lev);
		cData.Add("levelindex", lp * 10 + lev);
		cData.Add("hints", hints);
		cData.Add("scene",scene);
		FB.LogAppEvent(kEventAppPaused, null, cData);
	}


	public void RegisterEventTutorialFinished()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventTutorialFinished);
	}

	public void RegisterEventLevelPackUnlocked(int lp)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("levelPack", lp);
		FB.LogAppEvent(kEventLevelPackUnlocked, null, eventData );
	}

	public void RegisterEventTutorialStepStarted(int step)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("step", step);
		FB.LogAppEvent(kEventTutorialStepStarted, null, eventData );
	}

	public void RegisterEventLevelStarted(int lp, int lev)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		// Language index and current hint count are read from statePersister when the event is
		// logged, not passed in by the caller.
		var eventData = new Dictionary<string, object>();  
		eventData.Add("pack", lp);
		eventData.Add("level", lev);
		eventData.Add("levelindex", lp * 10 + lev);
		eventData.Add("language", Singleton<Toolbox>.Instance.statePersister.LanguageIndex);
		eventData.Add("hints", Singleton<Toolbox>.Instance.statePersister.NumberOfHints);
		FB.LogAppEvent(kEventLevelStarted, null, eventData );
	}

	public void RegisterEventLevelFinished(int lp, int lev)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("pack", lp);
		eventData.Add("level", lev);
		eventData.Add("levelindex", lp * 10 + lev);
		eventData.Add("language", Singleton<Toolbox>.Instance.statePersister.LanguageIndex);
		FB.LogAppEvent(kEventLevelFinished, null, eventData );

		// The AnalyticsManager match counter sits after the debug-build return, so it is
		// incremented only in release builds.
		SingletonMonoBehaviour<AnalyticsManager>.Instance.IncreaseEventCounterAndLogOnValues(PGAnalyticsKeys.MATCHES_COUNT, PGAnalyticsKeys.MATCHES_COUNT_TRIGGERS, false);
	}

	public void RegisterEventLevelDailyStarted(int day)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("day", day);
		eventData.Add("language", Singleton<Toolbox>.Instance.statePersister.LanguageIndex);
		FB.LogAppEvent(kEventLevelDailyStarted, null, eventData );
	}

	public void RegisterEventLevelDailyFinished(int day)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("day", day);
		eventData.Add("language", Singleton<Toolbox>.Instance.statePersister.LanguageIndex);
		FB.LogAppEvent(kEventLevelDailyFinished, null, eventData );
	}

	public void RegisterEventButtonPlayPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		// Attaches the session counter as read from statePersister when the button is pressed.
		Dictionary<string, object> eventData;
		eventData = new Dictionary<string, object>();  
		eventData.Add("sessionCounter", Singleton<Toolbox>.Instance.statePersister.SessionCounter);
		FB.LogAppEvent(kEventButtonPressedPlay, null, eventData );
	}

	public void RegisterEventButtonStartFBConnectPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedStartFBConnect);
	}

	public void RegisterEventButtonDailyPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedDaily);
	}

	public void RegisterEventButtonBagPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedBag);
	}

	public void RegisterEventButtonVideoPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedVideo);
	}

	public void RegisterEventButtonShopMenuPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedShopMenu);
	}

	public void RegisterEventButtonInGameShopPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedInGameShop);
	}

	public void RegisterEventButtonGotLeavesPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedGotLeaves);
	}

	public void RegisterEventButtonGotAndAskLeavesPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedGotAndAskLeaves);
	}

	public void RegisterEventButtonSendFromAskForPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedSendLeavesFromAskForPopup);
	}

	public void RegisterEventButtonSendFromMenuPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedSendLeavesFromMenu);
	}

	public void RegisterEventButtonAskFromMenuPressed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedAskLeavesFromMenu);
	}

	public void RegisterEventButtonRouletteOpened()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonRouletteOpened);
	}

	public void RegisterEventButtonRouletteStartSpin()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonRouletteStartSpin);
	}

	public void RegisterEventButtonFBConnected()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonFBConnected);
	}

	public void RegisterEventButtonFBDisconnected()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonFBDisconnected);
	}

	/// <summary>
	/// Called from FBInviteCallback with the number of recipients of a successful invite.
	/// </summary>
	public void RegisterEventFBInvited(int friendsInvited)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("friendsInvited", friendsInvited);
		FB.LogAppEvent(kEventButtonFBInvited, null, eventData );
	}

	public void RegisterEventButtonWinMap()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonWinMap);
	}

	public void RegisterEventButtonWinRestart()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonWinRestart);
	}

	public void RegisterEventButtonWinNext()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonWinNext);
	}

	public void RegisterEventBookmarkOpened()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonBookmarkOpened);
	}

	public void RegisterEventBookmarkPostFB()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonBookmarkPostFB);
	}

	public void RegisterEventBookmarkPostTwi()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonBookmarkPostTwi);
	}

	public void RegisterEventBookmarkPostEP()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonBookmarkPostEP);
	}

	public void RegisterEventBookmarkLeadersGC()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonLeadersGC);
	}

	public void RegisterEventBookmarkLeadersFB()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonLeadersFB);
	}

	public void RegisterEventBookmarkLeadersEP()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonLeadersEP);
	}

	public void RegisterEventButtonAbout()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedAbout);
	}

	public void RegisterEventButtonSettings()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedSettings);
	}

	public void RegisterEventButtonSwap()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedSwap);
	}

	/// <summary>
	/// Subscribed in OnEnable to launches from a local notification; it reports the notification's
	/// alert text.
	/// </summary>
	public void RegisterEventLunchNotify(CrossPlatformNotification n)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		string msgText = n.AlertBody;
		var eventData = new Dictionary<string, object>(); 
		eventData.Add("Text", msgText);  
		FB.LogAppEvent(kEventLunchedNotifyPressed, null, eventData );
	}

	/// <summary>
	/// Listener for onNewDiscountStarted. It reads the discount state from specialOfferManager at
	/// the moment the event fires.
	/// </summary>
	public void RegisterEventSpecialStateChanged()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		var eventData = new Dictionary<string, object>();  
		string specialHash = Singleton<Toolbox>.Instance.specialOfferManager.GetCurectDiscountState();
		eventData.Add("specialState", specialHash);
		FB.LogAppEvent(kEventSpecialChangedUserStatus, null, eventData );
	}

	/// <summary>
	/// Unlike RegisterEventSpecialStateChanged, the state string here is supplied by the caller.
	/// </summary>
	public void RegisterEventSpecialBuyPressed(string specialState)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		var eventData = new Dictionary<string, object>();  
		eventData.Add("specialState", specialState);
		FB.LogAppEvent(kEventSpecialBuyPressed, null, eventData );
	}

	public void RegisterEventSpecialOpened()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventSpecialOpened);
	}

	public void RegisterEventMissionsClaim(string missionID)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		var eventData = new Dictionary<string, object>();  
		eventData.Add("missionID", missionID);
		FB.LogAppEvent(kEventMissionsClaim, null, eventData );
	}

	public void RegisterEventMissionsOpened()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventMissionsOpened);
	}

	/// <summary>
	/// Uses the same pack × 10 + level index as the other level events.
	/// </summary>
	public void RegisterEventHintUsed(int lp, int lev)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		var eventData = new Dictionary<string, object>();  
		eventData.Add("pack", lp);
		eventData.Add("level", lev);
		eventData.Add("levelindex", lp * 10 + lev);
		FB.LogAppEvent(kEventHintUsed, null, eventData );
	}

	public void RegisterEventLanguageChanged()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventLanguageChanged);
	}


	/// <summary>
	/// Reports which shop button was pressed, as the caller's index.
	/// </summary>
	public void RegisterShopInAppPressed(int buttonNumber)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();
		eventData.Add("inAppIndex", buttonNumber);
		FB.LogAppEvent(kEventShopInApp, null, eventData );
	}

	public void RegisterRestartLevelPressed(int lp, int lev)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>(); 
		eventData.Add("pack", lp);
		eventData.Add("level", lev);
		eventData.Add("levelindex", lp * 10 + lev);
		FB.LogAppEvent(kEventInGameRestart, null, eventData );
	}

	public void RegisterRestartDailyLevelPressed(int day)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>(); 
		eventData.Add("day", day);
		FB.LogAppEvent(kEventInGameDailyRestart, null, eventData );
	}

	public void RegisterEventNotificationsEnabled()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventNotificationsEnabled);
	}

	public void RegisterEventPopupRateUsShow()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupRateUsShow);
	}

	public void RegisterEventPopupFacebookShow()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupFacebookShow);
	}

	public void RegisterEventPopupVIPSubscShow()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupSubscrShow);
	}

	public void RegisterEventPopupNewsShow(int messageIndex)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>();  
		eventData.Add("messageIndex", messageIndex);
		FB.LogAppEvent(kEventPopupNewsShow, null, eventData);
	}

	public void RegisterEventPopupLangSelectionShow()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupLangSelectionShow);
	}

	public void RegisterEventPopupRateUsPressedYes()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupRateUsPressedYes);
	}

	public void RegisterEventPopupFacebookPressedYes()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupFacebookPressedYes);
	}

	public void RegisterEventPopupVIPSubscrPressedYes()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventPopupSubscrPressedYes);
	}

	public void RegisterEventBonusPotEnabled()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventBonusPotEnabled);
	}

	public void RegisterEventBonusPotGotBonus()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventBonusPotGotBonus);
	}

	public void RegisterEventBonusPotGotHints(int hintsNumber)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		var eventData = new Dictionary<string, object>();  
		eventData.Add("hintsNumber", hintsNumber);
		FB.LogAppEvent(kEventBonusPotGotHints, null, eventData);
	}

	/// <summary>
	/// Uses the same pack, level and levelindex parameters as the other level events.
	/// </summary>
	public void RegisterEventLevelCannonBeSolved(int lp, int lev)
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		var eventData = new Dictionary<string, object>(); 
		eventData.Add("pack", lp);
		eventData.Add("level", lev);
		eventData.Add("levelindex", lp * 10 + lev);
		FB.LogAppEvent(kEventLevelCannonBeSolved, null, eventData );
	}

	public void RegisterEventButtonPressedStartLanguageSelected()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedStartLanguageSelected);
	}

	public void RegisterEventButtonPressedStartLanguageClosed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}

		FB.LogAppEvent(kEventButtonPressedStartLanguageClosed);
	}

	public void RegisterEventInAppServerFailed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventInAppServerFailed);
	}

	public void RegisterEventInAppCheckFailed()
	{
		if (Debug.isDebugBuild)
		{
			return;
		}
		FB.LogAppEvent(kEventInAppCheckFailed);
	}

    #endregion

    #region Events notification

    /// <summary>
    /// Raises onSentLeaves only when it has listeners and the result names at least one recipient.
    /// With an empty recipient list neither onSentLeaves nor onNotSentLeaves fires.
    /// </summary>
    void NotifySendSent(IAppRequestResult result)
    {
        if (onSentLeaves != null)
        {
            if (result.To.Any())
            {
                string[] ids = result.To.ToArray();
                onSentLeaves(ids);
            }
        }
    }

    /// <summary>
    /// Same rule as NotifySendSent: with an empty recipient list neither onSentAskFor nor
    /// onNotSentAskFor fires.
    /// </summary>
    void NotifySendAskFor(IAppRequestResult result)
    {
        if (onSentAskFor != null)
        {
            if (result.To.Any())
            {
                string[] ids = result.To.ToArray();
                onSentAskFor(ids);
            }
        }
    }

    void NotifyNewRequests()
    {
        MyDebug.LogWhite("FB: Got new requests");
        if (onGotRequests != null) onGotRequests();
    }

    /// <summary>
    /// The flag passed is the inverse of FBLoginAchieved, which AfterLoginActions sets only after
    /// this call.
    /// </summary>
    void NotifyLogin()
    {
        MyDebug.LogWhite("FB: logged in");
        if (onLogin != null) onLogin(!Singleton<Toolbox>.Instance.statePersister.FBLoginAchieved);
    }

    void NotifyLogout()
    {
        MyDebug.LogWhite("FB: logged out");
        if (onLogout != null) onLogout();
    }
    #endregion
}
