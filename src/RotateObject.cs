/*
 * Rocks the object about z with three chained iTween RotateBy steps: +rotateAngle over a quarter
 * of periodTime, −2×rotateAngle over half of it, then +rotateAngle over the last quarter, for a
 * net change of zero. Each step names the next one in oncomplete. The last step loops back when
 * rotateInfinite is set; otherwise it clears _rotating so that RotateNow can start another swing.
 */
using System.Collections;
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	private float curRotation;
	private bool _rotating;

	public float rotateAngle = 0.05f;

	public float periodTime = 2.0f;
	public bool rotateInfinite = true;


	// Use this for initialization
	void Start () 
	{
		_rotating = false;

		curRotation = this.transform.rotation.z;

		if (rotateInfinite == true)
		{
			RotateFaseOne ();
		}



	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void RotateNow()
	{
		if(_rotating == false)
		{
			RotateFaseOne ();
		}
	}

	///First Equal of third
	void RotateFaseOne()
	{
		_rotating = true;

		Hashtable hash = new Hashtable ();

		hash.Add ("z", rotateAngle);
		hash.Add ("time", periodTime/4.0f);
		hash.Add ("easetype", "easeOutSine");
		// oncomplete names a method, so renaming any step method breaks the chain; a periodTime of
		// 2, for example, gives steps of 0.5, 1 and 0.5 s.
		hash.Add ("oncomplete", "RotateFaseTwo");

		iTween.RotateBy (this.gameObject, hash);
	}

	void RotateFaseTwo()
	{
		Hashtable hash = new Hashtable ();

		hash.Add ("z", -rotateAngle*2);
		hash.Add ("time", periodTime/2.0f);
		hash.Add ("easetype", "easeInOutSine");
		hash.Add ("oncomplete", "RotateFaseThree");

		iTween.RotateBy (this.gameObject, hash);
	}

	void RotateFaseThree()
	{
		Hashtable hash = new Hashtable ();

		hash.Add ("z", rotateAngle);
		hash.Add ("time", periodTime/4.0f);
		hash.Add ("easetype", "easeInSine");

		if (rotateInfinite == true)
			hash.Add ("oncomplete", "RotateFaseOne");
		else
			hash.Add ("oncomplete", "DisableRotating");

		iTween.RotateBy (this.gameObject, hash);
	}

	void DisableRotating()
	{
		_rotating = false;
	}
}
