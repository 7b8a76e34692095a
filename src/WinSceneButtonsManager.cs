/*
 * Runs the level-win screen. Each enable clears the button lock, plays the appear animations,
 * updates pack progress in the shared StatePersister, shows progress text and a random cheer word,
 * and plays a sound. Levels are indexed from 0, ten per pack, so index 9 ends a pack.
 * NextLevelButtonPressed either restarts the game on the next level or, after a pack's last level,
 * goes to the levels scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class WinSceneButtonsManager : MonoBehaviour
{
    public MainGameManager mainGameManager;

    public GameObject royallyObject;
    public TextMesh textLevelsInPack;

    [SerializeField] private GameObject _levelPackFlashes;

    [Header("Options")]
    [SerializeField] private bool _sendAppearAndDisappearMessage = true;

    [SerializeField] public ObjectAppear[] _objectsToAppear;

    private StatePersister _sp;
    /// <summary>
    /// One press per showing of the screen; OnEnable clears it.
    /// </summary>
    private bool _buttonPressed;

    void Awake()
    {
        _sp = Singleton<Toolbox>.Instance.statePersister;
    }

    void OnEnable()
    {
        _buttonPressed = false;

        if (_sendAppearAndDisappearMessage)
        {
            for (int i = 0; i < _objectsToAppear.Length; i++)
            {
               _objectsToAppear[i].AnimateAppearNow();
            }
        }

        int lvlId = Singleton<Toolbox>.Instance.statePersister.CurrentLevel;
        UpdatePacksState();
        // For example, CurrentLevel 4 shows "5/10" followed by the localized phrase; the 10
        // matches the index-9 checks.
        textLevelsInPack.text = (lvlId + 1).ToString() + "/" + 10.ToString() + " " + ScriptLocalization.LevelsOfPackCompleted.ToUpper();

        UpdateRoyallyWord(12);

        Singleton<Toolbox>.Instance.soundManager.PlayWinScreenSound();
    }

    void UpdateRoyallyWord(int cheerUpWordsNumber)
    {
        // Random.Range with ints excludes the max, so 12 picks a key from Ch1 to Ch12.
        string word = LocalizationManager.GetTranslation("CheerUp/Ch" + Random.Range(1, cheerUpWordsNumber + 1).ToString());
        royallyObject.GetComponent<TextMesh>().text = word;
        royallyObject.GetComponent<WinScreenCheerWordController>().UpdateBulletOffset();
    }


    void UpdatePacksState()
    {
        if (!_sp.playingDailyPuzzle)
        {
            // Finishing index 9 of the newest unlocked pack unlocks the next pack and flags the
            // levels scene to select it; finishing index 9 of an older pack only moves on. Daily
            // puzzles leave pack progress alone.
            if (_sp.CurrentLevelPack == _sp.LastOpenedLevelPack && _sp.CurrentLevel == 9)
            {
                _sp.needToSelectNextLevelPackOnLevelsScene = true;
                _sp.UnlockNewLevelPack();
                _sp.CurrentLevelPack ++;
            }
            else if (_sp.CurrentLevel == 9)
            {
                _sp.CurrentLevelPack ++;
            }
        }
    }

    public void NextLevelButtonPressed()
    {
        if (_buttonPressed)
            return;

        // DOTween's third argument ignores time scale, so the flashes hide after 0.5 real seconds
        // even while paused.
        DOVirtual.DelayedCall(.5f, () => { _levelPackFlashes.SetActive(false); }, true);

        Singleton<Toolbox>.Instance.facebookManager.RegisterEventButtonWinNext();

        _buttonPressed = true;

        // For a daily puzzle, a press only sends the analytics event and sets the lock.
        if (!_sp.playingDailyPuzzle)
        {
            // At index 9, UpdatePacksState has already advanced CurrentLevelPack during OnEnable,
            // so this branch only leaves for the levels scene.
            if (_sp.CurrentLevel < 9)
            {
                _sp.CurrentLevel ++;
            }
            else
            {

                if (Singleton<Toolbox>.Instance.statePersister.TutorialFinishedAll)
                    Singleton<Toolbox>.Instance.tutorialManager.currentTutorialStep = Constants.TutorialStep.TutorialEnded;

                Singleton<Toolbox>.Instance.sceneSwitcher.SwitchToLevelsScene(true);
                // Returns so FullRestartAfterWin is skipped when leaving for the levels scene.
                return; 
            }
            mainGameManager.FullRestartAfterWin();
        }
    }
}
