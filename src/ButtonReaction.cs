using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Makes a sprite a button: it shrinks while pressed and runs onClick when released over it.
/// Disabling the component disables the button.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class ButtonReaction : MonoBehaviour
{
    public UnityEvent onClick;
    public float pressedScale = 0.9f;

    private Vector3 _scale;
    private bool _pressed;

    void OnMouseDown()
    {
        if (!enabled)
        {
            return;
        }
        _pressed = true;
        _scale = transform.localScale;
        transform.localScale = _scale * pressedScale;
    }

    void OnMouseUp()
    {
        if (!_pressed)
        {
            return;
        }
        _pressed = false;
        transform.localScale = _scale;
    }

    void OnMouseUpAsButton()
    {
        if (enabled)
        {
            onClick.Invoke();
        }
    }
}
