/*
 * Drives one letter tile on the game field: lifting it on touch and dropping it back, the
 * rotate-in reveal, the tinted fog, the bomb countdown with its explosion, and removal. The lift
 * height and bang notifications go through the MainGameManager found by name in Awake. The corner
 * letter and count are held by WoodCornerController. Start captures the collider defaults and the
 * rest position that GetUp, GetDown, SetColliderNormalizedSize and IsTouching rely on, so Start
 * must run before any of them.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class BoneController : MonoBehaviour {

	#region Properties

	public char Symbol
	{
		get
		{
			return _symbol;
		}
		set
		{
			// Also pushes the letter to the text and the wood corner; writing _symbol directly
			// skips that.
			_symbol = value;
			UpdateSymbolOnSprite();
		}
	}
	public int Kolvo
	{
		get
		{
			return _kolvoInt;
		}
		set
		{
			// Forwarded to the wood corner, which chooses its animations from the count.
			_kolvoInt = value;
			UpdateTextKolvo();
		}
	}

	public Vector3 StartLocalPos
	{
		get
		{
			return _startLocalPos;
		}
	}
	#endregion

	#region Fields
	public char _symbol;

	public Vector3 gameFieldCoords;

	public GameObject shadow;
	public GameObject bigShadow;

	public GameObject hotspot;

	public GameObject lightBox;

	public Transform centerObject;

	public GameObject pyhParticle;


    [SerializeField]
    private TextMeshPro _mainChar;

	[Space]
	public BombTimerController bombTimerController;
	public GameObject explosionParticle;

	[Header("Fog sprites")]
	public SpriteRenderer fogRenderer;
	public Sprite fogSpriteRegular;
	public Sprite fogSpriteGem;

	[Header("Wood corner")]
	public WoodCornerController woodCornerCtrl;

	[Header("Bone ice")]
	public GameObject boneIce;

	[HideInInspector]
	public int defBoneOrderInLayer;

	/// <summary>
	/// index and numberOfBonesAtStart reach the rotate sound only on the first reveal.
	/// </summary>
	[HideInInspector]
	public int index = 0;
	[HideInInspector]
	public int numberOfBonesAtStart = 0;

	[HideInInspector]
	public bool underIce = false;



	private Collider2D _selfCollider;
	

    private Vector3 _startLocalPos;
	private MainGameManager _mainGameManager;
	
	private Animator _hotspotAnimator;

	private Animator _boneAnimator;

	private SpriteRenderer _sprRend;
	private Transform _boneContainer;

	/// <summary>
	/// Stored by AnimateRevealWithDelay and applied by EnableFogAfterReveal once the reveal
	/// settles.
	/// </summary>
	private int _fogPower = 0;

	private int _kolvoInt = 0;

	private Tweener _getUpTween;
	private Tweener _getDownTween;
	private Tweener _changeFog;
	private bool _needFirstRevealSound = false;

	/// <summary>
	/// Set by ConnectShadow for a nofog reveal so that EnableFogAfterReveal clears the fog once; it
	/// is then reset.
	/// </summary>
	private bool _removeFogFlag = false;

    private BoxCollider2D _collider;
    private Vector2 _colliderDefSize;
    private Vector2 _colliderDefOffset;
    private Vector3 _centerDefLocalPos;
    #endregion

    #region Methods


    private void Awake()
	{
		_selfCollider = GetComponent<Collider2D>();
		_sprRend = GetComponent<SpriteRenderer>();
        // Needs a scene object named GameManager that carries a MainGameManager, otherwise this
        // throws.
        _mainGameManager = GameObject.Find("GameManager").GetComponent<MainGameManager>();

        if (hotspot != null)
        {
            _hotspotAnimator = hotspot.GetComponent<Animator>();
        }
		_boneAnimator = GetComponent<Animator>();
    }


	// Use this for initialization
	void Start() {
        PrepareCollider();
		SetStartPos();
		UpdateTextKolvo();
	}

    private void OnDestroy()
    {
        // The shadow and the wood corner can be reparented away from this tile (DisconnectShadow,
        // AnimateShadowDisappear, AnimateCornerCrash), so they are destroyed explicitly rather
        // than along with it.
        if (shadow != null)
        {
            Destroy(shadow);
        }

        if (woodCornerCtrl != null)
        {
            Destroy(woodCornerCtrl.gameObject);
        }
    }

    public void SetColliderNormalizedSize(float nSize)
    {
        // Scales the default size, not the current one. For example, 0.05 is clamped to 0.1, so a
        // 2×1 default becomes 0.2×0.1.
        nSize = Mathf.Clamp(nSize, 0.1f, 1f);

        _collider.size = _colliderDefSize * nSize;
    }

    /// <summary>
    /// Ustanavlivaet ponel v uclone
    /// </summary>
    /// <param name="boneChar"></param>
	public void SetWoodChar(string boneChar)
	{
		woodCornerCtrl.BoneChar = boneChar;
	}

	public void AnimateRevealWithDelay(float delay, int fogPower = 0)
	{
		_fogPower = fogPower;
		// Marks the next RevealNow as the first one, so it plays the index-based rotate sound.
		_needFirstRevealSound = true;

		Invoke("RevealNow", delay);
	}

	public void Vibro()
	{
		_boneAnimator.SetTrigger("Vibro");
	}

	public void PlayVibroSound()
	{
		Toolbox.Instance.soundManager.PlayBoneUnderIceSound();
	}

	public void GetUp()
	{
		if (Toolbox.Instance.statePersister.TapticEnabledByUser)
		{
			TapticManager.Impact(TapticImpact.Light);
		}
		else
		{
		}


        // Stops a drop still in progress so the two tweens do not fight over the position.
        if (_getDownTween != null)
        {
            _getDownTween.Kill();
        }

        

		// Moves the shadow to the container first so it stays on the field while the tile rises.
		DisconnectShadow();

        PrepareOrderInLayerForFly();
		
		lightBox.GetComponent<SpriteRenderer>().enabled = true;
		bigShadow.GetComponent<SpriteRenderer>().enabled = true;

		_boneAnimator.SetTrigger("Touch");

        // SetRelative raises the tile by heightToGetUpBoneOnTouch from its current local Y, rather
        // than moving it to that value.
        _getUpTween = transform.DOLocalMoveY(_mainGameManager.heightToGetUpBoneOnTouch, 0.15f).SetEase(Ease.OutQuad).SetRelative().SetId("GettingUp");

        // Применяем локальные изменения
        _collider.offset = _colliderDefOffset - new Vector2(0, _mainGameManager.heightToGetUpBoneOnTouch);
        // Like the collider offset, the center is shifted down by the lift height, so both stay
        // over the field cell while the tile is raised; GetDown restores both.
        centerObject.localPosition = _centerDefLocalPos - new Vector3(0, _mainGameManager.heightToGetUpBoneOnTouch, 0);

        Toolbox.Instance.soundManager.PlayBoneUpSound();
    }

    public void GetDown(bool needReveal = false)
	{
        // Restored at once, before the drop tween, so hit tests use the rest position immediately.
        _collider.offset = _colliderDefOffset;
        centerObject.localPosition = _centerDefLocalPos;

		_sprRend.sortingOrder = defBoneOrderInLayer;
		UpdateChildrenSortingOrder();

		lightBox.GetComponent<SpriteRenderer>().enabled = false;
		bigShadow.GetComponent<SpriteRenderer>().enabled = false;

		Hashtable ht = new Hashtable();
		ht["Reveal"] = needReveal;
		// nofog is always true here, so a reveal started by a drop always clears the fog
		// afterwards.
		ht["nofog"] = true;

        if (_getUpTween != null)
        {
            _getUpTween.Kill();
        }

        // Moves to the absolute rest position saved by SetStartPos. The shadow rejoins the tile,
        // and any reveal starts, only when the tween completes.
        _getDownTween = transform.DOLocalMove(_startLocalPos, 0.15f).OnComplete(() => ConnectShadow(ht)).SetId("GettingDown");

        Toolbox.Instance.soundManager.PlayBoneDownSound();
    }

	public void SetStartPos()
	{
		_startLocalPos = transform.localPosition;
	}

	public void PlayFlySoundAndScaleDown()
	{
        AnimateScaleDown();
	}

	public void SetFog(int fogPower)
	{
		// A call made while a fog fade is still running is dropped, not queued.
		if (_changeFog != null && _changeFog.IsPlaying())
		{
			return;
		}

		float fAlpha;

		if (fogPower <= 0)
		{
			fAlpha = 0;
			var col = fogRenderer.color;
			col.a = fAlpha;

			_changeFog = fogRenderer.DOColor(col, 0.5f);
		}
		else
		{
			// For example, fogPower 1 gives alpha 0.7, 3 gives 0.8 and 7 reaches 1.0.
			fAlpha = 0.65f + 0.05f * fogPower;

			Constants.BoneColor bColor = GetComponent<ChangeSpriteController>().BoneColor;

			if (bColor == Constants.BoneColor.Regular)
			{
				fogRenderer.sprite = fogSpriteRegular;
				// Each branch keeps the current alpha so that only the tween below changes it;
				// colours not listed keep the previous sprite and tint.
				fogRenderer.color = new Color(194f / 255, 95 / 255f, 75 / 255f, fogRenderer.color.a);
			}
			else if (bColor == Constants.BoneColor.Blue)
			{
				fogRenderer.sprite = fogSpriteGem;
				fogRenderer.color = new Color(82f / 255, 111 / 255f, 147 / 255f, fogRenderer.color.a);
			}
			else if (bColor == Constants.BoneColor.Green)
			{
				fogRenderer.sprite = fogSpriteGem;
				fogRenderer.color = new Color(82f / 255, 117 / 255f, 103 / 255f, fogRenderer.color.a);
			}
			else if (bColor == Constants.BoneColor.Pink)
			{
				fogRenderer.sprite = fogSpriteGem;
				fogRenderer.color = new Color(193f / 255, 93 / 255f, 83 / 255f, fogRenderer.color.a);
			}
			else if (bColor == Constants.BoneColor.Black)
			{
				fogRenderer.sprite = fogSpriteRegular;
				fogRenderer.color = new Color(107f / 255, 90 / 255f, 88 / 255f, fogRenderer.color.a);
			}

			
			var col = fogRenderer.color;
			col.a = fAlpha;

			_changeFog = fogRenderer.DOColor(col, 0.5f);

		}
	}

	public void AnimateHotspot()
	{
		if (_hotspotAnimator != null)
		{
			Constants.BoneColor boneColor = GetComponent<ChangeSpriteController>().BoneColor;
			if (boneColor == Constants.BoneColor.Regular)
			{
				_hotspotAnimator.SetTrigger("ShowHotspotRegular");
			}
			else
			{
				_hotspotAnimator.SetTrigger("ShowHotspotGem");
			}
		}
	}

	public void AnimateShadowDisappear()
	{
		shadow.transform.parent = null;
		iTween.FadeTo(shadow, iTween.Hash("alpha", 0f, "time", 0.15f, "easetype", "easeOutQuad"));
	}

    public void UpdateChildrenSortingOrder()
    {
        var sortOrderMovers = GetComponentsInChildren<SortOrderMover>();

        foreach (var sMover in sortOrderMovers)
        {
            // The two shadows are skipped so they are not reordered with the tile's own parts.
            if (sMover.gameObject != shadow && sMover.gameObject != bigShadow)
            {
                sMover.UpdateSoringOrderNow();
            }
        }
    }

	public void PrepareOrderInLayerForFly()
	{
		// Adds to the current order, so repeated lifts without a drop keep adding 500; only
		// GetDown's absolute reset returns it to the base.
		_sprRend.sortingOrder = _sprRend.sortingOrder + 500;

		UpdateChildrenSortingOrder();
	}

	public bool IsTouching(Vector3 worldPos)
	{
        Vector2 pos2D = new Vector2(worldPos.x, worldPos.y);

		return _selfCollider.OverlapPoint(pos2D);
	}

	public void CrackCorner()
	{
		woodCornerCtrl.AnimateCornerCrash();
	}

	public void StartTimer(float timeLeft)
	{
		// Activated first so the Animator takes the trigger and the sort-order update includes the
		// timer, since GetComponentsInChildren skips inactive objects by default.
		bombTimerController.gameObject.SetActive(true);
		bombTimerController.GetComponent<Animator>().SetTrigger("AppearBombTimer");
		UpdateChildrenSortingOrder();
		bombTimerController.StartTimer(timeLeft);
	}

	public void StopTimer()
	{
		if (bombTimerController.gameObject.activeSelf)
		{
			bombTimerController.StopTimer();
			bombTimerController.gameObject.SetActive(false);
		}
	}

	public void CringeAndDestroy()
	{
		Hashtable p = new Hashtable();
		// Reparents the shadow with an empty table, so the shadow is destroyed with the tile and
		// no reveal starts.
		ConnectShadow(p);

		// Destruction waits one particle start lifetime, read in constant mode.
		float deadThemesTime = pyhParticle.GetComponent<ParticleSystem>().main.startLifetime.constant;

		pyhParticle.SetActive(true);
		_boneAnimator.SetTrigger("Cringe");
		Destroy(gameObject, deadThemesTime);
	}

	public void BombBang()
	{
		Toolbox.Instance.soundManager.PlayBoneBombSound();
		_boneAnimator.SetTrigger("Boom");
		// The manager is told about the bang before the explosion particle is spawned.
		_mainGameManager.BangNow();
		Explode();
	}

	public void BangEnded()
	{
		MyDebug.Log("Bone: Bang ended");
		_mainGameManager.BangEnded();
	}
	#endregion

	#region Service methods

    private void PrepareCollider()
    {
        _centerDefLocalPos = centerObject.transform.localPosition;

        _collider = GetComponent<BoxCollider2D>();
        _colliderDefSize = _collider.size;
        _colliderDefOffset = _collider.offset;
    }

	private void RevealNow()
	{
		int boneColorIndex = (int)GetComponent<ChangeSpriteController>().BoneColor;

		// The trigger name ends in the colour's enum value; for example, value 0 gives
		// RevealWithRotate0.
		_boneAnimator.SetTrigger("RevealWithRotate" + boneColorIndex);

		Invoke("EnableFogAfterReveal", 0.51f);		// moment of bone steady

		Invoke("AnimateWoodCornerAfterReveal", 0.51f);

		if (_needFirstRevealSound)
		{
			_needFirstRevealSound = false;
			Toolbox.Instance.soundManager.PlayBoneRotateSound(index, numberOfBonesAtStart);
		}
		else
		{
			// Later reveals play the sound as if the tile were alone, at index 0 of 1.
			Toolbox.Instance.soundManager.PlayBoneRotateSound(0, 1);
		}
	}

	private void AnimateWoodCornerAfterReveal()
	{
		woodCornerCtrl.AnimateCornerAppear();
	}

	private void EnableFogAfterReveal()
	{
		if (_removeFogFlag)
		{
			_fogPower = 0;
			_removeFogFlag = false;
		}

		SetFog(_fogPower);
	}


	private void ConnectShadow(Hashtable p)
	{
		shadow.transform.parent = transform;
		shadow.transform.localScale = new Vector3(1, 1, 1);

		// Only a table whose Reveal value is true starts a reveal; a missing key counts as false.
		if (p.ContainsKey("Reveal") && (bool)p["Reveal"])
		{
			if (p.ContainsKey("nofog") && (bool)p["nofog"])
			{
				_removeFogFlag = true;
			}

			RevealNow();
		}
	}

	private void DisconnectShadow()
	{
		// Parents the shadow to the tile's current parent, so it stays in place while the tile
		// moves.
		_boneContainer = transform.parent;
		shadow.transform.parent = _boneContainer;
	}

	private void AnimateShadowAppear()
	{
		float fAlpha;

		if (_startLocalPos.z == 0)
		{
			fAlpha = 1f;
		}
		else
		{
			fAlpha = 1f;
		}

		Hashtable ht = new Hashtable();
		ht.Add("alpha", fAlpha);
		ht.Add("time", 0.075f);
		ht.Add("delay", 0.075f);
		iTween.FadeTo(shadow, ht);
	}

	private void UpdateTextKolvo()
	{
		woodCornerCtrl.Kolvo = Kolvo;
	}

	private void UpdateSymbolOnSprite()
	{
		// Concatenating with string.Empty turns the char into a one-character string.
		_mainChar.text = string.Empty + _symbol;
		SetWoodChar(_symbol.ToString());
	}

	private void AnimateScaleDown()
    {
        _boneAnimator.SetTrigger("ScaleD");
    }

    private void AnimateScaleUp()
    {
        _boneAnimator.SetTrigger("ScaleU");
    }

	private void Explode()
	{
		var explodeGo = Instantiate(explosionParticle, transform);
		// Spawned as a child of the tile, then placed at the tile's world position.
		explodeGo.transform.position = transform.position;
	}

	#endregion
}
