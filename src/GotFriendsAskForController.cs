/*
 * Drives the popup that lists friends who asked for leaves. `friendIDs` must be set before
 * `Start`, which fills the avatar row and builds the localized heading. When the player confirms,
 * leaves are sent to every listed ID and both buttons lock. The outcome arrives through the
 * Facebook manager's sent and not-sent events, and the matching handler queues a follow-up popup
 * and closes this one. Those handlers are subscribed only while the object is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class GotFriendsAskForController : MonoBehaviour
{
    [SerializeField] private FBPopupSpinsAvasContainerController _avasContainerCtrl;
    [SerializeField] private Text youGotText;
    [SerializeField] private PopupController _popupController;

    [SerializeField] private Button _yesButton;
    [SerializeField] private Button _closeButton;

    [HideInInspector] public string[] friendIDs;

    private void Start()
    {
        UpdateAvas();

        youGotText.text = I2.Loc.ScriptLocalization.Popups.FriendsAsked.ToUpper();
        // The placeholder becomes the plural form when more than one ID is present. The count is
        // taken from the raw array, before the container drops duplicates.
        youGotText.text = youGotText.text.Replace("{[FREELEAVES]}",
            friendIDs.Length > 1
                ? I2.Loc.ScriptLocalization.Popups.Leaves.ToUpper()
                : I2.Loc.ScriptLocalization.Popups.ALeaf.ToUpper());
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in `OnDisable` keeps the result handlers attached
        // only while the popup is active.
        Singleton<Toolbox>.Instance.facebookManager.onSentLeaves += OnSent;
        Singleton<Toolbox>.Instance.facebookManager.onNotSentLeaves += OnNotSend;
    }

    private void OnDisable()
    {
        Singleton<Toolbox>.Instance.facebookManager.onSentLeaves -= OnSent;
        Singleton<Toolbox>.Instance.facebookManager.onNotSentLeaves -= OnNotSend;
    }

    private void UpdateAvas()
    {
        _avasContainerCtrl.CreateAvas(friendIDs);
    }

    public void YesPressed()
    {
        Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();;
        // The leave count comes from the state persister, not from this popup.
        Singleton<Toolbox>.Instance.facebookManager.SendFriendLeaves(friendIDs.ToList(),
            Singleton<Toolbox>.Instance.statePersister.LeavesToSend);
        // Both buttons stay locked; only the sent or not-sent event closes the popup afterwards.
        _yesButton.interactable = false;
        _closeButton.interactable = false;
    }

    private void OnSent(string[] ids)
    {
        // Saved ask-for requests are cleared only after a successful send. On failure they are
        // kept.
        Singleton<Toolbox>.Instance.facebookManager.ClearSavedAskForRequests();
        Singleton<Toolbox>.Instance.facebookManager.UpdatePendingState();
        Singleton<Toolbox>.Instance.popupManager.ShowFriendsSendWhenPossible();
        _popupController.YesPressed();
    }

    private void OnNotSend()
    {
        Singleton<Toolbox>.Instance.popupManager.ShowFriendsNotSendWhenPossible();
        _popupController.ClosePressed();
    }
}
