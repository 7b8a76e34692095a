/*
 * Shows the picture of each distinct friend ID in the `_avas` slots, in order, up to
 * `_spacings.Length` of them. URLs come from the parse manager's friend list and are handed to
 * BookFBAvaController. The layout spacing is then picked from the number of slots used. If the
 * friend list is empty, nothing changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FBPopupSpinsAvasContainerController : MonoBehaviour
{
    [SerializeField] private GameObject[] _avas;

    [SerializeField] private HorizontalLayoutGroup _layGroup;

    [Space] [SerializeField] private float[] _spacings;

    public void CreateAvas(string[] fbIDs)
    {
        var arrayOfFriends = Singleton<Toolbox>.Instance.parseManager.fbFriends;
        if (arrayOfFriends == null || arrayOfFriends.Count == 0)
        {
            return;
        }

        fbIDs = fbIDs.Distinct().ToArray();

        var spacingIter = 0;

        // `i` serves as both the slot index and the running count, so `spacingIter` ends equal to
        // the number of slots activated.
        for (var i = 0; i < fbIDs.Length && i < _spacings.Length; i++)
        {
            var url = string.Empty;
            for (var j = 0; j < arrayOfFriends.Count; j++)
            {
                if ((string) arrayOfFriends[j]["id"] == fbIDs[i])
                {
                    url = arrayOfFriends[j]["picurl"] as string;
                    break;
                }
            }

            // A slot is shown even when no friend matches the ID; it just gets no image.
            _avas[i].SetActive(true);
            if (!string.IsNullOrEmpty(url))
                _avas[i].GetComponent<BookFBAvaController>().LoadImage(url, fbIDs[i]);
            spacingIter++;
        }

        // Indexed by the count minus one; with none shown, the spacing is left as it is.
        if (spacingIter > 0)
            _layGroup.spacing = _spacings[spacingIter - 1];
    }
}
