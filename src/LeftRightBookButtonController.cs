/*
 * Draws a page-turn arrow button in one of four states. The direction sets flipX on the button,
 * shadow and active-colour sprites. Enabled or disabled toggles the active-colour overlay and,
 * when a SimpleButtonController is present, whether it accepts input. Setting State redraws at
 * once, and Start draws the serialized state.
 */
using UnityEngine;
using DG.Tweening;

public class LeftRightBookButtonController : MonoBehaviour 
{
	#region Unity variables	
	[SerializeField] ButtonState state;
	/// <summary>
	/// The setter uses _sprR, which is only set in Awake, so State must not be assigned before
	/// Awake runs.
	/// </summary>
	public ButtonState State { 
		get {return state;}
		set {
			state = value; 
			UpdateViewByState();
		} 
	}
	[Header("Children")]
	public SpriteRenderer shadow;
	public SpriteRenderer activeColor;
	#endregion

	#region State variables
	#endregion

	#region Private variables
	SpriteRenderer _sprR;
	SimpleButtonController _sBC;
	#endregion

	#region Unity metods
	void Awake () 
	{			
		_sprR = GetComponent<SpriteRenderer>();
		_sBC = GetComponent<SimpleButtonController>();
	}
	
	// Use this for initialization
	void Start () 
	{
		UpdateViewByState();
	}
	#endregion

	void UpdateViewByState()
	{
		// The Left states flip all three sprites horizontally, and the Right states leave them
		// unflipped.
		if (state == ButtonState.RightEnabled)
		{
			activeColor.enabled = true;
			_sprR.flipX = false;
			shadow.flipX = false;
			activeColor.flipX = false;   
			if (_sBC != null)
			{
				_sBC.userInteractionEnabled = true;            
			}
		}
		else if (state == ButtonState.RightDisabled)
		{
			activeColor.enabled = false;
			_sprR.flipX = false;
			shadow.flipX = false;
			activeColor.flipX = false;
			if (_sBC != null)
			{
				_sBC.userInteractionEnabled = false;
			}
		}
		else if (state == ButtonState.LeftDisabled)
		{
			activeColor.enabled = false;
			_sprR.flipX = true;
			shadow.flipX = true;
			activeColor.flipX = true;	
			if (_sBC != null)
			{
				_sBC.userInteractionEnabled = false;
			}
		}
		else if (state == ButtonState.LeftEnabled)
		{
			activeColor.enabled = true;
			_sprR.flipX = true;
			shadow.flipX = true;
			activeColor.flipX = true;	
			if (_sBC != null)
			{
				_sBC.userInteractionEnabled = true;
			}
		}
	}


	#region Enums
	public enum ButtonState
	{
		RightEnabled,
		RightDisabled, 
		LeftEnabled,
		LeftDisabled
	}
	#endregion

}
