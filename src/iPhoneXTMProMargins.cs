/*
 * Sets equal left and right margins on a TMP_Text, picking one of six serialized values from the
 * root canvas's sizeDelta ratio (width / height). Start records whether the canvas is portrait and
 * can apply the matching margin once. It can also schedule RepositionNow to repeat every
 * checkPeriod seconds. RepositionNow acts only when the ratio has crossed to the other side of 1
 * from the recorded orientation. Each Switch method updates _isPortrait, so the next poll compares
 * against the new state.
 */
using EasyButtons;
using UnityEngine;
using TMPro;

public class iPhoneXTMProMargins : MonoBehaviour {

    [SerializeField]
    private TMP_Text _text;

    [Space]
    [SerializeField]
    private float _landIphoneX = 0;

    [SerializeField]
    private float _landIphone = 0;

    [SerializeField]
    private float _landIpad = 0;

    [SerializeField]
    private float _portIphoneX = 0;

    [SerializeField]
    private float _portIphone = 0;

    [SerializeField]
    private float _portIpad = 0;


    [Header("Options")]
    [SerializeField]
    bool repositionAtStart = false;

    [SerializeField]
    bool startAutoCheckAtStart;

    public RectTransform mainCanvas;

    /// <summary>
    /// Last applied or detected orientation. RepositionNow uses it to act only on a change, rather
    /// than rewriting the margin on every poll.
    /// </summary>
    bool _isPortrait;

    private Camera _mainCamera;

    [SerializeField]
    private float checkPeriod = .1f;

    void Start () {
        if(_text == null) {
            return;
        }

        if(mainCanvas == null) {
            // Falls back to the RectTransform on the hierarchy root, whose sizeDelta then supplies
            // the ratio.
            mainCanvas = transform.root.GetComponent<RectTransform>();
        }
        var mainCanvasSizeDelta = mainCanvas.sizeDelta;
        // A square canvas, with x equal to y, counts as portrait.
        _isPortrait = mainCanvasSizeDelta.x <= mainCanvasSizeDelta.y;

        if(repositionAtStart && mainCanvas != null) {
            // Landscape bands are tested widest first: a ratio of 2.2 picks IphoneX, 1.78 picks
            // Iphone and 1.33 picks Ipad. Ratios up to 1 reach the portrait bands: 0.46 gives
            // IphoneX, 0.56 gives Iphone, and 0.75 up to 1 gives Ipad.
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
            // Called by name, so the string must match the method name. The first call happens
            // immediately, then every checkPeriod seconds.
            InvokeRepeating("RepositionNow",0,checkPeriod);
        }
    }

    /// <summary>
    /// The EasyButtons attribute shows this method as a button in the inspector.
    /// </summary>
    [Button]
    public void RepositionNow() {

        if(_text == null) {
            return;
        }

        if(mainCanvas == null) {
            mainCanvas = transform.root.GetComponent<RectTransform>();
        }

        var mainCanvasSizeDelta = mainCanvas.sizeDelta;

        // Landscape branches need _isPortrait true and portrait branches need it false, so an
        // unchanged orientation matches nothing and the margin is left alone. For example, with
        // portrait recorded and the canvas becoming 2436x1125 (ratio about 2.17),
        // SwitchToLandscapeIphoneX runs.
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
        // TMP_Text.margin is ordered left, top, right, bottom, so only the sides get the value and
        // top and bottom are set to 0.
        var m = new Vector4(_landIphoneX,0,_landIphoneX,0);
        _text.margin = m;
    }

    public void SwitchToLandscapeIpad() {
        _isPortrait = false;
        var m = new Vector4(_landIpad,0,_landIpad,0);
        _text.margin = m;
    }

    public void SwitchToLandscapeIphone() {
        _isPortrait = false;
        var m = new Vector4(_landIphone,0,_landIphone,0);
        _text.margin = m;
    }

    public void SwitchToPortraitIphoneX() {
        _isPortrait = true;
        var m = new Vector4(_portIphoneX,0,_portIphoneX,0);
        _text.margin = m;
    }

    public void SwitchToPortraitIpad() {
        _isPortrait = true;
        var m = new Vector4(_portIpad,0,_portIpad,0);
        _text.margin = m;
    }

    public void SwitchToPortraitIphone() {
        _isPortrait = true;
        var m = new Vector4(_portIphone,0,_portIphone,0);
        _text.margin = m;
    }
}
