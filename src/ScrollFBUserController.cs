/*
 * Fills one ranking row. Setup writes the score and position, highlights the row when it is the
 * player's own, and starts loading the picture through the async loader with the given id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollFBUserController : MonoBehaviour
{
    [Header("Childen")]
    public AsyncImageLoader imageLoader;
    public Text scoreText;
    public Text lpIndex;
    public GameObject samePackFrame;
    public Image lpIndexBG;
    public Color lpIndexBGsamePackColor;

    private string _fbId;
    private string _imageURL;

    public void Setup(string imageURL, string fbID, int score, int position, bool selfPosition)
    {
        _imageURL = imageURL;
        _fbId = fbID;
        scoreText.text = score.ToString();
        lpIndex.text = position.ToString();
        if (selfPosition)
        {
            MarkSelfLevelPack();
        }

        LoadUserPic();
    }

    private void LoadUserPic()
    {
        // A null or empty URL skips the load, leaving the picture as it is.
        if (!string.IsNullOrEmpty(_imageURL))
        {
            imageLoader.LoadImage(_imageURL, _fbId, true);

        }
    }
    private void MarkSelfLevelPack()
    { 
        samePackFrame.SetActive(true);
        lpIndexBG.color = lpIndexBGsamePackColor;
    }

}
