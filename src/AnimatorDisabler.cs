using UnityEngine;

/// <summary>
/// Turns off this object's Animator at Start or on demand. It needs an Animator on the same object.
/// </summary>
public class AnimatorDisabler : MonoBehaviour 
{
	public bool disableAtStart;

	// Use this for initialization
	void Start () 
	{
		if(disableAtStart)
		{
			DisableAnimatorNow ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void DisableAnimatorNow()
	{
		this.GetComponent<Animator>().enabled = false;
	}
}
