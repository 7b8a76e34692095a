/*
 * A letter cell with two TextMeshProUGUI objects, one showing a typed character and one showing a
 * hint character. Setting RegularChar to a non-empty value shows that value and hides the hint.
 * Setting it empty shows the upper-cased hint if hints are enabled, and otherwise hides both.
 * OpenHint waits the given delay, then enables the hint and clears the typed character, so the
 * hint appears even if a character was set.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class EmptyFrameControllerUIVer1_1 : MonoBehaviour 
{
	public GameObject hintCharObject;
	public GameObject regularCharObject;
	public string hintChar;
	public bool hintEnabled;
	public bool opened;

	public string RegularChar { set
		{
			if (value == string.Empty && hintEnabled) 
			{
				hintCharObject.GetComponent<TextMeshProUGUI> ().enabled = true;
				hintCharObject.GetComponent<TextMeshProUGUI> ().text = hintChar.ToUpper ();
				regularCharObject.GetComponent<TextMeshProUGUI> ().enabled = false;
			} 
			else if (value != string.Empty) 
			{
				hintCharObject.GetComponent<TextMeshProUGUI> ().enabled = false;
				regularCharObject.GetComponent<TextMeshProUGUI> ().enabled = true;
				regularCharObject.GetComponent<TextMeshProUGUI> ().text = value;
			} 
			else if (value == string.Empty && !hintEnabled) 
			{
				hintCharObject.GetComponent<TextMeshProUGUI> ().enabled = false;
				regularCharObject.GetComponent<TextMeshProUGUI> ().enabled = false;
			}

		}
	}

	public void AnimateHintChar () 
	{
	}

	public void OpenHint (float time = 0f) 
	{
		Invoke ("OpenHintNow", time);
	}

	private void OpenHintNow () 
	{
		hintEnabled = true;
		RegularChar = string.Empty;
	}
}
