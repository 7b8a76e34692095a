/*
 * Popup that shows a localized update message chosen by messasgeIndex, with the same close and yes
 * flow as the other simple popups: a button stores the result and sets the Disappear trigger, and
 * DisappearAnimationComplete reports that result to the popup manager.
 */
using UnityEngine;
using DG.Tweening;
using System;
using I2.Loc;
using UnityEngine.UI;

	public class NewsPopupController : MonoBehaviour
	{
        private const string kTermPopupsPrefix = "Popups/";

        public PopupManager.PopupType popupType;
        [Space]
        [SerializeField] private Text mainText;

        /// <summary>
        /// Must be set before Start, which reads it only once.
        /// </summary>
        [HideInInspector] public int messasgeIndex;

		private enum Result 
		{
			OkPressed,			
			ClosePressed
		}
		
		private Result _result;

        public event Action onAppear = delegate { };

        void Start()
        {
            // The term key is the prefix, then UpdateMessage, then the index; index 3 gives
            // Popups/UpdateMessage3.
            var termText = kTermPopupsPrefix + "UpdateMessage" + messasgeIndex.ToString();
            var localText = LocalizationManager.GetTranslation(termText);
            mainText.text = localText;
        }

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

		/// <summary>
		/// If the object has no Animator, no trigger is set.
		/// </summary>
		private void ShowDisappearAnimation()
		{
			Animator animator = this.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetTrigger("Disappear");
			}		
		}
	}
