/*
 * Shows the stored hints count on a shop button, and runs its highlight (a looping Spine
 * animation, two lights and particles) only while a special-offer discount is active. It listens
 * to the discount start and end events while enabled and checks again when re-enabled, so it
 * matches discounts that changed while it was hidden.
 */
using UnityEngine;
using Spine.Unity;

public class ShopHintsButtonController : MonoBehaviour
{
    public TextMesh hintsNumberText;
    public SkeletonAnimation buttonSpineAnim;

    public GameObject bgLight;
    public GameObject bgLight2;
    public GameObject bgParticle;

    /// <summary>
    /// The setter redraws the text, so assigning a new count is enough to update the button.
    /// </summary>
    public int CurrentKolvo
    {

        get
        {
            return _curKolvo;
        }
        set
        {
            _curKolvo = value;
            UpdateHintsNumber();
        }
    }

    private int _curKolvo;


    // Use this for initialization
    void Start()
    {
        CurrentKolvo = Toolbox.Instance.statePersister.NumberOfHints;

        UpdateHintsNumber();
        UpdateAnimationState();
    }

    void OnEnable()
    {
        Toolbox.Instance.specialOfferManager.onNewDiscountStarted.AddListener(UpdateAnimationState);
        Toolbox.Instance.specialOfferManager.onDiscountEnded.AddListener(UpdateAnimationState);
        // Catches up with a discount that started or ended while the button was hidden.
        UpdateAnimationState();
    }

    void OnDisable()
    {
        // Unsubscribing is skipped when Toolbox.Instance is already null.
        if (Toolbox.Instance != null)
        {
            Toolbox.Instance.specialOfferManager.onNewDiscountStarted.RemoveListener(UpdateAnimationState);
            Toolbox.Instance.specialOfferManager.onDiscountEnded.RemoveListener(UpdateAnimationState);
        }
    }

    public void UpdateHintsNumber()
    {
        hintsNumberText.text = CurrentKolvo.ToString();
    }

    public void UpdateAnimationState()
    {
        // Does nothing while the object is inactive in the hierarchy; OnEnable repeats the check
        // once it is active.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (Toolbox.Instance.specialOfferManager.DiscountActive)
        {
            StartAnimation();
        }
        else
        {
            StopAnimation();
        }
    }

    void StartAnimation()
    {
        buttonSpineAnim.state.SetAnimation(0, "shop", true);
        bgLight.SetActive(true);
        bgLight2.SetActive(true);
        bgParticle.SetActive(true);
    }

    void StopAnimation()
    {
        // With loop set to false, the shop animation plays once instead of repeating.
        buttonSpineAnim.state.SetAnimation(0, "shop", false);
        bgLight.SetActive(false);
        bgLight2.SetActive(false);
        bgParticle.SetActive(false);
    }
}
