/*
 * Swaps the SpriteRenderer's sprite for newSprite in Awake when the screen's current resolution is
 * taller or wider than 2048 pixels; without a newSprite the original sprite stays.
 */
using UnityEngine;

[RequireComponent (typeof(SpriteRenderer))]
public class ChangeSpriteByDevice : MonoBehaviour 
{

	public Sprite newSprite;

	public bool onIpadPro = true;
	public bool onIpadRetina = true;
	public bool onIpadNonRetina;
	private SpriteRenderer _sprR;

	private void Awake()
	{
		_sprR = GetComponent<SpriteRenderer>();

		bool hiresResolution = false;


		// A 2732×2048 screen passes on width, while 2048×1536 fails both tests and keeps the
		// default sprite.
		if(Screen.currentResolution.height > 2048 || Screen.currentResolution.width > 2048)
		{
			if(hiresResolution == false)
			{
				ChangeSpriteToHiRes();
			}

		}
	}


	// Use this for initialization
	void Start () {
		
	}

	private void ChangeSpriteToHiRes()
	{
		if(newSprite != null)
		{
			_sprR.sprite = newSprite;
		}
	}
}
