/*
 * Drives a single flying letter tile. Symbol writes the character to a TextMeshPro, and
 * SetStartPos records the local position later exposed by StartLocalPos. PrepareOrderInLayerForFly
 * raises its draw order, and PlayFlySoundAndScaleDown plays the sound and triggers the scale-down
 * animation.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class FlyingBoneController : MonoBehaviour {
    public char _symbol;
    [SerializeField]
    TextMeshPro _mainChar;

    [HideInInspector]
    public int defBoneOrderInLayer;

    public char Symbol { get { return _symbol; } set { _symbol = value; UpdateSymbolOnSprite(); } }

    Vector3 _startLocalPos;
    public AudioClip shSound;
    AudioSource _aud;
    Animator _boneAnimator;
    SpriteRenderer _sprRend;
    public Vector3 StartLocalPos
    {
        get
        {
            return _startLocalPos;
        }
    }

    void Awake() {
        _aud = GetComponent<AudioSource>();
        _sprRend = GetComponent<SpriteRenderer>();
        _boneAnimator = GetComponent<Animator>();
        // Starts in the idle animator state. The same object needs an AudioSource, a
        // SpriteRenderer and an Animator.
        _boneAnimator.SetTrigger("ToIdle");
    }

    public void SetStartPos() {
        _startLocalPos = transform.localPosition;
    }

    public void PlayFlySoundAndScaleDown() {
        _aud.PlayOneShot(shSound);
        AnimateScaleDown();
    }

    public void UpdateChildrenSortingOrder()
    {
        SortOrderMover[] sorts = GetComponentsInChildren<SortOrderMover>();
        foreach (SortOrderMover sort in sorts) {
            sort.UpdateSoringOrderNow();
        }
    }

    public void PrepareOrderInLayerForFly()
    {
        // Adds 500 on each call, so calling twice lifts the order by 1000. Children then resync
        // through SortOrderMover.
        _sprRend.sortingOrder = _sprRend.sortingOrder + 500;
        UpdateChildrenSortingOrder();
    }

    #region Animations
    void AnimateScaleDown() {
        _boneAnimator.SetTrigger("ScaleD");
    }
    #endregion

    void UpdateSymbolOnSprite() {
        _mainChar.text = string.Empty + _symbol;
    }
}
