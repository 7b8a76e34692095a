/*
 * Drives a subscription popup. Start fills the week, month and year prices from the in-app manager
 * and configures the buttons by popupState. The buy buttons start a purchase, and the in-app
 * manager's bought event closes the popup. Closing records the result and plays the Disappear
 * trigger, and DisappearAnimationComplete hands the close to the popup manager. Awake caches the
 * managers that OnEnable subscribes to, which relies on Unity calling Awake before OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using TMPro;
using System;

public class VipPopupController : MonoBehaviour
{

    public DownUIBlockController downUIBlockController;
    public bool calledFromShop;

    [Header("Buttons")]
    [SerializeField] private Button _weekSubscrButton;
    [SerializeField] private Button _monthSubscrButton;
    [SerializeField] private Button _yearSubscrButton;
    [SerializeField] private TextMeshProUGUI _monthButtonText;
    [SerializeField] private TextMeshProUGUI _yearButtonText;
    [SerializeField] private TextMeshProUGUI _weekButtonText;
    [SerializeField] private TextMeshProUGUI _weekButtonSubText;
    [SerializeField] private LocalizationParamsManager _weekButtonSubtextLocalization;
    [SerializeField] private VerticalLayoutGroup _buttonsContainerLayoutGroup;

    [Space][SerializeField] private GameObject _ded;

    [SerializeField] private LocalizationParamsManager _hintsPerDayParams;

    /// <summary>
    /// Feeds the Days parameter of the week button subtext.
    /// </summary>
    private const int kDaysOfTrial = 3;

    public enum State
    {
        Subscribed,
        FreeTrialOnly,
        AllSubscriptions
    }
    /// <summary>
    /// Read once by UpdateButtons in Start, so later changes do not relayout the buttons.
    /// </summary>
    public State popupState = State.AllSubscriptions;

    public event Action onAppear;

    private Result _result;
    private bool _subscrBoughtCanClose = false;
    private InAppManager _inAppManager;
    private enum Result
    {
        BuyPressed, ClosePressed
    }

    private StatePersister _sp;
    private bool _isPortrait;
    private RectTransform _mainCanvas;

    #region unity
    void Awake()
    {
        _sp = Toolbox.Instance.statePersister;
        _inAppManager = Toolbox.Instance.inAppManager;
    }

    void Start()
    {
        UpdateButtons();
    }

    void OnEnable()
    {
        // Subscribed only while the popup is enabled; a purchase completed while it is disabled
        // does not close it.
        _inAppManager.OnBoughtSubscr += BoughtSubcription;
        
    }

    void OnDisable()
    {
        _inAppManager.OnBoughtSubscr -= BoughtSubcription;
    }

    void Update()
    {
        // Escape, which is also the Android back button, closes only once every tutorial is
        // finished.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Toolbox.Instance.statePersister.TutorialFinishedAll)
            {
                ClosePressed();
            }
        }
    }

    public void JustAppeared()
    {
        if (onAppear != null)
        {
            onAppear();
        }
    }


    public void DisappearAnimationComplete()
    {
        // Only the close result hands off to the popup manager; ClosePressed sets it just before
        // starting the animation.
        if (_result == Result.ClosePressed)
        {
            Toolbox.Instance.popupManager.PopupClosePressed();
        }
    }

    #endregion

    #region ui events

    public void OnLinkSelection(string linkId, string linkText, int linkIndex)
    {
        // Unknown link ids do nothing; autosub opens a URL held by the persister.
        switch (linkId)
        {
            case "autosub":
                Application.OpenURL(_sp.Url1);
                break;
            case "policy":
                Application.OpenURL("http://www.veltano.com/privacy-policy/");
                break;
            case "terms":
                Application.OpenURL("http://www.veltano.com/terms-of-use/");
                break;
        }
    }


    public void ClosePressed()
    {
        // The close analytics event is sent only at the BeforeNormalGameplay tutorial step, as is
        // the week purchase event.
        if (Toolbox.Instance.tutorialManager.currentTutorialStep == Constants.TutorialStep.BeforeNormalGameplay)
        {
            Toolbox.Instance.facebookManager.RegisterEventStartSubscriptionPressedClose();
        }
        Toolbox.Instance.soundManager.PlayButtonSound();
        _result = Result.ClosePressed;
        ShowDisappearAnimation();
    }

    public void BuyWeeekPressed()
    {
        if (Toolbox.Instance.tutorialManager.currentTutorialStep == Constants.TutorialStep.BeforeNormalGameplay)
        {
            Toolbox.Instance.facebookManager.RegisterEventStartSubscriptionPressedWeek();
        }
        Toolbox.Instance.soundManager.PlayButtonSound();
        // The popup stays open here. It closes from BoughtSubcription when the in-app manager
        // reports the purchase.
        _inAppManager.BuySubscr(InAppManager.SubscriptionType.WEEK);

    }

    public void BuyMonthPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        _inAppManager.BuySubscr(InAppManager.SubscriptionType.MONTH);

    }

    public void BuyYearPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        _inAppManager.BuySubscr(InAppManager.SubscriptionType.YEAR);

    }

    private void ShowDisappearAnimation()
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            anim.SetTrigger("Disappear");
        }
    }
    #endregion

    #region inappHandler



    /// <summary>
    /// Refreshes the hints button count, then closes through ClosePressed, which also plays the
    /// button sound and sets the result to ClosePressed.
    /// </summary>
    private void BoughtSubcription()
    {
        _result = Result.BuyPressed;
        _sp.UpdateHintsButtonNumber();
        ClosePressed();
    }
    #endregion

    /// <summary>
    /// Month and year texts are written only when both text fields are assigned; the week fields
    /// are used unconditionally.
    /// </summary>
    private void UpdateButtons()
    {
        _hintsPerDayParams.SetParameterValue("HINTS", _sp.HintsPerDayForSubscribe.ToString());

        if (_monthButtonText != null && _yearButtonText != null)
        {
            string monthPrice = _inAppManager.GetPriceForSubscribeInApp(InAppManager.SubscriptionType.MONTH);
            _monthButtonText.text = monthPrice + "/" + ScriptLocalization.UI.Month;
            string yearPrice = _inAppManager.GetPriceForSubscribeInApp(InAppManager.SubscriptionType.YEAR);
            _yearButtonText.text = yearPrice + "/" + ScriptLocalization.UI.Year;

        }


        string productPrice = _inAppManager.GetPriceForSubscribeInApp(InAppManager.SubscriptionType.WEEK);
        _weekButtonText.text = productPrice + "/" + ScriptLocalization.UI.Week;
        _weekButtonSubtextLocalization.SetParameterValue("Days", kDaysOfTrial.ToString());
        // A bare $ from the store falls back to the static price table value with a USD suffix, so
        // a table value of 2.99 becomes 2.99 USD.
        if (productPrice == "$")
        {
            productPrice = IapPricesInfo.prices["com.veltano.wizardwords.iap.vip.week"].ToString() + " USD";
        }

        _weekButtonSubtextLocalization.SetParameterValue("PRICE", productPrice);
        switch (popupState)
        {
            case State.Subscribed:
                // Subscribed hides every purchase button; month and year are optional.
                if (_monthSubscrButton != null) _monthSubscrButton.gameObject.SetActive(false);
                if (_yearSubscrButton != null) _yearSubscrButton.gameObject.SetActive(false);
                _weekSubscrButton.gameObject.SetActive(false);
                break;
            case State.FreeTrialOnly:
                // Dims the subtext to half alpha, hides month and year, and relabels the week
                // button as the free trial.
                Color c = _weekButtonSubText.color;
                c.a = 0.5f;
                _weekButtonSubText.color = c;
                if (_monthSubscrButton != null) _monthSubscrButton.gameObject.SetActive(false);
                if (_yearSubscrButton != null) _yearSubscrButton.gameObject.SetActive(false);
                _weekButtonSubtextLocalization.gameObject.SetActive(true);
                _weekButtonText.text = ScriptLocalization.UI.TryForFree.ToUpper();
                // Aligning to the bottom without height control, forcing a rebuild, then
                // native-sizing the week image makes the lone button take its sprite's size.
                if (_buttonsContainerLayoutGroup != null)
                {
                    _buttonsContainerLayoutGroup.childAlignment = TextAnchor.LowerCenter;
                    _buttonsContainerLayoutGroup.childControlHeight = false;
                    LayoutRebuilder.ForceRebuildLayoutImmediate(_buttonsContainerLayoutGroup.GetComponent<RectTransform>());
                    _weekSubscrButton.GetComponent<Image>().SetNativeSize();
                }
                break;
            case State.AllSubscriptions:
                c = _weekButtonSubText.color;
                c.a = 1f;
                _weekButtonSubText.color = c;

                // After the trial is used, the button shows the price per week and hides the trial
                // subtext; otherwise it offers the free trial.
                if (_sp.TrialSubscriptionUsed)
                {
                    // Rewritten with productPrice, which may now be the USD fallback rather than
                    // the store text set above.
                    _weekButtonText.text = productPrice + "/" + ScriptLocalization.UI.Week;
                    _weekButtonSubtextLocalization.gameObject.SetActive(false);
                }
                else
                {
                    _weekButtonText.text = ScriptLocalization.UI.TryForFree.ToUpper();
                    _weekButtonSubtextLocalization.gameObject.SetActive(true);
                }

                // _ded is hidden only in this state.
                _ded.SetActive(false);
                break;
        }
    }

}
