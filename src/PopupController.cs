/*
 * Runs a two-button popup. Close and Yes each play a sound, record which was pressed and start the
 * Disappear animation. When the animation completes, the recorded result is sent to the popup
 * manager as a close, or as a yes for this popup type. For the VIP type, Start fills a
 * localization parameter with the hints per day granted for subscribing.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
	private enum Result
	{
		OkPressed,
		ClosePressed
	}

	private Result _result;
	public PopupManager.PopupType popupType;


	[Space]
	public GameObject downText;
	public GameObject upText;

	[Space]
	public Text str10Text;
	public Text yesButtonText;
	public event Action onAppear;

    #region Unity methods
    void Start()
    {
        if(popupType == PopupManager.PopupType.VIP)
        {
            upText.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("HINTSFORSUBSCRIBE", Toolbox.Instance.statePersister.HintsPerDayForSubscribe.ToString(), true);
        }
    }
    #endregion
    #region Button methods
    
	public void JustAppeared()
	{
		if (onAppear != null)
		{
			onAppear();
		}
	}

	public void ClosePressed()
	{
		Toolbox.Instance.soundManager.PlayButtonSound();
		_result = Result.ClosePressed;
		ShowDisappearAnimation();
	}

	public void YesPressed()
	{
		Toolbox.Instance.soundManager.PlayButtonSound();
		_result = Result.OkPressed;
		ShowDisappearAnimation();
	}

	public void AboutPressed()
	{
		// Only the two friend popup types react. They set the inbox flag on the popup manager and
		// then close as if Close had been pressed.
		if (popupType == PopupManager.PopupType.GotFriendsLeaves || popupType == PopupManager.PopupType.GotFriendsAskFor)
		{
			Toolbox.Instance.popupManager.needToOpenInbox = true;
			ClosePressed();
		}
	}

	public void DisappearAnimationComplete()
	{
		// The result is read here rather than when the button is pressed, so the manager hears of
		// it only after the animation finishes.
		if (_result == Result.ClosePressed)
		{
			Toolbox.Instance.popupManager.PopupClosePressed();
		}
		else if (_result == Result.OkPressed)
		{
			Toolbox.Instance.popupManager.PopupYesPressed(popupType);
		}
	}

	void ShowDisappearAnimation()
	{
		var animComponent = GetComponent<Animator>();

		if (animComponent != null)
		{
			animComponent.SetTrigger("Disappear");
		}
	}

	#endregion
}
