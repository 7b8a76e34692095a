/*
 * Shows the downloaded level packs as tiles, one page of packViews at a time, and turns pages by
 * the arrow buttons or by swipes. Awake reads StatePersister through Toolbox and picks the opening
 * page. Start moves the tutorial on and then fills the tiles. Every page turn changes _page and
 * fills the tiles again. StartLevelPack sets _startingLevel, which blocks page turns and any
 * second start while the main scene loads.
 */
using UnityEngine;

/// <summary>
/// The level book: its pages of level-pack tiles, turned by the arrows or a swipe, the page
/// indicators, the popups the book opens with, and starting a pack.
/// </summary>
public class LevelsSceneManager : MonoBehaviour
{
    public LevelPackViewController[] packViews;
    public PagesIndicatorController pagesIndicator;
    public PeopleIndicatorController peopleIndicator;
    public LeftRightBookButtonController leftPageButton;
    public LeftRightBookButtonController rightPageButton;
    public SwipeDetector swipeDetector;
    public PageListAnimator pageListAnimator;
    public GameObject leaderboardPrefab;
    public GameObject inboxPrefab;

    /// <summary>
    /// Only StartLevelPack sets this, and this class never clears it, so the block lasts until the
    /// scene is left.
    /// </summary>
    private bool _startingLevel;
    private int _page;
    private StatePersister _sp;

    public bool startingLevel
    {
        get { return _startingLevel; }
    }

    int NumberOfPages
    {
        // This is a ceiling division: 23 packs on 6 tiles gives (23 + 5) / 6 = 4 pages, and the
        // last page holds 5 packs.
        get { return (_sp.NumberOfAllDownloadedLevelPacks + packViews.Length - 1) / packViews.Length; }
    }

    void Awake()
    {
        _sp = Toolbox.Instance.statePersister;
        // The book opens on the page of the pack played last.
        _page = Mathf.Clamp(_sp.CurrentLevelPack, 0, _sp.NumberOfAllDownloadedLevelPacks - 1) / packViews.Length;

        // A press on a tile's play block plays its pack.
        foreach (LevelPackViewController view in packViews)
        {
            // Each handler captures its own copy of the tile, so a press plays the pack that tile
            // shows and not the pack of the loop's last tile.
            LevelPackViewController pressed = view;
            view.GetComponentInChildren<LevelPackViewBlockPlayButtonController>().OnClickHandler += block => pressed.PressHandler();
        }
    }

    void OnEnable()
    {
        // The swipe detector is optional, so turning pages by swipe only works when one is
        // assigned.
        if (swipeDetector != null)
        {
            swipeDetector.OnSwipeLeftHandler += OnSwipeLeft;
            swipeDetector.OnSwipeRightHandler += OnSwipeRight;
        }
        Toolbox.Instance.facebookManager.onLogin += OnLogin;
        Toolbox.Instance.popupManager.OnNeedToOpenInbox += OpenInbox;
    }

    void OnDisable()
    {
        if (swipeDetector != null)
        {
            swipeDetector.OnSwipeLeftHandler -= OnSwipeLeft;
            swipeDetector.OnSwipeRightHandler -= OnSwipeRight;
        }
        // The check keeps the unsubscription from failing when Toolbox.Instance is null during
        // teardown.
        if (Toolbox.Instance != null)
        {
            Toolbox.Instance.facebookManager.onLogin -= OnLogin;
            Toolbox.Instance.popupManager.OnNeedToOpenInbox -= OpenInbox;
        }
    }

    /// <summary>
    /// The first sign-in ever brings its hints.
    /// </summary>
    void OnLogin(bool firstTime)
    {
        if (firstTime)
        {
            Toolbox.Instance.popupManager.ShowSignInHintsPopupWhenPossible();
        }
    }

    void OpenInbox()
    {
        // With worldPositionStays false, the inbox keeps its prefab layout relative to the main
        // canvas.
        Instantiate(inboxPrefab, Toolbox.Instance.popupManager.mainCanvas, false);
    }

    void Start()
    {
        // Coming from the fourth tutorial level, the book goes on with the menu part of the
        // tutorial: the roulette after the popup it opens with. After the tutorial's last level,
        // the free bag.
        TutorialManager tutorialManager = Toolbox.Instance.tutorialManager;
        if (tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_4_LightLevelsButton)
        {
            tutorialManager.currentTutorialStep = Constants.TutorialStep.Roulette_Intro;
        }
        else if (_sp.TutorialFinishedAll && !_sp.TutorialBagPassed && Toolbox.Instance.popupManager.downUIBlockController != null)
        {
            tutorialManager.StartBagTutorial(Toolbox.Instance.popupManager.downUIBlockController.bagButton.transform);
        }
        Toolbox.Instance.soundManager.PlayStartScreenMusic();
        Toolbox.Instance.missionsManager.CheckMissionsForCompletition(false);
        // Passing false lets the last-opened pack's tile get its trigger on this first fill.
        UpdateLevelPackViewsOnPages(false);
    }

    public void UpdateLevelPackViewsOnPages(bool afterRotation)
    {
        for (int i = 0; i < packViews.Length; i++)
        {
            // On page 2 with 6 tiles, tile 3 shows pack 15.
            int pack = _page * packViews.Length + i;
            LevelPackViewController view = packViews[i];
            // On the last page, the tiles past the final pack are hidden and skipped.
            view.gameObject.SetActive(pack < _sp.NumberOfAllDownloadedLevelPacks);
            if (pack >= _sp.NumberOfAllDownloadedLevelPacks)
            {
                continue;
            }

            view.levelsSceneManager = this;
            view.LevelPackNumber = pack;
            // The trigger is set only on a fill that is not a page turn, so turning back to that
            // page does not set it again.
            view.lastPackTrigger = !afterRotation && pack == _sp.LastOpenedLevelPack;
            view.SetStars(LevelsPassed(pack));
            // Locked packs come first, so a current pack beyond the last opened one still shows as
            // Passive.
            if (pack > _sp.LastOpenedLevelPack)
            {
                view.LevelPackState = LevelPackViewController.LPState.Passive;
            }
            else if (pack == _sp.CurrentLevelPack)
            {
                view.LevelPackState = LevelPackViewController.LPState.Selected;
            }
            else
            {
                view.LevelPackState = LevelPackViewController.LPState.Active;
            }
        }

        if (pagesIndicator != null)
        {
            pagesIndicator.SetPagesNumber(NumberOfPages);
            pagesIndicator.SetCurrentPage(_page);
        }
        if (peopleIndicator != null)
        {
            peopleIndicator.SetCurrentPage(_page);
        }
        if (leftPageButton != null)
        {
            leftPageButton.State = _page > 0 ? LeftRightBookButtonController.ButtonState.LeftEnabled : LeftRightBookButtonController.ButtonState.LeftDisabled;
        }
        if (rightPageButton != null)
        {
            // The right arrow is disabled on the last page, and also when there are no pages at
            // all, since 0 < -1 is false.
            rightPageButton.State = _page < NumberOfPages - 1 ? LeftRightBookButtonController.ButtonState.RightEnabled : LeftRightBookButtonController.ButtonState.RightDisabled;
        }
    }

    int LevelsPassed(int pack)
    {
        int passed = 0;
        // This counts a pack as ten levels, and the number of passed levels becomes the tile's
        // stars.
        for (int level = 0; level < 10; level++)
        {
            if (_sp.IfLevelPassed(pack, level))
            {
                passed++;
            }
        }
        return passed;
    }

    public void NextPage()
    {
        // This guard stops page turns past the last page and while a level is starting.
        if (_page >= NumberOfPages - 1 || _startingLevel)
        {
            return;
        }
        _page++;
        if (pageListAnimator != null)
        {
            pageListAnimator.MoveRightToLeftNow();
        }
        Toolbox.Instance.soundManager.PlaySlidingBookSound();
        UpdateLevelPackViewsOnPages(true);
    }

    public void PreviousPage()
    {
        if (_page <= 0 || _startingLevel)
        {
            return;
        }
        _page--;
        if (pageListAnimator != null)
        {
            pageListAnimator.MoveLeftToRightNow();
        }
        Toolbox.Instance.soundManager.PlaySlidingBookSound();
        UpdateLevelPackViewsOnPages(true);
    }

    void OnSwipeLeft(GameObject swiped)
    {
        NextPage();
    }

    void OnSwipeRight(GameObject swiped)
    {
        PreviousPage();
    }

    /// <summary>
    /// The popups the book opens with, after its tiles have shown.
    /// </summary>
    public void StartPopups()
    {
        PopupManager popupManager = Toolbox.Instance.popupManager;
        if (!popupManager.ShowVipPopupOnLevelsSceneWhenPossible())
        {
            // With no VIP popup coming, the roulette intro goes on as that popup's close does.
            Toolbox.Instance.tutorialManager.OnVipPopupClosed();
        }
        popupManager.ShowFacebookSignInPopupIfNeededWhenPossible();
        popupManager.ShowNewsPopupWhenPossible(1);
        FacebookManager facebookManager = Toolbox.Instance.facebookManager;
        // The leaves popup is queued only when friend requests are pending, and the leaves count
        // comes back through the out parameter.
        if (facebookManager.PendingSendRequests || facebookManager.PendingAskForRequests)
        {
            int leaves;
            string[] sendIds = facebookManager.GetFriendsSendIds(out leaves);
            popupManager.ShowGotFriendsLeavesAndAskForPopupWhenPossible(sendIds, facebookManager.GetFriendsAskForIds(), leaves);
        }
        // The calls above only queue popups, and this call shows the first one.
        popupManager.ShowNextPopupFromQueue();
    }

    /// <summary>
    /// Opens the friends' leaderboard over the book.
    /// </summary>
    public void LeadersButtonPressed()
    {
        Toolbox.Instance.facebookManager.RegisterEventBookmarkLeadersFB();
        Instantiate(leaderboardPrefab, Toolbox.Instance.popupManager.mainCanvas, false);
    }

    /// <summary>
    /// Plays the pack from its first level not yet passed, or from the start when all are.
    /// </summary>
    public void StartLevelPack(int pack)
    {
        if (_startingLevel)
        {
            return;
        }
        _startingLevel = true;

        int level = 0;
        // The loop stops at the first level not passed, and never goes past level 9. For example,
        // if levels 0 to 3 are passed it stops at 4.
        while (level < 9 && _sp.IfLevelPassed(pack, level))
        {
            level++;
        }
        // Only when all ten levels are passed does the loop end on a passed level 9, so play
        // restarts at level 0.
        if (_sp.IfLevelPassed(pack, level))
        {
            level = 0;
        }

        // The pack and level are saved before the scene switch, so the main scene can read them
        // when it loads.
        _sp.playingDailyPuzzle = false;
        _sp.CurrentLevelPack = pack;
        _sp.CurrentLevel = level;
        Toolbox.Instance.soundManager.PlayMainGameMusic();
        Toolbox.Instance.sceneSwitcher.SwitchToMainScene();
    }
}
