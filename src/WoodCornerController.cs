/*
 * Animates a tile's corner badge. Its letter is shown in two text meshes, and its count selects
 * the Animator State value used for appearing and cracking. AnimateCornerCrash detaches the badge,
 * and ReturnToBone puts it back at the parent and local position captured in Start.
 */
using UnityEngine;

public class WoodCornerController : MonoBehaviour
{
    #region Constants
	const int kAppearFull = 0;
	const int kAppearDented = 2;

	const int kCrackFull = 1;
	const int kCrackDented = 3;
    #endregion

    #region Properties
    public string BoneChar
    {
        get
        {
            return numberWhite.text;
        }
        set
        {
            numberWhite.text = value;
			numberShadow.text = value;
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
			_kolvoInt = value;
			// Once a count above 1 has been seen, _multiBone stays true even if the count later
			// drops.
			if (_kolvoInt > 1)
			{
				_multiBone = true;
			}
		}
	}

    #endregion
    #region Fields
    [Header("Objects")]
	public GameObject woodCorner;
    
	public TextMesh numberShadow;
	public TextMesh numberWhite;

	private Animator _anim;

    private int _kolvoInt = 0;

	private bool _multiBone = false;

	private Vector3 _defLocalPos;

	private Transform _parent;

    #endregion

    #region Methods
	private void Awake()
	{
		_anim = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start ()
    {
		_defLocalPos = transform.localPosition;
		_parent = transform.parent;
	}
	
    public void AnimateCornerAppear()
    {
		// A count of 3 or more appears full, 2 appears dented, and 1 or less changes nothing.
		if (Kolvo >= 3)
        {
			_anim.SetInteger("State", kAppearFull);
        }
        else if (Kolvo == 2)
        {
			_anim.SetInteger("State", kAppearDented);
        }
    }

    public void AnimateCornerCrash()
    {
        transform.parent = null;

		// Count 1 cracks dented and count 2 cracks full; any other count leaves State unchanged,
		// though the badge is still detached.
		if (Kolvo == 1)
		{
			_anim.SetInteger("State", kCrackDented);
		}
		else if (Kolvo == 2)
        {
			_anim.SetInteger("State", kCrackFull);
		}
    }

	public void HideCorner()
	{
		if (_multiBone)
		{
			_anim.SetTrigger("Hide");
		}
	}

	public void ReturnToBone()
	{
		transform.parent = _parent;
		transform.localPosition = _defLocalPos;
	}
	#endregion
}
