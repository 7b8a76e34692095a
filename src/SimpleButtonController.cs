/*
 * Turns press and release calls into a button. A press shifts the sprite down, plays the click
 * sound and fires the action at once; a release shifts it back. The action raises OnClickHandler
 * with this GameObject and sends messageString to whoToNotify.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class SimpleButtonController : MonoBehaviour {
    public int buttonTag;

    //What message to send
    [Header("Notify")]
    public GameObject whoToNotify;
    public string messageString;

    private bool _pressed;

    //ANIMATION OPTIONS
    [Header("Animation options")]
    public bool animatePressing = true;
    public float moveDistance = 0.1f;

    //BUTTON OPTIONS
    [Header("Options")]
    public bool userInteractionEnabled = true;


    public event System.Action<GameObject> OnClickHandler;

    public bool Pressed
    {
        get
        {
            return _pressed;
        }
    }

    /// <summary>
    /// The event is raised first and the message second; SendMessage calls the method of that name
    /// on the components of whoToNotify.
    /// </summary>
    public void RunAction()
    {
        if(OnClickHandler != null)
        {
            OnClickHandler(gameObject);
        }

        if (whoToNotify != null)
        {
            whoToNotify.SendMessage(messageString);
        }
    }

    /// <summary>
    /// The action fires on press, not on release.
    /// </summary>
    public void PointerDown()
    {
        if (userInteractionEnabled)
        {
            MoveSprDown();
            _pressed = true;

            RunAction();
        }
    }

    public void PointerUp()
    {
        // Only undoes a press that happened, so the up and down moves stay paired even if
        // userInteractionEnabled changes in between.
        if (_pressed)
        {
            MoveSprUp();
            _pressed = false;
        }

    }

    void MoveSprDown()
    {
        if (animatePressing)
        {
            transform.Translate(0, -moveDistance, 0, Space.Self);
        }

        // The click sound plays even when animatePressing is false.
        Toolbox.Instance.soundManager.PlayButtonSound();
    }

    void MoveSprUp()
    {
        if (animatePressing)
        {
            transform.Translate(0, moveDistance, 0, Space.Self);
        }
    }

}
