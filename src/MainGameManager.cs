/*
 * Runs one word-puzzle level of letter bones stacked in floors on a 14 by 14 grid. It either
 * generates words from the word database into bundled cell layouts or reloads saved ones, spawns a
 * bone per cell, and turns touches on adjacent bones into candidate words. Start leads through the
 * StartLevel coroutine to model building, bone spawning and a delayed SetAfterRevealGameState that
 * opens play. Update feeds InputProcessing; finished selections go to
 * WordSelectionFinishedCorutine, which matches them, removes solved bones and moves on to the next
 * floor, ice, bombs or the level end. The grid _gameField, the per-word lists and _sp.gameState
 * are shared throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using HM.TimeManagerSingleton;
using EasyButtons;

/// <summary>
/// Needs Toolbox.Instance to supply the word, level, state and tutorial managers by the time Start
/// runs, since every later step reads them through the cached fields.
/// </summary>
public class MainGameManager : MonoBehaviour {
	#region Public properties
	public string levelsSceneName = "LevelsScene";

	[Header("Global properties")]
	public MainSceneButtonsManager buttonsManager;
	public GameObject unlockLevelScreen;
	[SerializeField]
	private GameObject winLevelScreen;

	#region Test options
	[Header("Test options")]
	public bool saveAndLoadLevels = true;
	public bool saveAndLoadHints = true;
	/// <summary>
	/// Only consulted together with saveAndLoadLevels, finished tutorials and a non-daily level
	/// before the reached floor is written in UpdateCurrentFloorAndCheckTutorialConditions.
	/// </summary>
	public bool saveAndLoadFloors = true;
	public bool openColorFramesAtLevelStart = true;
	/// <summary>
	/// When false, RandomizeWordsOrderOnFloors returns at once and words keep the order in which
	/// GenerateNewLevel placed them on each floor.
	/// </summary>
	public bool randomizeWordsOrder = true;
	#endregion

	[Header("Map properties")]
	public bool useCustomGamePackAndLevel;
	public int customGameLevel;
	public int customGameLevelPack;

	[Header("Game field properties")]
	public GameObject bonePrefab;
	public GameObject flyingOnlyBonePrefab;
	public GameObject lightArrowPrefab;
	[Space]
	public Transform bonesContainer;

	public ScoreLightingsController scoreLightingsController;
	/// <summary>
	/// Vertical world offset added per floor in GetWorldLocalPositionForBoneLogicCoords: a bone on
	/// floor 2 sits 0.92 units higher than the same cell on floor 0.
	/// </summary>
	public float upperLayersOffset = 0.46f;
	[Space]
	public WordsViewController wordsView;

	[Header("UI properties")]
	public HintsButtonManagerUI hintButton;
	public GameObject restartButtonContainer;
	public GameObject restartButton;
	[SerializeField]
	private TextField scoreText;
	[SerializeField]
	private GameObject scoreStar;
	[SerializeField]
	private CharsStackViewController _charsStackViewController;
	[SerializeField]
	private GameObject _blackRestartPanel;

	[Header("Camera sizes")]
	public Sprite referenceBackgroundImage;

	[Header("Waterdrop")]
	public GameObject waterdropPrefab;

	[Header("Leaf")]
	[SerializeField]
	private Transform _potTr;
	[SerializeField]
	private PotButtonController _potCtrl;
	[SerializeField]
	private GameObject leafPrefab;

	[HideInInspector]
	public int numberOfWordsOnLevel;

	[HideInInspector]
	public List<Vector3> posesToIce;
	#endregion

	#region Annimations and moving
	public float heightToGetUpBoneToFly = 1f;
	/// <summary>
	/// Extra height added above the midpoint when PlaceLightArrowBetweenBones positions an arrow
	/// between two raised bones.
	/// </summary>
	public float heightToGetUpBoneOnTouch = 0.3f;
	public iTween.EaseType wdEaseType = iTween.EaseType.easeOutCubic;
	#endregion

	#region Private fields
	/// <summary>
	/// Sizes of _gameField: 14 cells along x and y and 10 floors along z; a template position
	/// outside these bounds would index past the array.
	/// </summary>
	const int _boneReferenceGridSize = 14;
	const int _boneReferenceHeightSize = 10;

	/// <summary>
	/// Per-bone reveal stagger in seconds, recomputed by SetBoneAppearDelay from the bone count
	/// before spawning.
	/// </summary>
	float _boneAppearDelay = 0.1f;
	/// <summary>
	/// World size of one bone sprite taken from the prefab in Start;
	/// GetWorldLocalPositionForBoneLogicCoords uses it as the grid unit, so Start must run before
	/// any bone is placed.
	/// </summary>
	Vector2 _boneSpriteSize;

	/// <summary>
	/// Parallel per-word lists: entry i of _wordsOnThisLevel, _colorsOnThisLevel and
	/// _positionsOnThisLevel describe the same word, its color per letter and its grid cell per
	/// letter, and all cells of one word share the same z. In generated levels words are grouped by
	/// floor from floor 0 upward, which RandomizeWordsOrderOnFloors and the words-left count in
	/// FillGameFieldModelMultiBones rely on, so any reordering must move all three lists together.
	/// </summary>
	List<string> _wordsOnThisLevel;
	/// <summary>
	/// Words and colors of the current floor only, copied in level order by
	/// UpdateWordViewAfterFloorChanged; an index into these lists is a floor index, which is what
	/// _solvedWordsOnTheFloorIndexes and the ice removal order store.
	/// </summary>
	List<string> _wordsOnFloor;
	List<List<Constants.BoneColor>> _colorsOnThisLevel;
	List<List<Constants.BoneColor>> _colorsOnFloor;
	List<List<SerializableVector3>> _positionsOnThisLevel;
	/// <summary>
	/// Extra dictionary words already rewarded with a leaf on this level; restored at load and
	/// saved whenever one is added, and both leaf checks skip words already in it.
	/// </summary>
	List<string> _rewardedWords;

	/// <summary>
	/// Unsolved words on the current floor and on the whole level; both drop by one per solved
	/// word, a floor count of 1 makes all ice melt, and a level count of 0 ends the level.
	/// </summary>
	int _wordsOnFloorLeft;
	int _wordsOnLevelLeft;

	/// <summary>
	/// Hold the floor indexes returned by wordsView.OpenWord and the texts of the words solved on
	/// the current floor; both are cleared whenever the floor's word list is rebuilt.
	/// </summary>
	List<int> _solvedWordsOnTheFloorIndexes;
	List<string> _solvedWordsOnTheFloor;

	/// <summary>
	/// Level model indexed [x, y, floor]: each cell records whether a bone is there, its letter,
	/// how many word letters are stacked on it (numberOf) and its color.
	/// </summary>
	Constants.GFCell[,,] _gameField;
	/// <summary>
	/// "-" means no keyword for this level; PrepareAllLists resets it and PrepareKeyWord may
	/// replace it with a localized word.
	/// </summary>
	string _keyword = "-";
	/// <summary>
	/// Bone cells of the level per floor, taken from the level database or the tutorial templates;
	/// its Count is the number of floors and drives generation, spawning, scaling and bomb timing.
	/// </summary>
	List<List<SerializableVector3>> _posList;

	int _currDiffLexxMin;
	int _currDiffLexxMax;
	/// <summary>
	/// Ordering mode read from the level data: 0 orders start cells by column from the left and,
	/// within a column, from the highest y down; 1 leaves neighbour order random; any other value
	/// prefers diagonal neighbours.
	/// </summary>
	int _currDiffDirection;


	float _currDiffColorFactor;
	float _currDiffIceFactor;
	float _currDiffBombFactor;
	int _currDiffBombTime;
	/// <summary>
	/// _currMaxWordLength further caps the 7-letter limit in GenerateNewLevel,
	/// _currMaxMultipleCharsPerLevel is how many letters per level may be stacked onto an existing
	/// bone, and _maxCharsOnBone is the most letters one cell may hold.
	/// </summary>
	int _currMaxWordLength = 5;
	int _currMaxMultipleCharsPerLevel = 3;
	int _maxCharsOnBone = 3;

	/// <summary>
	/// Selection gesture state: a first touched bone sets NotDefined; dragging onto a neighbour
	/// while held makes it Continuous, which ends on release; releasing with a single bone makes it
	/// OneByOne, where later taps add, trim or end the word; NoSelection means idle.
	/// </summary>
	enum SelectingMode
	{
		OneByOne,
		Continuous,
		NoSelection,
		NotDefined
	}

	// селекшн мод говорит о том, наступил ли момент, когда пользователь начал клик - дивигать - отпустить. это дает возможность выбирать одно слово, если нельзя это сделать в обычный режим
	SelectingMode _selectionMode = SelectingMode.NoSelection;
	/// <summary>
	/// Bones still in play; a bone leaves this list only when each letter stacked on it has been
	/// used, in RemoveBoneFromGameFieldModel.
	/// </summary>
	List<GameObject> _bonesOnGameField;
	/// <summary>
	/// Bones raised in the current selection in order, and the arrows between consecutive ones, so
	/// the arrow list is one shorter than the bone list while a selection is in progress.
	/// </summary>
	List<BoneController> _boneControllersStack;
	List<GameObject> _lightArrowStack;

	/// <summary>
	/// Highest floor that still has bones, recomputed after the reveal and after each solved word;
	/// touches are only tested against bones on this floor.
	/// </summary>
	int _currentFloor = 0;
	/// <summary>
	/// -1 for a fresh level; after loading, the floor the player had reached, and the floors above
	/// it are skipped when the model and bones are rebuilt.
	/// </summary>
	int _loadedCurrentFloor;

	List<int> _wordsOnFloorsNumber;
	/// <summary>
	/// Count of all cells in _posList, including floors above a loaded floor; added to the score
	/// when the level is first solved.
	/// </summary>
	int _numberOfAllChars;

	WordsDBManager _wordsDBManager;
	StatePersister _sp;
	LevelsDBManager _levelsDBManager;
	TutorialManager _tutorialManager;
	/// <summary>
	/// Set when the keyword is solved on the newest pack; Update then unlocks the next pack once
	/// the state is back to WaitingTurn.
	/// </summary>
	bool _needToShowUnlockScreenFlag = false;

	/// <summary>
	/// Blocks picking bones after a tap that ended or trimmed a one-by-one selection, until the
	/// finger is lifted, so one press does not act twice.
	/// </summary>
	bool _touchOnBonesDisabled;
	/// <summary>
	/// Bone raised during the current press, cleared on release; while it is set, touching the last
	/// bone of the stack does not drop it again.
	/// </summary>
	BoneController _lastUppedBoneThisTouch;
	/// <summary>
	/// Scratch state for the flood fill in CheckFloorNotSplittingByFill and MarkObject: _marks has
	/// one 0/1 flag per free cell and _markedObjects counts the ones set.
	/// </summary>
	int _markedObjects;
	List<int> _marks;
	/// <summary>
	/// Seconds until the idle hint comment; the interval starts at 120 in PrepareAllLists and
	/// doubles each time the comment fires, while hint presses and solved words only restart the
	/// countdown.
	/// </summary>
	float _maxTimeToShowHintComment;

	float _currentTimeToShowHintComment = 120f;
	/// <summary>
	/// True from BangNow until RestartLevel, so a second explosion in the same round does nothing.
	/// </summary>
	bool _banging = false;
	bool _hintsUsed;
	/// <summary>
	/// Failed selections since the last solved word; on pack 0 from level 1 on, the tutorial hand
	/// appears from the fourth miss.
	/// </summary>
	int _numberOfWrongTryes = 0;
	/// <summary>
	/// Number printed in scoreText; set from the stored score plus any addition, then raised by one
	/// or two per arriving score lighting.
	/// </summary>
	int _currentDisplayedScore;
	Camera _mainCamera;
	Constants.GameState _lastGameState = Constants.GameState.RevealingBones;
	/// <summary>
	/// Bones on the current floor, rebuilt on each floor update and pruned as words are solved;
	/// touch tests and collider shaping look only at these.
	/// </summary>
	List<BoneController> _currentFloorBoneControllersCache;
	BoneController _lastTouchedBC;
	/// <summary>
	/// Order of current-floor word indexes whose ice melts next, one word per solved word; null or
	/// empty falls back to melting a random unsolved word.
	/// </summary>
	List<int> _currentFloorIceRemoveSeq;
	/// <summary>
	/// Set once a bone has been added during the current press and cleared on release; a second
	/// addition in the same press switches OneByOne to Continuous.
	/// </summary>
	bool _touching;

	/// <summary>
	/// Read before each start; when true no leaves are rewarded and arriving score lightings leave
	/// the displayed number unchanged.
	/// </summary>
	bool _levelWasPassedEarlier;
	bool _blackScreenShowed;
	#endregion

	#region MonoBehavier callback methods
	void Start(){
		// Camera, stacks and sprite size come first because UpdateScoreOnScreenForStart reads the
		// camera aspect and StartNewGame eventually places bones sized by _boneSpriteSize.
		_mainCamera = Camera.main;

		_boneControllersStack = new List<BoneController>();
		_lightArrowStack = new List<GameObject>();
		_marks = new List<int>();

		_boneSpriteSize = new Vector2(bonePrefab.GetComponent<SpriteRenderer>().bounds.size.x, bonePrefab.GetComponent<SpriteRenderer>().bounds.size.y);

		// Manager references are cached before UpdateScoreOnScreenForStart and StartNewGame, both
		// of which read _sp.
		_wordsDBManager = Toolbox.Instance.wordsDBManager;
		_sp = Toolbox.Instance.statePersister;
		_levelsDBManager = Toolbox.Instance.levelsDBManager;
		_tutorialManager = Toolbox.Instance.tutorialManager;

		UpdateScoreOnScreenForStart();

		StartNewGame();
	}

	void OnEnable(){
		scoreLightingsController.OnScoreLightingFlyEnded += OnScoreLightingFlyEnded;
		AdvertisingManager.OnInterstitialAdStarted += OnInterstStarted;
		AdvertisingManager.OnInterstitialAdFinish += OnInterstEnded;
	}

	/// <summary>
	/// Removes exactly the handlers added in OnEnable so a disabled manager receives no lighting or
	/// advertising callbacks; the lighting controller is checked for null first.
	/// </summary>
	void OnDisable(){
		if(scoreLightingsController != null)
			scoreLightingsController.OnScoreLightingFlyEnded -= OnScoreLightingFlyEnded;
		
		AdvertisingManager.OnInterstitialAdStarted -= OnInterstStarted;
		AdvertisingManager.OnInterstitialAdFinish -= OnInterstEnded;
	}

	// Update is called once per frame
	void Update () {
		// The unlock screen requested by a solved keyword waits until the state is back to
		// WaitingTurn, so it does not open during a selection or while bones fly.
		if (_needToShowUnlockScreenFlag && _sp.gameState == Constants.GameState.WaitingTurn) {
			UnlockNewLevelAndShowScreen ();
		}

		// Counts down only while the player can act and no tutorial comment is up. With the
		// defaults the comment first shows after 120 seconds of waiting, then after 240 more, then
		// 480.
		if (_sp.gameState == Constants.GameState.WaitingTurn && !_tutorialManager.AnyCommentVisible ()) {
			_currentTimeToShowHintComment -= Time.deltaTime;
			if (_currentTimeToShowHintComment <= 0) {
				_maxTimeToShowHintComment *= 2;
				_currentTimeToShowHintComment = _maxTimeToShowHintComment;
				TimeToShowHintComment ();
			}
		}

		InputProcessing();
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Music and tutorial strings change on every call, but the switch to the levels scene happens
	/// only from a resting state, not while bones are revealing, selected or flying.
	/// </summary>
	public void StopLevel(){
		Toolbox.Instance.soundManager.PlayStartScreenMusic ();
		Toolbox.Instance.tutorialManager.UpdateCommentsToNextStrings ();

		if (_sp.gameState == Constants.GameState.WaitingTurn ||
			_sp.gameState == Constants.GameState.ShowingUnlockLevelScreen ||
			_sp.gameState == Constants.GameState.WaitingRestart) {

			if (_sp.dailyLevelJustSolved) {
				Toolbox.Instance.sceneSwitcher.SwitchToLevelsScene (true);
			} else {
				Toolbox.Instance.sceneSwitcher.SwitchToLevelsScene(true);
			}
		}
	}

	/// <summary>
	/// The countdown restarts on every press. OpenCharByHintButtonPressed is evaluated last, so a
	/// letter is only opened when play is waiting and a hint is available; its out value, the
	/// opened letter's world position, is the waterdrop's target.
	/// </summary>
	public void HintButtonPressed(){
		_currentTimeToShowHintComment = _maxTimeToShowHintComment;
		Vector3 hintOpenedCharPos;
		if (_sp.gameState == Constants.GameState.WaitingTurn && _sp.NumberOfHints > 0 && wordsView.OpenCharByHintButtonPressed(out hintOpenedCharPos)) {
			_hintsUsed = true;
			_sp.NumberOfHints--;
			_sp.MissionHintsUsedNumber++;
			UpdateHintsNumberAndButton ();

			hintButton.ShowEffect ();
			AnimateHintWaterdrop(hintButton.transform.position, hintOpenedCharPos);
			Toolbox.Instance.facebookManager.RegisterEventHintUsed (Toolbox.Instance.statePersister.CurrentLevelPack, Toolbox.Instance.statePersister.CurrentLevel);
		}
	}

	/// <summary>
	/// Fog depth is the number of floors a bone sits below the current floor: with the current
	/// floor at 2, bones on floor 0 get 2 and bones on floor 2 get 0.
	/// </summary>
	public void UpdateBonesFogStatus(){
		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			bc.SetFog (_currentFloor + 1 - ((int)bc.gameFieldCoords.z + 1));
		}
	}

	/// <summary>
	/// Ends the unlock screen and runs the solvability check that
	/// OnWordOpenedAndBulbingFlyingCompleted skipped while the unlock was pending.
	/// </summary>
	public void HideUnlockLevelScreen(){
		unlockLevelScreen.SetActive (false);
		restartButtonContainer.SetActive (true);
		_sp.gameState = Constants.GameState.WaitingTurn;
		buttonsManager.ShowingUnlockLevelScreen = false;
		scoreText.gameObject.SetActive (true);
		CheckLevelForSolving ();
	}

	public void RepositionNow(){
		UpdateBonesContainerScale ();
		UpdateScoreOnRotate ();
	}

	/// <summary>
	/// True when exactly one occupied cell of that color remains on the current floor.
	/// </summary>
	public bool IfNeedToOpenColorChar(Constants.BoneColor color){
		if (HowManyColorOnFloor (color, _currentFloor) == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Acts once per round: stops the tick and timers, drops every raised bone, removes the arrows
	/// and blocks further turns by moving to WaitingRestart, then shakes the camera for one second.
	/// </summary>
	public void BangNow(){
		if (_banging) {
			return;
		}
		StopBombTickSound ();
		StopAllBombsTimers ();
		_banging = true;
		StopBoneHotspotsAnimating ();
		_selectionMode = SelectingMode.NoSelection;
		_sp.gameState = Constants.GameState.WaitingRestart;
		_touchOnBonesDisabled = false;
		foreach (BoneController bc in _boneControllersStack) {
			bc.GetDown (false);
		}
		foreach (GameObject la in _lightArrowStack) {
			Destroy (la);
		}
		_boneControllersStack.Clear ();
		_lightArrowStack.Clear ();
		_charsStackViewController.Hide ();
		_mainCamera.DOShakePosition (1f, 0.5f, 10, 90f, true);
		_mainCamera.DOShakeRotation (1f, 3f, 10, 90f, true);
	}

	public void BangEnded(){
		LevelBoomedHintShow ();
	}

	[Button]
	public void EnableDoubleScore(){
		_sp.doubleScoreEnabled = true;
	}

	public void SolveLevelNow(){
		LevelSolvedActions ();
	}

	public void SetHintsUsed(){
		_hintsUsed = true;
	}

	/// <summary>
	/// Finds the word's level index by case-insensitive comparison and stores the opened letter
	/// under it; the first equal word wins, and an unknown word stores nothing.
	/// </summary>
	public void SaveHints(string word, int charIndex){
		for (int i = 0; i < _wordsOnThisLevel.Count; i++) {
			if (word.ToUpper () == _wordsOnThisLevel [i].ToUpper ()) {
				_sp.SaveHint (charIndex, i, _sp.CurrentLevel, _sp.CurrentLevelPack, _sp.playingDailyPuzzle);
				break;
			}
		}
	}

	/// <summary>
	/// Case-insensitive lookup like SaveHints; returns the stored opened-letter indexes, or an
	/// empty list when the word is not on this level.
	/// </summary>
	public List<int> RestoreHints(string word){
		for (int i = 0; i < _wordsOnThisLevel.Count; i++) {
			if (word.ToUpper () == _wordsOnThisLevel [i].ToUpper ()) {
				List<int> opendCharsIndexes = _sp.RestoreHints (i, _sp.CurrentLevel, _sp.CurrentLevelPack, _sp.playingDailyPuzzle);
				return opendCharsIndexes;
			}
		}
		return new List<int>();
	}

	public void FullRestartAfterWin(){
		StartCoroutine (FullRestartAfterWinCoroutine());
	}

	#endregion

	#region Private methods
	/// <summary>
	/// Writing onto an occupied cell only raises numberOf and keeps the first letter, so stacking
	/// relies on the generator and saved data placing the same letter there. New cells start as
	/// Stone; FillGameFieldColors assigns real colors afterwards.
	/// </summary>
	void AddSymbolToGameField(char symb, SerializableVector3 p){
		if (_gameField [(int)p.x, (int)p.y, (int)p.z].occupied) {
			_gameField [(int)p.x, (int)p.y, (int)p.z].numberOf++;
		} else {
			_gameField [(int)p.x, (int)p.y, (int)p.z] = new Constants.GFCell (symb, true, 1, Constants.BoneColor.Stone);
		}
	}

	/// <summary>
	/// Builds the level model. The bundled layout is loaded first because scaling and the
	/// saved-data check both read _posList; when nothing was loaded, the word lists are empty and
	/// the check passes.
	/// </summary>
	void FillGameFieldModelMultiBones(){
		_sp.CheckDailyPuzzleTimersAndRemoveIfNeeded ();
		LoadCurrentGameLevelFromPack ();
		UpdateBonesContainerScale ();
		bool levelExists = LoadSavedGameLevelIfNeeded ();
		// Saved positions that no longer fit the bundled layout discard the save and reset every
		// list, and a new level is generated instead.
		bool mustRenew = !CheckIfSavedLevelSameAsBundled ();

		if (mustRenew) {
			MyDebug.Log("MGM: Level was renewed, generating new");
			_sp.RemoveLevelData (_sp.CurrentLevelPack, _sp.CurrentLevel, _sp.currentLanguage, _sp.playingDailyPuzzle);

			PrepareAllLists ();

			levelExists = false;
		}

		// Pack 0 levels 5 and 6 freeze with factor 1; FillCurrentFloorWithIce also pins which word
		// stays out of the ice on them.
		if (_sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 5 && !_sp.playingDailyPuzzle) {
			_currDiffIceFactor = 1f;
		} else if (_sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 6 && !_sp.playingDailyPuzzle) {
			_currDiffIceFactor = 1;
		}

		if (!levelExists) {// generating new level
			MyDebug.Log("MGM: level didn'y loaded, generating");

			if (_sp.playingDailyPuzzle) {
				_sp.StartDPLevelTimerToSolve ();
				MyDebug.Log("MGM: Resetting DP timer to solve");
			}
				
			// Tutorial levels come from fixed templates and keep template colors; other levels are
			// generated, colored anew and then shuffled within floors.
			int tutorialIndex = _sp.TutorialLevelIndex ();
			if (tutorialIndex >= 0) {
				LoadLevelForTutorial (tutorialIndex);
				GenerateLoadedLevel ();
				FillGameFieldColors (false);
			} else {
				if (!_sp.playingDailyPuzzle) {
					Toolbox.Instance.facebookManager.RegisterEventLevelStarted (_sp.CurrentLevelPack, _sp.CurrentLevel);
				} else {
					Toolbox.Instance.facebookManager.RegisterEventLevelDailyStarted (_sp.PlayingDailyPuzzleDayNumber);
				}
				// Order matters: colors need the generated words and positions, and the shuffle
				// moves words, positions and colors together, so it runs after both; saving
				// follows the shuffle so a reload keeps the same order.
				GenerateNewLevel ();
				FillGameFieldColors (true);
				MyDebug.Log("MGM: Generated new level filled with colors");
				RandomizeWordsOrderOnFloors ();
			}
				
			if (saveAndLoadLevels) {
				_sp.SaveLevelData (_wordsOnThisLevel, _colorsOnThisLevel, _positionsOnThisLevel, _wordsOnFloorsNumber, _sp.CurrentLevelPack, _sp.CurrentLevel, _sp.playingDailyPuzzle);
			}
			_wordsOnLevelLeft = _wordsOnThisLevel.Count;
		} else {
			// Restores the floor the player had reached; words left are those of that floor and
			// the floors below it. With saved floor 1 and per-floor counts [3, 2, 4], 3 + 2 = 5
			// words remain and the 4 words of floor 2 count as solved; with -1 every word remains
			// and the loop adds nothing.
			_loadedCurrentFloor = _sp.RetrieveFloorNumberData (_sp.CurrentLevelPack, _sp.CurrentLevel, _sp.playingDailyPuzzle);
			_sp.LoadIceDataCacheFromDisk ();
			MyDebug.Log("MGM: level loaded,  will be generated from load");
			GenerateLoadedLevel ();
			MyDebug.Log("MGM: level from load generated");
			FillGameFieldColors (false);
			MyDebug.Log("MGM: colors from load filled");

			// calculate words left

			if (_loadedCurrentFloor != -1) {
				_wordsOnLevelLeft = 0;
			} else {
				_wordsOnLevelLeft = _wordsOnThisLevel.Count;
			}


			for (int i = 0; i <= _loadedCurrentFloor; i++) {
				_wordsOnLevelLeft += _wordsOnFloorsNumber [i];
			}
		}
		_rewardedWords = _sp.RetrieveRewardedWords (_sp.CurrentLevel, _sp.CurrentLevelPack, _sp.currentLanguage, _sp.playingDailyPuzzle);
		if (_loadedCurrentFloor > -1) {
			numberOfWordsOnLevel = _wordsOnThisLevel.Count;
		} else {
			numberOfWordsOnLevel = _wordsOnThisLevel.Count;
		}
	}

	/// <summary>
	/// Rebuilds the grid from saved words: letter j of word i goes to that word's j-th cell, and
	/// letters on floors above the saved floor are skipped because they were solved. Words sharing
	/// a cell raise its numberOf again, restoring stacked bones.
	/// </summary>
	void GenerateLoadedLevel(){
		for (int i = 0; i < _positionsOnThisLevel.Count; i++) {
			List<SerializableVector3> posOnWord = _positionsOnThisLevel [i];
			for (int j = 0; j < posOnWord.Count; j++) {
				SerializableVector3 pos = posOnWord [j];
				if (_loadedCurrentFloor > -1 && (int) pos.z  > _loadedCurrentFloor) {
					continue;
				}

				AddSymbolToGameField (_wordsOnThisLevel [i] [j], pos);
			}
		}
		MyDebug.Log("MGM: Loaded level generated and added to gamefield");
	}

	/// <summary>
	/// For each floor, splits its cells into words: choose a length, choose a start cell, then walk
	/// through neighbours placing one letter per cell, accepting a cell only if the still-free
	/// cells stay connected. A letter with no acceptable neighbour wipes the floor and starts it
	/// over.
	/// </summary>
	void GenerateNewLevel(){
		int badNum = 0;

		// Budget of letters that may be stacked onto an already placed bone, shared by all floors
		// of the level.
		int multipleCharsPerLevelLeft = _currMaxMultipleCharsPerLevel;

		_wordsOnFloorsNumber = new List<int> ();

		bool keywordAdded = false;
		for (int floor = 0; floor < _posList.Count; floor++) {
			bool goodSplit;
			List<string> wordsOnFloor;
			List<List<SerializableVector3>> posesOfWordsOnFloor = new List<List<SerializableVector3>> ();
			do {
				wordsOnFloor = new List<string> ();
				goodSplit = true;
				posesOfWordsOnFloor.Clear ();
				// Fresh copy of the floor's cells per attempt; cells leave it as letters are
				// placed.
				List<SerializableVector3> localPosList = new List<SerializableVector3> (_posList[floor]);

				List<SerializableVector3> usedPositions = new List<SerializableVector3> ();
				while (localPosList.Count > 0) {
					List<SerializableVector3> createdPoses = new List<SerializableVector3>();

					bool oneWordLeft = false;

					// Word length: the remaining cells, capped at 7 and at the level maximum.
					int possibleWordLength = localPosList.Count;

					if(possibleWordLength > 7){
						possibleWordLength = 7;
					}

					if(possibleWordLength > _currMaxWordLength){
						possibleWordLength = _currMaxWordLength;
					}

					// When the remaining cells fit exactly one word, no split adjustment is made
					// and no stacking is attempted for it.
					if(localPosList.Count == possibleWordLength){
						oneWordLeft = true;
					}
					// Splits that would strand a small remainder are shortened. With a cap of 5
					// and 8 cells left the word gets 4, leaving 4; with a cap of 7 and 10 cells
					// left it gets 6, again leaving 4.
					if (!oneWordLeft) {
						if (possibleWordLength == 5 && localPosList.Count == 8) {
							possibleWordLength = 4;
						}else if(possibleWordLength == 6 && localPosList.Count == 9){
							possibleWordLength = 5;
						}else if(possibleWordLength == 7 && localPosList.Count == 10){
							possibleWordLength = 6;
						}else if(possibleWordLength == 7 && localPosList.Count == 9){
							possibleWordLength = 5;
						}else if(possibleWordLength == 6 && localPosList.Count == 8){
							possibleWordLength = 4;
						}else if(localPosList.Count - possibleWordLength < 3){// if more than 2 bones will left
							// Shrinks step by step until exactly 3 cells would remain: 6 cells and
							// length 5 leave 1, so the length drops to 4 and then 3, where 3 cells
							// remain; a length of 0 also stops the loop.
							for (; localPosList.Count - possibleWordLength != 3 && possibleWordLength > 0; possibleWordLength--) {

							}
						}
					}

					string newWord;

					// The keyword is used once per level, never as the first word of its floor,
					// only when its length matches the chosen one and it is not already among the
					// words.
					if(!keywordAdded && _keyword != "-" && _keyword.Length == possibleWordLength && wordsOnFloor.Count > 0 && !wordsOnFloor.Contains(_keyword) && !_wordsOnThisLevel.Contains(_keyword)){
						newWord = _keyword.ToUpper();
						keywordAdded = true;
					}else{
						// Draws random words of this length within the level's lexical difficulty
						// range until one is new on both the floor and the level; the loop has no
						// other exit.
						do {
							newWord = _wordsDBManager.GetWordWithLexxDiff (possibleWordLength, _currDiffLexxMin, _currDiffLexxMax);
						} while(wordsOnFloor.Contains (newWord) || _wordsOnThisLevel.Contains(newWord));
					}

					char[] curWordChars = newWord.ToCharArray();
					wordsOnFloor.Add (newWord);
					createdPoses.Clear ();

					Vector3 prevTopPos = new Vector3 (-1, -1, -1);

					// Puts the preferred start cells first for the level's direction mode.
					MoveFreePositionsAsDifficalt (localPosList);
					// Tries start cells from the front; each rejected one goes back to the end of
					// the list, until removing the chosen one leaves the rest connected.
					do {

						if (!prevTopPos.Equals (new Vector3 (-1, -1, -1))) {
							usedPositions.Remove (prevTopPos);
							localPosList.Add (prevTopPos);
						}
						prevTopPos = localPosList.First ();
						usedPositions.Add(prevTopPos);
						
						localPosList.Remove (prevTopPos);
					} while(!CheckFloorNotSplittingByFill(localPosList));
					// The first letter goes on the accepted start cell, which is the last entry
					// added to usedPositions.
					AddSymbolToGameField (curWordChars[0], usedPositions[usedPositions.Count - 1]);
					SerializableVector3 prevPos = usedPositions[usedPositions.Count - 1];
					createdPoses.Add (prevPos);

					for (int i = 1; i < curWordChars.Length; i++) {
						
						List<SerializableVector3> nearPos;
						// While the stacking budget lasts and this is not the last word of the
						// floor, cells already used on this floor that hold the same letter are
						// also candidates.
						if (multipleCharsPerLevelLeft > 0 && !oneWordLeft) {
							nearPos = GetNearPositionsWithMultiple (curWordChars [i], prevPos, localPosList, usedPositions);// get locations where to place bone
						} else {
							nearPos = GetNearPositions (prevPos, localPosList);// get locations where to place bone
						}
						// Candidate order after these three steps: occupied (stacking) cells
						// first, then the ones the direction mode prefers, otherwise random.
						Shuffle (nearPos);
						MoveToStartAsDifficalt (nearPos, prevPos);
						MoveOccupaedToStart (nearPos);

						bool found = false;

						// Occupied candidates are refused when this word already uses them or they
						// already hold _maxCharsOnBone letters.
						foreach (SerializableVector3 p in nearPos) {
							// if this spot in gameField occupied and and already included in this word - skip it
							if (_gameField[(int)p.x, (int)p.y, (int)p.z].occupied && createdPoses.Contains(p)) {
								continue;
							}
							// if this spot in gameField occupied and max chars on bone limit reached - skip it
							if(_gameField[(int)p.x, (int)p.y, (int)p.z].occupied && _gameField[(int)p.x, (int)p.y, (int)p.z].numberOf >= _maxCharsOnBone){
								continue;
							}

							// Remove returns false for an occupied cell since it is no longer in
							// the free list; it is only put back if it was actually taken out.
							bool removed = localPosList.Remove (p);

							usedPositions.Add(p);
							// The cell is kept only if the free cells still form one connected
							// region; otherwise both lists are restored and the next candidate is
							// tried.
							bool goodFloorSplit = CheckFloorNotSplittingByFill (localPosList);
							if (goodFloorSplit) {
								prevPos = p;
								createdPoses.Add (prevPos);
								// Occupancy is tested before the letter is written, so only a
								// stacked placement spends the budget.
								if (_gameField[(int)p.x, (int)p.y, (int)p.z].occupied) {
									multipleCharsPerLevelLeft--;
								}
								AddSymbolToGameField (curWordChars [i], prevPos);
								found = true;
								break;
							} else {
								if(removed)
									localPosList.Add (p);
								usedPositions.Remove (p);
							}


						}
						// No neighbour accepted this letter, so the whole split of this floor
						// fails.
						if (!found) {
							goodSplit = false;
							break;
						}

					}
					// When a letter cannot be placed, the whole floor in the model is wiped and
					// the outer do-while regenerates every word on this floor. Words already
					// accepted on earlier floors stay as they are; a keyword wiped with this floor
					// may be placed again.
					if (!goodSplit) {
						if (wordsOnFloor.Contains (_keyword.ToUpper ())) {
							keywordAdded = false;
						}
						PrepareFloorOnGameFieldWithBones (floor);
						// badNum only feeds the log of failed attempts.
						badNum++;
						break;
					} else {
						posesOfWordsOnFloor.Add (createdPoses);
					}
				}


			} while(!goodSplit);

			// get number of bad attempts
			MyDebug.Log (badNum + " bad tryes to make level");

			// Accepted floors append in order, so words stay grouped by floor and
			// _wordsOnFloorsNumber gives each group's size.
			_wordsOnThisLevel.AddRange (wordsOnFloor);
			_positionsOnThisLevel.AddRange (posesOfWordsOnFloor);
			_wordsOnFloorsNumber.Add (wordsOnFloor.Count);
		}
		MyDebug.Log("MGM: Level generated, "+_wordsOnThisLevel.Count + " words");
	}

	/// <summary>
	/// Shuffles words within each floor's block only, swapping words, positions and colors
	/// together. With per-floor counts [3, 2], indexes 0 to 2 shuffle among themselves and 3 to 4
	/// among themselves.
	/// </summary>
	void RandomizeWordsOrderOnFloors(){
		if (!randomizeWordsOrder) {
			return;
		}
		int wordsCounted = 0;

		for (int f = 0; f < _wordsOnFloorsNumber.Count; f++) {
			int wordsOnFloor = _wordsOnFloorsNumber [f];
			int endPos = wordsOnFloor + wordsCounted;

			while (endPos > wordsCounted) {
				endPos--;
				// Random.Range with int arguments excludes the upper bound, so randomPos stays
				// inside this floor's block.
				int randomPos = UnityEngine.Random.Range (wordsCounted, wordsOnFloor + wordsCounted);
				if (endPos == randomPos) {
					continue;
				}
				// swap words
				string wordCopy = _wordsOnThisLevel [randomPos];
				_wordsOnThisLevel [randomPos] = _wordsOnThisLevel [endPos];
				_wordsOnThisLevel [endPos] = wordCopy;

				// swap positions
				List<SerializableVector3> positionsCopy = _positionsOnThisLevel [randomPos];
				_positionsOnThisLevel [randomPos] = _positionsOnThisLevel [endPos];
				_positionsOnThisLevel [endPos] = positionsCopy;

				// swap colors
				List<Constants.BoneColor> colorsCopy = _colorsOnThisLevel [randomPos];
				_colorsOnThisLevel [randomPos] = _colorsOnThisLevel [endPos];
				_colorsOnThisLevel [endPos] = colorsCopy;
			}
			wordsCounted += wordsOnFloor;

		}

		MyDebug.Log("MGM: Words randomized");
	}

	void LoadBasicPosListForTutorial(int tutorialIndex){
		_posList = DifficaltTemplates.tutorPosList [tutorialIndex];
	}

	/// <summary>
	/// Takes positions, colors and per-floor counts from the tutorial templates and fills words
	/// from localized terms numbered from the end: with 3 words, word 0 reads term index 2 and word
	/// 2 reads index 0. On level 7 the keyword replaces the first word after the first whose cell
	/// count matches its length.
	/// </summary>
	void LoadLevelForTutorial(int tutorialIndex){
		_positionsOnThisLevel = DifficaltTemplates.tutorPositions[tutorialIndex];
		_colorsOnThisLevel = DifficaltTemplates.tutorColors [tutorialIndex].ToList ();
		_wordsOnFloorsNumber = DifficaltTemplates.tutorWordsOnFloor [tutorialIndex];

		_wordsOnThisLevel.Clear ();
		PrepareKeyWord ();
		bool addedKeyWord = false;
		for (int i = 0; i < _positionsOnThisLevel.Count; i++) {

			if (_sp.CurrentLevel == 7 && !addedKeyWord && _keyword != string.Empty && _keyword.Length == _positionsOnThisLevel[i].Count && i != 0) {
				_wordsOnThisLevel.Add (_keyword.ToUpper ());
				addedKeyWord = true;
				continue;
			}

			int p = _sp.CurrentLevelPack;
			int l = _sp.CurrentLevel;
			int n = (_positionsOnThisLevel.Count-1) - i;
			string term = "Tutorial/LvlWord" + p +"-" + l + "-" + n;
			MyDebug.Log ("MGM: Tutorial term " + term);
			string strToAdd = LocalizationManager.GetTranslation (term).ToUpper();
			_wordsOnThisLevel.Add (strToAdd);
		}
	}

	/// <summary>
	/// The local flag is true when nothing was loaded; the method returns its negation, so the
	/// caller gets true only after RetrieveLevelData succeeds. Regular levels also require
	/// saveAndLoadLevels; the daily puzzle is stored under pack 0, level 0.
	/// </summary>
	bool LoadSavedGameLevelIfNeeded(){
		bool levelExists = true;
		if (!_sp.playingDailyPuzzle) {
			if (_sp.IfCurrentLevelSaved() && saveAndLoadLevels) {
				levelExists = false;
			} else {
				levelExists = true;
			}

			if (!levelExists) {
				bool successLoaded = _sp.RetrieveLevelData (_sp.CurrentLevelPack, _sp.CurrentLevel, out _wordsOnThisLevel, out _colorsOnThisLevel, out _positionsOnThisLevel, out _wordsOnFloorsNumber, false);
				if (!successLoaded) {
					levelExists = true;
				}
			}
		} else {
			if (_sp.IfDaylyPuzzleLevelSaved ()) {
				levelExists = false;
			} else {
				levelExists = true;
			}

			if (!levelExists) {
				MyDebug.Log ("Loading daily puzzle from save");
				bool successLoaded = _sp.RetrieveLevelData (0, 0, out _wordsOnThisLevel, out _colorsOnThisLevel, out _positionsOnThisLevel, out _wordsOnFloorsNumber, true);
				if (!successLoaded) {
					levelExists = true;
				}
			}
		}

		return !levelExists;
	}

	/// <summary>
	/// Each saved letter cell must appear in the bundled layout of its floor, and a word with no
	/// cells fails the check; an empty saved level passes.
	/// </summary>
	bool CheckIfSavedLevelSameAsBundled(){
		for (int w = 0; w < _positionsOnThisLevel.Count; w++) {// for each word on saved level
			if (_positionsOnThisLevel [w].Count == 0) {
				return false;
			}
			for (int ch = 0; ch < _positionsOnThisLevel [w].Count; ch++) {//for each bone on the word
				SerializableVector3 pos = _positionsOnThisLevel [w] [ch];//positions of a word
				bool found = false;
				int floor = (int)pos.z;
				for (int p = 0; p < _posList [floor].Count; p++) {// for floor positions in bundle
					SerializableVector3 curPos = _posList [floor] [p];
					if (pos.x == curPos.x && pos.y == curPos.y && pos.z == curPos.z) {
						found = true;
						break;
					}
				}
				if (!found) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Runs after a solved word leaves the floor unchanged. With one word left all ice melts;
	/// without a stored order a random unsolved word melts; otherwise the stored order is used,
	/// skipping words already solved.
	/// </summary>
	void ClearIceOnWordIfNeeded(){
		bool iceOnWordCleared = false;

		if (_wordsOnFloorLeft == 1) {// clear ice on all words if there is last word to remove
			iceOnWordCleared = ClearAllIce ();
		} else if(_currentFloorIceRemoveSeq == null || _currentFloorIceRemoveSeq.Count == 0){// old method for saved or initially bundled games

			iceOnWordCleared = ClearIceOldMethod (iceOnWordCleared);
		} else {
			// Drops leading entries already solved. With order [2, 0, 1] and word 2 solved, 2 is
			// removed, word 0 melts and leaves the order, and [1] remains.
			int firstopen = _currentFloorIceRemoveSeq [0];
			while (_solvedWordsOnTheFloorIndexes.Contains (firstopen)) {
				_currentFloorIceRemoveSeq.Remove (firstopen);
				if (_currentFloorIceRemoveSeq.Count > 0) {
					firstopen = _currentFloorIceRemoveSeq [0];
				} else {
					firstopen = -1;
					break;
				}
			}
			if (firstopen != -1) {
				_currentFloorIceRemoveSeq.Remove (firstopen);
				// Maps the floor index to a level index through the word's text, using the first
				// equal word on the level.
				int indexOnLevel = _wordsOnThisLevel.IndexOf (_wordsOnFloor [firstopen]);
				List<SerializableVector3> wordPositions = _positionsOnThisLevel [indexOnLevel];
				for (int f = 0; f < wordPositions.Count; f++) {
					SerializableVector3 pos = wordPositions [f];

					for (int i = 0; i < _bonesOnGameField.Count; i++) {
						BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
						if (!bc.underIce) {
							continue;
						}
						SerializableVector3 cPos = (SerializableVector3)bc.gameFieldCoords;

						if (cPos.z == pos.z && cPos.x == pos.x && cPos.y == pos.y) {
							bc.boneIce.GetComponent<Animator> ().SetTrigger ("Disappear");
							iceOnWordCleared = true;
							bc.underIce = false;
							wordsView.DeIceCharWithPosition (cPos, false);

							break;
						}
					}
				}
			}
			// If the chosen word had no iced bones, a random unsolved word is tried instead.
			if (!iceOnWordCleared) {
				iceOnWordCleared = ClearIceOldMethod (iceOnWordCleared);
			}
		}
		if (iceOnWordCleared) {
			Toolbox.Instance.soundManager.PlayBoneDefreezeSound ();
		}
	}

	/// <summary>
	/// Picks one unsolved word of the current floor at random, whether or not it has ice, and melts
	/// each iced bone on its cells; returns the incoming flag, or true if anything melted.
	/// </summary>
	bool ClearIceOldMethod(bool isIceCleared){
		List<List<SerializableVector3>> posOnFloorList = new List<List<SerializableVector3>>();

		for (int i = 0; i < _positionsOnThisLevel.Count; i++) {
			int floor = (int)_positionsOnThisLevel [i] [0].z;
			if (floor == _currentFloor && !_solvedWordsOnTheFloorIndexes.Contains (wordsView.GetFloorIndexOfWord (_wordsOnThisLevel [i]))) {
				posOnFloorList.Add (_positionsOnThisLevel [i]);
			}
		}
		if (posOnFloorList.Count > 0) {
			// choose word to defreeze 
			int n = UnityEngine.Random.Range (0, posOnFloorList.Count);

			for (int p = 0; p < posOnFloorList [n].Count; p++) {
				SerializableVector3 pos = posOnFloorList [n] [p];
				for (int i = 0; i < _bonesOnGameField.Count; i++) {
					BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
					if (!bc.underIce) {
						continue;
					}
					SerializableVector3 cPos = (SerializableVector3)bc.gameFieldCoords;
					if (cPos.z == pos.z && cPos.x == pos.x && cPos.y == pos.y) {
						bc.boneIce.GetComponent<Animator> ().SetTrigger ("Disappear");
						isIceCleared = true;
						bc.underIce = false;
						wordsView.DeIceCharWithPosition (cPos, false);
					}
				}

			}
		}
		return isIceCleared;
	}

	/// <summary>
	/// Melts every iced bone still in play and reports whether any existed.
	/// </summary>
	bool ClearAllIce(){
		bool isIceCleared = false;

		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			if (!bc.underIce) {
				continue;
			}
			bc.boneIce.GetComponent<Animator> ().SetTrigger ("Disappear");
			isIceCleared = true;
			bc.underIce = false;
			wordsView.DeIceCharWithPosition (bc.gameFieldCoords, false);
		}

		return isIceCleared;
	}

	/// <summary>
	/// Chooses and applies ice for the current floor, or restores the choice saved for it. When
	/// choosing, only Stone bones holding one letter freeze, and one word is left out of the
	/// freezing order.
	/// </summary>
	void FillCurrentFloorWithIce(){
		posesToIce.Clear ();
		// The removal order of an earlier floor or level does not carry over to this floor.
		_currentFloorIceRemoveSeq = null;
		if (_currDiffIceFactor == 0) {
			return;
		}
		bool frozen = false;

		// Null means no ice was ever chosen for this floor.
		int[] alreadyFrozenBones = _sp.RetrieveIceFloorData (_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, _sp.playingDailyPuzzle);
		if (alreadyFrozenBones == null) {
			int bonesOnFloor = 0;
			float iceFactor = _currDiffIceFactor;

			// calculate number of bones on level and bones to ice on this floor
			List<List<SerializableVector3>> wordPositionsListOnFloor = new List<List<SerializableVector3>> ();
			for (int i = 0; i < _positionsOnThisLevel.Count; i++) {
				int floor = (int)_positionsOnThisLevel [i] [0].z;
				if (floor == _currentFloor) {
					wordPositionsListOnFloor.Add (_positionsOnThisLevel [i]);
					bonesOnFloor += _positionsOnThisLevel [i].Count;
				}
			}

			// Truncated toward zero: 12 bones at factor 0.3 give 3.6, so at most 3 bones freeze.
			int bonesToIce = (int)(bonesOnFloor * iceFactor);

			// This word gets no ice; on pack 0 levels 6 and 5 it is pinned to indexes 1 and 0, the
			// same indexes GetFirstNonSolvedWordOnCurrentFloorIndex returns there before any word
			// is solved.
			int wordToExcludeFromIce = UnityEngine.Random.Range (0, wordPositionsListOnFloor.Count);

			if (wordPositionsListOnFloor.Count > 1 && !_sp.playingDailyPuzzle && _sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 6) {
				wordToExcludeFromIce = 1;
			}

			if (wordPositionsListOnFloor.Count > 1 && !_sp.playingDailyPuzzle && _sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 5) {
				wordToExcludeFromIce = 0;
			}

			List<int> usedWords = new List<int> ();// save words indexes in ice order freezing

			// create words ice order queue, + all except excluded
			for (int i = 0; i < wordPositionsListOnFloor.Count; i++) {
				if (i == wordToExcludeFromIce) {
					continue;
				}
				usedWords.Add (i);
			}

			Shuffle (usedWords);

			// freezing finally
			for (int ioi = 0; ioi < usedWords.Count; ioi++) {
				// Walks words in shuffled order and their cells in order, freezing only Stone
				// bones with a single letter, so fewer than bonesToIce may freeze. Each frozen
				// bone's index is saved as it freezes.
				if (bonesToIce <= 0) {
					break;
				}
				int ii = usedWords [ioi];
				for (int iii = 0; iii < wordPositionsListOnFloor [ii].Count; iii++) {
					if (bonesToIce <= 0) {
						break;
					}
					SerializableVector3 pos = wordPositionsListOnFloor [ii] [iii];
					for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
						if (_currentFloorBoneControllersCache[i].GetComponent<ChangeSpriteController>().BoneColor != Constants.BoneColor.Stone) {
							continue;
						}
						BoneController bc = _currentFloorBoneControllersCache [i];
						if (bc.Kolvo > 1) {
							continue;
						}
						Vector3 cPos = bc.gameFieldCoords;
						if (cPos.z == pos.z && cPos.x == pos.x && cPos.y == pos.y) {
							bonesToIce--;
							frozen = true;
							bc.underIce = true;

							bc.boneIce.SetActive (true);
							bc.boneIce.GetComponent<Animator> ().SetInteger ("IceType", UnityEngine.Random.Range (1, 4));
							posesToIce.Add (cPos);
							if (saveAndLoadLevels) {
								_sp.SaveIceFloorData (_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, bc.index, _sp.playingDailyPuzzle);
							}
							break;
						}
					}
				}
			}

			// The order is shuffled again, so melting order is independent of freezing order; its
			// entries are floor indexes because wordPositionsListOnFloor is built in the same
			// level order as _wordsOnFloor.
			if (frozen) {
				Shuffle (usedWords);
				_sp.SaveIceRemoveSeqData (_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, usedWords, _sp.playingDailyPuzzle);
				_currentFloorIceRemoveSeq = usedWords;
			}

			// after freezing finished save nothing , if != fzn[1] == -1
			if (saveAndLoadLevels && !frozen) {
				// Stores -1 in place of a bone index; bone indexes count up from 0, so restoring
				// this entry freezes no bone.
				_sp.SaveIceFloorData (_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, -1, _sp.playingDailyPuzzle);
			}
		} else {
			// load bones indexes and freeze bone controllers with that indexes
			for (int i = 0; i < alreadyFrozenBones.Length; i++) {
				// Restores ice by bone index; the ice look is picked at random again.
				for (int j = 0; j < _bonesOnGameField.Count; j++) {
					BoneController bc = _bonesOnGameField [j].GetComponent<BoneController> ();
					if (bc.index == alreadyFrozenBones [i]) {
						frozen = true;
						bc.underIce = true;
						bc.boneIce.SetActive (true);
						bc.boneIce.GetComponent<Animator> ().SetInteger ("IceType", UnityEngine.Random.Range (1, 4));
						Vector3 cPos = bc.gameFieldCoords;
						posesToIce.Add (cPos);
						break;
					}
				}
			}
			//load floor removing order
			_currentFloorIceRemoveSeq = _sp.RetrieveIceRemoveSeqData(_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, _sp.playingDailyPuzzle);
		}

		if (frozen) {
			Toolbox.Instance.soundManager.PlayBoneFreezeSound ();
		}
	}

	/// <summary>
	/// Bomb time grows with the floors already cleared above; _posList.Count is the floor count.
	/// With 3 floors and play on floor 0, 2 floors have passed, so a BombFloorOffsetTime of 5 adds
	/// 10 seconds, plus a random -2 to +2 per bomb.
	/// </summary>
	void StartCurrentFloorBombTimersAndTick(){
		int wordsInLevel = _posList.Count;

		int floorPassed = wordsInLevel-(_currentFloor + 1);
		int addTime = floorPassed * _sp.BombFloorOffsetTime;

		bool needTick = false;

		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			if (_bonesOnGameField [i].GetComponent<ChangeSpriteController> ().BoneColor == Constants.BoneColor.Black) {// look for bomb (black) bones

				// random from -2 to +2 seconds of time added to bomb time before explode
				int randomTime = UnityEngine.Random.Range (-2, 3);
				BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
				if (bc.gameFieldCoords.z == _currentFloor) {
					needTick = true;
					bc.StartTimer (_currDiffBombTime+addTime + randomTime);
				}
			}
		}
		if (needTick) {
			StartBombTickSound ();
		}
	}

	/// <summary>
	/// Restarts only the tick sound for a floor whose bombs are already running; their timers are
	/// left alone.
	/// </summary>
	void StartCurrentFloorBombTickIfNeeded(){
		int wordsInLevel = _posList.Count;

		bool needTick = false;

		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			if (_bonesOnGameField [i].GetComponent<ChangeSpriteController> ().BoneColor == Constants.BoneColor.Black) {// look for bomb (black) bones
				BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
				if (bc.gameFieldCoords.z == _currentFloor) {
					needTick = true;
				}
			}
		}
		if (needTick) {
			StartBombTickSound ();
		}
	}

	/// <summary>
	/// With new colors, each word draws a color template within its floor's remaining color points,
	/// and the points reset when the word list reaches another floor. If a floor has 5 points and
	/// its first word uses 3, the next word may spend at most 2.
	/// </summary>
	void FillGameFieldColors(bool needNewColors){
		if (needNewColors) {
			_colorsOnThisLevel.Clear ();
			int prevFloor = -1;
			int colorPointsCount = 0;

			for (int i = 0; i < _wordsOnThisLevel.Count; i++) {
				string curWord = _wordsOnThisLevel [i];


				int pointsUsed;

				int floor = (int)( _positionsOnThisLevel [i][0].z);
				if (floor != prevFloor) {
					prevFloor = floor;
					colorPointsCount = _levelsDBManager.GetColorPointsForFloor (floor, _sp.playingDailyPuzzle);
				}

				Constants.BoneColor[] array = GetArrayOfColorsForWord (curWord, colorPointsCount, out pointsUsed);
				List<Constants.BoneColor> list = new List<Constants.BoneColor> ();
				for (int j = 0; j < array.Length; j++) {
					list.Add (array [j]);
				}
				colorPointsCount -= pointsUsed;

				_colorsOnThisLevel.Add (list);
			}
		}

		// Applies colors to the grid, skipping floors above a loaded floor. Stacked cells are
		// forced to Stone because several words share them, and on a new level each single cell
		// becomes a bomb with probability _currDiffBombFactor, replacing any template color.
		for (int i = 0; i < _positionsOnThisLevel.Count; i++) {
			if (_loadedCurrentFloor > -1) {
				if ((int)(_positionsOnThisLevel [i] [0].z) > _loadedCurrentFloor) {
					continue;
				}
			}
			List<SerializableVector3> posList = _positionsOnThisLevel [i];
			for (int j = 0; j < posList.Count; j++) {
				SerializableVector3 v = posList [j];

				if (_gameField [(int)v.x, (int)v.y, (int)v.z].numberOf > 1) {
					_colorsOnThisLevel [i] [j] = Constants.BoneColor.Stone;
				} else if(needNewColors) {
					float randomNumber = UnityEngine.Random.value;
					if (randomNumber < _currDiffBombFactor) {
						_colorsOnThisLevel [i] [j] = Constants.BoneColor.Black;
					}
				}
				_gameField [(int)v.x, (int)v.y, (int)v.z].color = _colorsOnThisLevel [i] [j];
			}
		}
	}

	/// <summary>
	/// Spawns one bone per cell of the floors in play, scanning each floor from the top row down
	/// and left to right, so reveal order follows that scan.
	/// </summary>
	void FillGameFieldViewMultiBones(){
		int bonesCounter = 0;

		_sp.gameState = Constants.GameState.RevealingBones;

		float delay = 0;

		int floorNumber;
		// A fresh level spawns all floors; a loaded one only floors up to the saved floor.
		if (_loadedCurrentFloor == -1) {
			floorNumber = _posList.Count;
		} else {
			floorNumber = _loadedCurrentFloor+1;
		}

		// The total covers all floors even when some are skipped, so the awarded score and the
		// reveal pace do not depend on how far the level was played.
		int bonesNumber = 0;
		for (int i = 0; i < _posList.Count; i++) {
			for (int j = 0; j < _posList [i].Count; j++) {
				bonesNumber++;
			}
		}

		_numberOfAllChars = bonesNumber;

		SetBoneAppearDelay (bonesNumber);

		// create bone structure
		for (int zi = 0; zi < floorNumber; zi++) {
			List<SerializableVector3> curSerVec = _posList [zi];

			for (int yi = _boneReferenceGridSize-1; yi >=0; yi--) {
				for (int xi = 0; xi < _boneReferenceGridSize; xi++) {

					if (curSerVec.Contains (new Vector3 (xi, yi, zi))) {// zero floor coordinates will be lefttop - crossed
						int index = curSerVec.IndexOf (new Vector3 (xi, yi, zi));
						Vector3 pos = GetWorldLocalPositionForBoneLogicCoords (curSerVec[index]);

						char symbol = _gameField [(int)curSerVec [index].x, (int)curSerVec [index].y, zi].symbol;
						int kolvo = _gameField [(int)curSerVec [index].x, (int)curSerVec [index].y, zi].numberOf;
						Constants.BoneColor color = _gameField [(int)curSerVec [index].x, (int)curSerVec [index].y, zi].color;

						GameObject g = Instantiate (bonePrefab);
						g.transform.parent = bonesContainer;
						g.transform.localPosition = pos;
						// Negates local z so the bone's depth runs opposite to its floor number.
						g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, -g.transform.localPosition.z);

						BoneController bc = g.GetComponent<BoneController> ();
						bc.Symbol = symbol;
						bc.Kolvo = kolvo;
						// set color
						bc.GetComponent<ChangeSpriteController> ().BoneColor = color;

						// set shadow and light box color
						Transform shadow = g.transform.Find ("Shadow");
						shadow.GetComponent<ChangeSpriteController> ().BoneColor = color;

						Transform lightBox = g.transform.Find ("LightBox");
						lightBox.GetComponent<ChangeSpriteController> ().BoneColor = color;

						Color col = shadow.GetComponent<SpriteRenderer>().color;
						if (g.transform.localPosition.z == 0) {
							col.a = 1;
						} else {
							col.a = 1;
						}
						shadow.GetComponent<SpriteRenderer>().color = col;

						g.name = "Bone_" + bonesCounter;
						bc.gameFieldCoords = new Vector3 (curSerVec [index].x, curSerVec [index].y, zi);
						bc.index = bonesCounter;
						bc.numberOfBonesAtStart = bonesNumber;

						bonesCounter++;

						// layers assign
						g.GetComponent<SpriteRenderer>().sortingOrder = (12-(int)bc.gameFieldCoords.y) * 5 + (int)pos.z * 12 * 5;
						bc.defBoneOrderInLayer = g.GetComponent<SpriteRenderer>().sortingOrder;
						bc.UpdateChildrenSortingOrder();
						_bonesOnGameField.Add (g);

						// Each bone's reveal starts _boneAppearDelay after the previous one; the
						// second argument is how many spawned floors lie above it.
						bc.AnimateRevealWithDelay (delay, floorNumber - (zi + 1));
						delay += _boneAppearDelay;
					}
				}
			}
		}

		// Play begins only after the last bone's reveal delay; until then the state stays
		// RevealingBones.
		Invoke ("SetAfterRevealGameState", delay);
	}

	/// <summary>
	/// Reads the primary pointer each frame. While it is held, a selection is started, extended,
	/// trimmed or ended; on release the gesture mode is settled and the word may be finished; the
	/// character strip refreshes only when the stack changed.
	/// </summary>
	void InputProcessing(){

		if(_tutorialManager.currentTutorialStep != Constants.TutorialStep.TutorialEnded && _tutorialManager.TutorialLightAnimatorActive()){
			return;
		}

		bool wordChanged = false;

		if (Input.GetMouseButton (0) && _tutorialManager.currentTutorialStep != Constants.TutorialStep.Level_4_LightLevelsButton) {
			// A mode left over in WaitingTurn is closed first, so a new press starts from
			// NoSelection.
			if(_sp.gameState == Constants.GameState.WaitingTurn && _selectionMode != SelectingMode.NoSelection){
				SelectionFinished ();
			}
			// A frozen bone only vibrates; any other bone starts the selection with its mode still
			// NotDefined.
			if(!_touchOnBonesDisabled && _sp.gameState == Constants.GameState.WaitingTurn && _selectionMode == SelectingMode.NoSelection){
				BoneController bc = GetTouchingBone ();
				_lastTouchedBC = bc;
				if (bc != null && bc.underIce) {
					bc.Vibro ();
				} else if (bc != null) {
					_sp.gameState = Constants.GameState.SelectingBones;
					_boneControllersStack.Add (bc);
					bc.GetUp ();

					_selectionMode = SelectingMode.NotDefined;

					StartBoneHotspotsAnimating ();
					wordChanged = true;
				}
			}
			else if(!_touchOnBonesDisabled && _sp.gameState == Constants.GameState.SelectingBones){
				BoneController bc = GetTouchingBone ();
				if (bc != null && bc.underIce) {
					// bone cannot chosen as it is frozen - bzz
					bc.Vibro ();
				} else if (bc != null) {
					// A bone not yet in the stack is ignored once 7 are raised, the same cap
					// GenerateNewLevel puts on word length.
					if (!_boneControllersStack.Contains (bc)) {
						// if don't contains - add it if close with best last
						if (_boneControllersStack.Count == 7) {
							// player at max length, he has 7 chars and cant add more
							return;
						}

						Vector3 lastBCGLPos = _boneControllersStack [_boneControllersStack.Count - 1].gameFieldCoords;
						Vector3 currntBCGLPos = bc.gameFieldCoords;
						Vector3 distBCpos = currntBCGLPos - lastBCGLPos;
						// Adjacent means at most 2 grid units apart in x and y on the same floor:
						// from (4, 6), (6, 8) can be added but (7, 6) cannot.
						if (Mathf.Abs(distBCpos.x) <= 2 && Mathf.Abs(distBCpos.y) <= 2 && distBCpos.z == 0) {
							_boneControllersStack.Add (bc);
							bc.GetUp ();
							_lastUppedBoneThisTouch = bc;
							_lastTouchedBC = bc;
							// Dragging onto a second bone during the first press makes the
							// selection Continuous; in OneByOne mode a second addition within one
							// press does the same.
							if (_selectionMode == SelectingMode.NotDefined) {
								_selectionMode = SelectingMode.Continuous;
							}
							if (_selectionMode == SelectingMode.OneByOne && _touching) {
								_selectionMode = SelectingMode.Continuous;
							} else {
								_touching = true;
							}
							// The new arrow links the previous bone to this one, keeping arrow k
							// between bones k and k + 1.
							GameObject previousBone = _boneControllersStack [_boneControllersStack.Count - 2].gameObject;
							GameObject lightArrow = PlaceLightArrowBetweenBones (previousBone, bc.gameObject);
							_lightArrowStack.Add (lightArrow);
							wordChanged = true;
						}
						else if(_selectionMode == SelectingMode.OneByOne){
							// In tap mode a non-adjacent bone ends the selection and blocks
							// touches until release.
							SelectionFinished ();
							wordChanged = true;
							_touchOnBonesDisabled = true;
						}

					}
					else if(bc != _boneControllersStack[_boneControllersStack.Count-1]){
						// if it contains but not last - falldown all above it
						int index = _boneControllersStack.IndexOf (bc);
						// Touching an earlier bone of the stack drops every bone after it. With A,
						// B, C, D raised and B touched, C and D fall and arrows 1 and 2 (B to C, C
						// to D) are destroyed, leaving A, B and one arrow.
						for (int i = index + 1; i < _boneControllersStack.Count; i++) {
							_boneControllersStack [i].GetDown (false);
						}
						for (int i = index; i < _lightArrowStack.Count; i++) {
							Destroy (_lightArrowStack [i]);
						}
						_boneControllersStack.RemoveRange (index + 1, _boneControllersStack.Count - index - 1);
						_lightArrowStack.RemoveRange (index, _lightArrowStack.Count - index);
						wordChanged = true;
					}
					else if(_selectionMode == SelectingMode.OneByOne && _lastUppedBoneThisTouch == null){// THIS PART SHOULD BE LAST in if() OR ELSE IF
						// if it contains and it is last - falldown it
						int index = _boneControllersStack.IndexOf (bc);
						// Tapping the last bone again lowers it and removes the arrow leading to
						// it; a lone first bone has no arrow, and an empty stack ends the
						// selection.
						bc.GetDown (false);
						if (_lightArrowStack.Count > 0) {// doesnt work for first bone
							Destroy (_lightArrowStack [index - 1]);
							_lightArrowStack.RemoveAt (index - 1);
						}
						_boneControllersStack.Remove (bc);

						if (_boneControllersStack.Count == 0) {
							SelectionFinished ();
						}
						wordChanged = true;
						_touchOnBonesDisabled = true;
					}

				}
				else if(_selectionMode == SelectingMode.OneByOne && !_touching){
					// A tap on empty space in tap mode ends the selection.
					SelectionFinished ();
					wordChanged = true;
					_touchOnBonesDisabled = true;
				}
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			_touching = false;
			_lastUppedBoneThisTouch = null;

			// We'll wait for a mouse or finger up.
			if (_sp.gameState == Constants.GameState.SelectingBones && _selectionMode == SelectingMode.Continuous) {
				// A drag ends on release.
				SelectionFinished ();
			}
			else if(_sp.gameState == Constants.GameState.SelectingBones && _boneControllersStack.Count == 1 && _selectionMode == SelectingMode.NotDefined){
				// A single tap leaves one bone raised and switches to tap mode.
				_selectionMode = SelectingMode.OneByOne;
			}
			else if(_sp.gameState == Constants.GameState.SelectingBones && _selectionMode == SelectingMode.OneByOne && _boneControllersStack.Count < GetMinWordLengthOnTheFloor()){
				// Shorter than every unsolved word: keep collecting taps.
				wordChanged = true;
				_touchOnBonesDisabled = false;
			}
			else if(_sp.gameState == Constants.GameState.SelectingBones && _selectionMode == SelectingMode.OneByOne && _boneControllersStack.Count > GetMaxWordLengthOnTheFloor()){
				// Longer than every unsolved word: finish, which cannot match.
				SelectionFinished ();
				_touchOnBonesDisabled = false;
			}
			else if(_sp.gameState == Constants.GameState.SelectingBones && _selectionMode == SelectingMode.OneByOne){// intermediate check when one stack
				bool wordSelected;
				bool canBeLeaf;
				// Between those lengths the selection finishes as soon as it matches, is a
				// possible leaf word, or no longer unsolved word remains. With unsolved lengths 4
				// and 6 and 5 bones raised, a non-match keeps going because a 6-letter word is
				// still open.
				bool foundWord = IntermediateCheck (out wordSelected, out canBeLeaf);
				if (foundWord || wordSelected || canBeLeaf) {
					SelectionFinished ();
					_touchOnBonesDisabled = false;
				} else {
					wordChanged = true;
					_touchOnBonesDisabled = false;
				}
			}

			if (_touchOnBonesDisabled && _sp.gameState == Constants.GameState.WaitingTurn) {
				_touchOnBonesDisabled = false;
			}

			// Colliders resized by UpdateBonesColliders during the touch go back to normal size.
			ReturnBonesColliders ();

		}

		if (wordChanged) {
			_charsStackViewController.UpdateWithBones (_boneControllersStack);
		}
	}

	/// <summary>
	/// Called with firstTime after the reveal and then after each solved word. On a floor change or
	/// the first call the floor's words, ice and bomb timers are set up; otherwise only the tick
	/// restarts and some ice melts. The tutorial checks run every time.
	/// </summary>
	void UpdateCurrentFloorAndCheckTutorialConditions(bool firstTime = false){
		StopBombTickSound ();
		_currentFloorBoneControllersCache.Clear ();
		// detect floor level and light level part
		int height = 0;
		// Finds the highest floor holding a bone; with no bones left it is 0.
		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			if (bc.gameFieldCoords.z > height) {
				height = (int)bc.gameFieldCoords.z;
			}
		}
		// if(currentFloor!=height) then lights refresh
		bool somethingChanged = !(_currentFloor == height);
		_currentFloor = height;
		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			if (bc.gameFieldCoords.z == _currentFloor) {
				_currentFloorBoneControllersCache.Add (bc);
			}
		}

		UpdateBonesFogStatus ();

		// LOAD - UPDATE FLOOR NUMBER
		if (somethingChanged && _sp.TutorialFinishedAll && saveAndLoadLevels && !_sp.playingDailyPuzzle && !firstTime && saveAndLoadFloors) {
			// The reached floor is saved only on a real change after the first call, for non-daily
			// levels with all tutorials finished.
			_sp.SaveFloorNumberData (_sp.CurrentLevelPack, _sp.CurrentLevel, _currentFloor, _sp.playingDailyPuzzle);
		}

		if (somethingChanged || firstTime) {

			if (!firstTime) {
				// On the first call StartLevel has already built the word view for the top or
				// loaded floor.
				UpdateWordViewAfterFloorChanged (firstTime);
			}
			FillCurrentFloorWithIce ();
			if(firstTime)
				wordsView.IceChars (false, true);
			
			StartCurrentFloorBombTimersAndTick ();

		} else {
			StartCurrentFloorBombTickIfNeeded ();
			ClearIceOnWordIfNeeded ();
		}

		CheckIfNeedShowMultiboneTutorial ();
		CheckIfNeedShowIceTutorial ();
		CheckIfNeedShowBombTutorial ();
	}

	void StartNewGame(){
		if (useCustomGamePackAndLevel) {
			_sp.CurrentLevel = customGameLevel;
			_sp.CurrentLevelPack = customGameLevelPack;
		}

		if (_sp.playingDailyPuzzle) {
			MyDebug.LogWhite ("MainGameManager: Starting Daily puzzle, day " + _sp.PlayingDailyPuzzleDayNumber);
		}

		CleanBonesAndStartLevel ();
	}

	/// <summary>
	/// Old bones are destroyed here and the lists are recreated in StartLevel through
	/// PrepareAllLists; whether the level was passed is read before it can be marked passed again.
	/// </summary>
	void CleanBonesAndStartLevel(){

		if (_bonesOnGameField != null) {
			foreach (GameObject bone in _bonesOnGameField) {
				Destroy (bone);
			}
		}

		MyDebug.LogGreen ("Loading pack " + _sp.CurrentLevelPack + " level " + _sp.CurrentLevel);
		_levelWasPassedEarlier = _sp.CurrentLevelPassed ();

		StartCoroutine(StartLevel());
	}

	/// <summary>
	/// Resets hint state, builds the model, shows the words of the first floor in play, starts any
	/// tutorial step for this level and, after one yielded frame on every branch, spawns the bones.
	/// </summary>
	IEnumerator StartLevel() {
		_hintsUsed = false;
		UpdateHintsNumberAndButton ();

		PrepareAllLists ();
		FillGameFieldModelMultiBones ();

		UpdateWordViewAfterFloorChanged (true);

		// TUTORIAL
		if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_1_WordsShow) {// first level
			_tutorialManager.StartLevel1_Phase1_ShowClosedEmptyFramesAndBones (wordsView.transform, bonesContainer);
			yield return null;
		}else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_1_WinScene) {// second level
			_tutorialManager.StartLevel2_Phase1_ColoredBone (wordsView.transform, bonesContainer);
			yield return null;
		}else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_2_WinScene) {// third level
			_tutorialManager.StartLevel3_Phase1_ShowFrames (wordsView.transform, bonesContainer);
			yield return null;
		}else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_3_WinScene) {// fourth level
			_tutorialManager.StartLevel4_ShowShowFramesAndBones (wordsView.transform, bonesContainer, buttonsManager.homebookButton.transform);
			yield return null;
		}else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.TutorialEnded && _sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 3 && !_sp.playingDailyPuzzle) {// retutorial from help window
			Invoke("ShowTutorialHint", 1f);
			yield return null;
		} else {
			yield return null;
		}
		FillGameFieldViewMultiBones ();
	}

	// bone colliders
	void UpdateBonesColliders(BoneController touchedBoneController, Vector3 touchPosition){
		// Shapes the neighbours' touch areas toward the finger: the angle between the finger's
		// offset from the touched bone and the direction to a neighbour sets that neighbour's
		// collider size. At 0 degrees the size is 1.2, at 22.5 degrees 0.7, and beyond 45 degrees
		// 0.3; the touched bone stays at 1.
		Vector3 touchedBonePos = touchedBoneController.gameFieldCoords;
		touchPosition.z = 0;

		for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
			if (_currentFloorBoneControllersCache [i] == touchedBoneController) {
				touchedBoneController.SetColliderNormalizedSize (1);
				continue;
			}
			Vector3 currBonePos = _currentFloorBoneControllersCache [i].gameFieldCoords;
			Vector3 distBCpos = currBonePos - touchedBonePos;
			if (Mathf.Abs(distBCpos.x) <= 2 && Mathf.Abs(distBCpos.y) <= 2) {
				Vector3 touchedBoneCenterPos = touchedBoneController.centerObject.position;
				touchedBoneCenterPos.z = 0;
				Vector3 touchPositionVector = touchPosition - touchedBoneCenterPos;

				Vector3 neighborCenterPos = _currentFloorBoneControllersCache [i].centerObject.transform.position;
				neighborCenterPos.z = 0;

				Vector3 wantedPositionVector = neighborCenterPos - touchedBoneCenterPos;

				float angle = Vector3.Angle (wantedPositionVector, touchPositionVector);

				float angleNormalized = (angle / 45f);
				if (angleNormalized > 1f) {
					angleNormalized = 0.1f;
				} else {
					angleNormalized = 1f - angleNormalized;
				}
				_currentFloorBoneControllersCache [i].SetColliderNormalizedSize (angleNormalized + 0.2f);

			}
		}
	}

	void ReturnBonesColliders(){
		for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
			_currentFloorBoneControllersCache [i].SetColliderNormalizedSize (1);
		}
	}

	/// <summary>
	/// StartCoroutine runs WordSelectionFinishedCorutine up to its first yield before returning, so
	/// the stack is read before the mode is reset to NoSelection.
	/// </summary>
	void SelectionFinished(){
		_tutorialManager.StopMovingHand ();
		StopBoneHotspotsAnimating ();
		StartCoroutine (WordSelectionFinishedCorutine ());

		_selectionMode = SelectingMode.NoSelection;
	}

	/// <summary>
	/// Each flying object tweens to its frame position in 0.15 seconds; positions follow stack
	/// order, and only the last tween's completion destroys the whole group.
	/// </summary>
	void AddSelectedWordToEmptyFrames(List<GameObject> wordBonesToAdd, Vector3[] positionsToMove){
		for (int i = 0; i < wordBonesToAdd.Count; i++) {
			FlyingBoneController fbc = null;
			BoneController bc = wordBonesToAdd [i].GetComponent<BoneController> ();
			if (bc == null) {
				fbc =  wordBonesToAdd [i].GetComponent<FlyingBoneController> ();
			}
			Vector3 posToMove = positionsToMove [i];
			if (bc != null) {
				bc.PrepareOrderInLayerForFly ();
				bc.AnimateShadowDisappear ();
				bc.PlayFlySoundAndScaleDown ();
			} else {
				fbc.PrepareOrderInLayerForFly ();
				fbc.PlayFlySoundAndScaleDown ();
			}
			// A flying copy of a multi-letter bone flies to its frame like the bones.
			if (i != wordBonesToAdd.Count -1 ) {
				wordBonesToAdd [i].transform.DOMove (posToMove, 0.15f);
			} else {
				wordBonesToAdd [i].transform.DOMove (posToMove, 0.15f).OnComplete (() => OnAddLastBoneComplete(wordBonesToAdd));
			}
		}
	}

	/// <summary>
	/// Destroys every object of the word, including real bones whose last letter was used.
	/// </summary>
	void OnAddLastBoneComplete(List<GameObject> addedWordBones){
		foreach (GameObject bone in addedWordBones) {
			Destroy (bone);
		}
	}

	/// <summary>
	/// Runs when the reveal ends. On a loaded level the displayed score gains one point per cell on
	/// floors above the saved floor, doubled under double score, before the first floor update, the
	/// color frames and the switch to WaitingTurn.
	/// </summary>
	void SetAfterRevealGameState(){
		int addition = 0;
		if (_loadedCurrentFloor > -1) {
			for (int f = _loadedCurrentFloor + 1; f < _posList.Count; f++) {
				for (int w = 0; w < _posList [f].Count; w++) {
					addition++;
				}
			}
		}
		UpdateScoreOnScreenForStart (addition);

		UpdateCurrentFloorAndCheckTutorialConditions (true);

		if (openColorFramesAtLevelStart) {
			wordsView.OpenColorFramesIfNeeded ();
		}

		_sp.gameState = Constants.GameState.WaitingTurn;

		ShowTutorialMessagesAndAnimation ();
	}

	/// <summary>
	/// wordSelected becomes true when no unsolved word on the floor is longer than the current
	/// selection, so continuing to add bones cannot lead to a match. canBeLeaf marks a dictionary
	/// word that fits a frame pattern but is not the hidden word, and only on a level not passed
	/// earlier.
	/// </summary>
	bool IntermediateCheck(out bool wordSelected, out bool canBeLeaf){
		canBeLeaf = false;
		int matchedWordIndex;
		string bcWord = "";
		for (int i = 0; i < _boneControllersStack.Count; i++) {
			bcWord += _boneControllersStack [i].Symbol;
		}
		bool foundWord = CheckFullWordOnTheFloor (bcWord, out matchedWordIndex);
		// A negative index means no unsolved frame fits the colors and hint letters, so only a
		// non-match that does fit can be a leaf candidate.
		if (!foundWord && matchedWordIndex >= 0) {
			if (!_levelWasPassedEarlier) {
				if (!_rewardedWords.Contains (bcWord)) {
					if (Toolbox.Instance.wordsDBManager.IsWordInDB (bcWord)) {
						canBeLeaf = true;
					}
				}
			}
		}

		wordSelected = false;
		// With unsolved words of lengths 3 and 4 and four raised bones that fit neither, nothing
		// longer remains and wordSelected becomes true.
		if (!foundWord && !canBeLeaf) {
			wordSelected = true;
			int length = bcWord.Length;
			for (int j = 0; j < _wordsOnFloor.Count; j++) {
				if (_solvedWordsOnTheFloorIndexes.Contains (j))
					continue;
				if (_wordsOnFloor [j].Length > length) {
					wordSelected = false;
					break;
				}
			}
		}

		return foundWord;
	}

	/// <summary>
	/// Resolves a finished selection. A match flies the bones to their frames, updates the model
	/// and continues in OnWordOpenedAndBulbingFlyingCompleted; a miss may award a leaf, drops the
	/// bones and counts a wrong try. Both paths end by clearing the stack and arrows.
	/// </summary>
	IEnumerator WordSelectionFinishedCorutine(){
		
		Toolbox.Instance.soundManager.ResetBonePitch ();
		int matchedWordIndex = -1;
		bool foundWord = false;
		foreach (GameObject la in _lightArrowStack) {
			Destroy (la);
		}

		string bcWord = "";
		for (int i = 0; i < _boneControllersStack.Count; i++) {
			bcWord += _boneControllersStack [i].Symbol;
		}

		// Text already solved on this floor skips matching, so it counts as a miss with no leaf.
		if (!_solvedWordsOnTheFloor.Contains (bcWord)) {
			foundWord = CheckFullWordOnTheFloor (bcWord, out matchedWordIndex);
		}
		
		if (foundWord) {
			if (Toolbox.Instance.statePersister.TapticEnabledByUser) {
				TapticManager.Notification (TapticNotification.Success);
			}
			// Solving the level's last word disables the pot and the buttons before any animation.
			if (_wordsOnLevelLeft == 1) {
				_potCtrl.Enabled = false;
				buttonsManager.levelFinishedCantPress = true;
			}
			// Blocks input until OnWordOpenedAndBulbingFlyingCompleted returns to WaitingTurn.
			_sp.gameState = Constants.GameState.AllBonesFlyingUp;
			Vector3[] positionsToMove;
			int indexOfWordOnLevelAddedSuccessfully = wordsView.OpenWord (bcWord, out positionsToMove, 0.15f);

			_solvedWordsOnTheFloorIndexes.Add (indexOfWordOnLevelAddedSuccessfully);
			_solvedWordsOnTheFloor.Add (bcWord);
			_wordsOnFloorLeft--;
			_wordsOnLevelLeft--;
			_numberOfWrongTryes = 0;

			// The model and touch cache are updated before flying, so these bones can no longer be
			// picked.
			foreach (BoneController b in _boneControllersStack) {
				_currentFloorBoneControllersCache.Remove (b);
				RemoveBoneFromGameFieldModel (b.gameObject);
				if (b.GetComponent<ChangeSpriteController> ().BoneColor == Constants.BoneColor.Black) {
					b.StopTimer ();
				}
			}

			//animate last stack bones flying to 
			List<GameObject> bonesToFly = new List<GameObject> ();
			foreach (BoneController bc in _boneControllersStack) {
				// Kolvo was just decremented: a bone that still holds letters stays, cracked and
				// lowered, while a copy flies in its place; a bone at 0 flies itself and is
				// destroyed on arrival. A bone holding 2 letters keeps 1 and sends a copy.
				if (bc.Kolvo > 0) {
					GameObject specBone = MakeSpecialBone(bc.gameObject);
					bonesToFly.Add (specBone);
					bc.CrackCorner ();
					bc.GetDown (true);
				} else {
					bonesToFly.Add (bc.gameObject);
				}
			}

			// animate moving to frames
			AddSelectedWordToEmptyFrames (bonesToFly, positionsToMove);

			// Waits for the 0.15 second flight before the sound and the follow-up.
			yield return new WaitForSeconds (0.15f);
			Toolbox.Instance.soundManager.PlayWordSolvedSound ();

			OnWordOpenedAndBulbingFlyingCompleted (bcWord);
		} else {
			bool wasLeaf = false;
			// Leaf reward needs finished tutorials, a level not passed earlier, a word not
			// rewarded before, colors and hint letters fitting an unsolved frame, and the word in
			// the dictionary. The first leaf ever pauses here for the pot tutorial.
			if (_sp.TutorialFinishedAll && !_levelWasPassedEarlier) {
				if (!_rewardedWords.Contains (bcWord)) {
					if (matchedWordIndex >= 0 && !_solvedWordsOnTheFloorIndexes.Contains (matchedWordIndex)) {
						if (Toolbox.Instance.wordsDBManager.IsWordInDB (bcWord)) {
							wasLeaf = true;
							_rewardedWords.Add (bcWord);
							_sp.SaveRewardedWords (_sp.CurrentLevel, _sp.CurrentLevelPack, _rewardedWords, _sp.currentLanguage, _sp.playingDailyPuzzle);
							if (!_sp.TutorialRewardPotPassed) {
								ShowRewardPotPopup1 ();
								yield return new WaitUntil (() => _tutorialManager.canContinueRewardPotTutorial);
								buttonsManager.gameObject.GetComponent<RewardPotButtonAppearVer1_1> ().AppearButton ();
								Invoke ("ShowRewardPotPopup2", 0.15f);
								_sp.TutorialRewardPotPassed = true;
							}
							// The leaf starts from the last selected bone, read before the stack
							// is cleared below.
							Vector3 posFromFly = _boneControllersStack [_boneControllersStack.Count - 1].transform.position;
							yield return null;
							AnimateLeafForRewardedWord (posFromFly);
						}
					}
				}
			}
			foreach (BoneController bc2 in _boneControllersStack) {
				bc2.GetDown (false);
			}
			// While the tutorial is at its first-word step the hand shows the word after every
			// miss; on pack 0 from level 1 on it shows from the fourth miss until a word is
			// solved.
			if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_1_RunShowAllFirstWord) {
				MoveTutorialHandOnCurrentWord ();
			} else if (_sp.CurrentLevelPack == 0 && _sp.CurrentLevel >= 1 && !_sp.playingDailyPuzzle) {
				_numberOfWrongTryes++;
				if (_numberOfWrongTryes > 3) {
					MoveTutorialHandOnCurrentWord ();
				}
			}


			_sp.gameState = Constants.GameState.WaitingTurn;
		}

		foreach (GameObject la in _lightArrowStack) {
			Destroy (la);
		}
		_boneControllersStack.Clear ();
		_lightArrowStack.Clear ();
		_charsStackViewController.Hide ();
	}

	/// <summary>
	/// Arrow direction comes from the signs of the offset between the two bones' start positions,
	/// defaulting to Up; the arrow sits at the midpoint raised by 0.5 plus
	/// heightToGetUpBoneOnTouch.
	/// </summary>
	GameObject PlaceLightArrowBetweenBones(GameObject fromBone, GameObject toBone){
		GameObject instLa = Instantiate (lightArrowPrefab);
		instLa.transform.parent = bonesContainer;
		Vector3 fromBonePos = fromBone.GetComponent<BoneController> ().StartLocalPos;
		Vector3 toBonePos = toBone.GetComponent<BoneController> ().StartLocalPos;

		LightArrowController.Direction d = LightArrowController.Direction.Up;
		Vector3 pos = toBonePos - fromBonePos;
		if (pos.x == 0 && pos.y > 0) {
			d = LightArrowController.Direction.Up;
		} else if (pos.x > 0 && pos.y > 0) {
			d = LightArrowController.Direction.RightUp;
		} else if (pos.x > 0 && pos.y == 0) {
			d = LightArrowController.Direction.Right;
		} else if (pos.x > 0 && pos.y < 0) {
			d = LightArrowController.Direction.RightDown;
		} else if (pos.x == 0 && pos.y < 0) {
			d = LightArrowController.Direction.Down;
		} else if (pos.x < 0 && pos.y < 0) {
			d = LightArrowController.Direction.LeftDown;
		} else if (pos.x < 0 && pos.y == 0) {
			d = LightArrowController.Direction.Left;
		} else if (pos.x < 0 && pos.y > 0) {
			d = LightArrowController.Direction.LeftUp;
		}
		instLa.GetComponent<LightArrowController> ().ArrowDirection = d;
		Vector3 localPos = ((toBonePos - fromBonePos) * 0.5f) + fromBonePos ;
		localPos.y += 0.5f + heightToGetUpBoneOnTouch;
		instLa.transform.localPosition = localPos;
		return instLa;
	}

	void UpdateBonesContainerScale(){
		float scale = GetScaleForBoneContainer ();
		bonesContainer.localScale = new Vector3 (scale, scale, 1);
	}

	/// <summary>
	/// Counts occupied cells of the floor with that color.
	/// </summary>
	int HowManyColorOnFloor(Constants.BoneColor color, int floor){
		int numColors = 0;
		for (int x = 0; x < _boneReferenceGridSize; x++) {
			for (int y = 0; y < _boneReferenceGridSize; y++) {
				if (_gameField [x, y, floor].color == color && _gameField[x,y,floor].occupied) {
					numColors++;
				}
			}
		}
		return numColors;
	}

	/// <summary>
	/// Uses one letter from the bone: the cell count and Kolvo drop by one, and only when the cell
	/// reaches 0 is it freed and the bone removed from play. Bones not in play are ignored.
	/// </summary>
	void RemoveBoneFromGameFieldModel(GameObject bone){
		if (_bonesOnGameField.Contains (bone)) {
			Vector3 pos = bone.GetComponent<BoneController> ().gameFieldCoords;
			_gameField [(int)pos.x, (int)pos.y, (int)pos.z].numberOf--;
			bone.GetComponent<BoneController> ().Kolvo--;
			if (_gameField [(int)pos.x, (int)pos.y, (int)pos.z].numberOf <= 0) {
				_gameField [(int)pos.x, (int)pos.y, (int)pos.z].occupied = false;
				_bonesOnGameField.Remove (bone);
			}
		}
	}

	/// <summary>
	/// Clamps a negative hint count to 0 before refreshing the button.
	/// </summary>
	void UpdateHintsNumberAndButton(){
		if (_sp.NumberOfHints < 0) {
			_sp.NumberOfHints = 0;
		}
		buttonsManager.UpdateHintsButtonNumber ();
	}

	/// <summary>
	/// Interstitial counter: it rises once per win until it reaches WhichGameOverShowInterstAD,
	/// then resets to 0 and shows an ad. With a threshold of 3, the third win shows one.
	/// </summary>
	void ShowWinLevelScene(){
		if (_sp.TutorialFinishedAll && _sp.AdsEnabled) {
			if (_sp.InterstADShowd < _sp.WhichGameOverShowInterstAD) {
				_sp.InterstADShowd++;
			}
			if (_sp.InterstADShowd >= _sp.WhichGameOverShowInterstAD) {
				_sp.InterstADShowd = 0;
				SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowInterstitial ();
			}
		}
		_sp.gameState = Constants.GameState.WaitingRestart;
		buttonsManager.HideButtonsForWinScreen ();

		scoreStar.SetActive (false);
		scoreText.gameObject.SetActive (false);
		wordsView.gameObject.SetActive (false);
		winLevelScreen.SetActive (true);
	}

	/// <summary>
	/// Doubles under double score before storing, then refreshes the display from the stored total.
	/// </summary>
	void IncrementScore(int addScore){
		if (_sp.doubleScoreEnabled) {
			addScore *= 2;
		}
		_sp.AddScore (addScore);
		UpdateScoreOnScreenForStart ();
	}

	/// <summary>
	/// Checks each unsolved, ice-free word of the floor: the raised bones' colors must equal its
	/// colors position by position, and each hint-opened letter must match. matchedWordIndex keeps
	/// the last word that passed; the result is true only if the text is equal. Colors and hint
	/// letters are read from _boneControllersStack, so wordToCheck must be the stack's text.
	/// </summary>
	bool CheckFullWordOnTheFloor(string wordToCheck, out int matchedWordIndex){
		bool ifOk = true;
		matchedWordIndex = -1;
		for (int i=0;i<_wordsOnFloor.Count;i++) {
			if (_solvedWordsOnTheFloorIndexes.Contains (i)) {
				continue;
			}
			if (wordsView.IfWordIsUnderIce (i)) {
				continue;
			}
			ifOk = true;
			List<Constants.BoneColor> colorsOnWord = _colorsOnFloor [i];
			if (colorsOnWord.Count != _boneControllersStack.Count) {
				ifOk = false;
			} else {
				for (int j = 0; j < _boneControllersStack.Count; j++) {
					if (_boneControllersStack [j].GetComponent<ChangeSpriteController> ().BoneColor != colorsOnWord [j]) {
						ifOk = false;
						break;
					}
				}
			}
			if (ifOk) {
				// now need to check if any open characters are on bad places


				List<int> openedCharIndexes = wordsView.GetCharIndexesWithHintsOpened (i);
				string wordToCheckUpper = wordToCheck.ToUpper ();
				for (int j = 0; j < openedCharIndexes.Count; j++) {
					int openedCharIndex = openedCharIndexes [j];
					if (_boneControllersStack [openedCharIndex].Symbol != _wordsOnFloor [i] [openedCharIndex]) {
						ifOk = false;
						break;
					}
				}
			}
			// With frames TOP and PAT, both all Stone and without hints, raising TAP passes both
			// checks: the index ends on PAT and the result is false.
			if (ifOk) {
				matchedWordIndex = i;
				if (wordToCheck == _wordsOnFloor [i]) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// AnimateFlyingBonesHotSpots runs every second, starting one second after the first bone is
	/// raised.
	/// </summary>
	void StartBoneHotspotsAnimating(){
		InvokeRepeating ("AnimateFlyingBonesHotSpots", 1, 1);
	}

	void StopBoneHotspotsAnimating(){
		CancelInvoke ("AnimateFlyingBonesHotSpots");
	}

	void AnimateFlyingBonesHotSpots(){
		foreach (BoneController bc in _boneControllersStack) {
			bc.AnimateHotspot ();
		}
	}

	/// <summary>
	/// Weekly cycle: a day number of 6 or more completes the week, starts double coins and wraps to
	/// 0; otherwise it advances by one.
	/// </summary>
	void DailyPuzzleSolved(){
		_sp.MissionCompleteDailyPuzzle = true;
		_sp.RemoveDailyPuzzleLevelData ();
		TimeManager.Instance.ResetTimeStampForKey (_sp.LanguageStr + "DailyTimerTimer", 0);
		IncrementScore (_numberOfAllChars);
		Toolbox.Instance.popupManager.dayForDaily = _sp.PlayingDailyPuzzleDayNumber;

		if (_sp.PlayingDailyPuzzleDayNumber >= 6) {
			_sp.MissionCompleteWeeklyChallenge = true;
			_sp.StartDoubleCoins ();
			_sp.PlayingDailyPuzzleDayNumber = 0;
		} else {
			_sp.PlayingDailyPuzzleDayNumber++;
		}

		_sp.dailyLevelJustSolved = true;
	}

	/// <summary>
	/// Landscape shows the double-score mark as text after the number and hides the star; portrait
	/// shows the star instead. Both score methods leave the text hidden until a score lighting
	/// shows it.
	/// </summary>
	void UpdateScoreOnRotate(){
		if (_mainCamera.aspect > 1) {
			scoreStar.SetActive (false);
			if (!_sp.doubleScoreEnabled) {
				scoreText.Text = "* " + _currentDisplayedScore;
			} else {
				scoreText.Text = "* " + _currentDisplayedScore + "    #";
			}
		} else {
			if (!_sp.doubleScoreEnabled) {
				scoreStar.SetActive (false);
				scoreText.Text = "* " + _currentDisplayedScore;
			} else {
				scoreStar.SetActive (true);
				scoreText.Text = "* " + _currentDisplayedScore;
			}
		}
		scoreText.gameObject.SetActive (false);
	}

	/// <summary>
	/// Displayed value is the stored total plus the addition, counted twice under double score: 100
	/// stored and 12 added shows 124 when doubled.
	/// </summary>
	void UpdateScoreOnScreenForStart(int addition = 0){
		if (_mainCamera.aspect > 1) {
			scoreStar.SetActive (false);
			if (!_sp.doubleScoreEnabled) {
				_currentDisplayedScore = _sp.AllScore + addition;
				scoreText.Text = "* " + _currentDisplayedScore;
			} else {
				_currentDisplayedScore = _sp.AllScore + addition * 2;
				scoreText.Text = "* " + _currentDisplayedScore + "    #";
			}
		} else {
			if (!_sp.doubleScoreEnabled) {
				scoreStar.SetActive (false);
				_currentDisplayedScore = _sp.AllScore + addition;
				scoreText.Text = "* " + _currentDisplayedScore;
			} else {
				scoreStar.SetActive (true);
				_currentDisplayedScore = _sp.AllScore + addition * 2;
				scoreText.Text = "* " + _currentDisplayedScore;
			}
		}

		scoreText.gameObject.GetComponent<UIRectRotationChangerButton>().RepositionNow();
		scoreText.gameObject.SetActive (false);
	}

	/// <summary>
	/// Score and, on level 9, the fully passed pack count rise only the first time a level is
	/// passed; the saved level data is removed afterwards. A daily puzzle goes straight back to the
	/// levels scene, other levels show the win screen.
	/// </summary>
	void LevelSolvedActions(){
		if (!_hintsUsed && _sp.CurrentLevelPack > 0) {
			_sp.MissionSolvedWOHints = true;
		}
		if (!_sp.playingDailyPuzzle) {
			_sp.CheckIfNeedToDisableBlackRestartScreen ();
			if (!_sp.IfLevelPassed (_sp.CurrentLevelPack, _sp.CurrentLevel)) {
				IncrementScore (_numberOfAllChars);

				if (_sp.CurrentLevel == 9) {
					_sp.FullyPassedPacks++;
				}
			}
			_sp.SetLevelAsPassed (_sp.CurrentLevelPack, _sp.CurrentLevel);
			_sp.RemoveLevelData (_sp.CurrentLevelPack, _sp.CurrentLevel, _sp.currentLanguage, false);
			Toolbox.Instance.facebookManager.RegisterEventLevelFinished (_sp.CurrentLevelPack, _sp.CurrentLevel);
		} else {
			Toolbox.Instance.facebookManager.RegisterEventLevelDailyFinished (_sp.PlayingDailyPuzzleDayNumber);
			DailyPuzzleSolved ();
		}

		if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_1_RunShowAllFirstWord) {// first level
			_tutorialManager.StartLevel1_WinScene ();
		} else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_2_RunShowAllOneColored) {// second level
			_tutorialManager.StartLevel2_WinScene ();
		} else if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_3_RunShowAllTwoFloors) {// third level
			_tutorialManager.StartLevel3_WinScene ();
		}

		if (!_sp.playingDailyPuzzle) {
			ShowWinLevelScene ();
		} else {
			StopLevel ();
		}
	}

	/// <summary>
	/// Decides whether each unsolved, ice-free word of the current floor can still be traced. The
	/// list collects the occupied cells of the current floor whose bone is not under ice; each word
	/// is tried from every such cell with CanMakeWordFrom, and one untraceable word makes the level
	/// unsolvable.
	/// </summary>
	void CheckLevelForSolving(){
		List<SerializableVector3> curFloorPosesWithoutBones = new List<SerializableVector3> ();
		for (int x = 0; x < _boneReferenceGridSize; x++) {
			for (int y = 0; y < _boneReferenceGridSize; y++) {
				if (_gameField[x,y,_currentFloor].occupied) {
					// get word ice 
					for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
						BoneController bc = _currentFloorBoneControllersCache [i];
						if (bc.gameFieldCoords.x == x && bc.gameFieldCoords.y == y && bc.gameFieldCoords.z == _currentFloor && !bc.underIce) {
							curFloorPosesWithoutBones.Add (new SerializableVector3 (x, y, _currentFloor));
						}
					}
				}
			}
		}
		bool levelCanBeSolved = true;
		for (int i = 0; i < _wordsOnFloor.Count; i++) {
			if (_solvedWordsOnTheFloorIndexes.Contains(i)) {// skip solved words
				continue;
			}

			// Finds the word's level index by text to get its colors and ice state; a word under
			// ice is skipped as if it could be made.
			for (int j = 0; j < _wordsOnThisLevel.Count; j++) {
				if (_wordsOnFloor [i] != _wordsOnThisLevel [j]) { // skip words on that floor
					continue;
				}
				bool canOpenThisForSure = false;
				bool ifIce = IfWordUnderIce (j);
				if (ifIce) {
					// skip words under ice
					break;
				}
				string word = _wordsOnThisLevel [j];
				List<Constants.BoneColor> colors = _colorsOnThisLevel [j];

				for (int k = 0; k < curFloorPosesWithoutBones.Count; k++) {

					Stack pathStack = new Stack();
					pathStack.Push (curFloorPosesWithoutBones [k]);
					bool wordCanBeMakeFormFromHere = CanMakeWordFrom (curFloorPosesWithoutBones [k], word, colors, curFloorPosesWithoutBones, pathStack);

					if (wordCanBeMakeFormFromHere) {
						canOpenThisForSure = true;
						break;
					}
				}
				if (!canOpenThisForSure) {
					levelCanBeSolved = false;
				}
				break;
			}
			if (!levelCanBeSolved) {
				break;
			}
		}
		if (!levelCanBeSolved) {
			LevelCannotBeSolvedActions ();
		}
	}

	/// <summary>
	/// True when any cell of the word holds an iced bone in play.
	/// </summary>
	bool IfWordUnderIce(int wordPosOnLevel){
		bool wordUnderIce = false;
		List<SerializableVector3> wordPositions = _positionsOnThisLevel [wordPosOnLevel];

		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			if (!bc.underIce) {
				continue;
			}
			SerializableVector3 cPos = (SerializableVector3)bc.gameFieldCoords;
			for (int j = 0; j < wordPositions.Count; j++) {
				SerializableVector3 pos = wordPositions [j];

				if (cPos.z == pos.z && cPos.x == pos.x && cPos.y == pos.y) {
					wordUnderIce = true;
					break;
				}
			}
		}
		return wordUnderIce;
	}

	/// <summary>
	/// Depth-first search through neighbouring cells with matching letter and color. The caller
	/// pushes startPos before calling; a failing call pops that one entry, keeping pathStack equal
	/// to the current path, and cells on the path are not reused. For CAT, a C start recurses to a
	/// neighbouring A, then to a T where the one-letter case returns true.
	/// </summary>
	bool CanMakeWordFrom(SerializableVector3 startPos, string stringPart, List<Constants.BoneColor> colorsPart, List<SerializableVector3> posesToCheck, Stack pathStack){
		char curChar = stringPart [0];
		if (stringPart.Length == 1 &&
			_gameField [(int)startPos.x, (int)startPos.y, (int)startPos.z].symbol == curChar &&
			_gameField [(int)startPos.x, (int)startPos.y, (int)startPos.z].color == colorsPart [0]) {

			return true;
		} else {
			if (_gameField [(int)startPos.x, (int)startPos.y, (int)startPos.z].symbol != curChar ||
			   _gameField [(int)startPos.x, (int)startPos.y, (int)startPos.z].color != colorsPart [0]) {
				pathStack.Pop ();
				return false;
			}


			string newParts = stringPart.Remove (0, 1);
			List<Constants.BoneColor> newColors = new List<Constants.BoneColor> (colorsPart);
			newColors.RemoveAt (0);
			List<SerializableVector3> nearPossSvec = GetNearPositionsExcludeOne (startPos, posesToCheck);
			for (int i = nearPossSvec.Count-1; i >= 0; i--) {
				if (pathStack.Contains (nearPossSvec[i])) {
					nearPossSvec.RemoveAt (i);
				}
			}
			for (int i = 0; i < nearPossSvec.Count; i++) {
				pathStack.Push (nearPossSvec[i]);
				if (CanMakeWordFrom (nearPossSvec[i], newParts, newColors, posesToCheck, pathStack)) {
					return true;
				}
			}
		}
		pathStack.Pop ();
		return false;
	}

	[Button]
	public void AddLeafs(){
		// Editor button: adds 10 leaves and refreshes the pot's counter.
		_sp.AllLeaves += 10;

		_potTr.GetComponent<PotButtonController> ().UpdateKolvoText ();
	}

	[Button]
	public void LevelCannotBeSolvedActions(){
		// Ends the round as unsolvable: the black panel appears unless switched off, and the
		// restart button pulses under a comment.
		_sp.gameState = Constants.GameState.WaitingRestart;
		Toolbox.Instance.facebookManager.RegisterEventLevelCannonBeSolved (_sp.CurrentLevelPack, _sp.CurrentLevel);

		if (!_sp.NoNeedToShowBlackRestartScreen) {
			_sp.AddNonSolveCurrentLevel ();
			_blackRestartPanel.SetActive (true);
			_blackScreenShowed = true;
		}
		Animator anim = restartButtonContainer.GetComponent<Animator> ();
		anim.SetBool ("Pulse", true);

		CommentController comment = _tutorialManager.ShowComment (new Vector3 (0f, 140f, 0f), new string[]{ ScriptLocalization.Tutorial.TutorialRestart0.ToUpper () }, TutorialManager.CommentDirection.RightDown, TutorialManager.CommentParent.Screen, restartButton.GetComponent<RectTransform>(), true, false, false);
	}

	void LevelBoomedHintShow(){
		MyDebug.Log ("--- Level boomed!");
		Animator anim = restartButtonContainer.GetComponent<Animator> ();
		_tutorialManager.ShowComment (new Vector3 (0f, 140f, 0f), new string[]{ ScriptLocalization.Tutorial.TutorialBombed.ToUpper () }, TutorialManager.CommentDirection.RightDown, TutorialManager.CommentParent.Screen, restartButton.GetComponent<RectTransform>(), false, false, false);
		anim.SetBool ("Pulse", true);
	}

	void ShowTutorialMessagesAndAnimation(){
		if (_tutorialManager.currentTutorialStep == Constants.TutorialStep.Level_1_RunShowAllFirstWord) {// first level
			Invoke ("MoveTutorialHandOnCurrentWord", 0.5f);
		}
	}
	/// <summary>
	/// The tutorial hand follows the cells of the first unsolved word on the current floor, in
	/// letter order.
	/// </summary>
	void MoveTutorialHandOnCurrentWord(){
		List<SerializableVector3> currentWordBones = _positionsOnThisLevel [GetFirstNonSolvedWordOnCurrentFloorIndex()];
		Vector3[] handMovementPath = new Vector3[currentWordBones.Count];
		for (int i = 0; i < currentWordBones.Count; i++) {
			handMovementPath [i] = GetWorldLocalPositionForBoneLogicCoords(currentWordBones [i]);
		}
		_tutorialManager.PrepareAndStartMovingHandInWorldByPoints (handMovementPath ,1.5f, bonesContainer);
	}

	/// <summary>
	/// Shown only after every tutorial is finished.
	/// </summary>
	void TimeToShowHintComment(){
		if (!_sp.TutorialFinishedAll) {
			return;
		}
		_tutorialManager.ShowComment (new Vector3 (0f, 200f, 0f), new string[]{ ScriptLocalization.Tutorial.Tutorial7hint.ToUpper () }, TutorialManager.CommentDirection.LeftDown, TutorialManager.CommentParent.Screen, hintButton.transform, false, false, false);
	}

	/// <summary>
	/// The drop lives on the UI canvas, so the target is converted to screen space; over one second
	/// the path bends through a random sideways point near the button and a point 100 above the
	/// target.
	/// </summary>
	void AnimateHintWaterdrop( Vector3 fromPos, Vector3 toPos){
		GameObject wd = Instantiate (waterdropPrefab);
		RectTransform wdRt = wd.GetComponent<RectTransform> ();
		toPos = _mainCamera.WorldToScreenPoint (toPos);
		wdRt.SetParent (buttonsManager.mainSceneMainCanvas.GetComponent<RectTransform> (), false);

		wd.transform.position = fromPos;
		float rndX = UnityEngine.Random.Range (-150f, 50f);
		Vector3[] path = new Vector3[] {
			fromPos,
			fromPos + new Vector3(rndX, 60, 0),
			toPos + new Vector3(0, 100, 0),
			toPos
		};
		wd.transform.DOPath (path, 1, PathType.CatmullRom).OnComplete (() => DestroyWaterdrop (wd));
	}

	void DestroyWaterdrop(GameObject wd){
		Destroy (wd);
	}

	/// <summary>
	/// Shows the stacked-bone comment once, at the first stacked cell of the current floor in scan
	/// order; the direction follows the cell's region of the grid, so x 3, y 8 gives RightUp, and
	/// the comment sits one unit above or below the bone.
	/// </summary>
	void CheckIfNeedShowMultiboneTutorial(){
		bool tutorShowing = false;
		if (!_sp.TutorialMultiboneShowed) {
			for (int x = 0; x < _boneReferenceGridSize; x++) {
				for (int y = 0; y < _boneReferenceGridSize; y++) {
					if (_gameField [x, y, _currentFloor].numberOf > 1 && _gameField [x, y, _currentFloor].occupied) {
						if (!tutorShowing) {
							TutorialManager.CommentDirection dir;
							if (x >= 5 && x <= 7 && y >= 6) {
								dir = TutorialManager.CommentDirection.Up;
							} else if (x >= 5 && x <= 7 && y < 6) {
								dir = TutorialManager.CommentDirection.Down;
							} else if (x >= 5 && x <= 7 && y < 6) {
								dir = TutorialManager.CommentDirection.Down;
							} else if (x < 5 && y >= 6) {
								dir = TutorialManager.CommentDirection.RightUp;
							} else if (x > 7 && y >= 6) {
								dir = TutorialManager.CommentDirection.LeftUp;
							} else if (x < 5 && y < 6) {
								dir = TutorialManager.CommentDirection.RightDown;
							} else {
								dir = TutorialManager.CommentDirection.LeftDown;
							}

							Vector3 offset;
							if (dir == TutorialManager.CommentDirection.Down || dir == TutorialManager.CommentDirection.RightDown || dir == TutorialManager.CommentDirection.LeftDown) {
								offset = new Vector3 (0, 1, 0);
							} else {
								offset = new Vector3 (0, -1, 0);
							}
							CommentController comment = _tutorialManager.ShowComment (GetWorldLocalPositionForBoneLogicCoords (new Vector3 (x, y, _currentFloor)) + offset, new string[]{ ScriptLocalization.Tutorial.TutorialMultibone.ToUpper () }, dir, TutorialManager.CommentParent.World, bonesContainer, false, false, false);
						}
						_sp.TutorialMultiboneShowed = true;
						tutorShowing = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the ice tutorial on each floor update of pack 0 level 5 while more than one word is
	/// left on the floor.
	/// </summary>
	void CheckIfNeedShowIceTutorial(){
		if (_wordsOnFloorLeft != 1 && _sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 5 && !_sp.playingDailyPuzzle) {
			_tutorialManager.ShowTutorialForIceBones (bonesContainer.transform);
		}
	}

	/// <summary>
	/// Shows the bomb comment once, when the current floor holds a black bone.
	/// </summary>
	void CheckIfNeedShowBombTutorial(){
		bool tutorShowing = false;
		if (!_sp.TutorialBombShowed) {
			for (int x = 0; x < _boneReferenceGridSize; x++) {
				for (int y = 0; y < _boneReferenceGridSize; y++) {
					if (_gameField[x,y,_currentFloor].occupied) {
						for (int i = 0; i < _bonesOnGameField.Count; i++) {
							if (tutorShowing) {
								break;
							}
							ChangeSpriteController csc = _bonesOnGameField [i].GetComponent<ChangeSpriteController> ();
							BoneController bc = _bonesOnGameField [i].GetComponent<BoneController>();
							if (csc.BoneColor == Constants.BoneColor.Black && bc.gameFieldCoords.x == x && bc.gameFieldCoords.y == y && bc.gameFieldCoords.z == _currentFloor) {
								
								_tutorialManager.ShowComment (new Vector3 (0f, 5f, 0f), new string[] {ScriptLocalization.Tutorial.TutorialBombs.ToUpper ()}, TutorialManager.CommentDirection.Down, TutorialManager.CommentParent.World, bonesContainer, false, false, false);

								_sp.TutorialBombShowed = true;
								tutorShowing = true;

							}
						}
					}
				}
			}
		}
	}

	[Button]
	public void UnlockNewLevelAndShowScreen(){
		// Acts only while waiting for a turn, as Update also requires; clearing the flag makes the
		// screen open once.
		if (_sp.gameState == Constants.GameState.WaitingTurn) {
			_needToShowUnlockScreenFlag = false;
			_sp.UnlockNewLevelPack ();
			_sp.gameState = Constants.GameState.ShowingUnlockLevelScreen;
			scoreText.gameObject.SetActive (false);
			ShowUnlockScreenNow();
		}
	}

	void ShowUnlockScreenNow(){
		restartButtonContainer.SetActive (false);
		Toolbox.Instance.soundManager.PlayPopupSound ();
		buttonsManager.UpdateUnlockLevelScreenSharingAwardStatus ();
		unlockLevelScreen.SetActive (true);
		buttonsManager.ShowingUnlockLevelScreen = true;
		scoreLightingsController.HideAllLightings ();
	}

	/// <summary>
	/// Stops the timers of every bone in play, on all floors.
	/// </summary>
	void StopAllBombsTimers(){
		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			BoneController bc = _bonesOnGameField [i].GetComponent<BoneController> ();
			bc.StopTimer ();
		}
	}

	/// <summary>
	/// Every object passed must carry a BoneController.
	/// </summary>
	public void BulbFlyingBonesAndHideThem(List<GameObject> wordBonesToAdd){
		for (int i = 0; i < wordBonesToAdd.Count; i++) {
			GameObject bone = wordBonesToAdd [i];
			bone.GetComponent<BoneController>().CringeAndDestroy();
		}
	}

	/// <summary>
	/// Lightings start at the solved word's letter positions and end at the first character of the
	/// score; each arrival calls OnScoreLightingFlyEnded.
	/// </summary>
	void PrepareAndAnimateLightings(string fromWord){
		Vector3[] pos = wordsView.GetPositionsOfWord (fromWord);
		scoreLightingsController.startPointObjects = pos;
		scoreLightingsController.endPointObject = scoreText.GetCharPosition (0);
		scoreLightingsController.ShowLightings ();
	}

	/// <summary>
	/// First tick after the fractional part of the music's play time, then every second: at 12.3
	/// seconds the first tick comes 0.3 seconds later.
	/// </summary>
	void StartBombTickSound(){
		_sp.timeToBang = Int32.MaxValue;
		float musicPlayingTime = Toolbox.Instance.soundManager.TimePlayedDailyMusic;
		MyDebug.LogGray ("MGM: Music playing = " + musicPlayingTime);

		float ostatok = musicPlayingTime - Mathf.Floor (musicPlayingTime);

		MyDebug.LogGray ("MGM: Music ostatok = " + ostatok);

		InvokeRepeating ("PlayBombTickSound", ostatok, 1f);
	}

	/// <summary>
	/// Skipped while the settings screen is open; the repeating invoke keeps running.
	/// </summary>
	void PlayBombTickSound(){
		if (_sp.gameState == Constants.GameState.SettingsScreen) {
			return;
		}
		Toolbox.Instance.soundManager.PlayBoneBombTickSound (_sp.timeToBang);
	}

	void StopBombTickSound(){
		CancelInvoke ("PlayBombTickSound");
	}

	void AnimateLeafForRewardedWord(Vector3 startPosition){
		Toolbox.Instance.soundManager.PlayLeafStartSound ();
		GameObject leaf = Instantiate (leafPrefab, startPosition, Quaternion.identity);
		leaf.GetComponent<LeafController> ().pot = _potTr;
		leaf.GetComponent<LeafController> ().potPosToFly = buttonsManager.gameObject.GetComponent<RewardPotButtonAppearVer1_1>().GetWorldPosToFlyLeaf();
	}

	/// <summary>
	/// Vertical offset by aspect: below 0.7 it is 100, up to 1 it is 70, up to 1.4 it is 80,
	/// otherwise 150. Clearing the flag makes the coroutine wait until the tutorial sets it again.
	/// </summary>
	void ShowRewardPotPopup1(){
		float heightOffset;
		if (Camera.main.aspect < 1f) {
			if (Camera.main.aspect > 0.7f) {
				heightOffset = 70f;
			} else {
				heightOffset = 100f;
			}
		} else if (Camera.main.aspect < 1.4f) {
			heightOffset = 80f;
		} else {
			heightOffset = 150f;
		}
		_tutorialManager.canContinueRewardPotTutorial = false;
		CommentController comment = _tutorialManager.ShowComment (new Vector3 (0f, -heightOffset, 0f), new string[]{ ScriptLocalization.ExtraWord.ToUpper () }, TutorialManager.CommentDirection.Up, TutorialManager.CommentParent.Screen, wordsView.transform, true, false, false);
		comment.Dots = CommentController.DotsState.Dots;
	}
	void ShowRewardPotPopup2(){
		Toolbox.Instance.facebookManager.RegisterEventBonusPotEnabled ();
		if (_mainCamera.aspect < 1f) {
			CommentController comment = _tutorialManager.ShowComment (new Vector3 (0f, 250f, 0f), new string[]{ ScriptLocalization.ExtraWordsKettle.ToUpper () }, TutorialManager.CommentDirection.Down, TutorialManager.CommentParent.Screen, _potTr.transform, false, false, false);
			comment.Dots = CommentController.DotsState.Cross;
		} else {
			CommentController comment = _tutorialManager.ShowComment (new Vector3 (0f, 250f, 0f), new string[]{ ScriptLocalization.ExtraWordsKettle.ToUpper () }, TutorialManager.CommentDirection.LeftDown, TutorialManager.CommentParent.Screen, _potTr.transform, false, false, false);
			comment.Dots = CommentController.DotsState.Cross;
		}
	}

	/// <summary>
	/// Rebuilds the current floor's word and color lists in level order and resets the solved
	/// lists. On the first call _currentFloor is not yet known, so the top floor of a fresh level
	/// or the saved floor is used.
	/// </summary>
	void UpdateWordViewAfterFloorChanged(bool firstTime = false){
		List<List<SerializableVector3>> posesLists = new List<List<SerializableVector3>> ();
		int currentFloor = _currentFloor;
		if (firstTime) {
			if (_loadedCurrentFloor == -1) {
				currentFloor = _posList.Count - 1;
			} else {
				currentFloor = _loadedCurrentFloor;
			}
		}
		_wordsOnFloor = new List<string> ();
		_colorsOnFloor = new List<List<Constants.BoneColor>> ();
		for (int i = 0; i < _positionsOnThisLevel.Count; i++) {
			if ((int)_positionsOnThisLevel [i] [0].z == currentFloor) {
				_wordsOnFloor.Add (_wordsOnThisLevel [i]);
				_colorsOnFloor.Add (_colorsOnThisLevel [i]);
				posesLists.Add (_positionsOnThisLevel [i]);
			}
		}
		_wordsOnFloorLeft = _wordsOnFloor.Count;
		if (_solvedWordsOnTheFloor != null) {
			_solvedWordsOnTheFloor.Clear ();
		} else {
			_solvedWordsOnTheFloor = new List<string> ();
		}
		if (_solvedWordsOnTheFloorIndexes != null) {
			_solvedWordsOnTheFloorIndexes.Clear ();
		} else {
			_solvedWordsOnTheFloorIndexes = new List<int>();
		}

		if (_wordsOnFloorLeft > 0) {
			wordsView.InitWithWords (_wordsOnFloor, _colorsOnFloor, firstTime, posesLists);
		}
	}

	/// <summary>
	/// Hides the scene for 0.5 seconds, restores the game UI, zeroes the ice factor and restarts
	/// the level; RestartLevel proceeds because the win screen left the state at WaitingRestart.
	/// </summary>
	IEnumerator FullRestartAfterWinCoroutine(){
		Toolbox.Instance.sceneSwitcher.HideByLeaves ();
		yield return new WaitForSeconds (0.5f);
		winLevelScreen.SetActive (false);
		wordsView.gameObject.SetActive (true);
		scoreText.gameObject.SetActive (true);

		buttonsManager.ShowButtonsAfterWinScreen ();
		buttonsManager.CheckTutorialState ();

		_potCtrl.Enabled = true;
		buttonsManager.levelFinishedCantPress = false;

		_currDiffIceFactor = 0;

		RestartLevel ();
		yield return new WaitForSeconds (0.15f);
		Toolbox.Instance.sceneSwitcher.UnHideByLeaves ();
	}

	void OnInterstStarted(){
		Toolbox.Instance.soundManager.PauseInGameMusic ();
	}

	void OnInterstEnded(){
		Toolbox.Instance.soundManager.ResumeInGameMusic ();
	}

	void ShowTutorialHint(){
		Toolbox.Instance.tutorialManager.ShowHintOnHintButton (hintButton.transform);
	}

	/// <summary>
	/// Daily puzzles and regular levels load the layout and every difficulty value; tutorial levels
	/// load only the layout and keep the previous difficulty values. Regular and tutorial levels
	/// then look up the keyword.
	/// </summary>
	void LoadCurrentGameLevelFromPack(){
		if (_sp.playingDailyPuzzle) {
			_levelsDBManager.LoadNewDaylyPuzzlePack (_sp.PlayingDailyPuzzleDayNumber);
		
			_posList = _levelsDBManager.CurrentDPLevelPosList;
			_currDiffDirection = _levelsDBManager.CurrentDPLevelDifficultDirection;
			_currDiffLexxMin = _levelsDBManager.CurrentDPLevelMinLexx;
			_currDiffLexxMax = _levelsDBManager.CurrentDPLevelMaxLexx;
			_currDiffColorFactor = _levelsDBManager.CurrentDPLevelColorDifficultFactor;
			_currDiffIceFactor = _levelsDBManager.CurrentDPLevelIceDifficultFactor;
			_currDiffBombFactor = _levelsDBManager.CurrentDPLevelBombDifficultFactor;
			_currDiffBombTime = _levelsDBManager.CurrentDPLevelBombTime;
			_currMaxWordLength = _levelsDBManager.CurrentDPLevelMaxWordLength;
			_currMaxMultipleCharsPerLevel = _levelsDBManager.CurrentDPLevelMultiBonesPerLevel;
		} else {
			int tutorialIndex = _sp.TutorialLevelIndex ();
			if (tutorialIndex >= 0) {
				LoadBasicPosListForTutorial (tutorialIndex);
			} else {
				_levelsDBManager.LoadCurrentPack ();

				_posList = _levelsDBManager.CurrentLevelPosList;
				_currDiffDirection = _levelsDBManager.CurrentLevelDifficultDirection;
				_currDiffLexxMin = _levelsDBManager.CurrentLevelMinLexx;
				_currDiffLexxMax = _levelsDBManager.CurrentLevelMaxLexx;
				_currDiffIceFactor = _levelsDBManager.CurrentLevelIceDifficultFactor;
				_currDiffBombFactor = _levelsDBManager.CurrentLevelBombDifficultFactor;
				_currDiffBombTime = _levelsDBManager.CurrentLevelBombTime;
				_currDiffColorFactor = _levelsDBManager.CurrentLevelColorDifficultFactor;
				_currMaxWordLength = _levelsDBManager.CurrentLevelMaxWordLength;
				_currMaxMultipleCharsPerLevel = _levelsDBManager.CurrentLevelMultiBonesPerLevel;

			}
			PrepareKeyWord ();
		}
	}

	/// <summary>
	/// UI resets on every call, but the level only restarts from WaitingTurn or WaitingRestart.
	/// </summary>
	public void RestartLevel(){
		_banging = false;
		_blackRestartPanel.SetActive (false);
		restartButtonContainer.GetComponent<Animator> ().SetBool ("Pulse", false);
		wordsView.ClearAll ();
		if (_sp.gameState == Constants.GameState.WaitingTurn || _sp.gameState == Constants.GameState.WaitingRestart) {
			CleanBonesAndStartLevel ();
		}
	}

	/// <summary>
	/// After the last word the level is solved once the score lightings have had time to arrive.
	/// Otherwise a keyword on the newest pack defers the solvability check to
	/// HideUnlockLevelScreen; the floor update runs before the check so it sees the next floor.
	/// </summary>
	void OnWordOpenedAndBulbingFlyingCompleted(string solvedWord){
		bool keywordSolved = false;
		PrepareAndAnimateLightings (solvedWord);
		_currentTimeToShowHintComment = _maxTimeToShowHintComment;

		bool solveCheck = false;

		if (_wordsOnLevelLeft == 0) {
			keywordSolved = true;
			wordsView.HideNowLastWord ();
			Invoke ("LevelSolvedActions", scoreLightingsController.flyMediumTime + scoreLightingsController.flyTimeGap + 0.2f);
		} else {

			if (solvedWord == _keyword.ToUpper () && _sp.CurrentLevelPack == _sp.LastOpenedLevelPack) {
				_needToShowUnlockScreenFlag = true;
			}
			if (!_needToShowUnlockScreenFlag) {
				solveCheck = true;
			}
			wordsView.OpenColorFramesIfNeeded ();
		}
		UpdateCurrentFloorAndCheckTutorialConditions (false);
		_sp.gameState = Constants.GameState.WaitingTurn;

		if (solveCheck) {
			CheckLevelForSolving ();
		}
	}

	/// <summary>
	/// Ignored while bones are still revealing, since SetAfterRevealGameState opens play then.
	/// </summary>
	public void OnWordsShowAnimationEnded(){
		if (_sp.gameState != Constants.GameState.RevealingBones) {
			if (openColorFramesAtLevelStart) {
				wordsView.OpenColorFramesIfNeeded ();
			}
			_sp.gameState = Constants.GameState.WaitingTurn;
		}
	}

	/// <summary>
	/// Each arriving lighting adds 1 to the displayed score, or 2 under double score, unless the
	/// level was passed earlier; running tweens on the score characters are killed before showing,
	/// and the last lighting hides the score after 2 seconds.
	/// </summary>
	public void OnScoreLightingFlyEnded(bool last = false){
		GameObject go = scoreText.gameObject;
		Toolbox.Instance.soundManager.PlayLightingSound ();
		if (!_levelWasPassedEarlier) {
			if (_sp.doubleScoreEnabled) {
				scoreStar.SetActive (true);
				_currentDisplayedScore += 2;
				scoreText.Text = "* " + _currentDisplayedScore;
			} else {
				scoreStar.SetActive (false);
				_currentDisplayedScore++;
				scoreText.Text = "* " + _currentDisplayedScore;
			}
		}

		TextField scoreTextField = go.GetComponent<TextField> ();
		go.SetActive (true);
		DOTween.Kill (go.GetComponent<TextField> ().charsContainer.gameObject, false);
		scoreTextField.ShowWithTime (0.1f);
		if (last) {
			scoreTextField.HideWithTime (2f, go);
		}
	}

	/// <summary>
	/// Scans from the end for a word of the current floor not yet solved; falls back to 0.
	/// </summary>
	int GetLastNonSolvedWordOnCurrentFloorIndex(){
		for (int i = _positionsOnThisLevel.Count - 1; i >= 0; i--) {
			// Solved words are kept by their index on the floor, not on the level.
			if (!_solvedWordsOnTheFloorIndexes.Contains(wordsView.GetFloorIndexOfWord (_wordsOnThisLevel [i]))) {
				if ((int)_positionsOnThisLevel [i] [0].z == _currentFloor) {
					return i;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns a level index; on pack 0 levels 6 and 5 with nothing solved it returns 1 and 0, the
	/// same indexes FillCurrentFloorWithIce keeps out of the ice there.
	/// </summary>
	int GetFirstNonSolvedWordOnCurrentFloorIndex(){
		if (_sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 6 && !_sp.playingDailyPuzzle && _solvedWordsOnTheFloorIndexes.Count == 0) {
			return 1;
		}
		if (_sp.CurrentLevelPack == 0 && _sp.CurrentLevel == 5 && !_sp.playingDailyPuzzle && _solvedWordsOnTheFloorIndexes.Count == 0) {
			return 0;
		}
		for (int i = 0; i < _positionsOnThisLevel.Count;i++) {
			if (!_solvedWordsOnTheFloorIndexes.Contains(wordsView.GetFloorIndexOfWord (_wordsOnThisLevel [i]))) {
				if ((int)_positionsOnThisLevel [i] [0].z == _currentFloor) {
					return i;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Linear from 0.1 seconds at 3 bones or fewer to 0.05 at 50 or more: 26 bones give p = 23/47 ≈
	/// 0.49 and a delay of about 0.076.
	/// </summary>
	void SetBoneAppearDelay(int bonesNumber){
		float start = 0.05f;
		float end = 0.1f;

		int maxBones = 50;
		int minBones = 3;

		if (bonesNumber >= maxBones) {
			_boneAppearDelay = start;
		} else if (bonesNumber <= minBones) {
			_boneAppearDelay = end;
		} else {
			float p = (float)(bonesNumber - minBones) / (maxBones - minBones);

			float newDelay = (start - end) * p + end;

			_boneAppearDelay = newDelay;
		}
	}

	/// <summary>
	/// Measures the layout's span: maxX and minX bound x, while maxY ends as the smallest y and
	/// minY as the largest. Each span becomes half its width plus one, so cells from x 1 to 11 give
	/// 6. The aspect picks a scale, and aspects below 0.5 or above 2 override it: xRatio 6 gives
	/// 0.8 at aspect 0.6 and 0.65 at 0.45. With no matching ratio the scale stays 1.
	/// </summary>
	float GetScaleForBoneContainer(){

		float maxX = 0;
		float minX = _boneReferenceGridSize;
		float minY = 0;
		float maxY = _boneReferenceGridSize;
		for (int z = 0; z < _posList.Count; z++) {
			for (int i = 0; i < _posList [z].Count; i++) {
				SerializableVector3 sv = _posList [z] [i];
				if (sv.x > maxX) {
					maxX = sv.x;
				}
				if (sv.x < minX) {
					minX = sv.x;
				}
				if (sv.y < maxY) {
					maxY = sv.y;
				}
				if (sv.y > minY) {
					minY = sv.y;
				}
			}
		}

		float xRatio = (maxX - minX) / 2 + 1;
		float yRatio = (minY - maxY) / 2 + 1;

		float scale = 1;


		if (_mainCamera.aspect < 1) {
			if (xRatio == 7) {
				scale = 0.65f;
			}else if (xRatio == 6 || yRatio == 7) {
				scale = 0.8f;
			}else if (xRatio == 5 || yRatio == 6) {
				scale = 0.85f;
			} else if (xRatio == 4 || yRatio == 5) {
				scale = 1f;
			}
		} else {
			if (yRatio == 7) {
				scale = 0.55f;
			}else if (yRatio == 6 || xRatio == 7) {
				scale = 0.65f;
			}else if (yRatio == 5 || xRatio == 6) {
				scale = 0.8f;
			} else if (yRatio == 4 || xRatio == 5) {
				scale = 0.9f;
			}
		}

		if (_mainCamera.aspect < 0.5) {
			if (xRatio == 7) {
				scale = 0.59f;
			}else if (xRatio == 6 || yRatio == 7) {
				scale = 0.65f;
			}else if (xRatio == 5 || yRatio == 6) {
				scale = 0.8f;
			} else if (xRatio == 4 || yRatio == 5) {
				scale = 1f;
			}

		} else if (_mainCamera.aspect > 2) {
			if (yRatio == 7) {
				scale = 0.48f;
			} else if (yRatio == 6 || xRatio == 7) {
				scale = 0.55f;
			} else if (yRatio == 5 || xRatio == 6) {
				scale = 0.65f;
			} else if (yRatio == 4 || xRatio == 5) {
				scale = 0.9f;
			}
		}
		return scale;
	}

	/// <summary>
	/// Copy that flies out of a bone which keeps letters: same position, letter and color.
	/// </summary>
	GameObject MakeSpecialBone (GameObject boneToCopy)
	{
		GameObject spBone =	Instantiate (flyingOnlyBonePrefab);//make special bone
		spBone.transform.position = boneToCopy.transform.position;
		spBone.GetComponent<FlyingBoneController> ().Symbol = boneToCopy.GetComponent<BoneController> ().Symbol;
		spBone.GetComponent<ChangeSpriteController> ().BoneColor = boneToCopy.GetComponent<ChangeSpriteController> ().BoneColor;
		return spBone;
	}

	/// <summary>
	/// Flood fill from a random free cell over neighbours within 2 units; true when every free cell
	/// is reached or none are left. Free cells (0,0), (2,0) and (6,0) reach only 2 of 3, so the
	/// result is false.
	/// </summary>
	bool CheckFloorNotSplittingByFill(List<SerializableVector3> emptyPosList){
		_markedObjects = 0;

		_marks.Clear ();

		for (int i = 0; i < emptyPosList.Count; i++) {
			_marks.Add (0);
		}

		List<SerializableVector3> posListToMark = new List<SerializableVector3> (emptyPosList);

		if (posListToMark.Count == 0) {
			return true;
		}

		SerializableVector3 firstPosToMark = posListToMark [UnityEngine.Random.Range (0, posListToMark.Count)];
		MarkObject (firstPosToMark, posListToMark);

		if (_markedObjects == emptyPosList.Count) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Recursion depth grows with the number of connected free cells.
	/// </summary>
	void MarkObject(SerializableVector3 posToMark, List<SerializableVector3> otherPositions){
		int indexOfPos = otherPositions.IndexOf (posToMark);
		if (_marks [indexOfPos] == 0) {
			_marks [indexOfPos] = 1;
			_markedObjects++;
			List<SerializableVector3> nearPositions = GetNearPositionsExcludeOne (posToMark, otherPositions);
			foreach (SerializableVector3 i in nearPositions) {
				MarkObject (i, otherPositions);
			}
		}
	}

	bool IsSameCharNear(char ch, SerializableVector3 pos){
		for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
			BoneController bc = _currentFloorBoneControllersCache [i];
			if (bc.Symbol == ch && IfVectorsNear (bc.gameFieldCoords, pos) && bc.gameFieldCoords != pos) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Near means at most 2 apart in x and in y on the same floor.
	/// </summary>
	bool IfVectorsNear(SerializableVector3 v1, SerializableVector3 v2){
		SerializableVector3 distance = v2 - v1;
		if (Mathf.Abs (distance.x) <= 2 && Mathf.Abs (distance.y) <= 2 && distance.z == 0) {
			return true;
		}
		return false;
	}

	List<SerializableVector3> GetNearPositions(SerializableVector3 posToWhichNear, List<SerializableVector3> freePosList){
		List<SerializableVector3> nearPositions = new List<SerializableVector3> ();
		for (int i = 0; i < freePosList.Count; i++) {
			SerializableVector3 p = freePosList [i];
			if (IfVectorsNear (posToWhichNear, p)) {
				nearPositions.Add (p);
			}
		}
		return nearPositions;
	}

	/// <summary>
	/// Copies the list without the center cell, so the center is never its own neighbour.
	/// </summary>
	List<SerializableVector3> GetNearPositionsExcludeOne(SerializableVector3 posToWhichNear, List<SerializableVector3> freePosList){
		List<SerializableVector3> freePosList2 = new List<SerializableVector3> (freePosList);
		if (freePosList2.Contains (posToWhichNear)) {
			freePosList2.Remove (posToWhichNear);
		}
		List<SerializableVector3> nearPositions = new List<SerializableVector3> ();
		for (int i = 0; i < freePosList2.Count; i++) {
			SerializableVector3 p = freePosList2 [i];

			if (IfVectorsNear (posToWhichNear, p)) {
				nearPositions.Add (p);
			}
		}
		return nearPositions;
	}

	/// <summary>
	/// Free neighbours plus used neighbours already holding charToCompare, the candidates for
	/// stacking.
	/// </summary>
	List<SerializableVector3> GetNearPositionsWithMultiple(char charToCompare, SerializableVector3 posToWhichNear, List<SerializableVector3> freePosList, List<SerializableVector3> usedPosList){
		List<SerializableVector3> nearPositions = new List<SerializableVector3> ();
		for (int i = 0; i < freePosList.Count; i++) {
			SerializableVector3 p = freePosList [i];

			if (IfVectorsNear (posToWhichNear, p)) {
				nearPositions.Add (p);
			}
		}

		for (int i = 0; i < usedPosList.Count; i++) {
			SerializableVector3 p = usedPosList [i];
			char cOnG = _gameField [(int)p.x, (int)p.y, (int)p.z].symbol;
			if (charToCompare == cOnG && IfVectorsNear(posToWhichNear, p)) {
				nearPositions.Add (p);
			}
		}
		return nearPositions;
	}

	/// <summary>
	/// First bone of the current floor under the pointer; a miss still reshapes colliders around
	/// the last touched bone.
	/// </summary>
	BoneController GetTouchingBone(){
		Vector3 worldPoint = _mainCamera.ScreenToWorldPoint (Input.mousePosition);
		for (int i = 0; i < _currentFloorBoneControllersCache.Count; i++) {
			BoneController bc = _currentFloorBoneControllersCache [i];
			if (bc.IsTouching (worldPoint)) {
				UpdateBonesColliders (bc, worldPoint);
				return bc;
			}
		}
		if (_lastTouchedBC != null) {
			UpdateBonesColliders (_lastTouchedBC, worldPoint);
		}
		return null;
	}

	/// <summary>
	/// Maps the color factor to a template: 0.5 / 0.18 ≈ 2.78 rounds to 3 and selects template 6 -
	/// 3 = 3. Returns i + 1 with probability template[i] over the sum of the first
	/// maxPointsToSpendOnWord weights; with 0 points the sum is 0 and 1 is returned.
	/// </summary>
	int GetColorRuleIndex(int maxPointsToSpendOnWord){
		float range = 0.18f;
		int n = Mathf.Clamp (Mathf.RoundToInt (_currDiffColorFactor / range), 1, 6);
		n = 6 - n;
		int[] template = DifficaltTemplates.ColorChanceTemplates[n];
		int sumAll = 0;
		for (int i = 0; i < maxPointsToSpendOnWord; i++) {
			sumAll += template [i];
		}

		int randomNumber = UnityEngine.Random.Range(0, sumAll);

		for (int i = maxPointsToSpendOnWord-1; i >= 0; i--) {
			if (sumAll - template [i] <= randomNumber) {
				return i + 1;
			}
			sumAll -= template [i];
		}
		return 1;//best (hardest) by default
	}

	/// <summary>
	/// The rule index becomes a DiffColorTemplates value and pointsUsed is that value as an int.
	/// Random colors are the enum values 1 to 3, and the first letter is colored only by the
	/// first-letter and three-color templates.
	/// </summary>
	Constants.BoneColor[] GetArrayOfColorsForWord(string word, int colorPointsLeft, out int pointsUsed){

		int pointsMinMax = Mathf.Min (colorPointsLeft, 6);
		int rule = GetColorRuleIndex (pointsMinMax);// 0 - stone; 1- less points; 6 - more points


		DifficaltTemplates.DiffColorTemplates rul = (DifficaltTemplates.DiffColorTemplates)rule;

		int l = word.Length;
		Constants.BoneColor[] array = new Constants.BoneColor[l];

		if (rul == DifficaltTemplates.DiffColorTemplates.oneChar) {// <<<<<< TEMPLATE 1 = 1 point one char =================================================================
			int oneCharPos = UnityEngine.Random.Range (1, l);// exclude first
			for (int i = 0; i < l; i++) {
				if (i == oneCharPos) {
					Constants.BoneColor c = (Constants.BoneColor)UnityEngine.Random.Range (1, 4);
					array [i] = c;
				} else {
					array [i] = Constants.BoneColor.Stone;
				}
			}
		} else if (rul == DifficaltTemplates.DiffColorTemplates.oneFirstChar) {// <<<<<< TEMPLATE 2 = 1 point first char ===============================================================
			Constants.BoneColor c = (Constants.BoneColor)UnityEngine.Random.Range (1, 4);
			array [0] = c;
			for (int i = 1; i < l; i++) {
				array [i] = Constants.BoneColor.Stone;
			}
		} else if (rul == DifficaltTemplates.DiffColorTemplates.twoCharsOneColor) {// <<<<<< TEMPLATE 3 = 2 points same colors =================================================
			Constants.BoneColor c = (Constants.BoneColor)UnityEngine.Random.Range (1, 4);
			int oneCharPos = UnityEngine.Random.Range (1, l);
			int oneCharPos2;
			do {
				oneCharPos2 = UnityEngine.Random.Range (1, l);
			} while(oneCharPos == oneCharPos2);
			for (int i = 0; i < l; i++) {
				if (i == oneCharPos || i == oneCharPos2) {
					array [i] = c;
				} else {
					array [i] = Constants.BoneColor.Stone;
				}
			}

		} else if (rul == DifficaltTemplates.DiffColorTemplates.twoCharsDiffColors) {// <<<<<< TEMPLATE 4 = 3 points different colors =================================================
			Constants.BoneColor c1 = (Constants.BoneColor)UnityEngine.Random.Range (1, 4);
			Constants.BoneColor c2;
			do {
				c2 = (Constants.BoneColor)UnityEngine.Random.Range (1, 4);
			} while(c1 == c2);
			int oneCharPos = UnityEngine.Random.Range (1, l);
			int oneCharPos2;
			do {
				oneCharPos2 = UnityEngine.Random.Range (1, l);
			} while(oneCharPos == oneCharPos2);
			for (int i = 0; i < l; i++) {
				if (i == oneCharPos) {
					array [i] = c1;
				} else if (i == oneCharPos2) {
					array [i] = c2;
				} else {
					array [i] = Constants.BoneColor.Stone;
				}
			}

		} else if (rul == DifficaltTemplates.DiffColorTemplates.threeCharsDiffColors) {// <<<<<< TEMPLATE 6 = 3 points 1 point starts all color =========================================
			array [0] = (Constants.BoneColor.Green);
			int oneCharPos = UnityEngine.Random.Range (1, l);
			int oneCharPos2;
			do {
				oneCharPos2 = UnityEngine.Random.Range (1, l);
			} while(oneCharPos == oneCharPos2);
			array [oneCharPos] = (Constants.BoneColor.Pink);
			array [oneCharPos2] = (Constants.BoneColor.Blue);
			for (int i = 1; i < l; i++) {
				if (i != oneCharPos && i != oneCharPos2) {
					array [i] = Constants.BoneColor.Stone;
				}
			}
		} else {
			for (int i = 0; i < l; i++) {
				array [i] = Constants.BoneColor.Stone;
			}
		}

		pointsUsed = (int)rul;

		return array;
	}

	/// <summary>
	/// Each grid unit is half a sprite width times 0.84 across and half a height times 0.69 up,
	/// centered on the 14-cell grid, and each floor adds upperLayersOffset in y. With a sprite
	/// width of 1, x 0 maps to -2.52 and x 13 to 2.94.
	/// </summary>
	Vector3 GetWorldLocalPositionForBoneLogicCoords(Vector3 coords){
		float xSize = 0.84f;
		float ySize = 0.69f;

		Vector3 newPos = new Vector3 (
			                 (-(_boneReferenceGridSize / 2f) * _boneSpriteSize.x * xSize / 2f) + (_boneSpriteSize.x * xSize / 2f) + _boneSpriteSize.x * xSize / 2 * coords.x,
			                 (-(_boneReferenceGridSize / 2f) * _boneSpriteSize.y * ySize / 2f) + (_boneSpriteSize.y * ySize / 2f) + _boneSpriteSize.y * ySize / 2 * coords.y + upperLayersOffset * coords.z,
			                  coords.z);
		return newPos;
	}

	/// <summary>
	/// Exact, case-sensitive comparison against the level's words.
	/// </summary>
	bool IfWordIsInWords(string word){
		for (int i = 0; i < _wordsOnThisLevel.Count; i++) {
			string curWord = _wordsOnThisLevel [i];
			if (curWord == word) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null when no bone in play has that index.
	/// </summary>
	GameObject GetBoneWithIndex(int boneIndex){
		for (int i = 0; i < _bonesOnGameField.Count; i++) {
			if (_bonesOnGameField [i].GetComponent<BoneController> ().index == boneIndex) {
				return _bonesOnGameField [i];
			}
		}
		return null;
	}

	List<string> CopyStringList(List<string> listToCopy){
		List<string> returnList = new List<string> ();
		foreach (string s in listToCopy) {
			returnList.Add (s);
		}
		return returnList;
	}

	/// <summary>
	/// Each value list is copied, so the returned dictionary shares no lists with the input.
	/// </summary>
	Dictionary<string,List<string>> CopyStringDictionary (Dictionary<string,List<string>> dicToCopy){
		Dictionary<string,List<string>> dic = new Dictionary<string, List<string>> ();
		foreach (string s in dicToCopy.Keys) {
			dic.Add (s, CopyStringList (dicToCopy [s]));
		}
		return dic;
	}

	/// <summary>
	/// Walks n from Count - 1 down to 1 and swaps list[n] with a position drawn from the whole
	/// list; lists of 0 or 1 items are unchanged.
	/// </summary>
	void Shuffle(List<SerializableVector3> list)  
	{  
		int n = list.Count;
		while (n > 1) {  
			n--;

			int k = UnityEngine.Random.Range(0,list.Count);
			SerializableVector3 value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}

	void Shuffle(List<int> list)  
	{  
		int n = list.Count;
		while (n > 1) {  
			n--;

			int k = UnityEngine.Random.Range(0,list.Count);
			int value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}

	/// <summary>
	/// Moves occupied cells to the front, keeping their relative order.
	/// </summary>
	void MoveOccupaedToStart(List<SerializableVector3> list){
		int moveIndicator = 0;
		for (int i = 0; i < list.Count; i++) {
			SerializableVector3 pos = list [i];
			if (_gameField [(int)pos.x, (int)pos.y, (int)pos.z].occupied) {
				SerializableVector3 toSwap = list [i];
				list [i] = list [moveIndicator];
				list [moveIndicator] = toSwap;
				moveIndicator++;
			}
		}
	}

	/// <summary>
	/// Direction 0 bubble-sorts by y descending, then stably by x ascending, so cells end by column
	/// from the left and, within a column, from the highest y: (3,5), (1,2), (1,7) become (1,7),
	/// (1,2), (3,5). Other directions shuffle.
	/// </summary>
	void MoveFreePositionsAsDifficalt(List<SerializableVector3> list){
		if (_currDiffDirection == 0) { // LT - RB
			for (int i = 0; i < list.Count - 1; i++) {
				bool hasSwapped = false;
				for (int j = 0; j < list.Count - i - 1; j++) {
					if (list [j].y < list [j + 1].y) {
						SerializableVector3 toSwap = list [j + 1];
						list [j + 1] = list [j];
						list [j] = toSwap;
						hasSwapped = true;
					}
				}
				if (hasSwapped == false) {
					break;
				}
			}

			for (int i = 0; i < list.Count - 1; i++) {
				bool hasSwapped = false;
				for (int j = 0; j < list.Count - i - 1; j++) {
					if (list [j].x > list [j + 1].x) {
						SerializableVector3 toSwap = list [j + 1];
						list [j + 1] = list [j];
						list [j] = toSwap;
						hasSwapped = true;
					}
				}
				if (hasSwapped == false) {
					break;
				}
			}
		} else {
			Shuffle (list);
		}
	}

	/// <summary>
	/// True when any floor word, solved or not, has that length.
	/// </summary>
	bool IsWordWithLength(int lenToCheck){
		for (int i = 0; i < _wordsOnFloor.Count; i++) {
			if (_wordsOnFloor [i].Length == lenToCheck) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Longest unsolved word on the floor; 0 when all are solved.
	/// </summary>
	int GetMaxWordLengthOnTheFloor(){
		int longest = 0;
		for (int i = 0; i < _wordsOnFloor.Count; i++) {
			if (_solvedWordsOnTheFloorIndexes.Contains (i)) {
				continue;
			}
			int curLength = _wordsOnFloor [i].Length;
			if (longest < curLength) {
				longest = curLength;
			}
		}
		return longest;
	}

	/// <summary>
	/// Shortest unsolved word on the floor; int.MaxValue when all are solved.
	/// </summary>
	int GetMinWordLengthOnTheFloor(){
		int shortest = int.MaxValue;
		for (int i = 0; i < _wordsOnFloor.Count; i++) {
			if (_solvedWordsOnTheFloorIndexes.Contains (i)) {
				continue;
			}
			int curLength = _wordsOnFloor [i].Length;
			if (shortest > curLength) {
				shortest = curLength;
			}
		}
		return shortest;
	}

	/// <summary>
	/// Direction 0 puts cells to the right on the same row first, then cells below in the same
	/// column; direction 1 keeps the order; other modes put diagonal cells first.
	/// </summary>
	void MoveToStartAsDifficalt(List<SerializableVector3> list, SerializableVector3 fromPos){
		int moveIndicator = 0;
		if (_currDiffDirection == 0) { // LT - RB
			for (int i = 0; i < list.Count; i++) {
				if (list [i].x > fromPos.x) {
					if(list [i].y == fromPos.y){
						SerializableVector3 toSwap = list [i];
						list [i] = list [moveIndicator];
						list [moveIndicator] = toSwap;
						moveIndicator++;
					}
				}
			}

			for (int i = 0; i < list.Count; i++) {
				if (list [i].x == fromPos.x) {
					if(list [i].y < fromPos.y){
						SerializableVector3 toSwap = list [i];
						list [i] = list [moveIndicator];
						list [moveIndicator] = toSwap;
						moveIndicator++;
					}
				}
			}
		} else if(_currDiffDirection == 1){ // RT - LB
			return;
		} else {
			for (int i = 0; i < list.Count; i++) {
				if ((list [i].x != fromPos.x) && (list [i].y != fromPos.y)) {
					SerializableVector3 toSwap = list [i];
					list [i] = list [moveIndicator];
					list [moveIndicator] = toSwap;
					moveIndicator++;
				}
			}
		}
	}

	/// <summary>
	/// Only the newest pack's levels 6 to 9 get a keyword, read from the localized term for pack +
	/// 2; an empty translation sets the "-" sentinel, and other levels leave _keyword unchanged.
	/// </summary>
	void PrepareKeyWord(){
		if (_sp.CurrentLevelPack != _sp.LastOpenedLevelPack) {
			return;
		}
		if (_sp.CurrentLevel >= 6 && _sp.CurrentLevel <= 9) {
			string id = "Keywords/KeywordFor" + (_sp.CurrentLevelPack + 2);
			string strInLanguage = LocalizationManager.GetTranslation (id);
			if (!String.IsNullOrEmpty (strInLanguage)) {
				_keyword = strInLanguage;
			} else {
				_keyword = "-";
			}
		}
	}

	/// <summary>
	/// Empties every cell of one floor.
	/// </summary>
	void PrepareFloorOnGameFieldWithBones(int floor){
		for (int x = 0; x < _boneReferenceGridSize; x++) {
			for (int y = 0; y < _boneReferenceGridSize; y++) {
				_gameField [x, y, floor] = new Constants.GFCell (' ',false,0, Constants.BoneColor.Stone);
			}
		}
	}

	void PrepareGameFieldWithBones(){
		for (int z=0; z < _boneReferenceHeightSize; z++) {
			PrepareFloorOnGameFieldWithBones (z);
		}
	}

	/// <summary>
	/// Resets everything a level start rebuilds: fresh lists and grid, state back to
	/// RevealingBones, no loaded floor, no keyword, and the 120 second hint interval.
	/// _wordsOnFloorsNumber is not reset here; generation, tutorial loading or saved data replaces
	/// it.
	/// </summary>
	void PrepareAllLists(){
		_currentFloorBoneControllersCache = new List<BoneController> ();
		_sp.gameState = Constants.GameState.RevealingBones;
		_loadedCurrentFloor = -1;
		_wordsOnThisLevel = new List<string> ();
		_positionsOnThisLevel = new List<List<SerializableVector3>> ();
		_colorsOnThisLevel = new List<List<Constants.BoneColor>> ();
		_gameField = new Constants.GFCell[_boneReferenceGridSize,_boneReferenceGridSize,_boneReferenceHeightSize];
		_bonesOnGameField = new List<GameObject> ();
		_wordsOnThisLevel.Clear ();
		_keyword = "-";
		_numberOfAllChars = 0;
		_maxTimeToShowHintComment = 120f;
		posesToIce = new List<Vector3> ();
		PrepareGameFieldWithBones ();
	}
	#endregion
}
