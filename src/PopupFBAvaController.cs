/*
 * Starts loading an avatar image through an optional AsyncImageLoader. It then shows one of three
 * overlay objects chosen by the request state.
 */
using UnityEngine;

public class PopupFBAvaController : MonoBehaviour
{

    [SerializeField] AsyncImageLoader _loader;
    [SerializeField] GameObject _sendPic;
    [SerializeField] GameObject _askPic;
    [SerializeField] GameObject _sendaskPic;

    public void LoadImage(string imgUrl, string fbid, FBLeavesAVAState state)
    {
        if (_loader != null)
        {
            _loader.LoadImage(imgUrl, fbid, true);
        }
        SetState(state);
    }

    void SetState(FBLeavesAVAState state)
    {
        // Each case turns one overlay on and the other two off. A value outside the three named
        // members, such as an int cast from 3, changes nothing.
        switch (state)
        {
            case FBLeavesAVAState.Ask:
                _sendaskPic.SetActive(false);
                _askPic.SetActive(true);
                _sendPic.SetActive(false);
                break;

            case FBLeavesAVAState.Send:
                _sendaskPic.SetActive(false);
                _askPic.SetActive(false);
                _sendPic.SetActive(true);
                break;

            case FBLeavesAVAState.SendAsk:
                _sendaskPic.SetActive(true);
                _askPic.SetActive(false);
                _sendPic.SetActive(false);
                break;
        }
    }

    public enum FBLeavesAVAState
    {
        Send = 0,
        Ask = 1,
        SendAsk = 2
    }
}
