/*
 * Shows a limited-time discount on an in-app hint pack and buys it. The discount, its time left
 * and the pack index come from the special offer manager, and the popup's texts and timer are
 * filled from them. Purchase success and failure arrive as in-app manager events, subscribed only
 * while the popup is enabled. If the timer ends during a purchase, _performingBuy and _needToClose
 * hold the close back until the purchase resolves. Every close runs the Disappear animation, and
 * its completion tells the popup manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OfferPopupController : MonoBehaviour
{
	private enum Result
	{
		OkPressed,
		ClosePressed
	}

	public PopupManager.PopupType popupType;

	[Space]
	[SerializeField] private Text _discountText;
	[SerializeField] private Text _buyButtonText;

	[Space]
	[SerializeField] private Text _plusText;
	[SerializeField] private Text _numberOfHintsText;

	[SerializeField] private Button _buyButton;
	[SerializeField] private TimerController _timerController;

	[HideInInspector]
	public DownUIBlockController dowunUIBlockController;

	InAppManager _inAppManager;

	bool _performingBuy;

	/// <summary>
	/// Stays -1 until UpdateDiscountData reads an active discount, and BuyButtonPressed sends it to
	/// the in-app manager as it stands.
	/// </summary>
	int _inAppPos = -1;

	/// <summary>
	/// Indexed by the in-app index passed to OnBoughtHints, so it needs an entry for each pack that
	/// can be bought.
	/// </summary>
	int[] _potionFactor = new int[] { 4, 10, 50, 40 };

	bool _needToClose;
	int _timeLeft;

	SpecialOfferManager _som;

	float _discount;
   
	int _currentPotionFactor;
	int _currentPotionPlus;

	[HideInInspector]
	public event Action onAppear;

	#region Unity methods

	void Awake()
	{
		_inAppManager = Toolbox.Instance.inAppManager;
		_som = Toolbox.Instance.specialOfferManager;
	}

	void Start()
	{
		Toolbox.Instance.facebookManager.RegisterEventSpecialOpened();
		UpdateDiscountData();
	}

	void OnEnable()
	{
		// These subscriptions are removed in OnDisable, so an inactive popup never handles
		// purchase results.
		_inAppManager.OnBoughtHints += OnBoughtHints;
		_inAppManager.OnPurchaseFailedAction += OnPurchaseFailed;
	}

	void OnDisable()
	{
		_inAppManager.OnBoughtHints -= OnBoughtHints;
		_inAppManager.OnPurchaseFailedAction -= OnPurchaseFailed;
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
		ShowDisappearAnimation();
	}

	public void BuyButtonPressed()
	{
		_performingBuy = true;
		Toolbox.Instance.soundManager.PlayButtonSound();
		Toolbox.Instance.facebookManager.RegisterEventSpecialBuyPressed(_som.GetCurectDiscountState());

		_inAppManager.BuyHintsByInAppIndex(_inAppPos);
	}

	public void DisappearAnimationComplete()
	{
		Toolbox.Instance.popupManager.PopupClosePressed();
	}

	#endregion


	#region Timer methods

	public void OnTimerEnded()
	{
		if (!_performingBuy)
		{
			ShowDisappearAnimation();
		}
		else
		{
			// The close is held back while a purchase is pending, and OnPurchaseFailed closes
			// instead of refreshing when this is set.
			_needToClose = true;
		}
	}

	#endregion

	#region Private methods

	void UpdateDiscountData()
	{
		if (_som.DiscountActive)
		{
			// Returns the pack index and fills the seconds left and the discount through out
			// parameters.
			_inAppPos = _som.GetCurrentDiscount(out _timeLeft, out _discount);
			_timerController.StartTimerFrom(_timeLeft);

			int numberPotions = _inAppManager.CalcHintsNumberBySpecialOfferDiscount(Toolbox.Instance.statePersister.ShopValues[_inAppPos], _discount);
			_numberOfHintsText.text = Toolbox.Instance.statePersister.ShopValues[_inAppPos].ToString();
			// Shows only the extra hints. A base shop value of 100 with 150 discounted hints reads
			// "+50".
			_plusText.text = "+" + (numberPotions - Toolbox.Instance.statePersister.ShopValues[_inAppPos]).ToString();
			_discountText.text = _inAppManager.CalcRealProcentAfterDiscount(numberPotions, _inAppPos) + "% " + I2.Loc.ScriptLocalization.Popups.Discount;
			_buyButtonText.text = _inAppManager.GetPriceForHintsInApp(_inAppPos);

		}
		else
		{
			// The popup closes itself once no discount is active, including when this runs again
			// on regaining focus.
			ShowDisappearAnimation();
		}
	}

	/// <summary>
	/// Re-reads the discount when the app regains focus, so the timer and prices match any change
	/// made while it was in the background.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			UpdateDiscountData();
		}
	}

	void ShowDisappearAnimation()
	{
		// Turns off the buy button first, so no purchase can start while the popup is closing.
		_buyButton.interactable = false;

		var animComponent = GetComponent<Animator>();

		if (animComponent != null)
		{
			animComponent.SetTrigger("Disappear");
		}
	}

	void OnBoughtHints(int inAppIndex, int hintsNumber)
	{
		_currentPotionPlus = _potionFactor[inAppIndex];
		// Divides the bought hints by the pack's factor. For index 1 (factor 10), 30 hints give 3.
		_currentPotionFactor = hintsNumber / _currentPotionPlus;
		_performingBuy = false;
		if (dowunUIBlockController != null)
		{
			dowunUIBlockController.FlyPotionsFromCenter(_currentPotionFactor, true, _currentPotionPlus);
		}
	}

	void OnPurchaseFailed()
	{
		_performingBuy = false;

		if (_needToClose)
		{
			ShowDisappearAnimation();
		}
		else
		{
			UpdateDiscountData();
		}
	}

	#endregion
}
