/*
 * Popup that shows friends who sent leaves and friends who asked for leaves, and lets the player
 * accept the gifts and answer the requests with one press. Start sorts the two ID arrays into
 * send-only, ask-only and both groups for the avatar container and fills the two counters, so the
 * public arrays and leaves must be assigned before Start runs. YesButtonPressed credits the
 * received leaves, then either sends leaves to the askers and waits for the facebook manager's
 * sent or not-sent event, or closes at once. Those event handlers are attached only while the
 * object is enabled.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using System.Linq;

public class GotFriendsLeavesAndAskForController : MonoBehaviour
{
    [SerializeField] private FBPopupLeavesAvasContainerController _avasContainerCtrl;
    [Space]
    [SerializeField] private Button _yesButton;
    [SerializeField] private Button _closeButton;
    [Space]
    [SerializeField] private GameObject _askBlock;
    [SerializeField] private GameObject _sendBlock;
    [SerializeField] private HorizontalLayoutGroup _askBlockLay;
    [SerializeField] private HorizontalLayoutGroup _sendBlockLay;
    [SerializeField] private TextMeshProUGUI _askNumber;
    [SerializeField] private TextMeshProUGUI _sendNumber;

    /// <summary>
    /// Friends whose gifts are being received; the caller fills this and friendIDsAsk before Start.
    /// </summary>
    [HideInInspector] public string[] friendIDsSend;
    [HideInInspector] public string[] friendIDsAsk;
    [HideInInspector] public int leaves;
    [SerializeField] private PopupController _popupController;

    void Start()
    {
        UpdateAvas();
        UpdateNumbers();
    }

    void OnEnable()
    {
        Singleton<Toolbox>.Instance.facebookManager.onSentLeaves += OnSent;
        Singleton<Toolbox>.Instance.facebookManager.onNotSentLeaves += OnNotSend;
    }

    void OnDisable()
    {
        Singleton<Toolbox>.Instance.facebookManager.onSentLeaves -= OnSent;
        Singleton<Toolbox>.Instance.facebookManager.onNotSentLeaves -= OnNotSend;
    }

    private void UpdateAvas()
    {
        var sendAvas = new System.Collections.Generic.List<string>();
        var askAvas = new System.Collections.Generic.List<string>();
        var bothAvas = new System.Collections.Generic.List<string>();
        // An ID found in both arrays goes only into bothAvas, so each friend lands in one avatar
        // group. Example: ask {a,b} and send {b,c} give ask {a}, both {b}, send {c}.
        for (int i = 0; i < friendIDsAsk.Length; ++i)
        {
            if (friendIDsSend.Contains(friendIDsAsk[i]))
            {
                bothAvas.Add(friendIDsAsk[i]);
            }
            else
            {
                askAvas.Add(friendIDsAsk[i]);
            }
        }
        // IDs already placed in bothAvas are skipped; an ID repeated in friendIDsSend is added
        // once per occurrence.
        for (int i = 0; i < friendIDsSend.Length; ++i)
        {
            if (!bothAvas.Contains(friendIDsSend[i]))
            {
                sendAvas.Add(friendIDsSend[i]);
            }
        }

        _avasContainerCtrl.CreateAvas(sendAvas.ToArray(), askAvas.ToArray(), bothAvas.ToArray());
    }

    private void UpdateNumbers()
    {
        // Distinct makes a friend who asked twice count once; the send counter shows the leaf
        // amount, not a number of friends.
        _askNumber.text = friendIDsAsk.Distinct().Count().ToString();
        _sendNumber.text = leaves.ToString();
    }

    public void YesButtonPressed()
    {
        Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
        // Leaves are credited only when someone sent them; this also marks the reward-pot tutorial
        // passed and clears the saved send requests.
        if (friendIDsSend.Length > 0)
        {
            Singleton<Toolbox>.Instance.popupManager.recieveButtonPos = _yesButton.transform.position;
            Singleton<Toolbox>.Instance.statePersister.AllLeaves += leaves;
            Singleton<Toolbox>.Instance.statePersister.TutorialRewardPotPassed = true;
            Singleton<Toolbox>.Instance.statePersister.LeavesNumberUpdated();
            Singleton<Toolbox>.Instance.facebookManager.ClearSavedSendRequests();
            Singleton<Toolbox>.Instance.facebookManager.UpdatePendingState();
        }
        // Both buttons are locked while the send is in flight, so the popup can't be pressed or
        // closed before OnSent or OnNotSend closes it.
        if (friendIDsAsk.Length > 0)
        {
            // The amount sent comes from statePersister.LeavesToSend, not from the leaves field.
            Singleton<Toolbox>.Instance.facebookManager.SendFriendLeaves(friendIDsAsk.ToList(), Singleton<Toolbox>.Instance.statePersister.LeavesToSend);
            _yesButton.interactable = false;
            _closeButton.interactable = false;
        }
        else
        {
            _popupController.ClosePressed();
        }
    }

    /// <summary>
    /// After a successful send, clears the saved ask requests and closes through YesPressed, so the
    /// popup manager gets a yes result.
    /// </summary>
    void OnSent(string[] ids)
    {
        Singleton<Toolbox>.Instance.facebookManager.ClearSavedAskForRequests();
        Singleton<Toolbox>.Instance.facebookManager.UpdatePendingState();
        Singleton<Toolbox>.Instance.popupManager.ShowFriendsSendWhenPossible();
        _popupController.YesPressed();
    }

    /// <summary>
    /// On failure a not-sent popup is queued and this one closes with a close result; the saved ask
    /// requests are not cleared.
    /// </summary>
    void OnNotSend()
    {
        Singleton<Toolbox>.Instance.popupManager.ShowFriendsNotSendWhenPossible();
        _popupController.ClosePressed();
    }
}
