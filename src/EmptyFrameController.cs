/*
 * Shows either a typed character or an optional hint character on a frame by enabling one of two
 * mesh-rendered text objects. OpenHint turns the hint on after a delay and redraws.
 */
using UnityEngine;

public class EmptyFrameController : MonoBehaviour {
    public GameObject hintCharObject, regularCharObject;
    public string hintChar;
    public bool hintEnabled;
    /// <summary>
    /// A non-empty value is shown as the regular character and hides the hint. An empty value shows
    /// the uppercased hint only when hintEnabled is true; otherwise both are hidden.
    /// </summary>
    public string RegularChar {
        set {
            if (value == string.Empty && hintEnabled) {
                hintCharObject.GetComponent<MeshRenderer>().enabled = true;
                hintCharObject.GetComponent<TextMesh>().text = hintChar.ToUpper();
                regularCharObject.GetComponent<MeshRenderer>().enabled = false;
            } else if (value != string.Empty) {
                hintCharObject.GetComponent<MeshRenderer>().enabled = false;
                regularCharObject.GetComponent<MeshRenderer>().enabled = true;
                regularCharObject.GetComponent<TextMesh>().text = value;
            } else if (value == string.Empty && !hintEnabled) {
                hintCharObject.GetComponent<MeshRenderer>().enabled = false;
                regularCharObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
    private void Awake() {
    }
    public void AnimateHintChar() {
    }
    public void OpenHint(float time = 0) {
        // Invoke calls OpenHintNow by name after time seconds, so the string must match that
        // method.
        Invoke("OpenHintNow", time);
    }
    void OpenHintNow() {
        hintEnabled = true;
        RegularChar = string.Empty;
    }
}
