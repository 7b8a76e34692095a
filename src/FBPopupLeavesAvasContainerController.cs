/*
 * Shows friend avatars for a leaves popup, with up to one slot per entry in `_spacings`. Slots are
 * filled in a fixed order: IDs that are both sent and asked come first, then send-only IDs, then
 * ask-only IDs. For each ID, the code looks up the picture URL in the parse manager's friend list
 * by matching its "id" field. It then passes that URL to the slot's PopupFBAvaController with a
 * state that matches the group. After all slots are filled, the layout spacing is chosen from the
 * number of avatars shown. If the friend list is null or empty, nothing is activated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FBPopupLeavesAvasContainerController : MonoBehaviour
{
    [SerializeField] private GameObject[] _avas;

    [SerializeField] private HorizontalLayoutGroup _layGroup;

    [Space] [SerializeField] private float[] _spacings;

    public void CreateAvas(string[] fbIDsSend, string[] fbIDsAsk, string[] fbIDsBoth)
    {
        // Each friend entry is read by key: "id" is cast to string for matching, and "picurl"
        // holds the image URL.
        var arrayOfFriends = Singleton<Toolbox>.Instance.parseManager.fbFriends;
        if (arrayOfFriends == null || arrayOfFriends.Count == 0)
        {
            return;
        }

        // Duplicates are removed only within each array. An ID present in both `fbIDsSend` and
        // `fbIDsBoth` still takes two slots.
        fbIDsSend = fbIDsSend.Distinct().ToArray();
        fbIDsAsk = fbIDsAsk.Distinct().ToArray();
        fbIDsBoth = fbIDsBoth.Distinct().ToArray();

        // `spacingIter` is the next free slot, and it is shared by all three loops, so together
        // they fill at most `_spacings.Length` slots. Example: with four spacings, three "both"
        // IDs and two "send" IDs, slots 0 to 2 get the "both" IDs, slot 3 gets the first "send"
        // ID, and the second is dropped.
        var spacingIter = 0;
        for (int i = 0; i < fbIDsBoth.Length && spacingIter < _spacings.Length; spacingIter++, i++)
        {
            // If no friend matches, `url` stays empty. The slot is still activated and counted,
            // but no image is loaded into it.
            var url = string.Empty;
            for (var j = 0; j < arrayOfFriends.Count; j++)
            {
                if ((string) arrayOfFriends[j]["id"] == fbIDsBoth[i])
                {
                    url = arrayOfFriends[j]["picurl"] as string;
                    break;
                }
            }

            _avas[spacingIter].SetActive(true);
            if (!string.IsNullOrEmpty(url))
                _avas[spacingIter].GetComponent<PopupFBAvaController>().LoadImage(url, fbIDsBoth[i],
                    PopupFBAvaController.FBLeavesAVAState.SendAsk);
        }

        // Continues from the slot where the "both" loop stopped.
        for (int i = 0; i < fbIDsSend.Length && spacingIter < _spacings.Length; spacingIter++, i++)
        {
            var url = string.Empty;
            for (var j = 0; j < arrayOfFriends.Count; j++)
            {
                if ((string) arrayOfFriends[j]["id"] == fbIDsSend[i])
                {
                    url = arrayOfFriends[j]["picurl"] as string;
                    break;
                }
            }

            _avas[spacingIter].SetActive(true);
            if (!string.IsNullOrEmpty(url))
                _avas[spacingIter].GetComponent<PopupFBAvaController>().LoadImage(url, fbIDsSend[i],
                    PopupFBAvaController.FBLeavesAVAState.Send);
        }

        // Ask-only IDs get whatever slots remain after the other two groups.
        for (int i = 0; i < fbIDsAsk.Length && spacingIter < _spacings.Length; spacingIter++, i++)
        {
            var url = string.Empty;
            for (var j = 0; j < arrayOfFriends.Count; j++)
            {
                if ((string) arrayOfFriends[j]["id"] == fbIDsAsk[i])
                {
                    url = arrayOfFriends[j]["picurl"] as string;
                    break;
                }
            }

            _avas[spacingIter].SetActive(true);
            if (!string.IsNullOrEmpty(url))
                _avas[spacingIter].GetComponent<PopupFBAvaController>().LoadImage(url, fbIDsAsk[i],
                    PopupFBAvaController.FBLeavesAVAState.Ask);
        }

        // The spacing depends on how many avatars were shown, for example three avatars use
        // _spacings[2]. With none shown, the spacing is left as it is.
        if (spacingIter > 0)
            _layGroup.spacing = _spacings[spacingIter - 1];
    }
}
