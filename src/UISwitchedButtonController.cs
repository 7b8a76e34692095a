/*
 * A two-state toggle drawn by swapping sprites on its own Image and on an optional inner Image
 * taken from spr. OnClick flips the state, sends the on or off message name to targetObject with
 * SendMessage, then redraws through Switch. Setting IsOn redraws without sending any message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitchedButtonController : MonoBehaviour
{

    /// <summary>
    /// Object whose Image is the inner sprite; it may be null, and then only the outer Image
    /// changes.
    /// </summary>
    public GameObject spr;

    [Header("Sprites")]
    public Sprite outerOnSprite;
    public Sprite outerOffSprite;
    public Sprite innerOnSprite;
    public Sprite innerOffSprite;

    [Header("Message")]
    public GameObject targetObject;
    public string targetMessageOn;
    public string targetMessageOff;

    private Image _outerSpr;
    private Image _innerSpr;
    private bool _isOn;

    public bool IsOn
    {
        get
        {
            return _isOn;
        }

        // Unlike OnClick, this setter only redraws and does not notify targetObject.
        set
        {
            _isOn = value;
            Switch();
        }
    }

    public bool fogInnerSpriteWhenOff = true;
    public bool defaultState = true;

    // Use this for initialization
    void Awake()
    {

        if (spr != null)
            _innerSpr = spr.GetComponent<Image>();

        _outerSpr = GetComponent<Image>();
    }

    void Start()
    {
    }

    public void Switch()
    {
        // Lookups are repeated here so that Switch works when IsOn is set before Awake has run.
        if (_outerSpr == null)
            _outerSpr = GetComponent<Image>();
        if (spr != null && _innerSpr == null)
            _innerSpr = spr.GetComponent<Image>();

        if (_isOn)
        {
            // A null sprite field leaves the current sprite in place instead of clearing it.
            if (innerOnSprite != null && _innerSpr != null)
                _innerSpr.sprite = innerOnSprite;
            if (outerOnSprite != null)
                _outerSpr.sprite = outerOnSprite;

            // Fog sets the inner alpha to 1 when on and 0.5 when off; with fog disabled, the alpha
            // is never touched.
            if (fogInnerSpriteWhenOff)
                if (_innerSpr != null)
                {
                    Color c = _innerSpr.color;
                    c.a = 1f;
                    _innerSpr.color = c;
                }
        }

        else
        {
            if (innerOffSprite != null && _innerSpr != null)
                _innerSpr.sprite = innerOffSprite;
            if (outerOffSprite != null)
                _outerSpr.sprite = outerOffSprite;

            if (fogInnerSpriteWhenOff)
                if (_innerSpr != null)
                {
                    Color c = _innerSpr.color;
                    c.a = 0.5f;
                    _innerSpr.color = c;
                }
        }
    }

    public void OnClick()
    {
        if (_isOn)
        {
            _isOn = false;
            if (targetObject != null)
                targetObject.SendMessage(targetMessageOff);
        }
        else
        {
            _isOn = true;
            if (targetObject != null)
                targetObject.SendMessage(targetMessageOn);
        }

        Switch();
    }

}
