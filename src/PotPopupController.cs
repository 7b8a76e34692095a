/*
 * Shows how many leaves have been collected toward the number needed for a hint, over two pages
 * switched by left and right buttons. UpdateState turns the Yes button on or off from that count
 * and writes "collected/needed". Yes asks the pot button controller to convert leaves to hints.
 * Swap sets the settings game state and, after closing, opens the inbox screen. Each button stores
 * a result, and DisappearAnimationComplete acts on it once the Disappear animation ends.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PotPopupController : MonoBehaviour
{
	public PopupManager.PopupType popupType;

	[HideInInspector]
	public PotButtonController potBtnCtrl;

	[SerializeField] private Button _yesButton;
	[SerializeField] private Text _yesButtonText;
	[SerializeField] private ButtonObjectsMover _yesButtonTextMover;
	[SerializeField] private TextMeshProUGUI _numberText;

	[SerializeField] private GameObject _bonusReadyText;
	[SerializeField] private GameObject _bonusFilledText;

	[Space]
	[SerializeField] private LeftRightButtonUIController _leftButtonController;
	[SerializeField] private LeftRightButtonUIController _rightButtonController;

	[SerializeField] private GameObject _disk;

	[Space]
	[SerializeField] private GameObject _page1;
	[SerializeField] private GameObject _page2;

	private enum Result
	{
		OkPressed,
		ClosePressed,
		SwapPressed
	}

	[HideInInspector]
	public MainSceneButtonsManager btnManager;

	private Result _result;
	public event Action onAppear;

    #region Unity methods
    void Start()
    {
		UpdateState();
		SwitchToPage1();
		// The disk is shown only on the first opening ever, because the persisted flag is set the
		// first time and stays set.
		if (!Toolbox.Instance.statePersister.PotPopupKlichnikShowd)
		{
			_disk.SetActive(true);
			Toolbox.Instance.statePersister.PotPopupKlichnikShowd = true;
		}
		else
		{
			_disk.SetActive(false);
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
		// The conversion runs at once, while the popup manager hears of the yes only after the
		// animation completes.
		potBtnCtrl.ConvertHints();
	}

	public void SwapButtonPressed()
	{
		Toolbox.Instance.soundManager.PlayButtonSound();
		// The game state is set before the close animation, ahead of the inbox screen opened in
		// DisappearAnimationComplete.
		Toolbox.Instance.statePersister.gameState = Constants.GameState.SettingsScreen;
		_result = Result.SwapPressed;
		ShowDisappearAnimation();
	}

	public void LeftButtonPressed()
	{
		Toolbox.Instance.soundManager.PlayButtonSound();
		SwitchToPage1();
	}

	public void RightButtonPressed()
	{
		// Moving to page 2 also hides the first-time disk.
		_disk.SetActive(false);
		Toolbox.Instance.soundManager.PlayButtonSound();
		SwitchToPage2();
	}

	public void DisappearAnimationComplete()
	{
		if (_result == Result.ClosePressed)
		{
			Toolbox.Instance.popupManager.PopupClosePressed();
		}
		else if(_result == Result.OkPressed)
		{
			Toolbox.Instance.popupManager.PopupYesPressed(popupType);
		}
		else if(_result == Result.SwapPressed)
		{
			// Swap closes the popup like Close does and then opens the inbox canvas through the
			// buttons manager.
			Toolbox.Instance.popupManager.PopupClosePressed();
			btnManager.ShowInboxCanvasScreen();
		}
	}

	#endregion

	void SwitchToPage1()
	{
		_leftButtonController.Enabled = false;
		_rightButtonController.Enabled = true;
		_page2.SetActive(false);
		_page1.SetActive(true);
	}

	void SwitchToPage2()
	{
		_leftButtonController.Enabled = true;
		_rightButtonController.Enabled = false;
		_page2.SetActive(true);
		_page1.SetActive(false);
	}

	void UpdateState()
	{
		StatePersister statePersister = Toolbox.Instance.statePersister;

		string allSymbols;

		//Cannot get in pot
		if (statePersister.AllLeaves < statePersister.LeavesToHint)
		{
			_yesButton.interactable = false;
			_bonusFilledText.SetActive(true);
			_bonusReadyText.SetActive(false);
			// Calls the text mover's pointer-down handler and then turns off its interactivity, so
			// the disabled button's label keeps the pressed state.
			_yesButtonTextMover.OnPointerDown();
			_yesButtonTextMover.interactible = false;
			_yesButtonText.color = new Color(0.369f, 0.776f, 0.141f);
			allSymbols = "<#FFFEC0>" + statePersister.AllLeaves + "</color>";
		}
		else
		{
			_yesButton.interactable = true;
			_bonusFilledText.SetActive(false);
			_bonusReadyText.SetActive(true);
			// Once the count reaches the threshold, the number is shown plainly and the Yes button
			// can be pressed.
			allSymbols = statePersister.AllLeaves.ToString();
		}

		string leavesText = allSymbols + "/" + statePersister.LeavesToHint;

		_numberText.text = leavesText;
	}

	void ShowDisappearAnimation()
	{
		var animComponent = GetComponent<Animator>();

		if (animComponent != null)
		{
			animComponent.SetTrigger("Disappear");
		}
	}
}
