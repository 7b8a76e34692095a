/*
 * Shows a speech-bubble comment that fades in on Start, steps backward through an array of strings
 * on each ShowNextString call, and then fades out and destroys itself. Assigning MultistringText
 * sets the first string and calls UpdateMultiComment, which rebuilds layout, stretches one or two
 * bubble images to fit the text, moves the text container, and sets the dots or cross marker.
 * ShowNextString waits on the fade-in tween, so it does nothing before Start has run. Hide fires
 * onStartCommentDestroy, fades every graphic and destroys the object, whose OnDestroy fires
 * onCommentDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class CommentController : MonoBehaviour
{

	/// <summary>
	/// Chooses the sign of the vertical text shift in UpdateMultiComment: Up moves the text
	/// container down by half the growth, Down moves it up.
	/// </summary>
	public enum Hvost
	{
		Up,
		Down
	}

	/// <summary>
	/// Used only when a second bubble image exists: Center splits the width evenly between both
	/// images, Left grows the first image, Right grows the second.
	/// </summary>
	public enum Side
	{
		Center,
		Left,
		Right
	}

	/// <summary>
	/// Picks which of the two marker objects UpdateDotsState activates; Nothing hides both.
	/// </summary>
	public enum DotsState
	{
		Nothing,
		Dots,
		Cross
	}

	[SerializeField]
	private Hvost _hvostPos;
	[SerializeField]
	private RectTransform _commentPicTr;
	[SerializeField]
	private RectTransform _commentPicRightTr;
	[SerializeField]
	private Text _textObject;
	[SerializeField]
	private GameObject _textContainer;

	[SerializeField]
	private GameObject _dotsImage;
	[SerializeField]
	private GameObject _crossImage;

	/// <summary>
	/// Added to the text container's size before the bubble is sized to fit it.
	/// </summary>
	[SerializeField]
	private Vector2 _padding = new Vector2(2f, 2.5f);

	[SerializeField]
	private float _timeToShowHide = 0.5f;

	[Space]

	public Side side;

    public UnityEvent onCommentDestroy;
    public UnityEvent onStartCommentDestroy;

    private Color _commentColor = Color.white;
	private Color _textColor = Color.white;

	private DotsState _dots;



	private int _currentStringIndex;
	private string[] _multistringsText;

	/// <summary>
	/// Bubble size from the scene, cached in Awake; it is the minimum bubble size and the reference
	/// for every offset in UpdateMultiComment.
	/// </summary>
	private Vector2 _standartSize;
	/// <summary>
	/// Text container position from the scene; offsets are always applied to this value, not to the
	/// current position, so repeated updates do not add up.
	/// </summary>
	private Vector2 _textContainerDefPos;

	private bool _autoSwitchEnabled;
	private float _timeToPerformAutoSwitch;

	private bool _isMulti;

	/// <summary>
	/// Fade-in tween of the first bubble image; ShowNextString accepts input only once it exists
	/// and has stopped playing.
	/// </summary>
	private Tweener _fadeInTween;

	/// <summary>
	/// Set by the first Hide call so later calls neither restart the fades nor schedule a second
	/// destroy.
	/// </summary>
	private bool _hiding;

	#region Properties

	public DotsState Dots {
		get {
			return _dots;
		}
		set {
			_dots = value;
			UpdateDotsState();
		}
	}
	public Color TextColor {
		get {
			return _textColor;
		}
		set {
			_textColor = value;
			_textObject.color = _textColor;
		}
	}

	public Color CommentColor {
		get {
			return _commentColor;
		}
		set {
			_commentColor = value;

			_commentPicTr.GetComponent<Image>().color = _commentColor;
			// The second image is optional; without it UpdateMultiComment uses the single-image
			// layout.
			if (_commentPicRightTr != null)
			{
				_commentPicRightTr.GetComponent<Image>().color = _commentColor;
			}
		}
	}

	public string CurrentText
	{
		get 
		{
			return _multistringsText[_currentStringIndex];
		}
	}

	public string[] MultistringText
	{
		get 
		{ 
			return _multistringsText; 
		}
		set 
		{
			// Strings are shown from the last index down to 0, so the first one shown is
			// value[Length - 1]; an empty array leaves the index at -1 and the text as it was.
			_currentStringIndex = value.Length - 1;

			// Reassigning the same array only rewinds the index; the text is not redrawn until
			// UpdateMultiComment runs again.
			if (_multistringsText != value)
			{
				_multistringsText = value;

				if (_multistringsText.Length > 1)
				{
					_isMulti = true;
				}
				else
				{
					_isMulti = false;
				}

				if (_multistringsText.Length > 0)
				{
					UpdateMultiComment();
				}
			}
		}
	}

	#endregion Properties

	#region Unity events

	void Awake()
	{
		_standartSize = _commentPicTr.sizeDelta;
		_textContainerDefPos = _textContainer.GetComponent<RectTransform>().anchoredPosition;
	}

	void Start()
	{
		FadeIn();
	}

    void OnDestroy()
    {
        if (onCommentDestroy != null)
        {
            onCommentDestroy.Invoke();
        }
    }

    #endregion Unity events

    #region Methods

    private void UpdateMultiComment()
	{
		_textObject.text = MultistringText[_currentStringIndex];
		// Rebuild the text first, then its container, so the container's sizeDelta read below
		// reflects the new string in this frame rather than the previous layout.
		LayoutRebuilder.ForceRebuildLayoutImmediate(_textObject.GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(_textContainer.GetComponent<RectTransform>());

		var txtSize = _textContainer.GetComponent<RectTransform>().sizeDelta;
		if (_commentPicRightTr == null)
		{
			// Example: a 100x40 text container with padding (2, 2.5) gives 102x42.5, then each
			// axis is raised to at least the standard size.
			var newSize = new Vector2(txtSize.x + _padding.x, txtSize.y + _padding.y);
			newSize.x = Mathf.Max(newSize.x, _standartSize.x);
			newSize.y = Mathf.Max(newSize.y, _standartSize.y);
			_commentPicTr.sizeDelta = newSize;
		}
		else
		{
			var newSizeStart = new Vector2(txtSize.x + _padding.x, txtSize.y + _padding.y);

			if (side == CommentController.Side.Center)
			{
				// Each image gets half the padded width. Example: padded 202x82.5 with standard
				// 60x50 gives 101x82.5 per image and a delta of 41x32.5, so the text moves 16.25
				// vertically.
				var newSizeLeft = new Vector2(newSizeStart.x / 2f, newSizeStart.y);
				newSizeLeft.x = Mathf.Max(newSizeLeft.x, _standartSize.x);
				newSizeLeft.y = Mathf.Max(newSizeLeft.y, _standartSize.y);
				var delta = newSizeLeft - _standartSize;

				_commentPicTr.sizeDelta = newSizeLeft;
				_commentPicRightTr.sizeDelta = (newSizeLeft);
				if (_hvostPos == CommentController.Hvost.Up)
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x,
					                                                         _textContainerDefPos.y - delta.y / 2f);
				}
				else
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x,
					                                                         _textContainerDefPos.y + delta.y / 2f);
				}
			}
			else if (side == CommentController.Side.Left)
			{
				// The first image takes the width beyond one standard width while the second keeps
				// the standard width. Example: padded width 202 and standard 60 give 142, so the
				// text shifts left by (142 - 60) / 2 = 41.
				var newSizeLeft = (newSizeStart.x - _standartSize.x);
				var yPost = (newSizeStart.y - _standartSize.y);
				newSizeLeft = Mathf.Max(newSizeLeft, _standartSize.x);
				_commentPicTr.sizeDelta = new Vector2(newSizeLeft, (newSizeStart.y));
				_commentPicRightTr.sizeDelta = new Vector2(_standartSize.x, (newSizeStart.y));

				if (_hvostPos == CommentController.Hvost.Up)
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x - ((newSizeLeft - _standartSize.x) / 2f),
					                                                      _textContainerDefPos.y - yPost / 2f);
				}
				else
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x - ((newSizeLeft - _standartSize.x) / 2f),
					                                                      _textContainerDefPos.y + yPost / 2f);
				}
			}
			else
			{
				// Mirror of the Left case: the second image grows and the text shifts right by the
				// same amount.
				var newSizeRight = (newSizeStart.x - _standartSize.x);
				var yPost = (newSizeStart.y - _standartSize.y);
				newSizeRight = Mathf.Max(newSizeRight, _standartSize.x);

				_commentPicRightTr.sizeDelta = new Vector2(newSizeRight, (newSizeStart.y));
				_commentPicTr.sizeDelta = new Vector2(_standartSize.x, (newSizeStart.y));

				if (_hvostPos == CommentController.Hvost.Up)
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x + ((newSizeRight - _standartSize.x) / 2f),
					                                                      _textContainerDefPos.y - yPost / 2f);
				}
				else
				{
					_textContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(_textContainerDefPos.x + ((newSizeRight - _standartSize.x) / 2f),
					                                                      _textContainerDefPos.y + yPost / 2f);
				}
			}

			// Colour is reapplied to both images after every two-image layout.
			_commentPicTr.GetComponent<Image>().color = _commentColor;
			if (_commentPicRightTr != null)
			{
				_commentPicRightTr.GetComponent<Image>().color = _commentColor;
			}
		}

		// Markers change only for multi-string arrays: Dots while earlier strings remain, Cross at
		// index 0; a single-string array leaves the current marker as it was.
		if (_isMulti)
		{
			if (MultistringText.Length > 1 && _currentStringIndex > 0)
			{
				Dots = CommentController.DotsState.Dots;
			}
			else if (MultistringText.Length > 1)
			{
				Dots = CommentController.DotsState.Cross;
			}
		}
	}

	void DestroySelf()
	{
		// Destruction waits 0.1 s after the fade completes; OnDestroy then fires onCommentDestroy.
		Destroy(gameObject, 0.1f);
	}

	void FadeIn()
	{
		// From() tweens each graphic from alpha 0 up to the alpha it already has, so the colours
		// set in the scene are the end state.
		_fadeInTween = _commentPicTr.GetComponent<Image>().DOFade(0, _timeToShowHide).From();
		if (_commentPicRightTr != null)
		{
			_commentPicRightTr.GetComponent<Image>().DOFade(0, _timeToShowHide).From();
		}
		_textObject.DOFade(0, _timeToShowHide).From();
		_crossImage.GetComponent<Image>().DOFade(0, _timeToShowHide).From();
		_dotsImage.GetComponent<Image>().DOFade(0, _timeToShowHide).From();


	}

	void UpdateDotsState()
	{
		switch (_dots)
		{
			case DotsState.Nothing:
				{
					_dotsImage.SetActive(false);
					_crossImage.SetActive(false);
					break;
				}
			case DotsState.Dots:
				{
					_dotsImage.SetActive(true);
					_crossImage.SetActive(false);
					break;
				}
			case DotsState.Cross:
				{
					_dotsImage.SetActive(false);
					_crossImage.SetActive(true);
					break;
				}
		}
	}

	public void Hide()
	{
		if (_hiding)
		{
			return;
		}

		_hiding = true;

        if (onStartCommentDestroy != null)
        {
            onStartCommentDestroy.Invoke();
        }

		// Only the first image's fade triggers destruction; the other fades run for the same
		// duration alongside it.
		_commentPicTr.GetComponent<Image>().DOFade(0, _timeToShowHide).OnComplete(DestroySelf);
		if (_commentPicRightTr != null)
		{
			_commentPicRightTr.GetComponent<Image>().DOFade(0, _timeToShowHide);
		}
		_textObject.DOFade(0, _timeToShowHide);
		_crossImage.GetComponent<Image>().DOFade(0, _timeToShowHide);
		_dotsImage.GetComponent<Image>().DOFade(0, _timeToShowHide);
	}

	public void ShowNextString()
	{
		if (_fadeInTween != null)
		{
			if (!_fadeInTween.IsPlaying())
			{
				// Example: with three strings the display goes index 2, 1, 0, and the call made
				// while at index 0 hides the comment.
				if (MultistringText != null && MultistringText.Length > 0 && _currentStringIndex>0)
				{
					_currentStringIndex--;
					UpdateMultiComment();
				}
				else
				{
					// An index of -1, left by an empty array, neither advances nor hides.
					if(_currentStringIndex == 0)
						Hide();
				}
			}
		}
	}

	#endregion Methods


}
