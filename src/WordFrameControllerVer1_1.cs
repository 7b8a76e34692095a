/*
 * A component whose only method, UpdateLayoutSize, has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordFrameControllerVer1_1 : MonoBehaviour {

	public void UpdateLayoutSize () 
	{
	}
}
