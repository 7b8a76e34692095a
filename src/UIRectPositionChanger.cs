/*
 * Switches a RectTransform between two stored layouts, chosen from the main camera's aspect ratio.
 * SavePositions copies the current rect into the slot that matches the current aspect.
 * SwitchToiPAD and SwitchToiPhone apply a slot, raise the start and end events, record the applied
 * layout in _isiPAD, and rebuild the layout. Start can apply the matching layout once and can also
 * poll RepositionNow, which applies a layout only when the aspect class differs from _isiPAD.
 * IsIpad reads the camera cached in Awake, so that cache must be set before any switch check.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EasyButtons; // button class

[RequireComponent(typeof(RectTransform))]
public class UIRectPositionChanger : MonoBehaviour
{


    /// <summary>
    /// Snapshot of every RectTransform field that the switch methods write back; it is serializable
    /// so both slots are stored with the component.
    /// </summary>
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
    [SerializeField] private RectPosition _positionIpad;
    [SerializeField] private RectPosition _positionIphone;

    [Header("Options")]
    [SerializeField] private bool _repositionAtStart;
    [SerializeField] private bool _startAutoCheckAtStart;
    /// <summary>
    /// Repeat rate in seconds for the RepositionNow polling started in Start.
    /// </summary>
    [SerializeField] private float _checkPeriod = .1f;

    [Space]
    public UnityEvent OnRepositionStart;
    public UnityEvent OnRepositionEnd;

    private RectTransform _rt;
    /// <summary>
    /// Aspect class of the layout last applied, or of the screen at Start; RepositionNow compares
    /// against it so it only switches on a change.
    /// </summary>
    private bool _isiPAD;
    private Camera _mainCamera;


    private void Awake()
    {
        _rt = GetComponent<RectTransform>();
        _mainCamera = Camera.main;
    }

    private void Start()
    {
        // Recorded before the optional reposition, so that with _repositionAtStart off, polling
        // leaves the current rect alone until the aspect class changes.
        _isiPAD = IsIpad();

        if (_repositionAtStart)
        {
            if (IsIpad())
                SwitchToiPAD();
            else
                SwitchToiPhone();
        }

        if (_startAutoCheckAtStart)
            InvokeRepeating("RepositionNow", 0, _checkPeriod);
    }

    [Button]
    public void SavePositions()
    {
        // Can run in the editor before Awake, so the RectTransform and camera may still be
        // uncached.
        if (_rt == null)
            _rt = GetComponent<RectTransform>();
        if (_mainCamera == null)
            _mainCamera = Camera.main;

        // The slot is picked by the current aspect, not by the layout last applied.
        if (IsIpad())
        {
            _positionIpad.anchoredPosition = _rt.anchoredPosition;
            _positionIpad.anchorMin = _rt.anchorMin;
            _positionIpad.anchorMax = _rt.anchorMax;
            _positionIpad.offsetMin = _rt.offsetMin;
            _positionIpad.offsetMax = _rt.offsetMax;
            _positionIpad.pivot = _rt.pivot;
            _positionIpad.sizeDelta = _rt.sizeDelta;
        }
        else
        {
            _positionIphone.anchoredPosition = _rt.anchoredPosition;
            _positionIphone.anchorMin = _rt.anchorMin;
            _positionIphone.anchorMax = _rt.anchorMax;
            _positionIphone.offsetMin = _rt.offsetMin;
            _positionIphone.offsetMax = _rt.offsetMax;
            _positionIphone.pivot = _rt.pivot;
            _positionIphone.sizeDelta = _rt.sizeDelta;
        }

    }

    public void RepositionNow()
    {
        // Camera.main is cached only once in Awake, so if it was null then, polling never
        // switches.
        if (_mainCamera != null)
        {
            if (!_isiPAD && IsIpad())
                SwitchToiPAD();

            else if (_isiPAD && !IsIpad())
                SwitchToiPhone();
        }
    }

    [Button]
    public void SwitchToiPAD()
    {
        if (OnRepositionStart != null)
            OnRepositionStart.Invoke();

        _isiPAD = true;

        if (_rt == null)
            _rt = GetComponent<RectTransform>();

        // Offsets are derived from anchors, pivot, sizeDelta and anchoredPosition, so each later
        // write reshapes the rect; anchoredPosition goes last so its stored value is the final
        // one.
        _rt.anchorMin = _positionIpad.anchorMin;
        _rt.anchorMax = _positionIpad.anchorMax;
        _rt.offsetMin = _positionIpad.offsetMin;
        _rt.offsetMax = _positionIpad.offsetMax;
        _rt.pivot = _positionIpad.pivot;
        _rt.sizeDelta = _positionIpad.sizeDelta;
        _rt.anchoredPosition = _positionIpad.anchoredPosition;

        if (OnRepositionEnd != null)
            OnRepositionEnd.Invoke();

        // Runs after OnRepositionEnd, so listeners see the new rect values before the layout is
        // rebuilt.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rt);

    }

    [Button]
    public void SwitchToiPhone()
    {
        if (OnRepositionStart != null)
            OnRepositionStart.Invoke();

        _isiPAD = false;

        if (_rt == null)
            _rt = GetComponent<RectTransform>();

        _rt.anchorMin = _positionIphone.anchorMin;
        _rt.anchorMax = _positionIphone.anchorMax;
        _rt.offsetMin = _positionIphone.offsetMin;
        _rt.offsetMax = _positionIphone.offsetMax;
        _rt.pivot = _positionIphone.pivot;
        _rt.sizeDelta = _positionIphone.sizeDelta;
        _rt.anchoredPosition = _positionIphone.anchoredPosition;

        if (OnRepositionEnd != null)
            OnRepositionEnd.Invoke();

        LayoutRebuilder.ForceRebuildLayoutImmediate(_rt);

    }

    bool IsIpad()
    {
        // True for aspect strictly inside (1.0, 1.5) or (0.7, 1.0): 4:3 landscape gives 1.333 and
        // 3:4 portrait gives 0.75, both true; 16:9 gives 1.778 and 9:16 gives 0.5625, both false;
        // exactly 1.0 is false.
        return (_mainCamera.aspect > 1.0f && _mainCamera.aspect < 1.5f) || (_mainCamera.aspect < 1.0f && _mainCamera.aspect > 0.7f);
    }

}
