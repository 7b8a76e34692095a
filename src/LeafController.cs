/*
 * Animates a leaf from its spawn point into a pot in three chained DOTween steps, then notifies
 * the pot and destroys itself. pot and potPosToFly must be set before Start runs.
 */
using UnityEngine;
using DG.Tweening;

public class LeafController : MonoBehaviour {
    [HideInInspector]
    public Transform pot;
    [HideInInspector]
    public Vector3 potPosToFly;

    [SerializeField]
    Sprite[] _sprites;
    [SerializeField]
    SpriteRenderer _sr;

    [Space]
    [SerializeField]
    float _leafFlyHeight = 6;
    [SerializeField]
    float _leafFlyUpTime = 0.7f;
    [SerializeField]
    float _leafFlyDownTime = 0.5f;

    private void Start() {
        _sr.sprite = _sprites[ Random.Range( 0, _sprites.Length ) ];
        FlyLeafToPot();
    }

    private void FlyLeafToPot() {
        // Relative move up, with x in [-1.5, 1.5] and y within ±10% of _leafFlyHeight. The default
        // height of 6 gives a rise of 5.4 to 6.6.
        Vector3 vecToMove = new Vector3(  Random.Range( -1.5f, 1.5f ),
                                                _leafFlyHeight + Random.Range( -_leafFlyHeight * 0.1f, _leafFlyHeight * 0.1f ),
                                                    0 );
        transform.DOMove( vecToMove, _leafFlyUpTime, false ).SetRelative().SetEase( Ease.InOutExpo ).OnStart( PlayPotionStartSound ).OnComplete( FlyToPotPhase2 );
    }

    private void FlyToPotPhase2() {
        // The target is absolute, two units above potPosToFly, and is reached over
        // _leafFlyDownTime.
        transform.DOMove( potPosToFly + ( Vector3.up*2), _leafFlyDownTime, false ).SetEase( Ease.Linear ).OnComplete( FlyToPotPhase3 );
    }

    private void FlyToPotPhase3() {
        transform.DOScale( Vector3.zero, 0.2f ).OnComplete( LeafCatchedByPotButton );
    }

    private void PlayPotionStartSound() {
        Singleton<Toolbox>.Instance.soundManager.PlayPotionDropStartSound();
    }

    private void LeafCatchedByPotButton() {
        // pot must carry a PotButtonController. The leaf is destroyed only after the pot has been
        // notified.
        pot.GetComponent<PotButtonController>().CatchLeaf();
        Destroy( gameObject );
    }
}
