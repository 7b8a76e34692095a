/*
 * Uses the same visibility check and slide-in as RewardPotButtonAppear, with two differences.
 * After activation the button is repositioned through UIRectRotationChangerButton before its end
 * position is read. The point returned by GetWorldPosToFlyLeaf comes from the button rather than
 * from this object.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class RewardPotButtonAppearVer1_1 : MonoBehaviour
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
		// Runs before endLocalPos is read so the slide ends at the position RepositionNow sets.
		_potButton.GetComponent<UIRectRotationChangerButton>().RepositionNow();

		Vector3 endLocalPos = _potButton.transform.localPosition;
		var startLocalPos = endLocalPos;
		if (Camera.main.aspect > 1)
		{
			startLocalPos = new Vector3(endLocalPos.x + _startOffscreenOffset, endLocalPos.y);
		}
		else
		{
			startLocalPos = new Vector3(endLocalPos.x, endLocalPos.y - _startOffscreenOffset);
		}
		_potButton.transform.localPosition = startLocalPos;

		// One frame at the offscreen start, then the tween moves the button back to the
		// repositioned end point.
		yield return null;
		_potButton.transform.DOLocalMove(endLocalPos, _timeToMove);
	}

	public Vector3 GetWorldPosToFlyLeaf()
	{
		// The button's world position is treated as screen coordinates for the conversion.
		var screenpos = _potButton.transform.position;
		return Camera.main.ScreenToWorldPoint(screenpos);
	}
}
