/*
 * Places a bookmark panel at a viewport-relative spot chosen by the camera's aspect ratio, and
 * switches it between an opened and a closed look. Awake stores the start local positions of the
 * small icons and the score object. Start may reposition the panel, measures the heights of the up
 * and middle parts, and checks the info signs every two seconds. BMDown and BMUp swap the button
 * sprite, set the opened flag and stretch the middle part through RedrawMiddle, which divides by
 * the height measured in Start. RepositionNow and BMUp both use the aspect ratio, and
 * RepositionNow also reads the opened flag, to decide whether the small icons show.
 */
using UnityEngine;
using System.Collections;



public class BookmarkController : MonoBehaviour
{		
	/// <summary>
	/// Read by LevelPackViewBlockPlayButtonController, which ignores play presses while this is
	/// true.
	/// </summary>
	public bool Opened{get{ return _opened;}}
	private bool _opened;

	[Header("Position")]
	public bool repositionAtStart = true;	
	public Vector2 normPosInPortrait;
	public Vector2 normPosInLandscape;
	public bool diffPosForPhone = true;
	/// <summary>
	/// World Y offset added in the wide landscape layout, where diffPosForPhone is set and the
	/// aspect is above 1.5.
	/// </summary>
	public float diffiPhoneOffsetYLand = 1.8f;
	/// <summary>
	/// Extra Y offset, added on top of diffiPhoneOffsetYPort only when the portrait aspect is below
	/// 0.5.
	/// </summary>
	public float diffXOffsetYPort = -1;
	/// <summary>
	/// Extra Y offset in the wide landscape layout, added only when the aspect is above 2.
	/// </summary>
	public float diffXOffsetYLand = -1;
	/// <summary>
	/// Y offset added every time the portrait layout is used (aspect at most 1).
	/// </summary>
	public float diffiPhoneOffsetYPort;	

	[Header("Bookmark button sprites")]
	public Sprite openedButtonSprite;
	public Sprite closedButtonSprite;	
	public SpriteRenderer bmSprite;
	/// <summary>
	/// Start assigns this as the override sprite of _gcImage.
	/// </summary>
	[SerializeField] Sprite _andrGCSprite;

	[Header("Children")]
	public GameObject upPart;
	public GameObject middlePart;
	public GameObject downPart;
	public GameObject newInfoSign;
	public GameObject inboxSign;
	public GameObject movingBlockContainer;
	public GameObject buttonsContainer;
	public CompletedCircleController circleController;
	[SerializeField] GameObject _completedText;
	[SerializeField] UnityEngine.UI.Image _gcImage;
	public GameObject scoreObject;
	public GameObject lineSprite;

	public GameObject bonusHintsObject;
	public UnityEngine.UI.Text bonusHintsText;

	[SerializeField] GameObject _smallIcons;

	[SerializeField] GameObject _leadersContainer;
	[SerializeField] GameObject _leadersText;
	[SerializeField] GameObject _webGlLeaderButton;

	/// <summary>
	/// Filled in Start from the sprite bounds. RedrawMiddle divides by _defMiddlePartYSize, so it
	/// needs Start to have run.
	/// </summary>
	float _defMiddlePartYSize;
	float _defUpPartYSize;

	/// <summary>
	/// Holds the small icons' local position from Awake. HideMagicPower moves the score object here
	/// so the score takes the icons' place.
	/// </summary>
	Vector3 _mPowerDefLocalPos;
	Vector3 _scoreDefLocalPos;


	void Awake ()
	{
		// Stored in Awake, before Start can call RepositionNow, so ShowMagicPower and
		// HideMagicPower always have these positions.
		_mPowerDefLocalPos = _smallIcons.transform.localPosition;
		_scoreDefLocalPos = scoreObject.transform.localPosition;
	}

    void Start ()
	{
		if (repositionAtStart) 
		{
			RepositionNow();	
		}
		// Measured after any repositioning. Bounds include the current scale, so this is the
		// height at the scale the part has at this moment.
		_defMiddlePartYSize = middlePart.GetComponent<SpriteRenderer>().bounds.size.y;
		_defUpPartYSize = upPart.GetComponent<SpriteRenderer>().bounds.size.y;
		// Calls CheckInfoSigns by name once immediately, then every 2 seconds.
		InvokeRepeating("CheckInfoSigns", 0, 2);
		_gcImage.overrideSprite = _andrGCSprite;
	}

	public void RedrawMiddle()
	{		
		// The gap from the bottom of the up part to the down part's origin. Example: up at 5 with
		// height 1 and down at 0 give allY 4. The middle part then moves to y 2.2 (4/2 × 1.1) and
		// its Y scale becomes 4 divided by its default height.
		var allY = upPart.transform.localPosition.y - _defUpPartYSize - downPart.transform.localPosition.y;
		middlePart.transform.localPosition = new Vector3(middlePart.transform.localPosition.x, downPart.transform.localPosition.y + allY/2*1.1f, middlePart.transform.localPosition.z);
		middlePart.transform.localScale = new Vector3(1, allY/_defMiddlePartYSize, 1);	
	}

	[EasyButtons.Button]
	public void RepositionNow()
	{		
		// Three layouts: portrait (aspect ≤ 1), wide landscape (diffPosForPhone set and aspect >
		// 1.5), and ordinary landscape for everything else. Example: a 16:9 landscape screen
		// (about 1.78) takes the second branch.
		if (Camera.main.aspect <= 1) 
		{
			var pos = Camera.main.ViewportToWorldPoint(normPosInPortrait);                 
			pos.y += diffiPhoneOffsetYPort;	
			if (Camera.main.aspect < 0.5f)
			{
				pos.y += diffXOffsetYPort;
			}
			// A Vector2 viewport point has z 0, so the result sits at the camera's depth. Z is
			// reset so the bookmark lies on the z = 0 plane.
			pos.z = 0;
			transform.position = pos;	

			ShowMagicPower();			
			buttonsContainer.transform.localPosition = new Vector3(0, 0, 0);
            // ShowMagicPower has just turned the small icons on. They are hidden again while the
            // bookmark is open.
            if (_opened)
            {
                _smallIcons.SetActive(false);
            }
		}
		else if (diffPosForPhone && Camera.main.aspect > 1.5f)
		{							
			// The wide layout ignores normPosInLandscape and pins the panel to the top centre of
			// the viewport.
			var pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 1));                 
			pos.y += diffiPhoneOffsetYLand;	
			if (Camera.main.aspect > 2)
			{
				pos.y += diffXOffsetYLand;
			}
			pos.z = 0;
			transform.position = pos;	
			
			HideMagicPower();			

			// In the wide layout the buttons sit 0.56 lower up to aspect 2, and 0.52 higher above
			// it.
			if (Camera.main.aspect <= 2)
			{
				buttonsContainer.transform.localPosition = new Vector3(0, -0.56f, 0);	
			}
			else
			{
				buttonsContainer.transform.localPosition = new Vector3(0, 0.52f, 0);	
			}		
			
		}
		else 
		{			
			var pos = Camera.main.ViewportToWorldPoint(normPosInLandscape);                 
			pos.z = 0;
			transform.position = pos;	

			ShowMagicPower();						
			buttonsContainer.transform.localPosition = new Vector3(0, 0, 0);	
		}
	}

	void CheckInfoSigns()
	{
		// The inbox sign shows only for a logged-in Facebook user with pending ask or send
		// requests. The new-info sign is always switched off.
		inboxSign.SetActive (Singleton<Toolbox>.Instance.facebookManager.UserLoggedIn && 
			(Singleton<Toolbox>.Instance.facebookManager.PendingAskForRequests || Singleton<Toolbox>.Instance.facebookManager.PendingSendRequests));
		newInfoSign.SetActive (false);
	}

	void BMDown()
	{
		StartCoroutine(BMDownCorutine());
	}

	/// <summary>
	/// The sprite, flag and middle-part redraw change at once. The completion percentage updates
	/// after a 0.2 second wait. Above aspect 2 the score is hidden while the bookmark is open.
	/// </summary>
	IEnumerator BMDownCorutine()
	{
		bmSprite.sprite = openedButtonSprite;			
		_opened = true;
		RedrawMiddle();
		buttonsContainer.SetActive(true);
		if (Camera.main.aspect > 2)
		{
			scoreObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.2f);
		circleController.UpdateProcents();
        UpdateBonusTextLocalization();
	}

	void BMUp()
	{
		bmSprite.sprite = closedButtonSprite;			
		_opened = false;	
		// The small icons return in portrait and in ordinary landscape, matching where
		// RepositionNow shows them. In the wide landscape layout they stay hidden.
		if (Camera.main.aspect > 1)
		{
			if (!diffPosForPhone || Camera.main.aspect <= 1.5f)
			{
				_smallIcons.SetActive(true);
			}
		}
		if (Camera.main.aspect <= 1)
		{			
			_smallIcons.SetActive(true);
		}
		scoreObject.SetActive(true);
		RedrawMiddle();
	}

	/// <summary>
	/// Both GoingDown and GoingStart play the popup sound. GoingDown also hides the icons and the
	/// new-info sign, and GoingStart hides the buttons container.
	/// </summary>
	void GoingDown()
	{
		Singleton<Toolbox>.Instance.soundManager.PlayPopupSound ();
		_smallIcons.SetActive (false);
		newInfoSign.SetActive (false);
	}

	void GoingStart()
	{
		buttonsContainer.SetActive(false);	
		Singleton<Toolbox>.Instance.soundManager.PlayPopupSound ();
	}

	void ShowMagicPower()
	{
		_smallIcons.SetActive(true);
		scoreObject.transform.localPosition = _scoreDefLocalPos;
		lineSprite.SetActive(true);
	}
	void HideMagicPower()
	{
		_smallIcons.SetActive(false);
		scoreObject.transform.localPosition = _mPowerDefLocalPos;
		lineSprite.SetActive(false);
	}

    void UpdateBonusTextLocalization()
    {
    }
}
