using UnityEngine;

/// <summary>
/// Rotation of object infinit
/// </summary>
public class RotateInfinit : MonoBehaviour 
{
	[Header("Constant")]
	/// <summary>
	/// Rotation clockwize or conterclockwize
	/// </summary>
	public bool rotateConterClockwize;

	[Header("Variable")]
	/// <summary>
	/// If true we rotate object and after period of time we rotate in another direction
	/// </summary>
	public bool changeDirectionOverTime;


	//Rotating speed in degrees per second
	public float degreesSecond = 360;

	//If true we use sinus for smooth chang direction
	public bool useSinus = true;

	public float period = 1.0f;

	private float _dir;
	private float _rotatingTime;

	void Start()
	{
		_rotatingTime = 0.0f;
		// The starting direction is -1, so the non-sinus swing first runs time down below zero and
		// reverses on the next frame.
		_dir = -1;
	}

	void Update () 
	{

		if (changeDirectionOverTime == false) 
		{
			// Clockwise by default, because a negative z rotation turns clockwise in Unity's 2D
			// view.
			_dir = -1;
			if (rotateConterClockwize == true) 
			{
				_dir = 1;
			}
			transform.Rotate (new Vector3 (0, 0, degreesSecond * Time.deltaTime * _dir));
		} 

		else 
		{
			if (useSinus == false) 
			{
				if (period < 0) 
				{
					period = 0;
				}

				_rotatingTime += Time.deltaTime * _dir;
			
				// Flips direction once time leaves the range 0 to period, so the rotation swings
				// back and forth.
				if (_rotatingTime > period || _rotatingTime < 0)
				{
					_dir *= -1;
				}

				transform.Rotate (new Vector3 (0, 0, degreesSecond * Time.deltaTime * _dir));
			} 

			else 
			{
				// The sine of the time swings the speed between both directions.
				transform.Rotate (new Vector3 (0, 0, degreesSecond * (Mathf.Sin(Time.time)) * Time.deltaTime));
			}
		}




	}
}
