using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Leads the player through the first levels with comments and a moving hand, one step at a time,
/// and shows the comments other parts of the game ask for. The step is saved, so the tutorial goes
/// on where it stopped.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    const string kStepKey = "TutorialStep";

    public enum CommentDirection
    {
        Up,
        Down,
        RightUp,
        LeftUp,
        RightDown,
        LeftDown
    }

    public enum CommentParent
    {
        Screen,
        World
    }

    [Header("Prefabs")]
    public GameObject commentUpPrefab;
    public GameObject commentDownPrefab;
    public GameObject movingHandPrefab;
    public GameObject lightPrefab;

    [HideInInspector]
    public bool canContinueRewardPotTutorial;

    private readonly List<CommentController> _comments = new List<CommentController>();
    private TutorialMovingHandController _hand;
    private GameObject _light;

    public bool ShowingBagTutorial { get; set; }

    public bool ShowingRouletteTutorial
    {
        get
        {
            return currentTutorialStep == Constants.TutorialStep.Roulette_Intro ||
                   currentTutorialStep == Constants.TutorialStep.ShowRouletteTutorial_Phase2_PerformRoulette;
        }
    }

    void Start()
    {
        Toolbox.Instance.popupManager.OnVIPPopupClosed += OnVipPopupClosed;
    }

    public Constants.TutorialStep currentTutorialStep
    {
        get
        {
            if (Toolbox.Instance.statePersister.TutorialFinishedAll)
            {
                return Constants.TutorialStep.TutorialEnded;
            }
            return (Constants.TutorialStep)PlayerPrefs.GetInt(kStepKey, (int)Constants.TutorialStep.Level_1_WordsShow);
        }
        set
        {
            PlayerPrefs.SetInt(kStepKey, (int)value);
        }
    }

    #region Comments

    /// <summary>
    /// Shows a comment pointing at the anchor: offset is in screen pixels from it for Screen, and
    /// in the anchor's local units for World. A tap on the comment pages it and then closes it.
    /// </summary>
    public CommentController ShowComment(Vector3 offset, string[] lines, CommentDirection direction, CommentParent parent, Transform anchor, bool hidePrevious, bool showDots = false, bool showCross = false)
    {
        if (hidePrevious)
        {
            HideAllComments();
        }

        bool tailUp = direction == CommentDirection.Up || direction == CommentDirection.RightUp || direction == CommentDirection.LeftUp;
        GameObject commentObject = Instantiate(tailUp ? commentUpPrefab : commentDownPrefab);
        CommentController comment = commentObject.GetComponent<CommentController>();

        if (direction == CommentDirection.RightUp || direction == CommentDirection.RightDown)
        {
            comment.side = CommentController.Side.Left;
        }
        else if (direction == CommentDirection.LeftUp || direction == CommentDirection.LeftDown)
        {
            comment.side = CommentController.Side.Right;
        }
        else
        {
            comment.side = CommentController.Side.Center;
        }

        if (parent == CommentParent.World)
        {
            commentObject.transform.SetParent(anchor, false);
            commentObject.transform.localPosition = offset;
        }
        else
        {
            Canvas canvas = anchor.GetComponentInParent<Canvas>();
            commentObject.transform.SetParent(canvas != null ? canvas.transform : anchor, false);
            commentObject.transform.position = anchor.position + offset;
        }

        comment.MultistringText = lines;
        if (showDots)
        {
            comment.Dots = CommentController.DotsState.Dots;
        }
        if (showCross)
        {
            comment.Dots = CommentController.DotsState.Cross;
        }
        comment.onStartCommentDestroy.AddListener(CommentClosing);

        _comments.Add(comment);
        return comment;
    }

    void CommentClosing()
    {
        canContinueRewardPotTutorial = true;
    }

    public bool AnyCommentVisible()
    {
        _comments.RemoveAll(c => c == null);
        return _comments.Count > 0;
    }

    /// <summary>
    /// Every comment on screen moves on to its next string, and the ones on their last close.
    /// </summary>
    public void UpdateCommentsToNextStrings()
    {
        _comments.RemoveAll(c => c == null);
        foreach (CommentController comment in _comments.ToArray())
        {
            comment.ShowNextString();
        }
    }

    void HideAllComments()
    {
        _comments.RemoveAll(c => c == null);
        foreach (CommentController comment in _comments)
        {
            comment.Hide();
        }
    }

    string[] Strings(params string[] terms)
    {
        // Comments page from the last string to the first, so the first term is shown last.
        string[] lines = new string[terms.Length];
        for (int i = 0; i < terms.Length; i++)
        {
            lines[terms.Length - 1 - i] = LocalizationManager.GetTranslation(terms[i]).ToUpper();
        }
        return lines;
    }

    #endregion

    #region Moving hand and light

    /// <summary>
    /// The hand goes over the points (local to parent) again and again until it is stopped.
    /// </summary>
    public void PrepareAndStartMovingHandInWorldByPoints(Vector3[] localPath, float time, Transform parent)
    {
        StopMovingHand();
        if (localPath.Length == 0)
        {
            return;
        }

        GameObject handObject = Instantiate(movingHandPrefab, parent);
        _hand = handObject.GetComponent<TutorialMovingHandController>();
        Vector3[] path = new Vector3[localPath.Length];
        for (int i = 0; i < localPath.Length; i++)
        {
            path[i] = parent.TransformPoint(localPath[i]);
        }
        _hand.Show();
        MoveHand(path, time);
    }

    void MoveHand(Vector3[] path, float time)
    {
        if (_hand == null)
        {
            return;
        }
        _hand.transform.position = path[0];
        _hand.transform.DOPath(path, time, PathType.Linear).SetEase(Ease.Linear).OnComplete(() => MoveHand(path, time));
    }

    public void StopMovingHand()
    {
        if (_hand != null)
        {
            _hand.transform.DOKill();
            _hand.Hide();
            Destroy(_hand.gameObject);
            _hand = null;
        }
    }

    public bool TutorialLightAnimatorActive()
    {
        return _light != null && _light.activeInHierarchy;
    }

    #endregion

    #region Tutorial levels

    public void StartLevel1_Phase1_ShowClosedEmptyFramesAndBones(Transform wordsView, Transform bonesContainer)
    {
        ShowComment(new Vector3(0f, -150f, 0f), Strings(ScriptTerms.Tutorial.TutorialNew0, ScriptTerms.Tutorial.TutorialNew01), CommentDirection.Up, CommentParent.Screen, wordsView, true, true);
        currentTutorialStep = Constants.TutorialStep.Level_1_RunShowAllFirstWord;
    }

    public void StartLevel1_WinScene()
    {
        currentTutorialStep = Constants.TutorialStep.Level_1_WinScene;
    }

    public void StartLevel2_Phase1_ColoredBone(Transform wordsView, Transform bonesContainer)
    {
        ShowComment(new Vector3(0f, -150f, 0f), Strings(ScriptTerms.Tutorial.TutorialNew1), CommentDirection.Up, CommentParent.Screen, wordsView, true, false, true);
        currentTutorialStep = Constants.TutorialStep.Level_2_RunShowAllOneColored;
    }

    public void StartLevel2_WinScene()
    {
        currentTutorialStep = Constants.TutorialStep.Level_2_WinScene;
    }

    public void StartLevel3_Phase1_ShowFrames(Transform wordsView, Transform bonesContainer)
    {
        ShowComment(new Vector3(0f, -150f, 0f), Strings(ScriptTerms.Tutorial.TutorialNew2), CommentDirection.Up, CommentParent.Screen, wordsView, true, false, true);
        currentTutorialStep = Constants.TutorialStep.Level_3_RunShowAllTwoFloors;
    }

    public void StartLevel3_WinScene()
    {
        currentTutorialStep = Constants.TutorialStep.Level_3_WinScene;
    }

    /// <summary>
    /// The fourth level lights the level book button and points at it; touches on the bones wait
    /// until the light is gone.
    /// </summary>
    public void StartLevel4_ShowShowFramesAndBones(Transform wordsView, Transform bonesContainer, Transform homebookButton)
    {
        if (lightPrefab != null)
        {
            _light = Instantiate(lightPrefab, homebookButton);
        }
        ShowComment(new Vector3(0f, -150f, 0f), Strings(ScriptTerms.Tutorial.Tutorial4), CommentDirection.Up, CommentParent.Screen, homebookButton, true, false, true);
        currentTutorialStep = Constants.TutorialStep.Level_4_LightLevelsButton;
    }

    public void ShowTutorialForIceBones(Transform bonesContainer)
    {
        ShowComment(new Vector3(0f, 5f, 0f), Strings(ScriptTerms.Tutorial.TutorialFrozen), CommentDirection.Down, CommentParent.World, bonesContainer, true, false, true);
    }

    public void ShowHintOnHintButton(Transform hintButton)
    {
        ShowComment(new Vector3(0f, 200f, 0f), Strings(ScriptTerms.Tutorial.Tutorial7hint), CommentDirection.LeftDown, CommentParent.Screen, hintButton, true, false, true);
    }

    #endregion

    #region Menu tutorials

    /// <summary>
    /// The first time the book opens after the tutorial's last level, the hand points at the free
    /// bag, and the other bottom buttons wait until it is pressed.
    /// </summary>
    public void StartBagTutorial(Transform bagButton)
    {
        ShowingBagTutorial = true;
        PrepareAndStartMovingHandInWorldByPoints(new Vector3[] { new Vector3(0.3f, -0.3f, -1f), new Vector3(0.1f, -0.1f, -1f) }, 1f, bagButton);
    }

    public void CheckIfNeedToFinishBagTutorial()
    {
        if (ShowingBagTutorial)
        {
            HideAllComments();
            StopMovingHand();
        }
    }

    /// <summary>
    /// In the roulette intro, the close of the VIP popup that the book shows, or a book that shows
    /// none, opens the roulette in its tutorial state.
    /// </summary>
    public void OnVipPopupClosed()
    {
        if (currentTutorialStep == Constants.TutorialStep.Roulette_Intro)
        {
            currentTutorialStep = Constants.TutorialStep.ShowRouletteTutorial_Phase2_PerformRoulette;
            Toolbox.Instance.popupManager.ShowRoulettePopupNow();
        }
    }

    /// <summary>
    /// Ends the roulette part of the tutorial; the book then opens only the packs the player has
    /// reached, the first one.
    /// </summary>
    public void LevelsSceneShowFirstPackOnly()
    {
        currentTutorialStep = Constants.TutorialStep.TutorialEnded;
        LevelsSceneManager levelsScene = FindObjectOfType<LevelsSceneManager>();
        if (levelsScene != null)
        {
            levelsScene.UpdateLevelPackViewsOnPages(false);
        }
    }

    #endregion
}
