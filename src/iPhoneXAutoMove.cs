/*
 * Shifts the object by a serialized offset when the main camera's aspect ratio is extreme: below
 * 0.5 it translates by the portrait offset, above 2 by the landscape offset, and between those it
 * does not move. OnEnable runs this when _repositionOnEnable is set, and _repositioned limits it
 * to one run when _firstTimeOnly is set.
 */
using UnityEngine;

public class iPhoneXAutoMove : MonoBehaviour {
    [SerializeField]
    private bool _repositionOnEnable = true;
    [SerializeField]
    private bool _firstTimeOnly = true;

    [SerializeField]
    private Vector3 _offsetPortrait;
    [SerializeField]
    private Vector3 _offsetLandscape;

    private Camera _mainCamera;

    private bool _repositioned;

    private void OnEnable() {
        if (_repositionOnEnable) {
            RepositionNow();
        }
    }

    public void RepositionNow() {
        if (_firstTimeOnly && _repositioned) {
            return;
        }

        // Set before the aspect check, so a first run at an aspect between 0.5 and 2 still uses up
        // the one allowed run.
        _repositioned = true;

        if (_mainCamera == null) {
            _mainCamera = Camera.main;
        }

        if (_mainCamera.aspect < 0.5f) {
            var rt = GetComponent<RectTransform>();
            if (rt != null) {
                rt.Translate(_offsetPortrait);
            }
            else {
                transform.Translate(_offsetPortrait);
            }
        }
        else if (_mainCamera.aspect > 2f) {
            var rt = GetComponent<RectTransform>();
            if (rt != null) {
                rt.Translate(_offsetLandscape);
            }
            else {
                transform.Translate(_offsetLandscape);
            }
        }
    }
}
