/*
 * Hides every avatar slot, then fills slots in order from the parse manager's friend list, keeping
 * friends whose levelpack equals the given pack and skipping the player's own id. It stops when
 * the slots run out, and with no list all slots stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars of the friends who play a level pack, on its tile in the level book.
/// </summary>
public class FBAvasContainerController : MonoBehaviour
{
    public BookFBAvaController[] avas;

    public void UpdateAvas(int levelPack)
    {
        foreach (BookFBAvaController ava in avas)
        {
            ava.gameObject.SetActive(false);
        }

        List<Dictionary<string, object>> friends = Singleton<Toolbox>.Instance.parseManager.fbFriends;
        if (friends == null)
        {
            return;
        }

        string selfId = Singleton<Toolbox>.Instance.facebookManager.UserID;
        int shown = 0;
        foreach (Dictionary<string, object> friend in friends)
        {
            if (shown >= avas.Length)
            {
                break;
            }
            // The ContainsKey test comes before the cast, so a friend with no levelpack entry is
            // skipped instead of being read.
            if ((string)friend["id"] == selfId || !friend.ContainsKey("levelpack") || (int)friend["levelpack"] != levelPack)
            {
                continue;
            }
            avas[shown].gameObject.SetActive(true);
            string url = friend["picurl"] as string;
            // A friend with an empty or missing picture URL still takes and shows a slot, but no
            // image is loaded into it.
            if (!string.IsNullOrEmpty(url))
            {
                avas[shown].LoadImage(url, (string)friend["id"]);
            }
            shown++;
        }
    }
}
