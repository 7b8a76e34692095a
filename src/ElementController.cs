/*
 * Makes the element picture spring sideways and come back, and can switch the element to its
 * "good" look. SpringWithTime tweens the picture to a local X offset with DOTween, and on
 * completion it snaps back to the origin and plays a tick sound. The _tweening flag drops any
 * spring requested while one is still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ElementController : MonoBehaviour
{
	public Transform	elementPic;
	public int			hints;

	[SerializeField] private Color   _goodDropColor;
	[SerializeField] private Color   _goodTextColor;

	[SerializeField] private Image   _drop;
	[SerializeField] private Text	 _dropText;

	bool _tweening;

	public void SwitchToGood()
    {
		// The good state always shows exactly two hints.
		hints = 2;
		_drop.color = _goodDropColor;
		_dropText.text = hints.ToString();
		_dropText.color = _goodTextColor;
    }

	public void SpringWithTime(float duration, float offset, float side = 1f)
	{
		if (!_tweening)
		{
			_tweening = true;
			// A side of -1 mirrors the move: offset 20 with side -1 tweens X to -20.
			elementPic.DOLocalMoveX(offset * side, duration).OnComplete(ReturnToPosition);
		}
	}

	void ReturnToPosition()
	{
		elementPic.localPosition = Vector3.zero;
		TweenEnd();
	}
	
	void TweenEnd()
	{
		_tweening = false;
		Toolbox.Instance.soundManager.PlayRouletteTickSound();
	}
}
