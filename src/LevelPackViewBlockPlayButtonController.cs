/*
 * A collider-driven button. On press it moves down by moveDistance, plays its AudioSource if there
 * is one, and raises OnClickHandler with its own GameObject. On release it moves back. Presses are
 * ignored while the scene's bookmark is open.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider2D))]
public class LevelPackViewBlockPlayButtonController : MonoBehaviour 
{
    public event Action<GameObject> OnClickHandler;

    [Header("Animation options")]
    public bool animatePressing = true;
    public float moveDistance = 0.1f;

    [Header("Options")]
    public bool userInteractionEnabled = true;

    public GameObject bookmark;

    public int buttonTag;

    AudioSource _aud;
    bool  _pressed;

    void Awake()
    {
        _aud = GetComponent<AudioSource>();
    }

    void Start()
    {

    }

    void OnMouseDown()
    {
        // Finds the object named "Bookmark" on every press, so that object must exist and carry a
        // BookmarkController.
        BookmarkController bookmark = GameObject.Find("Bookmark").GetComponent<BookmarkController>();
        if (userInteractionEnabled && !bookmark.Opened)
        {
            MoveSprDown();
            _pressed = true;

            if (OnClickHandler != null)
            {
                OnClickHandler(gameObject);
            }
        }
    }

    void OnMouseUp()
    {
        // Only an accepted press is undone, so a rejected press never moves the button up.
        if (_pressed == true)
        {
            MoveSprUp();
            _pressed = false;
        }
    }

    void MoveSprDown()
    {
        if (animatePressing == true)
        {
            transform.Translate(0, -moveDistance, 0);
        }

        if (_aud != null)
        {
            _aud.Play();
        }
    }

    void MoveSprUp()
    {
        if (animatePressing == true)
        {
            transform.Translate(0, moveDistance, 0);
        }
    }


}
