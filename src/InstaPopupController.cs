/*
 * Generic popup that records which button closed it, plays the Disappear animation, and reports
 * the result to the popup manager when DisappearAnimationComplete is called at the end of that
 * animation. If the object has no Animator, no trigger is set.
 */
using UnityEngine;
using DG.Tweening;
using System;
using I2.Loc;

	public class InstaPopupController : MonoBehaviour
	{
		public PopupManager.PopupType popupType;

		private enum Result 
		{
			OkPressed,			
			ClosePressed
		}
		
		/// <summary>
		/// Holds OkPressed, the enum's first value, until a button sets it.
		/// </summary>
		private Result _result;

        public event Action onAppear = delegate {};

        public void JustAppeared()
        {
            onAppear();
        }

		public void ClosePressed()
		{		
            Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
            _result = Result.ClosePressed;
			ShowDisappearAnimation();
		}
		
		public void YesPressed()
		{		
            Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
			_result = Result.OkPressed;
			ShowDisappearAnimation();
		}	

		/// <summary>
		/// Yes is reported with this popup's popupType; close carries no type.
		/// </summary>
		public void DisappearAnimationComplete()
		{
			if (_result == Result.ClosePressed)
			{
                Singleton<Toolbox>.Instance.popupManager.PopupClosePressed();
			}
			else if (_result == Result.OkPressed)
			{
                Singleton<Toolbox>.Instance.popupManager.PopupYesPressed(popupType);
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
	}
