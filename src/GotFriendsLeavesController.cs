/*
 * Popup for leaves received from friends: it shows the senders' avatars and a localized caption,
 * and on confirmation adds the leaves to the saved total and clears the saved send requests.
 * friendIDs and leaves must be set before Start.
 */
using UnityEngine.UI;
using UnityEngine;
using I2.Loc;

public class GotFriendsLeavesController : MonoBehaviour
{
    [SerializeField] private FBPopupSpinsAvasContainerController _avasContainerCtrl;
    [SerializeField] private Text youGotText;
    [SerializeField] private Transform yesButton;

    [HideInInspector] public string[] friendIDs;
    [HideInInspector] public int leaves;

    void Start()
    {
        UpdateAvas();
        youGotText.text = ScriptLocalization.Popups.YouGetDailyLeavesFrom.ToUpper();
        // The placeholder takes the plural wording when more than one friend sent and the singular
        // otherwise; it counts friendIDs, not leaves.
        youGotText.text = youGotText.text.Replace("{[FREELEAVES]}", friendIDs.Length > 1 ? ScriptLocalization.Popups.Leaves.ToUpper() : ScriptLocalization.Popups.ALeaf.ToUpper());
    }

    void UpdateAvas()
    {
        _avasContainerCtrl.CreateAvas(friendIDs);
    }

    /// <summary>
    /// Does not close the popup itself, and credits leaves whatever friendIDs holds.
    /// </summary>
    public void YesButtonPressed()
    {
        Singleton<Toolbox>.Instance.popupManager.recieveButtonPos = yesButton.position;
        Singleton<Toolbox>.Instance.statePersister.AllLeaves += leaves;
        Singleton<Toolbox>.Instance.statePersister.LeavesNumberUpdated();
        Singleton<Toolbox>.Instance.facebookManager.ClearSavedSendRequests();
        Singleton<Toolbox>.Instance.facebookManager.UpdatePendingState();
    }
}
