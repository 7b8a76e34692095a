/*
 * Shows one level pack tile: its number, localized name, logo, stars, friend avatars, and a look
 * that depends on its state. Setting LevelPackNumber refreshes the text, logo and avatars. Setting
 * LevelPackState clears the selection frame, reapplies the colour and the Animator's Active flag,
 * and reselects only in the Selected state. PressHandler starts the pack through
 * levelsSceneManager. AfterAnimateAction selects the tile when the state persister asks for it,
 * then starts the scene's popups.
 */
using UnityEngine;


public class LevelPackViewController : MonoBehaviour 
{	

	public LevelsSceneManager levelsSceneManager;

	#region Unity variables
	[Header("State")]
	public LPState _levelPackState = LPState.Passive;
	public LPState LevelPackState 
	{  
		get { return _levelPackState; }
		set 
		{
			_levelPackState = value;
			UpdateLevelPackViewByState();
		}
	}

	[Header("Objects")]    
	public GameObject roundButton;
    public GameObject shadow;     
	public GameObject selectionFrame;
    public GameObject selectionAnimation;
    public GameObject packLogo;
	public GameObject stars;

	public TextMesh packName;
    public FBAvasContainerController avasController;

	[Header("Numbers")]
	public TextMesh numberFront;
    public TextMesh numberFrontWhite;
    public TextMesh numberBack;

	[Header("Stars")]
	public Sprite[] activeStarsSprites;
	public Sprite[] inactiveStarsSprites;

    /// <summary>
    /// When set before the next change to Active or Selected, that change plays Jump once and
    /// clears the flag.
    /// </summary>
    [HideInInspector]
    public bool lastPackTrigger;
    #endregion

    #region State variables
    int _levelPackNumber;
	public int LevelPackNumber
	{
		get {return _levelPackNumber;}
		set 
		{ 
			_levelPackNumber = value;
			UpdateLevelPackNumber();
		}
	}
	#endregion

	#region Private variables
	Animator _anim;
	SpriteRenderer _logoSprRend;
    bool _pressed;
    #endregion

    #region Unity methods
    void Awake()
	{
		_anim = GetComponent<Animator>();
		_logoSprRend = packLogo.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Resetting the animator means a re-enabled tile starts without a queued Jump or an active
	/// pose.
	/// </summary>
	void OnDisable()
	{
        _anim.ResetTrigger("Jump");
        _anim.SetBool("Active", false);
	}

    public void AfterAnimateAction()
    {
        //if last played level pack reached - select next level pack and disable animation start trigger
        if (Singleton<Toolbox>.Instance.statePersister.needToSelectNextLevelPackOnLevelsScene)
        {
            // Writes the backing field, not the property, so the frame is shown without running
            // UpdateLevelPackViewByState or its animator changes.
            _levelPackState = LPState.Selected;
            SelectSelf();

            // Cleared at once, so only the first tile to reach this point while the flag is set
            // gets selected.
            Singleton<Toolbox>.Instance.statePersister.needToSelectNextLevelPackOnLevelsScene = false;
        }

        levelsSceneManager.StartPopups();
    }
    #endregion


    #region Public methods
    public void SetScale(float scale)
	{
		transform.localScale = new Vector3(scale, scale, transform.localScale.z);
	}	

	public void SetStars(int levelsPassed)
	{
		// Looks for children star0 to star9 under a "Stars" child and skips any that are missing.
		// Example: levelsPassed 3 gives star0–star2 a random active sprite and the rest a random
		// inactive one, picked afresh on each call.
		var starsPanel = transform.Find("Stars");
		for (int i = 0; i < 10; i++)
		{
			var star = starsPanel.Find("star" + i);
			if (star != null)
			{
				var spr = star.gameObject.GetComponent<SpriteRenderer>();
				if (i < levelsPassed)
				{
					spr.sprite = activeStarsSprites[Random.Range(0, activeStarsSprites.Length)];
				}
				else
				{
					spr.sprite = inactiveStarsSprites[Random.Range(0, inactiveStarsSprites.Length)];
				}
			}
		}
	}
    #endregion

    public void PressHandler()
    {
        // A Selected tile always accepts a press. An Active tile accepts one only when the manager
        // is not already starting a level. A Passive tile never does. _pressed is not reset here,
        // so the same component starts a pack only once.
        if (LevelPackState == LPState.Selected || 
            (LevelPackState == LPState.Active && !levelsSceneManager.startingLevel))
        {
            if (levelsSceneManager != null && !_pressed)
            {
                _pressed = true;
                Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
                levelsSceneManager.StartLevelPack(LevelPackNumber);
            }
        }        
    }    

    #region Private methods
    void UpdateLevelPackViewByState()
	{
        DeselectSelf();

        // Passive uses a lighter name colour, while Active and Selected share a darker one.
        if (LevelPackState == LPState.Passive)
		{						
			packName.color = new Color(0.88235295f, 0.62352943f, 0.40784314f);			
			_anim.SetBool ("Active", false);
		}
		else if (LevelPackState == LPState.Active)
		{			            
            packName.color = new Color(0.57254905f, 0.32156864f, 0.18431373f);			
			_anim.SetBool ("Active", true);			

            if (lastPackTrigger)
            {
                lastPackTrigger = false;
                _anim.SetTrigger("Jump");
            }
		}   
		else if (LevelPackState == LPState.Selected)
		{			
            packName.color = new Color(0.57254905f, 0.32156864f, 0.18431373f);			
			_anim.SetBool ("Active", true);

            if (lastPackTrigger)
            {
                lastPackTrigger = false;
                _anim.SetTrigger("Jump");
            }

            SelectSelf();
        }			
	}

	void UpdateLevelPackNumber()
	{
		// Numbers are shown one-based. Pack index 0 displays "1", and its localization key becomes
		// "LevelPacks/LPName1".
		numberFront.text = (LevelPackNumber + 1).ToString();
		numberBack.text = (LevelPackNumber + 1).ToString();		
        numberFrontWhite.text = (LevelPackNumber + 1).ToString();

        var key = "LevelPacks/LPName" + numberFrontWhite.text;        
        // Spaces in the translation become line breaks, then underscores become spaces, so an
        // underscore keeps two words on one line.
        packName.text = I2.Loc.LocalizationManager.GetTranslation(key, true, 0, true, false, null, null).Replace(" ", "\n");
        packName.text = packName.text.Replace("_", " ");
		_logoSprRend.sprite = Singleton<Toolbox>.Instance.levelsDBManager.GetLogoForLevelPack(LevelPackNumber);
        // The logo and the avatars use the zero-based index, unlike the displayed number.
        avasController.UpdateAvas(_levelPackNumber);
    }

    void SelectSelf()
    {
        selectionFrame.SetActive(true);
        selectionAnimation.SetActive(true);
    }
    void DeselectSelf()
    {
        selectionFrame.SetActive(false);
        selectionAnimation.SetActive(false);
    }
	#endregion
		
	#region Enums
	public enum LPState
	{
		Active,
		Passive,
        Selected
	};
	#endregion

}
