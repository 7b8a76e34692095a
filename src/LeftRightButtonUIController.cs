using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

	/// <summary>
	/// Enabled shows the mark and makes the button clickable together, so the two never disagree.
	/// </summary>
	public class LeftRightButtonUIController : MonoBehaviour 
	{
	[SerializeField] private Button _button;
		[SerializeField] private GameObject _buttonMark;

		private bool _enabled;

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
