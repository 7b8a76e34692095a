/*
 * Animates a page turn built from three moving pieces, each drawn by an upper and a lower sprite,
 * plus a shadow. MoveRightToLeftNow starts the pieces at their default local positions and tweens
 * them out to a middle point and to a landscape or portrait end point, stretching the middle piece
 * to fill the gap. MoveLeftToRightNow lays the pieces out in that end state and tweens them back.
 * When the bend piece's tween ends, the sprites are hidden and, a frame later, the matching
 * UnityEvent fires. Height moves the upper sprites so that the page spans that vertical size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class PageListAnimator : MonoBehaviour {

	[Header("Parts")]
	public Transform borderUp;
	public Transform borderDown;
	public Transform stretchingUp;
	public Transform stretchingDown;
	public Transform bendUp;
	public Transform bendDown;

	public Transform borderObject;
	public Transform stretchObject;
	public Transform bendObject;
	public Transform shadow;

	[Header("Move points")]
	public Transform startPoint;
	public Transform middlePoint;
	public Transform endPointLandscape;
	public Transform endPointPortrait;

	public float maxHeight = 21.1f;

	[Header("Callbacks")]
	public UnityEvent RightPageMoveFinised;
	public UnityEvent LeftPageMoveFinised;

	private float height;
	private float _shadowHeight;

	/// <summary>
	/// Captured in Awake before any tween runs, these serve both as the reset layout and as the
	/// left-to-right targets.
	/// </summary>
	private Vector3 borderObjectDefLocalPos;
	private Vector3 stretchObjectDefLocalPos;
	private Vector3 bendObjectDefLocalPos;

	public float Height
	{
		get {return height;}
		set 
		{
			height = value;
			UpdateHeight ();
		}
	}

	private bool _moving;
	private Camera _mainCamera;

	private void Awake()
	{
		_mainCamera = Camera.main;

		borderObjectDefLocalPos = borderObject.localPosition;
		stretchObjectDefLocalPos = stretchObject.localPosition;
		bendObjectDefLocalPos = bendObject.localPosition;
	}

	// Use this for initialization
	void Start () 
	{
		height = maxHeight;

		// Read before UpdateHeight, which divides by it.
		_shadowHeight = shadow.gameObject.GetComponent<SpriteRenderer> ().bounds.size.y;

		UpdateHeight ();
		// The page stays invisible until a move shows it.
		HideParts ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void MoveRightToLeftNow()
	{
		_moving = true;

		// Resetting before ShowParts keeps leftovers of the previous move off screen.
		transform.position = startPoint.position;
		ResetChidrenPosRightPage ();

		ShowParts ();
		UpdateHeight ();

		//MOVE SHEET
		bendObject.DOMove (middlePoint.position, 0.25f)
					.SetEase(Ease.InCubic)
					.OnComplete(OnMoveCompliteRightPage);

		//MOVE BORDER
		Vector3 endPosition;
		if(_mainCamera.aspect > 1)
		{
			endPosition = endPointLandscape.position;
		} 
		else
		{
			endPosition = endPointPortrait.position;
		}

		borderObject.DOMove(endPosition, 0.25f)
					.SetEase(Ease.InCubic);

		//MOVE SCALE TO STRECCHING 

		float xPart = (0.65f/Mathf.Abs ((endPosition.x - middlePoint.position.x)));

		// Together with xPart this gives |endPosition.x − middlePoint.x| / 0.65. A gap of 1.3
		// gives xPart 0.5 and a scale of 2, while a zero gap makes xPart infinite and the scale 0.
		float newScaleX = ((1.0f/(xPart)))*1.0f;

		stretchObject.DOScaleX(newScaleX, 0.25f)
					.SetEase(Ease.InCubic);

		// All four tweens last 0.25 s with the same ease, so the stretch piece stays centred
		// between bend and border; only the bend tween carries the completion callback.
		stretchObject.DOMove(Vector3.Lerp(endPosition, middlePoint.position,0.5f),0.25f)
					.SetEase(Ease.InCubic);

	}

	public void MoveLeftToRightNow()
	{
		_moving = true;

		transform.position = startPoint.position;
		// Starts from the end layout of the right-to-left move, so tweening back to the stored
		// local positions and scale 1 plays that move in reverse.
		ResetChidrenPosLeftPage ();

		ShowParts ();
		UpdateHeight ();

	
		bendObject.DOLocalMove (bendObjectDefLocalPos, 0.25f)
			.SetEase(Ease.InQuad)
			.OnComplete(OnMoveCompliteLeftPage);

		borderObject.DOLocalMove (borderObjectDefLocalPos, 0.25f)
			.SetEase(Ease.InQuad);

		stretchObject.DOScaleX (1.0f, 0.25f)
			.SetEase(Ease.InQuad);

		stretchObject.DOLocalMove (stretchObjectDefLocalPos, 0.25f)
			.SetEase(Ease.InQuad);
	}

	public void RepositionNow()
	{
		UpdateHeight ();
		transform.position = startPoint.position;
	}

	IEnumerator FinishRightPageMove()
	{

		_moving = false;
		HideParts ();

		yield return null;

		RightPageMoveFinised.Invoke ();
	}


	IEnumerator FinishLeftPageMove()
	{
		_moving = false;
		HideParts ();

		yield return null;

		LeftPageMoveFinised.Invoke ();
	}

	void OnMoveCompliteRightPage ()
	{
		StartCoroutine (FinishRightPageMove ());
	}

	void OnMoveCompliteLeftPage()
	{
		StartCoroutine (FinishLeftPageMove ());
	}


	void HideParts()
	{
		borderUp.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		borderDown.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		stretchingUp.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		stretchingDown.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		bendUp.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		bendDown.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		shadow.gameObject.GetComponent<SpriteRenderer>().enabled = false;
	}
		
	void ShowParts()
	{
		// The upper sprites show only below aspect 2, so a screen at 2.2, for example, shows just
		// the lower pieces and the shadow; HideParts still hides all seven.
		if(Camera.main.aspect < 2f)
		{
			borderUp.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			stretchingUp.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			bendUp.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		}

		borderDown.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		stretchingDown.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		bendDown.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		shadow.gameObject.GetComponent<SpriteRenderer>().enabled = true;
	}

	/// <summary>
	/// Measures the current gap between bendUp and bendDown, caps height at maxHeight, and moves
	/// the three upper sprites along their local y by the difference so that the gap becomes
	/// height. A gap of 21.1 with a height of 15 moves them down 6.1. The shadow's y scale becomes
	/// height/_shadowHeight − 8, for example 13.1 for height 21.1 and a shadow 1 unit tall.
	/// </summary>
	void UpdateHeight()
	{

		float before = bendUp.position.y - bendDown.position.y;
		if(height > maxHeight)
		{
			height = maxHeight;
		}
		float after = before - height;

		borderUp.Translate(0,-after,0);
		stretchingUp.Translate(0,-after,0);
		bendUp.Translate(0,-after,0);

		shadow.localScale = new Vector3(shadow.localScale.x, height/_shadowHeight - 8f, shadow.localScale.z);
	}
		
	void ResetChidrenPosRightPage()
	{
		borderObject.localPosition = borderObjectDefLocalPos;
		bendObject.localPosition = bendObjectDefLocalPos;
		stretchObject.localPosition = stretchObjectDefLocalPos;

		stretchObject.localScale = new Vector3(1, 1, 1);
	}

	void ResetChidrenPosLeftPage()
	{
		Vector3 startPosition;

		if(_mainCamera.aspect > 1)
		{
			startPosition = endPointLandscape.position;
		} 
		else
		{
			startPosition = endPointPortrait.position;
		}

		borderObject.position = startPosition;
		bendObject.position = middlePoint.position;
		stretchObject.position = Vector3.Lerp(startPosition, middlePoint.position, 0.5f);

		float newScaleX = ((1.0f/(0.65f/(Mathf.Abs (startPosition.x - middlePoint.position.x)))))*1.0f;
		stretchObject.localScale = new Vector3(newScaleX, 1, 1);

	}
}
