/*
 * Sets a TMP_Text's font size to one of six serialized values, all defaulting to 60, chosen from
 * the root canvas's sizeDelta ratio (width / height). Start records the orientation and can apply
 * a size once. It can also poll RepositionNow every checkPeriod seconds. RepositionNow changes the
 * size only when the ratio has crossed 1 away from the recorded orientation. Each Switch method
 * stores the new orientation for the next poll.
 */
using EasyButtons;
using UnityEngine;
using TMPro;

public class iPhoneXTextSize : MonoBehaviour {

    [SerializeField]
    private TMP_Text _text;


    [Header("Options")]
    [SerializeField]
    bool repositionAtStart = false;

    [SerializeField]
    bool startAutoCheckAtStart;

    public RectTransform mainCanvas;

    /// <summary>
    /// Orientation of the last applied size. It lets each poll skip work while the canvas keeps the
    /// same orientation.
    /// </summary>
    bool _isPortrait;

    private Camera _mainCamera;

    [Space]
    [SerializeField]
    private float _landIphoneX = 60;

    [SerializeField]
    private float _landIphone = 60;

    [SerializeField]
    private float _landIpad = 60f;

    [SerializeField]
    private float _portIphoneX = 60;

    [SerializeField]
    private float _portIphone = 60;

    [SerializeField]
    private float _portIpad = 60;

    [SerializeField]
    private float checkPeriod = .1f;

    void Start () {
        if(_text == null) {
            return;
        }

        if(mainCanvas == null) {
            // Uses the hierarchy root's RectTransform when no canvas is assigned.
            mainCanvas = transform.root.GetComponent<RectTransform>();
        }
        var mainCanvasSizeDelta = mainCanvas.sizeDelta;
        // Width equal to height is treated as portrait.
        _isPortrait = mainCanvasSizeDelta.x <= mainCanvasSizeDelta.y;

        if(repositionAtStart && mainCanvas != null) {
            // Bands are checked in order: above 2, above 1.5, above 1, then below 0.5, below 0.75,
            // and otherwise Ipad. A 1024x768 canvas (ratio 1.33) gets _landIpad, and 750x1334
            // (ratio 0.56) gets _portIphone.
            if(mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 2f) {
                SwitchToLandscapeIphoneX();
            }
            else if(mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 1.5f) {
                SwitchToLandscapeIphone();
            }
            else if(mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 1f) {
                SwitchToLandscapeIpad();
            }
            else if(mainCanvasSizeDelta.x / mainCanvasSizeDelta.y < .5f) {
                SwitchToPortraitIphoneX();
            }
            else if(mainCanvasSizeDelta.x / mainCanvasSizeDelta.y < .75f) {
                SwitchToPortraitIphone();
            }
            else {
                SwitchToPortraitIpad();
            }
        }
        
        if(startAutoCheckAtStart) {
            // The string must match the method name. The first call is immediate, then it repeats
            // every checkPeriod seconds.
            InvokeRepeating("RepositionNow",0,checkPeriod);
        }
    }

    [Button]
    public void RepositionNow() {

        if(_text == null) {
            return;
        }

        if(mainCanvas == null) {
            mainCanvas = transform.root.GetComponent<RectTransform>();
        }

        var mainCanvasSizeDelta = mainCanvas.sizeDelta;

        // Landscape sizes apply only if portrait was recorded, and portrait sizes only if
        // landscape was. A canvas going from 1125x2436 to 2436x1125 therefore switches once, to
        // _landIphoneX, and later polls do nothing.
        if(_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 2f) {
            SwitchToLandscapeIphoneX();
        }
        else if(_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 1.5f) {
            SwitchToLandscapeIphone();
        }
        else if(_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y > 1f) {
            SwitchToLandscapeIpad();
        }
        else if(!_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y < .5f) {
            SwitchToPortraitIphoneX();
        }
        else if(!_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y < .75f) {
            SwitchToPortraitIphone();
        }
        else if(!_isPortrait && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y >= .75f && mainCanvasSizeDelta.x / mainCanvasSizeDelta.y < 1f) {
            SwitchToPortraitIpad();
        }
    }

    public void SwitchToLandscapeIphoneX() {
        _isPortrait = false;
        // Each Switch method sets the orientation flag before the size, which keeps RepositionNow
        // from repeating the same switch on the next poll.
        _text.fontSize = _landIphoneX;
    }

    public void SwitchToLandscapeIpad() {
        _isPortrait = false;
        _text.fontSize = _landIpad;
    }

    public void SwitchToLandscapeIphone() {
        _isPortrait = false;
        _text.fontSize = _landIphone;
    }

    public void SwitchToPortraitIphoneX() {
        _isPortrait = true;
        _text.fontSize = _portIphoneX;
    }

    public void SwitchToPortraitIpad() {
        _isPortrait = true;
        _text.fontSize = _portIpad;
    }

    public void SwitchToPortraitIphone() {
        _isPortrait = true;
        _text.fontSize = _portIphone;
    }
}
