using System.Collections.Generic;
using Parse;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game's backend client: the signed-in user, the friends' list with their scores for the
/// leaderboard, the avatar cache and the number of players on each book page.
/// </summary>
public class ParseManager : MonoBehaviour
{
    public UnityEvent onFriendsDataUpdated;
    public UnityEvent onPageNumberUpdated;

    /// <summary>
    /// Friends and the player: "id", "name", "picurl", and "score" and "levelpack" once the backend
    /// has answered.
    /// </summary>
    public List<Dictionary<string, object>> fbFriends;

    public Dictionary<string, byte[]> userPicCache = new Dictionary<string, byte[]>();

    void Start()
    {
        if (onPageNumberUpdated != null)
        {
            onPageNumberUpdated.Invoke();
        }
    }

    public void LoginWithFacebookUser(string fbUserId, string accessToken, string extra = "")
    {
        ParseBackend.LogIn(fbUserId);
        UpdateFriendsScores(fbUserId);
    }

    public void LoginAsAnonUser()
    {
        ParseBackend.LogIn("anonymous");
    }

    public void DisconnectFacebook()
    {
        ParseBackend.LogOut();
        fbFriends = null;
    }

    public int GetNumberOfPlayersOnPage(int page)
    {
        return ParseBackend.PlayersOnPage(page);
    }

    /// <summary>
    /// Adds each friend's score and level pack (the player's own are the local ones) and sorts the
    /// list by score.
    /// </summary>
    void UpdateFriendsScores(string fbUserId)
    {
        if (fbFriends == null)
        {
            return;
        }

        foreach (Dictionary<string, object> friend in fbFriends)
        {
            string id = friend["id"] as string;
            int? score = id == fbUserId ? Toolbox.Instance.statePersister.AllScore : ParseBackend.ScoreOf(id);
            if (score.HasValue)
            {
                friend["score"] = score.Value;
            }
            int? pack = id == fbUserId ? Toolbox.Instance.statePersister.LastOpenedLevelPack : ParseBackend.PackOf(id);
            if (pack.HasValue)
            {
                friend["levelpack"] = pack.Value;
            }
        }

        fbFriends.Sort((a, b) => Score(b).CompareTo(Score(a)));

        if (onFriendsDataUpdated != null)
        {
            onFriendsDataUpdated.Invoke();
        }
    }

    static int Score(Dictionary<string, object> friend)
    {
        return friend.ContainsKey("score") ? (int)friend["score"] : 0;
    }
}
