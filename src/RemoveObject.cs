using UnityEngine;

/// <summary>
/// Destroys its GameObject removeTime seconds after the timer starts.
/// </summary>
public class RemoveObject : MonoBehaviour {

	/// <summary>
	/// The remove time for current object
	/// </summary>
	public float removeTime;
	public bool startTimerFromStart = true;

	// Use this for initialization
	void Start () 
	{
		if(startTimerFromStart)
		{
			StartRemoveTimer ();
		}
	}
	
	public void StartRemoveTimer()
	{
		// Calling this again schedules one more Remove; the first one to run destroys the object.
		Invoke ("Remove", removeTime);
	}

	public void Remove()
	{
		Destroy (this.gameObject);
	}
}
