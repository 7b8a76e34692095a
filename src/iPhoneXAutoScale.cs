/*
 * Rescales the object from the local scale captured in Awake. An aspect above 2 with
 * _scaleOnLandscape uses _landscapeScaleFactor, an aspect below 0.5 with _scaleOnPortrait uses
 * _portraitScaleFactor, and any other case restores the captured scale. It runs on every enable.
 */
using UnityEngine;

public class iPhoneXAutoScale : MonoBehaviour {
    [SerializeField]
    private bool _scaleOnLandscape;
    [SerializeField]
    private bool _scaleOnPortrait;

    [SerializeField]
    private float _landscapeScaleFactor = 1f;
    [SerializeField]
    private float _portraitScaleFactor = 1f;

    private Camera _mainCamera;
    private Vector3 _defScale;

    private void Awake() {
        // Captured once, so repeated calls multiply the original scale instead of compounding. A
        // factor of 0.9 stays 0.9 after any number of calls.
        _defScale = transform.localScale;
    }

    private void OnEnable() {
        RepositionNow();
    }

    public void RepositionNow() {
        if (_mainCamera == null) {
            _mainCamera = Camera.main;
        }

        if (_mainCamera.aspect > 2f && _scaleOnLandscape) {
            transform.localScale = _defScale * _landscapeScaleFactor;
        }
        else if (_mainCamera.aspect < 0.5f && _scaleOnPortrait) {
            transform.localScale = _defScale * _portraitScaleFactor;
        }
        else {
            transform.localScale = _defScale;
        }
    }
}
