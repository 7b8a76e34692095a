/*
 * Hides the reward-pot button in Awake if either tutorial flag is unset, or if the current level
 * is passed while no daily puzzle is playing. AppearButton later activates the button and slides
 * it in from off screen over _timeToMove.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class RewardPotButtonAppear : MonoBehaviour
{


	[SerializeField]
	private GameObject _potButton;

	[SerializeField]
	private float _timeToMove = 0.3f;

	[SerializeField]
	private float _startOffscreenOffset = 600;

	void Awake()
	{
		if(!Singleton<Toolbox>.Instance.statePersister.TutorialRewardPotPassed || 
		   !Singleton<Toolbox>.Instance.statePersister.TutorialFinishedAll || Singleton<Toolbox>.Instance.statePersister.CurrentLevelPassed() && 
		   !Singleton<Toolbox>.Instance.statePersister.playingDailyPuzzle)
		{
			_potButton.SetActive(false);
		}
	}

	public void AppearButton()
	{
		StartCoroutine(AppearButtonCorutine());
	}

	IEnumerator AppearButtonCorutine()
	{
		_potButton.SetActive(true);

		Vector3 endLocalPos = _potButton.transform.localPosition;
		var startLocalPos = endLocalPos;
		// Landscape screens start the button to the right by the offset; portrait screens start it
		// below.
		if (Camera.main.aspect > 1)
		{
			startLocalPos = new Vector3(endLocalPos.x + _startOffscreenOffset, endLocalPos.y);
		}
		else
		{
			startLocalPos = new Vector3(endLocalPos.x, endLocalPos.y - _startOffscreenOffset);
		}
		_potButton.transform.localPosition = startLocalPos;

		// The offscreen position holds for one frame before the move tween runs back to the
		// original local position.
		yield return null;
		_potButton.transform.DOLocalMove(endLocalPos, _timeToMove);
	}

	public Vector3 GetWorldPosToFlyLeaf()
	{

		// This object's world position is passed to ScreenToWorldPoint as screen coordinates.
		var screenpos = transform.position;
		return Camera.main.ScreenToWorldPoint(screenpos);
	}
}
