/*
 * Each time the object is enabled, sets the sibling CanvasScaler to match the canvas height or
 * width, based on the main camera's aspect ratio and the device orientation.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (CanvasScaler))]
public class AspectCanvasScaler : MonoBehaviour 
{

	void Start () 
	{
		
	}

	void OnEnable()
	{
		CanvasScaler comp = GetComponent<CanvasScaler> ();

		bool vert = false;

		Debug.Log ( Camera.main.aspect.ToString () );

		// Aspect is width over height. A 3:4 portrait (0.75) or a 4:3 landscape (1.33) sets vert,
		// but a 16:9 landscape (1.78) does not.
		if (Camera.main.aspect > 0.7f && (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown))
		{
			vert = true;
		}
		else if (Camera.main.aspect < 1.4f && (Input.deviceOrientation == DeviceOrientation.LandscapeRight || Input.deviceOrientation == DeviceOrientation.LandscapeLeft))
		{
			vert = true;
		}
		else if (Camera.main.aspect > 0.7f && Input.deviceOrientation == DeviceOrientation.Unknown) 
		{
			vert = true;
		}

		// Vert gives a value of 1, which matches height; otherwise 0 matches width.
		if (vert) 
		{
			comp.matchWidthOrHeight = 1.0f;
		}
		else 
		{
			comp.matchWidthOrHeight = 0.0f;
		}
	}
}
