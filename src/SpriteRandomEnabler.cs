/*
 * Blinks a sprite: it stays hidden for a random time between minTimeToOff and maxTimeToOff, then
 * shows for timeToOn seconds, and repeats. Update counts down whichever timer matches the current
 * state.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRandomEnabler : MonoBehaviour 
{
	private SpriteRenderer _spr;

	private bool _showing;

	public float timeToOn = 0.5f;
	public float minTimeToOff = 0.1f;
	public float maxTimeToOff = 1.0f;

	private float _currentTimeBeforeTurnOn;
	private float _currentTimeBeforeOff;

	private void Awake() 
	{
		_spr = GetComponent<SpriteRenderer> ();
	}

	// Use this for initialization
	void Start () 
	{
		_spr.enabled = false;
		ResetCurrentTimeBeforeTurnOn ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		/// Not showng state
		if (_showing == false) 
		{
			_currentTimeBeforeTurnOn = _currentTimeBeforeTurnOn - Time.deltaTime;

			if (_currentTimeBeforeTurnOn <= 0) 
			{
				_showing = true;
				_spr.enabled = true;

				_currentTimeBeforeOff = timeToOn;
			}
		}

		// Showing state
		if (_showing) 
		{
			// Because this check follows the hidden-state branch, the frame that turns the sprite
			// on already takes its deltaTime off timeToOn.
			_currentTimeBeforeOff = _currentTimeBeforeOff - Time.deltaTime;

			if (_currentTimeBeforeOff <= 0) 
			{
				_showing = false;
				_spr.enabled = false;

				ResetCurrentTimeBeforeTurnOn ();
			}
		}
	}

	void ResetCurrentTimeBeforeTurnOn()
	{
		// With the defaults, the sprite stays hidden for 0.1 to 1 s, then shows for 0.5 s.
		_currentTimeBeforeTurnOn = Random.Range(minTimeToOff, maxTimeToOff);
	}
}
