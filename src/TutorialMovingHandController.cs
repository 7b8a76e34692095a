/*
 * Hides the tutorial hand by setting the animator bool "Hided" to true, and shows it again by
 * setting it to false.
 */
using UnityEngine;

public class TutorialMovingHandController : MonoBehaviour 
{
	[SerializeField] private Animator _selfAnimator;

	public void Hide()
	{
		_selfAnimator.SetBool ("Hided", true);
	}

	public void Show()
	{
		_selfAnimator.SetBool ("Hided", false);
	}
}
