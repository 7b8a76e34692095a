/*
 * Sets the CanvasScaler's matchWidthOrHeight on this object from the main camera's aspect: above 2
 * it uses landsXScaleMatch, below 0.5 portXScaleMatch, and otherwise standartMatch. It runs on
 * every enable and from an inspector button, caching the camera and scaler after the first lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyButtons;

[RequireComponent(typeof(CanvasScaler))]
public class iPhoneXUIScaler : MonoBehaviour {

    private Camera _mainCamera;
    private CanvasScaler _cs;

    [SerializeField]
    private float landsXScaleMatch = 0.373f;

    [SerializeField]
    private float portXScaleMatch = 0.627f;

    [SerializeField]
    private float standartMatch = 0.5f;

    private void OnEnable() {
        RepositionNow();
    }

    [Button]
    public void RepositionNow() {
        if(_mainCamera == null) {
            _mainCamera = Camera.main;
        }

        if(_cs == null) {
            _cs = GetComponent<CanvasScaler>();
        }

        if(_mainCamera.aspect > 2f) {
            // 0 matches width and 1 matches height, so the landscape value leans toward width.
            _cs.matchWidthOrHeight = landsXScaleMatch;
        }
        else if(_mainCamera.aspect < .5f) {
            _cs.matchWidthOrHeight = portXScaleMatch;
        }
        else {
            _cs.matchWidthOrHeight = standartMatch;
        }
    }
}
