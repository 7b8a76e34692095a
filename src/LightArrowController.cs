/*
 * Holds two small sprite effects. LightArrowController swaps its sprite to match an eight-way
 * Direction whenever ArrowDirection is set. LightDiskController fades or shrinks its object over
 * timeToHide each time it is enabled, then deactivates it.
 */
using UnityEngine;
using DG.Tweening;

public class LightArrowController : MonoBehaviour {
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown
    }

    public Sprite leftSprite, rightSprite, upSprite, downSprite;
    public Sprite leftUpSprite, leftDownSprite, rightUpSprite, rightDownSprite;
    Direction _arrowDirection;

    public Direction ArrowDirection {
        // Setting the value redraws at once, so it must not be set before Awake has cached the
        // SpriteRenderer.
        set {
            _arrowDirection = value;
            UpdateArrowDirection();
        }
        get {
            return _arrowDirection;
        }
    }
    SpriteRenderer _spriteRenderer;

    void Awake() {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// Each Direction maps to one assigned sprite field. An unassigned field leaves the renderer
    /// with no sprite.
    /// </summary>
    public void UpdateArrowDirection() {
        switch( ArrowDirection ) {
            case Direction.Left:
                _spriteRenderer.sprite = leftSprite;
                break;
            case Direction.Right:
                _spriteRenderer.sprite = rightSprite;
                break;
            case Direction.Up:
                _spriteRenderer.sprite = upSprite;
                break;
            case Direction.Down:
                _spriteRenderer.sprite = downSprite;
                break;
            case Direction.LeftUp:
                _spriteRenderer.sprite = leftUpSprite;
                break;
            case Direction.LeftDown:
                _spriteRenderer.sprite = leftDownSprite;
                break;
            case Direction.RightUp:
                _spriteRenderer.sprite = rightUpSprite;
                break;
            case Direction.RightDown:
                _spriteRenderer.sprite = rightDownSprite;
                break;
        }
    }

}
public class LightDiskController : MonoBehaviour {

    public enum ActionTo
    {
        Fade,Scale
    }
    public ActionTo actionto;
    public float timeToHide = 0.5f;
    /// <summary>
    /// Resets alpha to 1, or scale to one, because the previous run left it at zero. It then tweens
    /// to zero with iTween. Hide is called when the tween ends, so every re-enable replays the
    /// effect.
    /// </summary>
    private void OnEnable() {
        if(actionto == ActionTo.Fade)
        {
            Color color = GetComponent<SpriteRenderer>().material.color;
            color.a = 1f;
            GetComponent<SpriteRenderer>().material.color = color;
            iTween.FadeTo( gameObject, iTween.Hash( "alpha", 0, "time", timeToHide, "oncompletetarget", gameObject, "oncomplete", "Hide" ) );
        } else
        {
            transform.localScale = Vector3.one;
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", Vector3.zero, "time", timeToHide, "oncompletetarget", gameObject, "oncomplete", "Hide" ) );
        }
    }

    /// <summary>
    /// iTween calls this through the oncomplete string, so renaming the method would stop the
    /// object from deactivating.
    /// </summary>
    private void Hide() {
        gameObject.SetActive( false );
    }

}
