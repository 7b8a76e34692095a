/*
 * Arrow button used by the language popup; setting State derives Enabled, which shows or hides the
 * mark object and toggles the button's interactable flag together.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

	public class LeftRightButtonUIController : MonoBehaviour 
	{
	[SerializeField] private Button _button;
		[SerializeField] private GameObject _buttonMark;

		private bool _enabled;
		private ButtonState _state;

		public enum ButtonState
		{
			RightEnabled,
			RightDisabled,
			LeftEnabled,
			LeftDisabled
		}

		/// <summary>
		/// The arrow's side never changes here; the state only enables or disables it.
		/// </summary>
		public ButtonState State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
				// Only the two Enabled states enable the arrow. Setting Enabled directly leaves
				// _state unchanged, so the two can disagree.
				Enabled = _state == ButtonState.LeftEnabled || _state == ButtonState.RightEnabled;
			}
		}

		public bool Enabled 
		{ 
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				_buttonMark.SetActive(_enabled);
			_button.interactable = _enabled;
			}
		} 
	}
