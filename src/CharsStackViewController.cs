/*
 * Shows a row of bone symbols as rich text over a stretchable background, with one layout for
 * portrait and one for each landscape side. While enabled, CheckAndUpdatePosition runs every
 * _checkPeriod seconds. When the orientation changes, or on its first run after enabling, it
 * applies the stored RectPosition for that orientation and rebuilds the text and background
 * widths. UpdateWithBones builds the colored string and assigns Text, whose setter pushes it to
 * all three text objects and resizes the backgrounds. _hided records whether the stack is hidden,
 * so orientation switches only change background visibility while it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CharsStackViewController : MonoBehaviour {
    [SerializeField]
    RectTransform _landscapeBackLeft, _landscapeBackRight;
    [SerializeField]
    RectTransform _portraitLeftBack, _portraitRightBack;
    [Space]
    [SerializeField]
    TextMeshProUGUI _portraitTextObject;
    [SerializeField]
    TextMeshProUGUI _landscapeLeftTextObject, _landscapeRightTextObject;
    [Space]
    [SerializeField]
    RectTransform _mainCanvas;

    /// <summary>
    /// Added to the portrait anchoredPosition.y only when the camera aspect (width / height) is
    /// under 0.5; see SwitchToPortrait.
    /// </summary>
    [SerializeField]
    [Space]
    float _iPhonexPortraitOffset = -50;
    /// <summary>
    /// Portrait uses two background halves, so each half gets half the text width plus this margin.
    /// </summary>
    [SerializeField]
    float _sideMarginPortrait = 50;
    /// <summary>
    /// Landscape shows a single background, sized to the full text width plus 2.1 times this
    /// margin.
    /// </summary>
    [SerializeField]
    float _sideMarginLandscape = 70;
    /// <summary>
    /// Reapplied to all three text objects on every view refresh, overriding their own font sizes.
    /// </summary>
    [SerializeField]
    float _fontSize = 96;

    /// <summary>
    /// The SwitchTo methods copy these layouts onto this object's RectTransform, and the
    /// SavePositionsTo methods capture them from it.
    /// </summary>
    [Space]
    [SerializeField]
    RectPosition _landscapeLeftPosition;
    [SerializeField]
    RectPosition _landscapeRightPosition;
    [SerializeField]
    RectPosition _portraitPosition;

    /// <summary>
    /// Seconds between orientation polls. It is read only in OnEnable, so a new value takes effect
    /// on the next enable.
    /// </summary>
    [Space][SerializeField]
    float _checkPeriod = 0.1f;

    string _text = string.Empty;

    /// <summary>
    /// Reduced orientation set. UpdateOrientation maps every other device state onto one of these
    /// three.
    /// </summary>
    private enum DeviceOrientationLand {
        LandscapeLeft,
        LandscapeRight,
        Potrait
    }

    /// <summary>
    /// Serializable snapshot of RectTransform layout values. The offsets overlap with
    /// anchoredPosition and sizeDelta, so each snapshot is consistent only when all fields are
    /// saved together from one RectTransform.
    /// </summary>
    [System.Serializable]
    public class RectPosition {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMax;
        public Vector2 offsetMin;
        public Vector2 pivot;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// Widths of the background sprites' bounds, read in Awake. UpdateWidth uses them as the
    /// minimum background widths.
    /// </summary>
    float _portraitSpriteSize, _landscapeSpriteSize;
    DeviceOrientationLand _deviceOrientation = DeviceOrientationLand.Potrait;
    RectTransform _rt;
    Camera _mainCamera;
    /// <summary>
    /// True until the first non-empty UpdateWithBones and again after Hide. While it is true,
    /// orientation switches leave background visibility alone.
    /// </summary>
    bool _hided = true;
    /// <summary>
    /// Forces CheckAndUpdatePosition to apply a layout on its first run after each enable, even if
    /// the orientation is unchanged.
    /// </summary>
    bool _justStarted = true;

    public string Text {
        set {
            // Equal strings return early, so assigning the same text again skips the mesh and
            // layout rebuild.
            if( _text == value ) {
                return;
            }
            _text = value;
            UpdateView();
        }
        get {
            return _text;
        }
    }

    void Awake() {
        // Both background Images must have sprites assigned. The sprite bounds width becomes a
        // floor on sizeDelta.x in UpdateWidth.
        _portraitSpriteSize = _portraitLeftBack.GetComponent<Image>().sprite.bounds.size.x;
        _landscapeSpriteSize = _landscapeBackLeft.GetComponent<Image>().sprite.bounds.size.x;
        _mainCamera = Camera.main;
    }

    void OnEnable() {
        // Polls by method name with no initial delay, so the string must match
        // CheckAndUpdatePosition exactly.
        InvokeRepeating("CheckAndUpdatePosition", 0, _checkPeriod);
    }

    void OnDisable() {
        CancelInvoke("CheckAndUpdatePosition");
        // Reset so the layout is reapplied when the object is enabled again, because the
        // orientation may have changed meanwhile.
        _justStarted = true;
    }


    #region SaveLoadStack Positions
    /// <summary>
    /// Editor button that captures the current RectTransform into the portrait slot, so a layout
    /// tuned in the scene can be stored. The two landscape versions below work the same way.
    /// </summary>
    [EasyButtons.Button]
    public void SavePositionsToPortrait() {
        if( _rt==null ) {
            _rt = GetComponent<RectTransform>();
        }
        _portraitPosition.anchoredPosition = _rt.anchoredPosition;
        _portraitPosition.anchorMin = _rt.anchorMin;
        _portraitPosition.anchorMax = _rt.anchorMax;
        _portraitPosition.offsetMin = _rt.offsetMin;
        _portraitPosition.offsetMax = _rt.offsetMax;
        _portraitPosition.pivot = _rt.pivot;
        _portraitPosition.sizeDelta = _rt.sizeDelta;
    }

    [EasyButtons.Button]
    public void SavePositionsToLandscapeLeft() {
        if( _rt == null ) {
            _rt = GetComponent<RectTransform>();
        }
        _landscapeLeftPosition.anchoredPosition = _rt.anchoredPosition;
        _landscapeLeftPosition.anchorMin = _rt.anchorMin;
        _landscapeLeftPosition.anchorMax = _rt.anchorMax;
        _landscapeLeftPosition.offsetMin = _rt.offsetMin;
        _landscapeLeftPosition.offsetMax = _rt.offsetMax;
        _landscapeLeftPosition.pivot = _rt.pivot;
        _landscapeLeftPosition.sizeDelta = _rt.sizeDelta;
    }

    [EasyButtons.Button]
    public void SavePositionsToLandscapeRight() {
        if( _rt == null ) {
            _rt = GetComponent<RectTransform>();
        }
        _landscapeRightPosition.anchoredPosition = _rt.anchoredPosition;
        _landscapeRightPosition.anchorMin = _rt.anchorMin;
        _landscapeRightPosition.anchorMax = _rt.anchorMax;
        _landscapeRightPosition.offsetMin = _rt.offsetMin;
        _landscapeRightPosition.offsetMax = _rt.offsetMax;
        _landscapeRightPosition.pivot = _rt.pivot;
        _landscapeRightPosition.sizeDelta = _rt.sizeDelta;
    }
    #endregion

    #region Switch Stack Position (On Device Orientation Change)
    /// <summary>
    /// Applies the stored landscape-left layout. If the stack is shown, it also sets background
    /// visibility from _deviceOrientation, so that field must already be updated;
    /// CheckAndUpdatePosition does this first.
    /// </summary>
    [EasyButtons.Button]
    public void SwitchToLandscapeLeft() {
        if( _rt == null ) {
            _rt = GetComponent<RectTransform>();
        }
        _rt.anchoredPosition = _landscapeLeftPosition.anchoredPosition;
        _rt.anchorMin = _landscapeLeftPosition.anchorMin;
        _rt.anchorMax = _landscapeLeftPosition.anchorMax;
        _rt.offsetMin = _landscapeLeftPosition.offsetMin;
        _rt.offsetMax = _landscapeLeftPosition.offsetMax;
        _rt.pivot = _landscapeLeftPosition.pivot;
        _rt.sizeDelta = _landscapeLeftPosition.sizeDelta;
        if( _hided == false ) {
            SwitchVisibility();
        }
    }

    /// <summary>
    /// Same as SwitchToLandscapeLeft, but uses the right-hand layout.
    /// </summary>
    [EasyButtons.Button]
    public void SwitchToLandscapeRight() {
        if( _rt == null ) {
            _rt = GetComponent<RectTransform>();
        }
        _rt.anchoredPosition = _landscapeRightPosition.anchoredPosition;
        _rt.anchorMin = _landscapeRightPosition.anchorMin;
        _rt.anchorMax = _landscapeRightPosition.anchorMax;
        _rt.offsetMin = _landscapeRightPosition.offsetMin;
        _rt.offsetMax = _landscapeRightPosition.offsetMax;
        _rt.pivot = _landscapeRightPosition.pivot;
        _rt.sizeDelta = _landscapeRightPosition.sizeDelta;
        if( _hided == false ) {
            SwitchVisibility();
        }
    }

    /// <summary>
    /// Applies the portrait layout, then applies the tall-screen shift below before updating
    /// visibility.
    /// </summary>
    [EasyButtons.Button]
    public void SwitchToPortrait() {
        if( _rt == null ) {
            _rt = GetComponent<RectTransform>();
        }
        _rt.anchoredPosition = _portraitPosition.anchoredPosition;
        _rt.anchorMin = _portraitPosition.anchorMin;
        _rt.anchorMax = _portraitPosition.anchorMax;
        _rt.offsetMin = _portraitPosition.offsetMin;
        _rt.offsetMax = _portraitPosition.offsetMax;
        _rt.pivot = _portraitPosition.pivot;
        _rt.sizeDelta = _portraitPosition.sizeDelta;
        // Tall screens get an extra vertical shift. For example, 1080x2340 gives an aspect of
        // 0.46, which is under 0.5, so y moves by _iPhonexPortraitOffset (default -50). 1080x1920
        // gives 0.5625, so there is no shift.
        if( _mainCamera.aspect < 0.5f ) {
            Vector2 pos = _rt.anchoredPosition;
            pos.y += _iPhonexPortraitOffset;
            _rt.anchoredPosition = pos;
        }
        if( _hided == false ) {
            SwitchVisibility();
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the text from the stack's bone symbols, wrapping each colored bone in a TextMeshPro
    /// color tag. The first non-empty stack after hiding shows the backgrounds first. Text is
    /// assigned after each symbol, so the setter runs once per bone; an empty list leaves Text
    /// unchanged.
    /// </summary>
    public void UpdateWithBones( List<BoneController> bcStack ) {
        if( _hided && bcStack.Count > 0 ) {
            ShowAndUpdateVisibility();
        }
        string t = string.Empty;
        for( int i = 0 ; i < bcStack.Count ; i++ ) {
            // Each bone needs a ChangeSpriteController. Stone, and any color not listed, adds the
            // bare symbol.
            Constants.BoneColor boneColor = bcStack[i].GetComponent<ChangeSpriteController>().BoneColor;
            string s = bcStack[i].Symbol.ToString();
            switch( boneColor ) {
                case Constants.BoneColor.Stone:
                    t += s;
                    break;
                case Constants.BoneColor.Pink:
                    t += "<color=#FF94FB>" + s + "</color>";
                    break;
                case Constants.BoneColor.Blue:
                    t += "<color=#00D2FF>" + s + "</color>";
                    break;
                case Constants.BoneColor.Green:
                    t += "<color=#92FF00>" + s + "</color>";
                    break;
                case Constants.BoneColor.Black:
                    t += "<color=#908d96>" + s + "</color>";
                    break;
                default:
                    t += s;
                    break;
            }
            Text = t;
        }
    }

    /// <summary>
    /// Skipped while the object is inactive. Text set during that time appears on the next
    /// UpdateView, which CheckAndUpdatePosition calls after re-enabling.
    /// </summary>
    private void UpdateView() {
        if( gameObject.activeSelf ) {
            _portraitTextObject.text = _text;
            _landscapeLeftTextObject.text = _text;
            _landscapeRightTextObject.text = _text;
            _portraitTextObject.fontSize=_fontSize;
            _landscapeLeftTextObject.fontSize = _fontSize;
            _landscapeRightTextObject.fontSize = _fontSize;
            // The meshes are updated first so that bounds reflect the new text before UpdateWidth
            // measures it.
            _portraitTextObject.ForceMeshUpdate();
            _landscapeLeftTextObject.ForceMeshUpdate();
            _landscapeRightTextObject.ForceMeshUpdate();
            UpdateWidth();
        }
    }

    /// <summary>
    /// Portrait example: text 300 wide with margin 50 gives each half 300/2 + 50 = 200, raised to
    /// _portraitSpriteSize if that is larger. Landscape example: 300 + 70 * 2.1 = 447, and both
    /// landscape backs get this width whichever side is visible.
    /// </summary>
    private void UpdateWidth() {
        if( _deviceOrientation == DeviceOrientationLand.Potrait ) {
            float width = _portraitTextObject.bounds.size.x;
            Vector2 backSd = _portraitLeftBack.sizeDelta;
            backSd.x = width / 2 + _sideMarginPortrait;
            backSd.x = Mathf.Max( backSd.x, _portraitSpriteSize );
            _portraitLeftBack.sizeDelta = backSd;
            _portraitRightBack.sizeDelta = backSd;
            // Rebuilds layout immediately so anything laid out under the backs follows the new
            // size without waiting for the next canvas update.
            LayoutRebuilder.ForceRebuildLayoutImmediate( _portraitLeftBack );
            LayoutRebuilder.ForceRebuildLayoutImmediate( _portraitRightBack );
        } else {
            if( _deviceOrientation == DeviceOrientationLand.LandscapeLeft ) {
                float width = _landscapeLeftTextObject.bounds.size.x;
                Vector2 backSd = _landscapeBackLeft.sizeDelta;
                backSd.x = width + _sideMarginLandscape * 2.1f;
                backSd.x = Mathf.Max( backSd.x, _landscapeSpriteSize );
                _landscapeBackLeft.sizeDelta = backSd;
                _landscapeBackRight.sizeDelta = backSd;
            } else {
                float width = _landscapeRightTextObject.bounds.size.x;
                Vector2 backSd = _landscapeBackRight.sizeDelta;
                backSd.x = width + _sideMarginLandscape * 2.1f;
                backSd.x = Mathf.Max( backSd.x, _landscapeSpriteSize );
                _landscapeBackRight.sizeDelta = backSd;
                _landscapeBackLeft.sizeDelta = backSd;
            }
        }
    }

    /// <summary>
    /// Shows the backgrounds for the current orientation and marks the stack as shown.
    /// </summary>
    private void ShowAndUpdateVisibility() {
        SwitchVisibility();
        _hided = false;
    }

    /// <summary>
    /// Sets visibility from _deviceOrientation rather than flipping it. Portrait shows both halves
    /// and the portrait text; landscape shows only the background of the matching side.
    /// </summary>
    private void SwitchVisibility() {
        if( _deviceOrientation == DeviceOrientationLand.Potrait ) {
            _landscapeBackLeft.gameObject.SetActive( false );
            _landscapeBackRight.gameObject.SetActive( false );
            _portraitLeftBack.gameObject.SetActive( true );
            _portraitRightBack.gameObject.SetActive( true );
            _portraitTextObject.gameObject.SetActive( true );
        } else {
            if( _deviceOrientation == DeviceOrientationLand.LandscapeLeft ) {
                _portraitLeftBack.gameObject.SetActive( false );
                _portraitRightBack.gameObject.SetActive( false );
                _landscapeBackLeft.gameObject.SetActive( true );
                _landscapeBackRight.gameObject.SetActive( false );
                _portraitTextObject.gameObject.SetActive( false );
            } else {
                _portraitLeftBack.gameObject.SetActive( false );
                _portraitRightBack.gameObject.SetActive( false );
                _landscapeBackRight.gameObject.SetActive( true );
                _landscapeBackLeft.gameObject.SetActive( false );
                _portraitTextObject.gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Returns true only when the mapped orientation differs from the previous one. Unknown, FaceUp
    /// and FaceDown fall back to the camera aspect: wider than tall counts as LandscapeLeft,
    /// otherwise portrait. PortraitUpsideDown also maps to Potrait.
    /// </summary>
    private bool UpdateOrientation() {
        DeviceOrientationLand prevOrientation = _deviceOrientation;
        DeviceOrientation dOrientation = Input.deviceOrientation;
        if( dOrientation == DeviceOrientation.Unknown || dOrientation == DeviceOrientation.FaceUp || dOrientation == DeviceOrientation.FaceDown ) {
            if( _mainCamera.aspect > 1 ) {
                dOrientation = DeviceOrientation.LandscapeLeft;
            } else {
                dOrientation = DeviceOrientation.Portrait;
            }
        }
        if( dOrientation == DeviceOrientation.LandscapeLeft ) {
            _deviceOrientation = DeviceOrientationLand.LandscapeLeft;
        } else
        if( dOrientation == DeviceOrientation.LandscapeRight ) {
            _deviceOrientation = DeviceOrientationLand.LandscapeRight;
        } else {
            _deviceOrientation = DeviceOrientationLand.Potrait;
        }
        if( prevOrientation != _deviceOrientation ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the text, which redraws and resizes if the object is active, then deactivates the
    /// backgrounds and the portrait text. The landscape text objects are not toggled here.
    /// </summary>
    public void Hide() {
        Text = string.Empty;
        _landscapeBackLeft.gameObject.SetActive( false );
        _landscapeBackRight.gameObject.SetActive( false );
        _portraitLeftBack.gameObject.SetActive( false );
        _portraitRightBack.gameObject.SetActive( false );
        _portraitTextObject.gameObject.SetActive( false );
        _hided = true;
    }

    /// <summary>
    /// Order matters here. UpdateOrientation first updates _deviceOrientation, which the SwitchTo
    /// methods and UpdateView then read. _justStarted is cleared last, so only the first run after
    /// enabling is forced.
    /// </summary>
    public void CheckAndUpdatePosition() {
        if( UpdateOrientation() || _justStarted ) {
            if( _deviceOrientation == DeviceOrientationLand.Potrait ) {
                SwitchToPortrait();
            } else {
                if( _deviceOrientation == DeviceOrientationLand.LandscapeLeft ) {
                    SwitchToLandscapeLeft();
                } else {
                    SwitchToLandscapeRight();
                }
            }
            UpdateView();
            _justStarted = false;
        }
    }
}
