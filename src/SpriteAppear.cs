/*
 * Drives a UI Image's fill amount. Awake makes the image a filled, empty one with the chosen
 * method, direction and origin. AnimateNow or SetProcent then tween the amount with iTween
 * ValueTo, which calls OnFillUpdate at each step. Every tween shares one name and each start stops
 * the named one first, so only one fill animation runs at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAppear : MonoBehaviour
{

	public float timeToDraw;
	public Image.FillMethod fillMethod;
	public Image.Origin360 fill360Origin = Image.Origin360.Left;
	public bool clockwise;
	public bool animateFrom1to0;
	public bool startImmediat = true;

	public bool startWithDelay;
	public float startDelay;

	private Image _imgScript;

	private const string kActionName = "AnimateCircleAction";

	private void Awake() {
		AddUIImage ();
	}

	void Start()
	{
		// startImmediat takes priority; with both flags off, nothing runs until AnimateNow is
		// called.
		if(startImmediat == true)
		{
			AnimateNow ();
		}
		else
		{
			if(startWithDelay == true)
			{
				Invoke ("AnimateNow", startDelay);
			}
		}


	}

	void AddUIImage()
	{
		_imgScript = GetComponent<Image> ();
		_imgScript.type = Image.Type.Filled;
		_imgScript.fillAmount = 0.0f;
		_imgScript.type = Image.Type.Filled;
		_imgScript.fillMethod = fillMethod;
		_imgScript.fillClockwise = clockwise;

		// Only Radial360 and Vertical get an origin here; other methods keep the Image's existing
		// fillOrigin.
		if(fillMethod == Image.FillMethod.Radial360)
		{
			_imgScript.fillOrigin  = (int)fill360Origin;
		}

		if(fillMethod == Image.FillMethod.Vertical)
		{
			_imgScript.fillOrigin = (int)Image.Origin90.TopLeft;
		}

	}

	void AnimateAppearing()
	{
		iTween.StopByName (gameObject, kActionName);

		// Reset to 0 even for a 1-to-0 run; the first update then sets the start value.
		_imgScript.fillAmount = 0.0f;
		_imgScript.fillClockwise = clockwise;

		Hashtable hash = new Hashtable ();

		hash.Add ("onupdate", "OnFillUpdate");

		if(!animateFrom1to0)
		{
			hash.Add ("from", 0);
			hash.Add ("to", 1);
		} 
		else
		{
			hash.Add ("from", 1);
			hash.Add ("to", 0);
		}

		hash.Add ("time", timeToDraw);

		hash.Add ("name", kActionName);

		iTween.ValueTo (gameObject, hash);
	}

	void OnFillUpdate(float val)
	{
		_imgScript.fillAmount = val;
	}

	public void AnimateNow()
	{
		AnimateAppearing ();
	}

	public void SetZero()
	{
		if(_imgScript != null)
			_imgScript.fillAmount = 0.0f;
	}

	public void SetProcent(float procent, bool animate = false, float animateTime = 0.0f)
	{
		iTween.StopByName (gameObject, kActionName);
		_imgScript.fillClockwise = clockwise;

		// Clamped to 0–1, so 1.4 fills fully and −0.2 empties; an animated set always starts from
		// 0, not from the current fill.
		procent = Mathf.Clamp01 (procent);


		if(!animate)
		{
			_imgScript.fillAmount = procent;
		}
		else
		{
			Hashtable hash = new Hashtable ();

			hash.Add ("onupdate", "OnFillUpdate");

			hash.Add ("from", 0);
			hash.Add ("to", procent);

			hash.Add ("time", animateTime);

			hash.Add ("name", kActionName);

			iTween.ValueTo (gameObject, hash);
		}
	}
}
