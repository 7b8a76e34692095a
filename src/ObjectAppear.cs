/*
 * Slides an object from a default position to a viewport-based target, picking the target by
 * whether the camera view is wider than it is tall. Awake fixes the default position once: either
 * the current position or a viewport start point. AnimateAppearNow tweens to the target with
 * iTween, and the completion step fires onAppearEnd, may bounce innerSprite, then enables
 * whatToEnable. AnimateDisappearNow tweens back to the default position, and StopAnimatingNow
 * snaps to the target and runs the same completion step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ObjectAppear : MonoBehaviour
{

    public bool appearAtStart;

    [Header("Position options")]
    public Camera cameraToPos;
    /// <summary>
    /// Viewport coordinates from 0 to 1; (0.5, 0.5) targets the centre of the camera view.
    /// </summary>
    public Vector2 normPosInLanscape;
    public Vector2 normPosInPortrait;
    public bool lockX;
    public bool lockY;
    public bool easeBackOut;
    public bool jumpXBeforeY;
    public bool jumpYBeforeX;

    [Header("StartPos")]
    [SerializeField]
    private bool _moveFromStartPos;
    [SerializeField]
    private Vector2 _startPos;

    [Header("Inner sprite moving")]
    public GameObject innerSprite;
    public bool easeBackOutInnerSpr;

    [Header("Other scripts enable")]
    public MonoBehaviour[] whatToEnable;

    [Header("Notification")]
    public bool notifyOnStart;
    public UnityEvent onAppearEnd;

    [Header("Rotation beh")]
    [SerializeField]
    private bool _finishOnRotaion;

    private Camera _camera;
    private Vector3 _newPos;
    private Vector3 _defPos;
    public float timeToMove = 0.5f;

    private bool _defPosSelected;

    private void Awake()
    {
        SetupCamera();
        SelectDefPos();

    }

    // Use this for initialization
    void Start()
    {

        if (appearAtStart)
        {
            AnimateAppearNow();
        }

    }

    public void RepositionNow()
    {
		if (_finishOnRotaion)
		{
			StopAnimatingNow();
		}
    }

    public void AnimateAppearNow()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        // This has no effect after Awake, because the default position is computed only once.
        SelectDefPos();

        if (_moveFromStartPos)
        {
            transform.position = _defPos;
        }

        iTween.Stop(this.gameObject);
        Vector3 newPos = CalculateNewPos();
        PerformJumpIfNeeded(newPos);

        Hashtable animationDescr = new Hashtable();
        animationDescr.Add("position", newPos);

        // With both flags set, the linear ease wins; with neither, no easetype is passed and
        // iTween uses its default.
        if (easeBackOut && !easeBackOutInnerSpr)
        {
            animationDescr.Add("easetype", "easeOutBack");
        }

        if (easeBackOutInnerSpr)
        {
            animationDescr.Add("easetype", "linear");
        }

        animationDescr.Add("time", timeToMove);
        // The completion method is called by name through iTween's message, so its spelling must
        // match the method below.
        animationDescr.Add("oncomplete", "OnAnimationgComplete");
        iTween.MoveTo(this.gameObject, animationDescr);
    }

    public void AnimateDisappearNow()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        iTween.Stop(this.gameObject);

        // A jump flag keeps the current x or y, so the retreat moves along one axis only; no
        // completion step runs afterwards.
        Vector3 newPos = _defPos;
        if(jumpXBeforeY)
        {
            newPos.x = this.transform.position.x;
        }

        if(jumpYBeforeX)
        {
            newPos.y = this.transform.position.y;
        }

        Hashtable animationDescr = new Hashtable();
        animationDescr.Add("position", newPos);
        animationDescr.Add("time", timeToMove);
        iTween.MoveTo(this.gameObject, animationDescr);
    }

    public void StopAnimatingNow()
    {
        // The return value is ignored; the call is made because it stores the target in _newPos,
        // which the next lines use.
        CalculateNewPos();
        iTween.Stop(this.gameObject);
        this.transform.position = _newPos;
        OnAnimationgComplete();	
    }

    private void OnAnimationgComplete()
    {
        if (onAppearEnd != null)
        {
            onAppearEnd.Invoke();
        }
        if (easeBackOutInnerSpr && innerSprite != null)
        {
            // The inner sprite rises 0.2 over 0.1 s, then drops back after a 0.1 s delay.
            // oncompletetarget sends DisableAnimatingFlag to this object rather than to
            // innerSprite, so the scripts are enabled about 0.2 s after the move ends.
            iTween.MoveBy(innerSprite, iTween.Hash("y", 0.2f, "time", 0.1f, "easetype", "easeOutQuad"));
            iTween.MoveBy(innerSprite, iTween.Hash("y", -0.2f, "time", 0.1f, "easetype", "easeInQuad", "delay", 0.1f, "oncompletetarget", gameObject, "oncomplete", "DisableAnimatingFlag"));
        }
        else
        {
            DisableAnimatingFlag();
        }
    }

    private void DisableAnimatingFlag()
    {
        EnableScripts();
    }

    private Vector3 CalcNewPos(Vector2 normPos)
    {
        SetupCamera();
        Vector3 newPos = _camera.ViewportToWorldPoint(normPos);
        newPos.z = this.transform.position.z;
        if (lockX)
        {
            newPos.x = this.transform.position.x;
        }
        if (lockY)
        {
            newPos.y = this.transform.position.y;
        }
        return newPos;
    }

    private Vector3 CalculateNewPos()
    { 
        SetupCamera();

        // Width is orthographicSize × 2 × aspect against height orthographicSize × 2, so landscape
        // means aspect > 1 and a square view counts as portrait.
        Vector2 screenSize = new Vector2(_camera.orthographicSize * 2 * _camera.aspect, _camera.orthographicSize * 2);

        if (screenSize.x > screenSize.y)
        {
            _newPos = _camera.ViewportToWorldPoint(normPosInLanscape);
        }
        else
        {
            _newPos = _camera.ViewportToWorldPoint(normPosInPortrait);
        }

        _newPos.z = this.transform.position.z;
        if (lockX)
        {
            _newPos.x = this.transform.position.x;
        }
        if (lockY)
        {
            _newPos.y = this.transform.position.y;
        }
        return _newPos;
    }

    private void PerformJumpIfNeeded(Vector3 newPos)
    {
        if (jumpXBeforeY)
        {
            this.transform.position = new Vector3(newPos.x, this.transform.position.y, this.transform.position.z);
        }
        if (jumpYBeforeX)
        {
            this.transform.position = new Vector3(this.transform.position.x, newPos.y, this.transform.position.z);
        }
    }

    private void EnableScripts()
    {
        foreach (var script in whatToEnable)
        {
            script.enabled = true;
        }
    }

    private void SetupCamera()
    {
        if (cameraToPos == null)
        {
            _camera = Camera.main;
        }
        else
        {
            _camera = cameraToPos;
        }
    }

    private void SelectDefPos()
    {
        if (_defPosSelected)
        {
            return;
        }
        // This applies only on the first call, so later camera changes do not move the default
        // position.
        _defPos = !_moveFromStartPos ? transform.position : CalcNewPos(_startPos);
        _defPosSelected = true;
    }
}
