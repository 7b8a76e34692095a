/*
 * Subscribes to the Facebook manager's send and ask results while enabled and removes the handlers
 * when disabled. Start either hands over to the failed-to-connect popup and destroys the screen,
 * or builds one row per app friend and sets the buttons. Send and Ask collect the ids of the rows
 * toggled on, and each result queues a sent or not-sent popup while the screen stays open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inbox screen: a row (ScrollFBUserSendLeavesController) for each of the player's app friends,
/// all toggled on at first. Send gives one leaf to the friends toggled on, Ask asks them for leaves;
/// both wait while no friend is toggled on. Signed out, the failed-to-connect popup shows instead.
/// </summary>
public class InboxCanvasController : MonoBehaviour
{
    public ScrollFBUserSendLeavesController rowPrefab;
    public Transform rowsContainer;
    public Button sendButton;
    public Button askButton;

    private readonly List<ScrollFBUserSendLeavesController> _rows = new List<ScrollFBUserSendLeavesController>();

    void OnEnable()
    {
        FacebookManager facebookManager = Toolbox.Instance.facebookManager;
        facebookManager.onSentLeaves += OnSent;
        facebookManager.onNotSentLeaves += OnNotSent;
        facebookManager.onSentAskFor += OnSent;
        facebookManager.onNotSentAskFor += OnNotSent;
    }

    void OnDisable()
    {
        // On teardown Toolbox may already be gone, and then there is nothing left to unsubscribe
        // from.
        if (Toolbox.Instance != null)
        {
            FacebookManager facebookManager = Toolbox.Instance.facebookManager;
            facebookManager.onSentLeaves -= OnSent;
            facebookManager.onNotSentLeaves -= OnNotSent;
            facebookManager.onSentAskFor -= OnSent;
            facebookManager.onNotSentAskFor -= OnNotSent;
        }
    }

    void Start()
    {
        FacebookManager facebookManager = Toolbox.Instance.facebookManager;
        if (!facebookManager.UserLoggedIn)
        {
            // The popup is queued and the queue is advanced right away, then the screen removes
            // itself without building any rows.
            Toolbox.Instance.popupManager.ShowFailedToConnectPopupWhenPossible();
            Toolbox.Instance.popupManager.ShowNextPopupFromQueue();
            Destroy(gameObject);
            return;
        }

        if (facebookManager.UserAppFriends != null)
        {
            foreach (Dictionary<string, object> friend in facebookManager.UserAppFriends)
            {
                string id = friend["id"] as string;
                // The player's own entry is in the list too.
                if (id == facebookManager.UserID)
                {
                    continue;
                }
                ScrollFBUserSendLeavesController row = Instantiate(rowPrefab, rowsContainer, false);
                // The friend's name becomes the row's GameObject name.
                row.name = friend["name"] as string;
                row.IsOn = true;
                row.Setup(friend["picurl"] as string, id);
                // Every row reports its toggle, so the buttons follow each change.
                row.OnFBIconToggle += UpdateButtons;
                _rows.Add(row);
            }
        }
        // With no friends, or a null friend list, no rows are built and both buttons start
        // disabled.
        UpdateButtons();
    }

    List<string> ToggledOnIds()
    {
        // The list is rebuilt from the rows on each call, so it always matches the current
        // toggles.
        List<string> ids = new List<string>();
        foreach (ScrollFBUserSendLeavesController row in _rows)
        {
            if (row.IsOn)
            {
                ids.Add(row.fbId);
            }
        }
        return ids;
    }

    void UpdateButtons()
    {
        bool anyOn = ToggledOnIds().Count > 0;
        sendButton.interactable = anyOn;
        askButton.interactable = anyOn;
    }

    public void SendPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        Toolbox.Instance.facebookManager.RegisterEventButtonSendFromMenuPressed();
        Toolbox.Instance.facebookManager.SendFriendLeaves(ToggledOnIds());
    }

    public void AskPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        Toolbox.Instance.facebookManager.RegisterEventButtonAskFromMenuPressed();
        Toolbox.Instance.facebookManager.SendFriendAskFor(ToggledOnIds());
    }

    public void BackPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        Destroy(gameObject);
    }

    /// <summary>
    /// Leaves and ask requests share these handlers, so both show the same popups; the ids that
    /// were reached are not used.
    /// </summary>
    void OnSent(string[] ids)
    {
        Toolbox.Instance.popupManager.ShowFriendsSendWhenPossible();
        Toolbox.Instance.popupManager.ShowNextPopupFromQueue();
    }

    void OnNotSent()
    {
        Toolbox.Instance.popupManager.ShowFriendsNotSendWhenPossible();
        Toolbox.Instance.popupManager.ShowNextPopupFromQueue();
    }
}
