/*
 * Turns pointer drags into at most one directional swipe event per drag, and fits its 2D collider
 * over the box spanned by corner transforms. OnDragStart must be called first to record the start
 * position and clear the swiped flag. OnDragContinue and OnDragEnd then compare the current mouse
 * position with that start, and the first check past the threshold raises one event. The collider
 * is laid out at Start and again whenever RepositionNow is called.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SwipeDetector : MonoBehaviour
{
    [Header("Objects")]
    public Transform cpUpLeft;
    public Transform cpUpLeftLeftPage;
    public Transform cpUpRight;
    public Transform cpDownLeft;
    public Transform cpDownLeftLeftPage;
    public Transform cpDownRight;

    [Header("Settings")]
    [SerializeField]
    private float squareDistToDrag = 400f;

    public event Action<GameObject> OnSwipeLeftHandler;

    public event Action<GameObject> OnSwipeRightHandler;

    public event Action<GameObject> OnSwipeDownHandler;

    public event Action<GameObject> OnSwipeUpHandler;

    private BoxCollider2D _collider2d;

    private Vector3 _startPoint;

    /// <summary>
    /// Set once a swipe fires so later continue and end calls in the same drag raise nothing more.
    /// </summary>
    private bool _alreadySwiped;

    private void Awake()
    {
        _collider2d = GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        UpdateSizeAndPosition();
    }

    public void RepositionNow()
    {
        UpdateSizeAndPosition();
    }

    public void OnDragStart()
    {
        _startPoint = Input.mousePosition;
        _alreadySwiped = false;
    }

    public void OnDragEnd()
    {
        if (_alreadySwiped == false)
            CheckDistanceAndSwipe();
    }


    public void OnDragContinue()
    {
        if (_alreadySwiped == false)
            CheckDistanceAndSwipe();
    }

    private void CheckDistanceAndSwipe()
    {
        Vector3 p = Input.mousePosition;
        Vector3 dragVector = p - _startPoint;
        float sqrVector = dragVector.sqrMagnitude;
        if (sqrVector > squareDistToDrag)
        {
            _alreadySwiped = true;
            // The larger axis wins. Example: a drag of (30, -25) has a squared length of 1525,
            // which is over 400, and 30 > 25, so it is a right swipe. Equal absolute values fall
            // to the vertical branch.
            if (Math.Abs(dragVector.x) > Math.Abs(dragVector.y))
            {
                if (dragVector.x > 0)
                {
                    ActionSwipedRight();
                }
                else
                {
                    ActionSwipedLeft();
                }
            }
            else
            {
                if (dragVector.y > 0)
                {
                    ActionSwipedUp();
                }
                else
                {
                    ActionSwipedDown();
                }
            }
        }
    }

    private void UpdateSizeAndPosition()
    {
        // Only these four corners are checked, but the landscape branch also reads the two
        // LeftPage corners.
        if (cpUpLeft == null || cpUpRight == null || cpDownLeft == null || cpDownRight == null)
            return;

        Vector3 newPosition;
        Vector2 newSize;

        // When the aspect is below 1 (portrait), only the four plain corners are used. Otherwise
        // the left edge is taken from the LeftPage corners, so the box extends further left.
        if (Camera.main.aspect < 1f)
        {
            // The centre is the midpoint of the up-right and down-left corners, and z is kept.
            // Example: up-right (4,3) and down-left (-2,-1) give (1,1).
            newPosition = new Vector3
            (
                    (cpUpRight.position.x - cpDownLeft.position.x) / 2 + cpDownLeft.position.x,
                    (cpUpRight.position.y - cpDownLeft.position.y) / 2 + cpDownLeft.position.y,
                    transform.position.z
            );

            // The width is the rightmost right-side x minus the leftmost left-side x. The height
            // is the highest top y minus the lowest bottom y.
            newSize = new Vector2
            (
                    Mathf.Max(cpUpRight.position.x, cpDownRight.position.x) - Mathf.Min(cpUpLeft.position.x, cpDownLeft.position.x),
                    Mathf.Max(cpUpRight.position.y, cpUpLeft.position.y) - Mathf.Min(cpDownRight.position.y, cpDownLeft.position.y)
            );
        }
        else
        {
            newPosition = new Vector3
            (
                    (cpUpRight.position.x - cpDownLeftLeftPage.position.x) / 2 + cpDownLeftLeftPage.position.x,
                    (cpUpRight.position.y - cpDownLeft.position.y) / 2 + cpDownLeft.position.y,
                    transform.position.z
            );

            newSize = new Vector2
            (
                    Mathf.Max(cpUpRight.position.x, cpDownRight.position.x) - Mathf.Min(cpUpLeftLeftPage.position.x, cpDownLeftLeftPage.position.x),
                    Mathf.Max(cpUpRight.position.y, cpUpLeftLeftPage.position.y) - Mathf.Min(cpDownRight.position.y, cpDownLeftLeftPage.position.y)
            );
        }

        transform.position = newPosition;
        _collider2d.size = newSize;
    }

    private void ActionSwipedLeft()
    {
        // The null check skips raising the event when nothing is subscribed; the other three swipe
        // methods work the same way.
        if (OnSwipeLeftHandler != null)
            OnSwipeLeftHandler(gameObject);
    }

    private void ActionSwipedRight()
    {
        if (OnSwipeRightHandler != null)
            OnSwipeRightHandler(gameObject);
    }

    private void ActionSwipedUp()
    {
        if (OnSwipeUpHandler != null)
            OnSwipeUpHandler(gameObject);
    }

    private void ActionSwipedDown()
    {
        if (OnSwipeDownHandler != null)
            OnSwipeDownHandler(gameObject);
    }
}
