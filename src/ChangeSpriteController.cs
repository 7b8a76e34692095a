/*
 * Keeps a SpriteRenderer's sprite and the color of several TextMeshPro texts in step with a bone
 * color and a filled flag. Setting either property stores it and then reapplies both the sprite
 * and the text colors. The enum's integer value is used as an index into parallel normal and
 * filled arrays.
 */
using TMPro;
using UnityEngine;

[RequireComponent (typeof(SpriteRenderer))]
public class ChangeSpriteController : MonoBehaviour 
{
	public ParticleSystem partEffect;

	public Sprite[] colorSprites;
	public Sprite[] filledColorSprites;


	public Color [] charColors;
	public Color [] filledCharColors;
	
	public Constants.BoneColor boneColor;
	public TextMeshPro[] charObjects;

	private SpriteRenderer _sprRend;

	private bool _filled;

	public bool Filled 
	{
		get { return _filled; } 
		set 
		{ 
			_filled = value;
			UpdateBoneColor ();
			UpdateCharsColor ();
		}
	}

	public Constants.BoneColor BoneColor 
	{
		get { return boneColor; } 
		set 
		{ 
			boneColor = value;
			UpdateBoneColor ();
			UpdateCharsColor ();
		}
	}

	private void Awake() {
		_sprRend = GetComponent<SpriteRenderer> ();
	}

	void UpdateBoneColor()
	{
		int colorNumber = (int)boneColor;

		// Only colorSprites is bounds-checked, so filledColorSprites must be at least as long; a
		// value of 2, for example, needs three entries in each.
		if(colorNumber < colorSprites.Length)
		{

			if(_filled == false)
			{
				_sprRend.sprite = colorSprites [colorNumber];
			}
			else
			{
				_sprRend.sprite = filledColorSprites [colorNumber];
			}
		}
	}

	void UpdateCharsColor()
	{
		int colorNumber = (int)boneColor;

		// Likewise, filledCharColors must be at least as long as charColors.
		if(colorNumber < charColors.Length)
		{
			if(charObjects.Length > 0)
			{
				if(_filled == false)
				{
					for (int i = 0; i < charObjects.Length; i++)
					{
						charObjects[i].color = charColors[colorNumber];
					}
				}
				else
				{
					for (int i = 0; i < charObjects.Length; i++)
					{
						charObjects[i].color = filledCharColors[colorNumber];
					}
				}
				
			}

		}
	}
}
