/*
 * Runs the shop screen: it fills each offer row and the big offer with hint counts, discount
 * percentages and prices, starts purchases, and plays reward animations when purchases complete.
 * Awake caches services from Toolbox so that OnEnable can subscribe to the in-app manager's
 * purchase events. BoughtHints and BoughtSubscr then spawn potions, and chips for the big offer,
 * which fly in two tweened phases to the hints counter and the roulette picture.
 * UpdateElementsPricesAndValues redraws the table and records the discounted row that
 * TimerFinishedOnElement later resets. Closing plays a disappear animation and destroys the object
 * after a delay.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopCanvasController : MonoBehaviour
{
    /// <summary>
    /// Index of the big offer in ShopValues, the price lookups and _potionFactor. It is handled
    /// apart from the rows: its numbers go to _hintsOnFlag, _bigInappPrice and _bigInappDiscount,
    /// and its purchase animations start at _bigInappPrice.
    /// </summary>
    private const int kBigInAppIndex = 4;

    /// <summary>
    /// Hints that each flying potion stands for, per purchase index; BoughtHints divides purchased
    /// hints by this, so its index must be 0 to 4.
    /// </summary>
    private readonly int[] _potionFactor = new int[5] {
        4, 10, 50, 40, 90
    };

    public Text bottlesText;
    [Space]
    public ShopTableElementController[] regularElementControllers;
    public GameObject[] regularElementButtons;
    public GameObject restoreButton;
    public GameObject nowFreeBlock;
    public GameObject purchaseRemovesAds;

    [SerializeField]
    private VerticalLayoutGroup _tableLayoutGroup;
    [SerializeField]
    private Transform _vipButton;
    [SerializeField]
    private GameObject[] _linesToDisableInLandscape;

    [Space]
    [Header("Big Inapp")]
    [SerializeField]
    private Text _hintsOnFlag;
    [SerializeField]
    private LocalizationParamsManager _spinsBigInappLoc;
    [SerializeField]
    private Text _bigInappPrice;
    [SerializeField]
    private Text _bigInappDiscount;

    [SerializeField]
    private GameObject _potionPrefab;
    [SerializeField]
    private GameObject _chipPrefab;
    public GameObject sprToScale;

    [Header("Potion")]
    public float potionFlyUpTime = 0.5f;
    public float potionFlyDownTime = 0.5f;
    public float potionFlyHeight = 5f;
    public Ease potionEaseTypeUp = Ease.OutSine;
    public Ease potionEaseTypeDown = Ease.InSine;

    // Memory opitmization
    private InAppManager _inAppManager;
    private StatePersister _sp;
    private SpecialOfferManager _som;

    /// <summary>
    /// Count shown on bottlesText while potions land; it runs separately from the stored count
    /// until the last potion resyncs it.
    /// </summary>
    int _hintsOnHintsImage;
    int _currentPotionFactor;
    int _currentPotionPlus;

    bool _buyTutorialHintsButtonPressed;

    /// <summary>
    /// Row whose discount countdown is running, written by UpdateElementsPricesAndValues and reset
    /// by TimerFinishedOnElement.
    /// </summary>
    int _activeDiscountElement;

    /// <summary>
    /// Set once by BackButtonPressed so that repeated presses during the 0.4 s exit delay neither
    /// restart the animation nor queue more ExitNow calls.
    /// </summary>
    bool _closing;

    [Space]
    [SerializeField]
    private Transform _backButton;

    [SerializeField]
    private Animator _roulettePicAnimator;

    /// <summary>
    /// Runs before OnEnable on the same object, so the cached _inAppManager is ready for the event
    /// subscriptions there.
    /// </summary>
    void Awake()
    {
        _sp = Toolbox.Instance.statePersister;
        _inAppManager = Toolbox.Instance.inAppManager;
        _som = Toolbox.Instance.specialOfferManager;
    }

    // Use this for initialization
    void Start() {
        _hintsOnFlag.text = _sp.HintsPerDayForSubscribe.ToString();
        bottlesText.text = _sp.NumberOfHints.ToString();
        _hintsOnHintsImage = _sp.NumberOfHints;

        purchaseRemovesAds.SetActive(_sp.ShowPurchaseRemoveADS && _sp.AdsEnabled);

        UpdateElementsPricesAndValues();

        bottlesText.text = _sp.NumberOfHints.ToString();
        // With no hints left after the whole tutorial, the VIP popup opens by itself. This happens
        // only in the scene named MainScene, without an active subscription, and once purchase
        // info has arrived.
        if (_sp.NumberOfHints == 0 && _sp.TutorialFinishedAll) // out of hints
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainScene" && !_sp.SubscriptionActive && Toolbox.Instance.inAppManager.InfoRecieved)
            {
                PopupManager popupManager = Toolbox.Instance.popupManager;
                popupManager.ShowVipPopup(true, !_sp.TrialSubscriptionUsed, false, !_sp.TrialSubscriptionUsed);
            }
        }
    }

    void OnDestroy()
    {
        // Flags the closing to the state persister only while the parent is still active.
        if (transform.parent.gameObject.activeSelf)
        {
            StatePersister sp = Toolbox.Instance.statePersister;
            sp.shopJustClosed = true;
            sp.SpecialScreenClosed();
        }
    }

    void OnEnable()
    {
        restoreButton.SetActive(false);
        // Handlers are removed in OnDisable, so a disabled shop plays no purchase animations and
        // each enable adds the handlers once.
        _inAppManager.OnBoughtHints += BoughtHints;
        _inAppManager.OnBoughtSubscr += BoughtSubscr;
    }

    void OnDisable()
    {
        _inAppManager.OnBoughtHints -= BoughtHints;
        _inAppManager.OnBoughtSubscr -= BoughtSubscr;
    }

    // Update is called once per frame
    void Update() {
        // Escape acts as the back button, but only once the whole tutorial is finished.
        if (Input.GetKeyDown(KeyCode.Escape) && Toolbox.Instance.statePersister.TutorialFinishedAll) {
            BackButtonPressed();
        }
    }

    public void TimerFinishedOnElement()
    {
        // -1 means no discount to clear.
        if (_activeDiscountElement >= 0 && _activeDiscountElement < regularElementControllers.Length)
        {
            MyDebug.Log("Shop: Discount on element " + _activeDiscountElement + " finished");

            // Restores the row's regular look: the offer block is hidden and the discount text is
            // recomputed from the plain ShopValues entry; row 1 also gets its centerElement back.
            var curElController = regularElementControllers[_activeDiscountElement];
            curElController.specialOfferBlock.SetActive(false);
            curElController.discountText.text = _inAppManager.CalcRealProcentAfterDiscount(_sp.ShopValues[_activeDiscountElement], _activeDiscountElement) + "% " + ScriptLocalization.Popups.Discount;

            if (_activeDiscountElement == 1) // second element
            {
                curElController.centerElement.SetActive(true);
            }

            _activeDiscountElement = -1;
        }
    }

    public RectTransform GetFirstElementTransform() {
        return regularElementControllers[0].GetComponent<RectTransform>();
    }

    public RectTransform GetFirstElementButtonTransform()
    {
        return regularElementButtons[0].GetComponent<RectTransform>();
    }

    public void BackButtonPressed() {
        if (_closing) {
            return;
        }
        _closing = true;

        Toolbox.Instance.soundManager.PlayButtonSound();

        // The Animator needs a bool named Disappear; ExitNow destroys the object 0.4 s later.
        GetComponent<Animator>().SetBool("Disappear", true);

        Invoke("ExitNow", 0.4f);
    }

    public void BuyHintsPressed(int elementIndex)
    {
        Toolbox.Instance.soundManager.PlayButtonSound();
        // The press is registered even during the tutorial, when no purchase is started.
        Toolbox.Instance.facebookManager.RegisterShopInAppPressed(elementIndex);

        if (_sp.TutorialFinishedAll)
        {
            _inAppManager.BuyHintsByInAppIndex(elementIndex);
        }
    }

    public void RestorePurchasesPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();

        // Restoring is skipped until the in-app manager has received its product info.
        if (Toolbox.Instance.inAppManager.InfoRecieved)
        {
            _inAppManager.RestorePurchases();
        }


    }

    public void VIPButtonPressed()
    {
        Toolbox.Instance.soundManager.PlayButtonSound();

        Toolbox.Instance.popupManager.ShowVipPopup(true, false, false, false);
    }

    public void OnRepositionEnd()
    {
        // Lines are hidden for aspects of 2 or more and from 0.75 up to below 1: 0.8 hides them,
        // while 1.5 or 0.6 shows them.
        if (Camera.main.aspect >= 2 || (Camera.main.aspect < 1 && Camera.main.aspect >= 0.75))
        {
            for (int i = 0; i < _linesToDisableInLandscape.Length; i++)
            {
                _linesToDisableInLandscape[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _linesToDisableInLandscape.Length; i++)
            {
                _linesToDisableInLandscape[i].SetActive(true);
            }
        }

        // Screens narrower than aspect 0.5 get a side padding of 100, all others 200.
        if (Camera.main.aspect < 0.5f)
        {
            _tableLayoutGroup.padding.left = 100;
            _tableLayoutGroup.padding.right = 100;
        }
        else
        {
            _tableLayoutGroup.padding.left = 200;
            _tableLayoutGroup.padding.right = 200;
        }

    }

    void BoughtHints(int hintsInAppIndex, int hintsNumber)
    {
        // The potion count is hints divided by the factor, at least 1. Buying 25 hints at index 1
        // (factor 10) flies 2 potions, each adding 10 to the shown count. The last one then
        // replaces that total with the stored NumberOfHints.
        _currentPotionPlus = _potionFactor[hintsInAppIndex];
        _currentPotionFactor = hintsNumber / _currentPotionPlus;
        if (_currentPotionFactor <= 0)
        {
            _currentPotionFactor = 1;
        }

        Vector3 startPos;

        if (hintsInAppIndex == kBigInAppIndex) // if baught big inapp
        {
            startPos = _bigInappPrice.transform.position;
        }
        else
        {
            startPos = regularElementButtons[hintsInAppIndex].transform.position;
        }

        FlyPotionToHints(startPos, _currentPotionFactor);

        _sp.UpdateHintsButtonNumber();

        if(hintsInAppIndex == kBigInAppIndex) // if baught big inapp
        {
            // The spins added come from ShopBigInappSpinsValue, while the number of flying chips
            // is this fixed 5.
            int spinInappSpins = 5;
            _sp.NumberOfSpins += _sp.ShopBigInappSpinsValue;
            FlyChipToChips(startPos, spinInappSpins);
        }
    }

    void BoughtSubscr()
    {
        int hintsNumber = _sp.HintsPerDayForSubscribe;

        Vector3 startPos = _vipButton.position;

        // One potion flies per hint.
        _currentPotionPlus = 1;
        FlyPotionToHints(startPos, hintsNumber);

        // Redraws the rows, which switch to the subscription layout whenever SubscriptionActive
        // reads true.
        UpdateElementsPricesAndValues();
    }
    
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            return;
        }

        // Prices, discounts and subscription state are redrawn each time the app regains focus;
        // losing focus does nothing.
        UpdateElementsPricesAndValues();
    }

    void ExitNow()
    {
        Destroy(gameObject);
    }

    private void PotionCatchedByHintsButton(bool last=false)
    {
        AnimateHintsImageBulb();

        // Each caught potion adds _currentPotionPlus, which the purchase handler set before
        // spawning.
        _hintsOnHintsImage += _currentPotionPlus;

        bottlesText.text = _hintsOnHintsImage.ToString();

        // Only the last potion resyncs the counter to the stored value, which covers what the
        // integer division left out.
        if (last)
        {
            bottlesText.text = _sp.NumberOfHints.ToString();
            _hintsOnHintsImage = _sp.NumberOfHints;
            _sp.UpdateHintsButtonNumber();
        }
    }

    private void AnimateHintsImageBulb()
    {
        Toolbox.Instance.soundManager.PlayPotionDropSound();

        if (sprToScale != null)
        {
            // Killing the running sequence by its id before building a new one restarts the pulse
            // instead of stacking scales when potions land close together; the pulse grows to 1.1
            // and back in 0.1 s.
            if (DOTween.IsTweening("BulbButtonInShop"))
            {
                DOTween.Kill("BulbButtonInShop");
            }

            Sequence scaleSeq = DOTween.Sequence().SetId("BulbButtonInShop");

            scaleSeq.Append(sprToScale.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.05f));
            scaleSeq.Append(sprToScale.transform.DOScale(Vector3.one, 0.05f));
        }
    }

    public void FlyPotionToHints(Vector3 startPoint, int numberOfPotions = 3)
    {
        for (int i = 0; i < numberOfPotions; i++)
        {
            // Potions leave 0.2 s apart: the third (i = 2) waits 0.4 s, lands at 0.4 + 0.5 + 0.5 =
            // 1.4 s with default times, and is removed at 1.5 s.
            var newDelay = (i / 10f) * 2f;
            var pot = Instantiate(_potionPrefab, startPoint, Quaternion.identity);
            pot.transform.SetParent(GetComponent<RectTransform>(), false);
            // SetParent with false keeps the local values, so the world position is assigned again
            // to put the potion back at startPoint.
            pot.transform.position = startPoint;

            // Set the right color
            if (Random.Range(0, 2) == 0)
            {
                pot.GetComponent<Animator>().SetTrigger("ColorBlue");
            }
            else
            {
                pot.GetComponent<Animator>().SetTrigger("ColorGreen");
            }

            var removeObject = pot.GetComponent<RemoveObject>();
            removeObject.removeTime = potionFlyUpTime + potionFlyDownTime + 0.1f + newDelay;
            removeObject.StartRemoveTimer();

            // Only the final potion carries last = true, which makes its catch resync the counter.
            bool last = (i == numberOfPotions - 1);

            // First phase: a relative hop of up to 100 sideways and 1 to 200 down (the integer
            // overload gives y from -200 to -1), after which phase 2 flies the potion to
            // sprToScale.
            pot.transform.DOMove(new Vector3(Random.Range(-100f, 100f),
                                             Random.Range(-200, 0)),
                                 potionFlyUpTime, false).SetRelative().SetDelay(newDelay).SetEase(Ease.OutCirc).
                                 OnStart(PlayPotionStartSound).OnComplete(() => {
                                     FlyPotionToHintsPhase2(pot, last);
                                 });
        }
    }

    void FlyChipToChips(Vector3 startPoint, int numberOfSpins = 1)
    {
        for (int i = 0; i < numberOfSpins; i++)
        {
            var newDelay = (i / 10f) * 2f;

            var chip = Instantiate(_chipPrefab, startPoint, Quaternion.identity);
            chip.transform.SetParent(GetComponent<RectTransform>(), false);
            chip.transform.position = startPoint;

            var removeObject = chip.GetComponent<RemoveObject>();
            // Chips use a fixed 0.5 s second phase, so each is removed 0.1 s after landing; with
            // default times the first chip goes at 1.1 s.
            removeObject.removeTime = potionFlyUpTime + 0.5f + 0.1f + newDelay;
            removeObject.StartRemoveTimer();

            chip.transform.DOMove(new Vector3(Random.Range(-200f, 100f),
                                              Random.Range(-100f, 100f)),
                                 potionFlyUpTime, false).SetRelative().SetDelay(newDelay).SetEase(Ease.OutCirc).
                                 OnStart(PlayPotionStartSound).OnComplete(() => {
                                     FlyChipToChipsPhase2(chip);
                                 });
        }
    }

    static void PlayPotionStartSound()
    {
        Toolbox.Instance.soundManager.PlayPotionDropStartSound();
    }

    void FlyPotionToHintsPhase2(GameObject potion, bool last=false)
    {
        potion.transform.DOMove(sprToScale.transform.position, potionFlyDownTime).SetEase(potionEaseTypeDown).
               OnComplete(() =>
               {
                   PotionCatchedByHintsButton(last);
               });
    }

    void FlyChipToChipsPhase2(GameObject chip)
    {
        // Chips land at a fixed (-138, -138) offset from the roulette picture, whose Animator
        // needs a Flash trigger.
        chip.transform.DOMove(_roulettePicAnimator.transform.position + new Vector3(-138, -138), 0.5f).SetEase(Ease.InSine).
                                 OnComplete(ChipCatchedByRouletteButton);
    }

    void ChipCatchedByRouletteButton()
    {
        Toolbox.Instance.soundManager.PlayPotionDropSound();
        _roulettePicAnimator.SetTrigger("Flash");
    }

    void UpdateElementsPricesAndValues()
    {
        TutorialManager tm = Toolbox.Instance.tutorialManager;

        int specialOfferTimeLeft = 0;
        float currentDiscountValue = 0;
        // Stays -1 when no discount is active, so no row matches the discount branch.
        int currentDiscountElement = -1;


        bool discountActive = _som.DiscountActive;
        if (discountActive)
        {
            currentDiscountElement = _som.GetCurrentDiscount(out specialOfferTimeLeft, out currentDiscountValue);
            _activeDiscountElement = currentDiscountElement;
        }

        // Each row takes one of three layouts; an active subscription wins over a running discount
        // on the same row.
        for (int i = 0; i < regularElementControllers.Length; i++)
        {
            ShopTableElementController curCont = regularElementControllers[i];

            if (_sp.SubscriptionActive) // is subscribtion
            {
                int specialOfferHintsNumber = _inAppManager.CalcHintsNumberBySubscriptionActive(_sp.ShopValues[i]);
                int specialOfferDiscountProcent = _inAppManager.CalcRealProcentAfterDiscount(specialOfferHintsNumber, i);

                curCont.hintsNumberText.text = _sp.ShopValues[i].ToString();
                // Shows only the extra hints, for example "+5" when the calculated count is 15 and
                // ShopValues holds 10.
                curCont.specialOfferHintsNumberText.text = "+" + (specialOfferHintsNumber - _sp.ShopValues[i]).ToString();

                // The timer's grandparent object is hidden, so the subscription bonus block shows
                // without a countdown.
                curCont.specialOfferTimerText.transform.parent.parent.gameObject.SetActive(false);
                curCont.specialOfferBlock.SetActive(true);
                curCont.centerElement.SetActive(false);

                curCont.discountText.text = specialOfferDiscountProcent + "% " + ScriptLocalization.Popups.Discount;

                // While the tutorial is unfinished, the first row keeps its regular look.
                if (i == 0 && !_sp.TutorialFinishedAll)
                {
                    curCont.specialOfferBlock.SetActive(false);
                }
            }
            else if (discountActive && currentDiscountElement == i)
            {
                MyDebug.Log("Shop: Found discount on " + i + "th element");
                int specialOfferHintsNumber = _inAppManager.CalcHintsNumberBySpecialOfferDiscount(_sp.ShopValues[i], currentDiscountValue);
                int specialOfferDiscountProcent = _inAppManager.CalcRealProcentAfterDiscount(specialOfferHintsNumber, i);

                curCont.hintsNumberText.text = _sp.ShopValues[i].ToString();
                curCont.specialOfferHintsNumberText.text = "+" + (specialOfferHintsNumber - _sp.ShopValues[i]).ToString();

                curCont.discountText.text = specialOfferDiscountProcent + "% " + ScriptLocalization.Popups.Discount;

                curCont.specialOfferBlock.SetActive(true);
                curCont.centerElement.SetActive(false);

                // The row counts down from the seconds returned with the discount.
                curCont.StartTimerFrom(specialOfferTimeLeft);
            }
            else
            {
                // This branch leaves specialOfferBlock and centerElement as they are;
                // TimerFinishedOnElement resets them when a discount ends.
                regularElementControllers[i].hintsNumberText.text = _sp.ShopValues[i].ToString();

                int discountProcent = _inAppManager.CalcRealProcentAfterDiscount(_sp.ShopValues[i], i);

                curCont.discountText.text = discountProcent + "% " + ScriptLocalization.Popups.Discount;
            }

            curCont.hintsText.text = Constants.HintsStringForNumber(_sp.ShopValues[i]).ToUpper();
            regularElementControllers[i].priceText.text = _inAppManager.GetPriceForHintsInApp(i);
        }

        //Big Inapp...
        int currentHintsBigInappHintsNumber = _sp.ShopValues[kBigInAppIndex];

        // For the big offer the order is reversed: a discount on it wins over an active
        // subscription.
        if (discountActive && currentDiscountElement == kBigInAppIndex)
        {
            int currentSpecOfHints = _inAppManager.CalcHintsNumberBySpecialOfferDiscount(_sp.ShopValues[kBigInAppIndex], currentDiscountValue);
            currentHintsBigInappHintsNumber = currentSpecOfHints;
        }
        else if (_sp.SubscriptionActive)
        {
            currentHintsBigInappHintsNumber = _inAppManager.CalcHintsNumberBySubscriptionActive(_sp.ShopValues[kBigInAppIndex]);
        }

        int discountProcentNumber = _inAppManager.CalcRealProcentAfterDiscount(currentHintsBigInappHintsNumber, kBigInAppIndex);

        _hintsOnFlag.text = currentHintsBigInappHintsNumber.ToString();
        _bigInappDiscount.text = discountProcentNumber + "% " + ScriptLocalization.Popups.Discount;
        _bigInappPrice.text = _inAppManager.GetPriceForHintsInApp(kBigInAppIndex);

        // Fills the SPINS parameter of the localized text with the spin count.
        _spinsBigInappLoc.SetParameterValue("SPINS", _sp.ShopBigInappSpinsValue.ToString(), true);
    }

}
