/*
 * Applies one of two stored RectTransform layouts, chosen by whether mainCanvas is wider than it
 * is tall. Reset, called in the editor, fills mainCanvas from the hierarchy root and captures the
 * current rect into the slot matching the canvas shape. Start can apply a layout once and can
 * repeat RepositionNow every checkPeriod seconds. Every call rewrites all fields, whether or not
 * the orientation changed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIRectRotationChanger : MonoBehaviour
{


    [Serializable]
    public class RectPosition
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMax;
        public Vector2 offsetMin;
        public Vector2 pivot;
        public Vector2 sizeDelta;
    }

    [Header("Rotations")]
    public RectTransform mainCanvas;
    public RectPosition landscapePosition;
    public RectPosition portraitPosition;

    [Header("Options")]
    [SerializeField] private bool repositionAtStart;
    [SerializeField] private bool startAutoCheckAtStart;
    /// <summary>
    /// Repeat rate in seconds passed to InvokeRepeating in Start.
    /// </summary>
    [SerializeField] private float checkPeriod;

    private RectTransform _rt;

    private void Awake()
    {
        _rt = GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (repositionAtStart)
            RepositionNow();

        if (startAutoCheckAtStart)
            InvokeRepeating("RepositionNow", 0, checkPeriod);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which may be before
    /// Awake, so _rt is looked up here.
    /// </summary>
    void Reset()
    {
        if (_rt == null)
            _rt = GetComponent<RectTransform>();

        if (mainCanvas == null)
        {
            // If the root has no RectTransform, mainCanvas stays null and nothing is captured.
            mainCanvas = transform.root.GetComponent<RectTransform>();
        }

        landscapePosition.anchoredPosition = landscapePosition.anchoredPosition;

        if (mainCanvas != null)
        {
            // A square canvas counts as portrait; for example, 1080 by 1920 captures into
            // portraitPosition.
            if (mainCanvas.sizeDelta.x > mainCanvas.sizeDelta.y)
            {
                landscapePosition.anchoredPosition = _rt.anchoredPosition;
                landscapePosition.anchorMin = _rt.anchorMin;
                landscapePosition.anchorMax = _rt.anchorMax;
                landscapePosition.offsetMin = _rt.offsetMin;
                landscapePosition.offsetMax = _rt.offsetMax;
                landscapePosition.pivot = _rt.pivot;
                landscapePosition.sizeDelta = _rt.sizeDelta;
            }
            else
            {
                portraitPosition.anchoredPosition = _rt.anchoredPosition;
                portraitPosition.anchorMin = _rt.anchorMin;
                portraitPosition.anchorMax = _rt.anchorMax;
                portraitPosition.offsetMin = _rt.offsetMin;
                portraitPosition.offsetMax = _rt.offsetMax;
                portraitPosition.pivot = _rt.pivot;
                portraitPosition.sizeDelta = _rt.sizeDelta;
            }
        }

    }

    public void RepositionNow()
    {
        if (mainCanvas != null)
        {
            // Uses the same wider-than-tall test as Reset, so a rect captured in one orientation
            // is restored in that orientation.
            if (mainCanvas.sizeDelta.x > mainCanvas.sizeDelta.y)
                SwitchToLandscape();
            else
                SwitchToPortrait();
        }
    }

    void SwitchToLandscape()
    {
        // Lazy lookup so the switch also works if called before Awake.
        if (_rt == null)
            _rt = GetComponent<RectTransform>();

        _rt.anchoredPosition = landscapePosition.anchoredPosition;
        _rt.anchorMin = landscapePosition.anchorMin;
        _rt.anchorMax = landscapePosition.anchorMax;
        _rt.offsetMin = landscapePosition.offsetMin;
        _rt.offsetMax = landscapePosition.offsetMax;
        _rt.pivot = landscapePosition.pivot;
        _rt.sizeDelta = landscapePosition.sizeDelta;
    }

    void SwitchToPortrait()
    {
        if (_rt == null)
            _rt = GetComponent<RectTransform>();

        _rt.anchoredPosition = portraitPosition.anchoredPosition;
        _rt.anchorMin = portraitPosition.anchorMin;
        _rt.anchorMax = portraitPosition.anchorMax;
        _rt.offsetMin = portraitPosition.offsetMin;
        _rt.offsetMax = portraitPosition.offsetMax;
        _rt.pivot = portraitPosition.pivot;
        _rt.sizeDelta = portraitPosition.sizeDelta;
    }

}
