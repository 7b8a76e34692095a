/*
 * Drives how one UI tile looks: its colour sprite or filled variant, an optional inner-bone
 * sprite, the colour of its Text and TextMeshPro labels, and an ice overlay. Setting Filled or
 * BoneColor reapplies all three from arrays indexed by the enum's integer value. Ice and DeIce
 * cross-fade the main image and the ice image with DOTween, killing running tweens on both first.
 * While iced, UpdateBoneColor puts the ice sprite chosen in Start on the main image. _img is
 * fetched in Awake, so the setters and Ice/DeIce need Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class ChangeSpriteControllerUI : MonoBehaviour
{
	public ParticleSystem partEffect;
	public Sprite[] colorSprites;
	public Sprite[] filledColorSprites;
	public Color[] charColors;
	public Color[] filledCharColors;
	
	 public Constants.BoneColor boneColor;

	public Text[] charObjects;
	public TMPro.TextMeshProUGUI[] charTMPObjects;

	[Space]
	[SerializeField]
	Sprite[] innerBonesSprites;
	[SerializeField]
	Image innerBoneImage;
	public bool InnerBoneEnabled {
		get
		{
			return _innerBoneEnabled;
		}
		set
		{
			_innerBoneEnabled = value;
			// The setter uses innerBoneImage without a null check, unlike UpdateBoneColor, so it
			// needs the image assigned.
			innerBoneImage.gameObject.SetActive( _innerBoneEnabled );
		}
	}


	[Space]
	[SerializeField]
	Sprite[] _iceSprites;
	[SerializeField]
	Image _iceImg;
	[SerializeField]
	float _fadeTime = 0.1f;



	Image _img;
	bool _filled;
	bool _innerBoneEnabled;
	bool _iced;
	/// <summary>
	/// Chosen once in Start and reused by UpdateBoneColor, so the tile keeps the same ice sprite
	/// each time it is iced.
	/// </summary>
	int _iceSpriteIndex;


	public bool Filled {
		get{
			return _filled;
		}
		set{
			_filled = value;
			UpdateBoneColor ();
			UpdateCharsColor ();
			UpdateCharsTMPColor ();
		}
	}

	public Constants.BoneColor BoneColor {
		get{
			return boneColor;
		}
		set{
			boneColor = value;
			UpdateBoneColor ();
			UpdateCharsColor ();
			UpdateCharsTMPColor ();
		}
	}

	public bool Iced {
		get{
			return _iced;
		}
	}



	// Use this for initialization
	void Awake ()
	{
		_img = GetComponent<Image> ();
	}


	void Start()
	{
		// Unity serializes an empty array instead of null, so an empty _iceSprites list is
		// skipped too.
		if (_iceSprites != null && _iceSprites.Length > 0) {
			// The integer Random.Range excludes its maximum; with 3 sprites the index is 0, 1 or
			// 2.
			_iceSpriteIndex = Random.Range (0, _iceSprites.Length);
			_iceImg.overrideSprite = _iceSprites [_iceSpriteIndex];
		}
	}


	public void Ice(bool quick = false, bool viaZeroAlpha = false)
	{
		_iceImg.gameObject.SetActive ( true );
		// Killing both images' tweens first stops a half-done fade from an earlier Ice or DeIce
		// from fighting the new one.
		_img.DOKill ();
		_iceImg.DOKill ();

		_iced = true;

		if (quick) {
			// A zero-duration fade sets the alpha at once.
			_img.DOFade (0.0f, 0.0f);

			_iceImg.DOFade (1.0f, 0.0f);
		}
		else {
			// Starting the ice image from alpha 0 makes the fade-in visible even if the ice image
			// was left opaque.
			if (viaZeroAlpha) {
				var imgColor = _iceImg.color;
				imgColor.a = 0.0f;
				_iceImg.color = imgColor;
			}
			_img.DOFade (0.0f, _fadeTime);

			_iceImg.DOFade (1.0f, _fadeTime);
		}
	}

	/// <summary>
	/// Puts back the colour sprite, which a Filled or BoneColor set while iced replaced with the
	/// ice sprite, and fades the tile back in.
	/// </summary>
	public void DeIce(bool quick = false)
	{
		_img.DOKill ();
		_iceImg.DOKill ();

		_iced = false;
		// With _iced now false, this swaps the colour sprite back in before the main image fades
		// up.
		UpdateBoneColor ();

		if (quick) {
			_iceImg.DOFade (0.0f, 0.0f);

			_img.DOFade (1.0f, 0.0f);
		} else {
			_iceImg.DOFade (0.0f, _fadeTime);

			_img.DOFade (1.0f, _fadeTime);
		}

	}

	void UpdateBoneColor ()
	{
		// Only the main image changes while iced; the inner-bone sprite is left as it was.
		if (_iced) {
			_img.overrideSprite = _iceSprites [_iceSpriteIndex];
			return;
		}

		// The enum's integer value is the index; e.g. value 2 picks colorSprites[2] or
		// filledColorSprites[2]. filledColorSprites is bounded only by colorSprites.Length, so it
		// needs at least as many entries.
		int colorNumber = (int) boneColor;
		// If the colour index is past the sprite arrays, the current sprites are kept.
		if (colorNumber < colorSprites.Length) {
			if (!_filled) {
				_img.overrideSprite = colorSprites [colorNumber];
			} else {
				_img.overrideSprite = filledColorSprites [colorNumber];
			}
		}

		if (innerBoneImage != null && colorNumber < innerBonesSprites.Length) {
			innerBoneImage.overrideSprite = innerBonesSprites [colorNumber];
		}
	}

	void UpdateCharsColor ()
	{
		// Only charColors.Length is checked, so filledCharColors needs at least as many entries.
		int colorNumber = (int) boneColor;
		if (colorNumber >= charColors.Length)
			return;

		if (charObjects.Length > 0) {
			if (!_filled) {
				for (int i = 0; i < charObjects.Length; i++) {
					charObjects [i].color = charColors [colorNumber];
				}
			} else {
				for (int i = 0; i < charObjects.Length; i++) {
					charObjects [i].color = filledCharColors [colorNumber];
				}
			}
		}
	}

	void UpdateCharsTMPColor ()
	{
		// Same bounds rule as UpdateCharsColor: filledCharColors needs at least as many entries as
		// charColors.
		int colorNumber = (int) boneColor;
		if (colorNumber >= charColors.Length)
			return;

		if (charTMPObjects.Length > 0) {
			if (!_filled) {
				for (int i = 0; i < charTMPObjects.Length; i++) {
					charTMPObjects [i].color = charColors [colorNumber];
				}
			} else {
				for (int i = 0; i < charTMPObjects.Length; i++) {
					charTMPObjects [i].color = filledCharColors [colorNumber];
				}
			}
		}
	}

}
