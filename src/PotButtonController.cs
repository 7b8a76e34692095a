/*
 * Tracks collected leaves against the per-hint threshold taken from the state persister and shows
 * them as "collected/threshold" text. It drives a Spine animation that loops once the threshold is
 * reached and plays once otherwise. CatchLeaf adds one leaf, and the first time the count lands
 * exactly on the threshold it shows a tutorial comment. ConvertHints turns each full threshold of
 * leaves into one hint and launches that many potions. Each potion flies up, then down to the
 * hints button, where it adds one to the button's count and pulses it. The text stays in sync
 * through the persister's leaves-updated event while this object is enabled.
 */
using DG.Tweening;
using EZObjectPools;
using Spine.Unity;
using TMPro;
using UnityEngine;

public class PotButtonController : MonoBehaviour {
	[SerializeField]
	SkeletonGraphic _spineAnim;
	[SerializeField]
	TextMeshProUGUI _kolvoText;
	[SerializeField]
	Transform _hintsButtonSpr;
	[SerializeField]
	Transform _hintsButtonContainer;

	[Space]
	[SerializeField]
	GameObject _potionPrefab;

	[SerializeField]
	float _potionFlyHeight = 600f;

	[SerializeField]
	float _potionFlyUpTime = 0.7f;

	[SerializeField]
	float _potionFlyDownTime = 0.5f;

	[Space]
	[SerializeField]
	MainSceneButtonsManager _btnManager;

	Camera _mainCamera;
	StatePersister _sp;

	/// <summary>
	/// Copied once in Awake; every comparison except the one in Start uses this copy.
	/// </summary>
	int _wordPointsToHint;
	CommentController _cc;

	/// <summary>
	/// Reads and writes interactable on the Button of the same GameObject, looked up on each
	/// access.
	/// </summary>
	public bool Enabled {
		get {
			return GetComponent<UnityEngine.UI.Button>().interactable;
		}
		set {
			GetComponent<UnityEngine.UI.Button>().interactable = value;
		}
	}

	/// <summary>
	/// Unity runs Awake before OnEnable on the same object, so _sp is set before OnEnable uses it.
	/// </summary>
	private void Awake() {
		_sp = Toolbox.Instance.statePersister;
		_wordPointsToHint = _sp.LeavesToHint;
		_mainCamera = Camera.main;
	}

	void Start() {
		if(_sp.AllLeaves >= _sp.LeavesToHint) {
			StartAnimating();
		}
	}

	void OnEnable() {
		UpdateKolvoText();

		_sp.onLeavesNumberUpdated += UpdateKolvoText;
		if(_sp.AllLeaves >= _wordPointsToHint) {
			StartAnimating();
		}
	}

	/// <summary>
	/// Unsubscribing here pairs each enable with one subscription, so re-enabling never adds the
	/// handler twice.
	/// </summary>
	void OnDisable() {
		_sp.onLeavesNumberUpdated -= UpdateKolvoText;
	}

	public void AnimateOneTime() {
		_spineAnim.AnimationState.SetAnimation(0, "animation", false);
	}

	/// <summary>
	/// Loops track 0, whereas AnimateOneTime plays it once; StopAnimating empties track 0 with zero
	/// mix time.
	/// </summary>
	public void StartAnimating() {
		if(_spineAnim != null && _spineAnim.AnimationState != null) {
			_spineAnim.AnimationState.SetAnimation(0, "animation", true);
		}
	}

	public void StopAnimating() {
		if(_spineAnim != null && _spineAnim.AnimationState != null) {
			_spineAnim.AnimationState.SetEmptyAnimation(0, 0);
		}
	}

	public void CatchLeaf() {
		Toolbox.Instance.facebookManager.RegisterEventBonusPotGotBonus();
		Toolbox.Instance.soundManager.PlayLeafStopSound();

		_sp.AllLeaves++;
		UpdateKolvoText();

		// With a threshold of 10, going from 9 to 10 starts looping and, if the tutorial flag is
		// unset, sets it and shows the comment; 10 to 11 only loops; 3 to 4 plays once.
		if(_sp.AllLeaves >= _wordPointsToHint) {
			StartAnimating();

			if(_sp.AllLeaves == _wordPointsToHint && !_sp.TutorialFirstRewardPotFull) {
				_sp.TutorialFirstRewardPotFull = true;
				
				ShowPopupBonusReady();
			}
		} else {
			AnimateOneTime();
		}
	}

	public void UpdateKolvoText() {
		_kolvoText.text = _sp.AllLeaves + "/" + _wordPointsToHint;
	}

	public void PotButtonPressed() {
		// The pot popup opens while the level waits for a turn, the state it goes back to on close;
		// taps while bones are selected or fly are ignored.
		if(_sp.gameState != Constants.GameState.WaitingTurn) {
			return;
		}

		ShowPopupBonusNotReady();
	}

	public void ConvertHints() {
		// Integer division: 23 leaves with a threshold of 10 gives 2 hints and leaves 3; below the
		// threshold it gives 0, so no potion flies.
		int convertedKoli = _sp.AllLeaves / _wordPointsToHint;
		Toolbox.Instance.facebookManager.RegisterEventBonusPotGotHints(convertedKoli);

		_sp.AllLeaves -= convertedKoli * _wordPointsToHint;
		_sp.AddHint(convertedKoli);
		UpdateKolvoText();
		AnimateOneTime();

		FlyPotionToHints(transform.position, convertedKoli);
	}

	#region LEAVES_ANIMATION

	void FlyPotionToHints(Vector3 startPoint, int numberOfPotions = 1) {
		for(int i = 0; i < numberOfPotions; i++) {
			// Staggers launches by 0.2 s each: potion 0 at 0 s, potion 3 at 0.6 s.
			float startDelay = i / 10f * 2f;

			GameObject potion = Instantiate(_potionPrefab, Camera.main.ScreenToWorldPoint(startPoint), Quaternion.identity);
			// With worldPositionStays false, the spawn position becomes the potion's local
			// position under the pot.
			potion.transform.SetParent(transform, false);

			//корректируем направление полета - чтобы у всех потов траектория была разной
			float x = Random.Range(0, 200f) - 100f;
			// Offset used relatively by DOMove: with a height of 600, y falls between 540 and 660,
			// and x between -100 and 100.
			float y = _potionFlyHeight + Random.Range(0f, _potionFlyHeight * 0.2f) - (_potionFlyHeight * 0.1f);
			Vector3 flightDirection = new Vector3(x, y, 0f);

			//тут делаем рандомизатор цвета
			if(Random.Range(0, 2) == 0) {
				potion.GetComponent<Animator>().SetTrigger("ColorBlue");
			} else {
				potion.GetComponent<Animator>().SetTrigger("ColorGreen");
			}

			// Covers the delay, both flight phases and 0.1 s extra: with defaults, potion 3 gets
			// 0.6 + 0.7 + 0.5 + 0.1 = 1.9 s.
			potion.GetComponent<RemoveObject>().removeTime = _potionFlyUpTime + _potionFlyDownTime + 0.1f + startDelay;
			potion.GetComponent<RemoveObject>().StartRemoveTimer();

			// OnStart fires when the delay has elapsed, so each launch sound matches its own
			// potion; the lambda captures this potion for phase two.
			potion.transform.DOMove(flightDirection, _potionFlyUpTime).SetRelative().SetDelay(startDelay).SetEase(Ease.InOutExpo).OnStart(PlayPotionStartSound).OnComplete(() => { FlyPotionToHintsPhase2(potion); });
		}
	}

	void FlyPotionToHintsPhase2(GameObject potion) {
		// Targets the container's world position at the moment phase one ends.
		potion.transform.DOMove(_hintsButtonContainer.position, _potionFlyDownTime).SetEase(Ease.OutQuad).OnComplete(PotionCatchedByHintsButton);
	}

	void PlayPotionStartSound() {
		Toolbox.Instance.soundManager.PlayPotionDropStartSound();
	}

	void PotionCatchedByHintsButton() {
		AnimateHintsButtonBulb();
		// AddHint already counted every hint, but the button's shown count rises by one per
		// arriving potion.
		_hintsButtonContainer.GetComponent<HintsButtonManagerUI>().CurrentKolvo++;
	}

	#endregion

	void AnimateHintsButtonBulb() {
		Toolbox.Instance.soundManager.PlayPotionDropSound();

		if(_hintsButtonSpr != null) {
			// Killing the previous pulse by id keeps arrivals close together from stacking scale
			// tweens; the new pulse starts from whatever scale was reached.
			if(DOTween.IsTweening("BulbButton")) {
				DOTween.Kill("BulbButton");
			}

			Sequence seq = DOTween.Sequence();
			seq.SetId("BulbButton");
			seq.Append(_hintsButtonSpr.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.05f)); //увеличили
			seq.Append(_hintsButtonSpr.DOScale(Vector3.one, 0.05f)); //уменьшили
		}
	}

	#region POPUP_SHOW

	void ShowPopupBonusNotReady() {
		Toolbox.Instance.popupManager.ShowPotPopup(this, _btnManager);
	}

	void ShowPopupBonusReady() {
		// An aspect below 1 means a portrait screen, so the bubble points down; otherwise it
		// points left-down, with the same text, offset and cross dots.
		if(_mainCamera.aspect < 1) {
			_cc = Toolbox.Instance.tutorialManager.ShowComment(new Vector3(0, 2), new string[] { I2.Loc.ScriptLocalization.BonusReady.ToUpper() }, TutorialManager.CommentDirection.Down, TutorialManager.CommentParent.World, transform, true);
			_cc.Dots = CommentController.DotsState.Cross;
		} else {
			_cc = Toolbox.Instance.tutorialManager.ShowComment(new Vector3(0, 2), new string[] { I2.Loc.ScriptLocalization.BonusReady.ToUpper() }, TutorialManager.CommentDirection.LeftDown, TutorialManager.CommentParent.World, transform, true);
			_cc.Dots = CommentController.DotsState.Cross;
		}
	}

	#endregion
}
