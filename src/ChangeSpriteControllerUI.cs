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
			_iceSpriteIndex = Random.Range (0, _iceSprites.Length);
			_iceImg.overrideSprite = _iceSprites [_iceSpriteIndex];
		}
	}


	public void Ice(bool quick = false, bool viaZeroAlpha = false)
	{
		_iceImg.gameObject.SetActive ( true );
		// Killing tweens on both images first stops a half-finished DeIce fade from fighting this
		// fade.
		DG.Tweening.ShortcutExtensions.DOKill ( _img );
		DG.Tweening.ShortcutExtensions.DOKill ( _iceImg );

		_iced = true;

		if (quick) {
			DG.Tweening.ShortcutExtensions46.DOFade (_img, 0.0f, 0.0f);

			DG.Tweening.ShortcutExtensions46.DOFade (_iceImg, 1.0f, 0.0f);
		}
		else {
			// Starting the ice image at zero alpha makes the fade run the whole way from invisible
			// even if it was left partly visible.
			if (viaZeroAlpha) {
				var imgColor = _iceImg.color;
				imgColor.a = 0.0f;
				_iceImg.color = imgColor;
			}
			DG.Tweening.ShortcutExtensions46.DOFade (_img, 0.0f, _fadeTime);

			DG.Tweening.ShortcutExtensions46.DOFade (_iceImg, 1.0f, _fadeTime);
		}
	}

	/// <summary>
	/// Puts back the colour sprite, which a Filled or BoneColor set while iced replaced with the
	/// ice sprite, and fades the tile back in.
	/// </summary>
	public void DeIce(bool quick = false)
	{
		DG.Tweening.ShortcutExtensions.DOKill ( _img );
		DG.Tweening.ShortcutExtensions.DOKill ( _iceImg );

		_iced = false;
		UpdateBoneColor ();

		if (quick) {
			DG.Tweening.ShortcutExtensions46.DOFade (_iceImg, 0.0f, 0.0f);

			DG.Tweening.ShortcutExtensions46.DOFade (_img, 1.0f, 0.0f);
		} else {
			DG.Tweening.ShortcutExtensions46.DOFade (_iceImg, 0.0f, _fadeTime);

			DG.Tweening.ShortcutExtensions46.DOFade (_img, 1.0f, _fadeTime);
		}

	}

	void UpdateBoneColor ()
	{
		// While iced, the tile image shows the randomly picked ice sprite, and the colour and
		// filled sprites are ignored.
		if (_iced) {
			_img.overrideSprite = _iceSprites [_iceSpriteIndex];
			return;
		}

		int num = (int) boneColor;
		// If the colour index is past the sprite arrays, the current sprites are kept.
		if (num < colorSprites.Length) {
			if (!_filled) {
				_img.overrideSprite = colorSprites [num];
			} else {
				_img.overrideSprite = filledColorSprites [num];
			}
		}

		if (innerBoneImage != null && num < innerBonesSprites.Length) {
			innerBoneImage.overrideSprite = innerBonesSprites [num];
		}
	}

	void UpdateCharsColor ()
	{
		int num = (int) boneColor;
		// A colour with no entry in charColors leaves the letters unchanged; filledCharColors must
		// be at least as long as charColors.
		if (num >= charColors.Length)
			return;

		if (charObjects.Length > 0) {
			if (!_filled) {
				for (int i = 0; i < charObjects.Length; i++) {
					charObjects [i].color = charColors [num];
				}
			} else {
				for (int i = 0; i < charObjects.Length; i++) {
					charObjects [i].color = filledCharColors [num];
				}
			}
		}
	}

	void UpdateCharsTMPColor ()
	{
		int num = (int) boneColor;
		if (num >= charColors.Length)
			return;

		if (charTMPObjects.Length > 0) {
			if (!_filled) {
				for (int i = 0; i < charTMPObjects.Length; i++) {
					charTMPObjects [i].color = charColors [num];
				}
			} else {
				for (int i = 0; i < charTMPObjects.Length; i++) {
					charTMPObjects [i].color = filledCharColors [num];
				}
			}
		}
	}

}
