/*
 * On Start, fires the Animator's "Disabled" trigger when disableOnAndroid is set, stops there when
 * disableOnOldDevices is set, and otherwise fires "Enabled" after delayToStart seconds.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class BGLightsController : MonoBehaviour 
{
	public bool disableOnOldDevices = true;
	public bool disableOnAndroid = true;

	[Space]

	public float delayToStart = 0.4f;

	// Use this for initialization
	void Start () 
	{
		if (disableOnAndroid == true)
		{
			Animator animator = GetComponent<Animator> ();
			animator.SetTrigger ("Disabled");
			return;
		}

		if(disableOnOldDevices == true)
		{
			return;
		}

		Invoke ("EnableLights", delayToStart);
	}
	
	void EnableLights()
	{
		Animator animator = GetComponent<Animator>();
		animator.SetTrigger("Enabled");
	}
}
