/*
 * Wraps one selectable friend row. Setup stores the id and loads the picture, IsOn and Tapped read
 * or flip the Toggle, and OnValueChanged raises OnFBIconToggle without passing the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollFBUserSendLeavesController : MonoBehaviour
{
    [Header("Childen")] [SerializeField] private AsyncImageLoader _imageLoader;
    [SerializeField] private Toggle _toggle;

    public string fbId;

    private string _imageURL;

    public event System.Action OnFBIconToggle;

    public bool IsOn
    {
        get { return _toggle.isOn; }
        set { _toggle.isOn = value; }
    }

    public void Setup(string imageURL, string fbID)
    {
        _imageURL = imageURL;
        fbId = fbID ;
        LoadUserPic();
    }

    /// <summary>
    /// Listeners must read IsOn themselves, since the bool is not forwarded.
    /// </summary>
    public void OnValueChanged(bool ison)
    {
        if (OnFBIconToggle != null)
        {
            OnFBIconToggle();
        }
    }

    public void Tapped()
    {
        _toggle.isOn = !_toggle.isOn;
    }

    private void LoadUserPic()
    {
        if (!string.IsNullOrEmpty(_imageURL))
        {
            _imageLoader.LoadImage(_imageURL, fbId, true);

        }
    }


}
