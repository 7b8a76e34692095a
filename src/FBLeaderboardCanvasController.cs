/*
 * Shows either a Facebook connect prompt or a friends leaderboard, chosen by whether the Facebook
 * user is logged in. OnEnable subscribes to login and friends-data events and calls UpdateView,
 * and OnDisable removes both handlers. UpdateTopList reads the friends list from parseManager,
 * fills three fixed podium slots from the first entries, and creates a scroll row for each entry
 * after them. After each refill, a coroutine sets the scroll content's width to the root canvas
 * width and forces layout rebuilds. The back button plays a disappear animation and destroys the
 * object 0.3 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class FBLeaderboardCanvasController : MonoBehaviour
{
	[Header("Children")]
	public Text fbHintsText;
	public GameObject fbConnectButtonRedLine;

	[Space]
	[SerializeField]
	GameObject _connectCanvas;
	[SerializeField]
	GameObject _topListCanvas;

	[Space]
	public GameObject[] leaders;
	/// <summary>
	/// leaderNames, leaderUserpics and leaderScore are indexed together by podium position.
	/// UpdateTopList writes indices 0 to 2, one for each friend up to three, so each array needs
	/// that many entries.
	/// </summary>
	public Text[] leaderNames;
	public AsyncImageLoader[] leaderUserpics;
	public Text[] leaderScore;

	[Header("Scroll top list")]
	public GameObject scrollContentTopList;
	public GameObject scrollTopListUserPrefab;
	public LayoutElement scrollTopListContentLayout;

	[Header("Invite friends list")]
	public GameObject scrollContentInviteList;
	public GameObject scrollInviteUserPrefab;
	public LayoutElement scrollInviteContentLayout;

	Animator _anim;
	bool _needToRewardForLogin;

	void Awake()
	{
		_anim = GetComponent<Animator>();
	}

	void Start()
	{
		UpdateLocalizationParametersAndButtons();
	}

	void OnEnable()
	{
		// Handlers are registered only while the screen is enabled. Updates that arrive while it
		// is disabled are covered by the UpdateView call that follows on the next enable.
		Singleton<Toolbox>.Instance.facebookManager.onLogin += OnFBLoggedIn;
		Singleton<Toolbox>.Instance.parseManager.onFriendsDataUpdated.AddListener(OnFriendsDataUpdated);
		// UpdateTopList calls this again after rebuilding rows, so the width is also set when the
		// connect view is shown.
		UpdateTopListScrollContentSize();
		UpdateView();
	}

	void OnDisable()
	{
		//sometimes Toolbox.Instance is null when quitting the game - don't know why
		if (Singleton<Toolbox>.Instance != null)
		{
			Singleton<Toolbox>.Instance.facebookManager.onLogin -= OnFBLoggedIn;
			Singleton<Toolbox>.Instance.parseManager.onFriendsDataUpdated.RemoveListener(OnFriendsDataUpdated);
		}
	}

	void OnDestroy()
	{
		// StatePersister is told the screen closed only when the parent object is itself active.
		// The call is skipped if the parent was deactivated first.
		if (transform.parent.gameObject.activeSelf)
		{
			StatePersister sp = Singleton<Toolbox>.Instance.statePersister;
			sp.SpecialScreenClosed();
		}
	}

	void UpdateLocalizationParametersAndButtons()
	{
		// With FBLoginBonusHints = 5 the label reads "+5 " followed by whatever
		// HintsStringForNumber(5) returns.
		fbHintsText.text = "+" + Singleton<Toolbox>.Instance.statePersister.FBLoginBonusHints.ToString() + " " + Constants.HintsStringForNumber(Singleton<Toolbox>.Instance.statePersister.FBLoginBonusHints);
		// The red line appears only while the login bonus is still unclaimed and FBLoginShowStars
		// is set.
		fbConnectButtonRedLine.SetActive(!Singleton<Toolbox>.Instance.statePersister.FBLoginAchieved && Singleton<Toolbox>.Instance.statePersister.FBLoginShowStars);
	}

	public void OnFriendsDataUpdated()
	{
		UpdateTopList();
	}

	public void BackButtonPressed()
	{
		Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
		GetComponent<Animator>().SetBool("Disappear", true);
		// The 0.3 s delay lets the Disappear animation run before ExitNow destroys the object. The
		// string must match that method's name.
		Invoke("ExitNow", 0.3f);
	}

	public void FbConnectButtonPressed()
	{
		Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();

		Singleton<Toolbox>.Instance.facebookManager.Login();
	}

	public void InviteMoreFriendsButtonPressed()
	{
		Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();

		Singleton<Toolbox>.Instance.facebookManager.InviteFriends();
	}

	void UpdateTopList()
	{
		int currentLevelPack = Singleton<Toolbox>.Instance.statePersister.LastOpenedLevelPack;
		List<Dictionary<string, object>> friendsData = Singleton<Toolbox>.Instance.parseManager.fbFriends;

		// A null list leaves the old rows and podium untouched. An empty list clears the rows but
		// keeps the podium's previous text.
		if (friendsData != null)
		{
			//remove all old items
			foreach (Transform child in scrollContentTopList.transform)
			{
				Destroy(child.gameObject);
			}

			if (friendsData.Count > 0)
			{
				//fill top 3 slots
				for (int i = 0; i < friendsData.Count && i < 3; i++)
				{
					leaderNames[i].text = friendsData[i]["name"] as string;
					leaderUserpics[i].LoadImage(friendsData[i]["picurl"] as string, friendsData[i]["id"] as string, true);

					if (friendsData[i].ContainsKey("score"))
						leaderScore[i].text = friendsData[i]["score"].ToString();
					else
						leaderScore[i].text = string.Empty;
				}

				// Rows start at list index 3 and get rank i + 1, so the fourth friend is shown as
				// 4.
				for (int i = 3; i < friendsData.Count; i++)
				{
					GameObject instantiated = Instantiate(scrollTopListUserPrefab);

					ScrollFBUserController sfbc = instantiated.GetComponent<ScrollFBUserController>();

					string userID = friendsData[i]["id"] as string;
					bool userIsMe = userID == Singleton<Toolbox>.Instance.facebookManager.UserID;

					int score = 0;
					if (friendsData[i].ContainsKey("score"))
						score = (int)friendsData[i]["score"];

					sfbc.Setup(friendsData[i]["picurl"] as string, friendsData[i]["id"] as string, score, i + 1, userIsMe);

					// Passing false keeps the prefab's local layout values instead of preserving
					// its world position.
					instantiated.transform.SetParent(scrollContentTopList.transform, false);
				}
			}

			UpdateTopListScrollContentSize();
		}
	}

	public void OnFBLoggedIn(bool firstTime)
	{
		UpdateView();
	}

	void UpdateView()
	{
		if (!Singleton<Toolbox>.Instance.facebookManager.UserLoggedIn)
			SetConnectView();
		else
		{
			SetTopListView();
			UpdateTopList();
		}
	}

	void ExitNow()
	{
		Destroy(this.gameObject);
	}

	void UpdateTopListScrollContentSize()
	{
		StartCoroutine(UpdateTopListScrollCountRoutine());
	}

	IEnumerator UpdateTopListScrollCountRoutine()
	{
		yield return null;

		// The root width is written to both minWidth and sizeDelta.x, so the layout group and the
		// rect agree.
		float size = this.transform.root.GetComponent<RectTransform>().rect.width;
		scrollContentTopList.GetComponent<LayoutElement>().minWidth = size;
		Vector2 s = scrollContentTopList.GetComponent<RectTransform>().sizeDelta;
		s.x = size;
		scrollContentTopList.GetComponent<RectTransform>().sizeDelta = s;


		// A second frame passes before the rebuilds, which run from the content outward: content,
		// its parent, then this object.
		yield return null;

		LayoutRebuilder.ForceRebuildLayoutImmediate(scrollContentTopList.GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(scrollContentTopList.GetComponent<RectTransform>().parent.GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(this.GetComponent<RectTransform>());
	}

	void SetTopListView()
	{
		_connectCanvas.SetActive(false);
		_topListCanvas.SetActive(true);
	}

	void SetConnectView()
	{
		_connectCanvas.SetActive(true);
		_topListCanvas.SetActive(false);
	}
}
