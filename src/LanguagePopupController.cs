/*
 * Language picker popup: the left and right arrows step through the Constants.Languages values and
 * apply each choice at once through the state persister, so the new language shows while the popup
 * is still open. The index read in Start is kept so that closing restores it, while confirming
 * keeps the current one. The button stores a result, and the result is acted on when the disappear
 * animation reports completion, as in the other popups.
 */
using UnityEngine;
using DG.Tweening;
using System;
using I2.Loc;

	public class LanguagePopupController : MonoBehaviour
	{
		public PopupManager.PopupType popupType;
		[SerializeField] private LeftRightButtonUIController _leftButton;
		[SerializeField] private LeftRightButtonUIController _rightButton;

		private enum Result 
		{
			OkPressed,			
			ClosePressed
		}
		
		private Result _result;

		/// <summary>
		/// Kept between 0 and _maxLanguages - 1 by the arrow handlers; SaveLanguage casts it
		/// straight to the enum, so index n stands for the member whose value is n.
		/// </summary>
		private int _currentLanguageIndex;
		private int _languageIndexAtStart;
		private int _maxLanguages;

        public event Action onAppear = delegate {};
        
		void Start () 
		{
			_maxLanguages = Enum.GetValues(typeof(Constants.Languages)).Length;
			_currentLanguageIndex = Singleton<Toolbox>.Instance.statePersister.LanguageIndex;	
			_languageIndexAtStart = _currentLanguageIndex;
			UpdateButtonsState();
		}

		public void LeftButtonPressed()
		{
			Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
			// At the left end the index stays put, but the language is still saved again and the
			// arrows refreshed.
			if (_currentLanguageIndex > 0)
			{
				_currentLanguageIndex--;
			}
			SaveLanguage();
			UpdateButtonsState();
		}

		public void RightButtonPressed()
		{
			Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
			// Mirror of the left arrow: the index stops at the last member.
			if (_currentLanguageIndex < _maxLanguages - 1)
			{
				_currentLanguageIndex++;
			}
			SaveLanguage();
			UpdateButtonsState();
		}

        public void JustAppeared()
        {
            Singleton<Toolbox>.Instance.facebookManager.RegisterEventPopupLangSelectionShow();
            onAppear();
        }

		public void ClosePressed()
		{
            Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
            Singleton<Toolbox>.Instance.facebookManager.RegisterEventButtonPressedStartLanguageClosed();
			_result = Result.ClosePressed;
			ShowDisappearAnimation();
		}
		
		public void YesPressed()
		{		
            Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
			_result = Result.OkPressed;
			ShowDisappearAnimation();
		}

		public void AboutPressed()
		{								
		}

		public void DisappearAnimationComplete()
		{
			// Saves the current index first; on close RestoreLanguage then puts back the start
			// index, undoing every arrow step. Example: start at 2, two right presses reach 4,
			// Close applies 2 again.
			SaveLanguage();
			switch (_result)
			{
			case Result.ClosePressed:
				RestoreLanguage();
                Singleton<Toolbox>.Instance.popupManager.PopupClosePressed();
				break;
			case Result.OkPressed:
                Singleton<Toolbox>.Instance.popupManager.PopupYesPressed(popupType);
				break;
			}
		}

		private void ShowDisappearAnimation()
		{
			Animator animator = this.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetTrigger("Disappear");
			}		
		}

		/// <summary>
		/// Refreshes the arrows too, since the popup may still be visible.
		/// </summary>
		private void RestoreLanguage()
		{
			_currentLanguageIndex = _languageIndexAtStart;	
			SaveLanguage();
			UpdateButtonsState();
		}

		private void SaveLanguage()
		{				
			Singleton<Toolbox>.Instance.statePersister.ChangeLanguageTo((Constants.Languages)_currentLanguageIndex);
		}

		private void UpdateButtonsState()
		{
			// Each arrow greys out at its own end of the range; with a single language both are
			// disabled.
			_leftButton.State = _currentLanguageIndex == 0 ? LeftRightButtonUIController.ButtonState.LeftDisabled : LeftRightButtonUIController.ButtonState.LeftEnabled;
			_rightButton.State = _currentLanguageIndex == _maxLanguages - 1 ? LeftRightButtonUIController.ButtonState.RightDisabled : LeftRightButtonUIController.ButtonState.RightEnabled;
		}
	}
