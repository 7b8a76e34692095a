/*
 * Shows the player's hint count on a sprite-based button. Start loads the count from
 * NumberOfHints. Every assignment to CurrentKolvo clamps negatives to zero, updates the number
 * text, picks a sprite by count, and shows the plus sign only at zero.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HintsButtonManager : MonoBehaviour
{
	public TextMesh kolvoText;
	public SpriteRenderer sprToChange;
	public ParticleSystem particleToShow;
	public GameObject plusSign;

	public Sprite[] stateSprites;

	int _currentState;

	[SerializeField]
	int _currentKolvo;

	public int CurrentKolvo
	{
		get {
			return _currentKolvo;
		}
		set {
			_currentKolvo = value;

			UpdateSpriteState();
		}
	}

	// Use this for initialization
	void Start ()
	{
		CurrentKolvo = Singleton<Toolbox>.Instance.statePersister.NumberOfHints;
	}

	void UpdateSpriteState()
	{
		if (_currentKolvo < 0)
			_currentKolvo = 0;
		
		kolvoText.text = _currentKolvo.ToString();

		// The sprite index equals the count, capped at the last index. With four sprites, a count
		// of 1 uses index 1 and any count of 3 or more uses index 3. stateSprites must be
		// non-empty.
		if (_currentKolvo >= stateSprites.Length - 1)
			_currentState = stateSprites.Length - 1;
		else
			_currentState = _currentKolvo;

		// A null slot leaves the current sprite in place.
		if (stateSprites[_currentState] != null)
			sprToChange.sprite = stateSprites[_currentState];

		if (plusSign != null)
		{
			if (_currentKolvo == 0)
				plusSign.SetActive(true);
			else
				plusSign.SetActive(false);
		}
	}

	public void ShowEffect()
	{
		Singleton<Toolbox>.Instance.soundManager.PlayUsingHintSound();

		if (particleToShow != null)
		{
			// Stopping first restarts the effect from the beginning even if it is still playing.
			particleToShow.Stop();
			particleToShow.Play();
		}
	}

	public bool IfFreeHints()
	{
		// Returns true only when the count text object is inactive. This class never deactivates
		// it.
		return !kolvoText.gameObject.activeSelf;
	}
}
