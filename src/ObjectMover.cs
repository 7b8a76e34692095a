using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    public enum MoveDirection { Vertical, Horizontal, Both }
    public MoveDirection direction;
    [Range(-1, 1)]
    public int startXFactor = 1;
    [Range(-1, 1)]
    public int startYFactor = 1;
    public float xSpeed;
    public float ySpeed;
    public float xAmpl;
    public float yAmpl;
    public float startDelay;

    private bool _isStarted;
    private float xTime;
    private float yTime;
    // Use this for initialization
    void Start()
    {
        _isStarted = false;

        // MakeStarted is found by name and resets both phases, so bobbing starts from phase 0
        // after startDelay.
        Invoke("MakeStarted", startDelay);
    }

    private void MakeStarted()
    {
        xTime = 0f;
        yTime = 0f;
        _isStarted = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_isStarted)
        {
            // xAmpl/yAmpl set how fast the phase advances in radians per second, and xSpeed/ySpeed
            // are the speeds in units per second. Summing cos from phase 0 traces sin, so the object
            // swings between its start and one side, not around the start.
            xTime += Time.deltaTime * xAmpl;
            yTime += Time.deltaTime * yAmpl;

            if (direction == MoveDirection.Vertical || direction == MoveDirection.Both)
            {
                this.gameObject.transform.Translate(Vector3.up * Mathf.Cos(yTime) * ySpeed * Time.deltaTime);
            }
            if (direction == MoveDirection.Horizontal || direction == MoveDirection.Both)
            {
                this.gameObject.transform.Translate(Vector3.left * Mathf.Cos(xTime) * xSpeed * Time.deltaTime);
            }
        }

    }
}
