/*
 * Picks the top and bottom background sprites when the scene starts. Start loads the stored
 * per-pack indexes from PlayerPrefs, then uses a daily pair for daily puzzles, a random pair, or a
 * pair remembered for the current level pack. Packs below _packToStartNewBGs keep the sprites
 * already on the renderers. A pack's remembered index is rolled the first time the pack is seen
 * and saved under kBGIndexPrefsKey. Up and down arrays share one index, so each down array must be
 * at least as long as its up array.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

    private const string kBGIndexPrefsKey = "LevelPackBGIndex";


    [SerializeField]
    private SpriteRenderer _upBGRenderer;
    [SerializeField]
    private SpriteRenderer _downBGRenderer;

    [Space]
    [SerializeField]
    private Sprite[] _upBGSprites;
    [SerializeField]
    private Sprite[] _downBGSprites;

    [SerializeField]
    private Sprite[] _upBGDailySprites;
    [SerializeField]
    private Sprite[] _downBGDailySprites;


    [SerializeField]
    private bool _useRandomBackground = false;

    private int _currentBGIndex = 0;

    private StatePersister _sp;

    /// <summary>
    /// Background index per level pack, indexed by pack number; -1 marks a pack whose background
    /// has not been rolled yet.
    /// </summary>
    private int[] _bgIndexes;



    [Space]
    [SerializeField]
    private int _packToStartNewBGs = 2;


    void Awake () {
        _sp = Toolbox.Instance.statePersister;     
    }

    void Start()
    {
        // Must run before any ChangeBG method, because ChangeBGToPackIndexColor reads and writes
        // _bgIndexes.
        PrepareBGIndexesArray();


        if (_sp.playingDailyPuzzle)
        {
            ChangeBGForDailyQuest();
        }
        else if (_useRandomBackground)
        {
            if (_sp.CurrentLevelPack >= _packToStartNewBGs)
            {
                ChangeBGToRandom();
            }
        }
        else
        {
            if (_sp.CurrentLevelPack >= _packToStartNewBGs)
            {
                ChangeBGToPackIndexColor();
            }
        }
    }





    private void ChangeBGToPackIndexColor()
    {
        int currentLevelPack = Toolbox.Instance.statePersister.CurrentLevelPack;
        int bgIndex = GetBGIndexForLevelPack(currentLevelPack);

        if (bgIndex < 0) // Индекс сознательно сделан отрицательным, чтобы отличать пак с таким индексом от пака по умолчанию
        {
            // The integer Random.Range excludes its upper bound, so the index is valid for
            // _upBGSprites. It is saved at once so the pack shows the same pair on later runs.
            bgIndex = Random.Range(0, _upBGSprites.Length);
            SetBGIndexForLevelPack(currentLevelPack, bgIndex);
        }

        _currentBGIndex = bgIndex;
        _upBGRenderer.sprite = _upBGSprites[bgIndex];
        _downBGRenderer.sprite = _downBGSprites[bgIndex];
    }

    private void ChangeBGToRandom()
    {

        int bgIndex = Random.Range(0, _upBGSprites.Length);
        // When the roll equals _currentBGIndex nothing is assigned, and the renderers keep the
        // sprites they already show.
        if (bgIndex != _currentBGIndex)
        {

            _currentBGIndex = bgIndex;
            _upBGRenderer.sprite = _upBGSprites[bgIndex];
            _downBGRenderer.sprite = _downBGSprites[bgIndex];
        }
    }

    private void ChangeBGForDailyQuest()
    {
        int bgIndex = Random.Range(0, _upBGDailySprites.Length);

        // Set to -1 because bgIndex here points into the daily arrays, not into _upBGSprites.
        _currentBGIndex = -1;
        _upBGRenderer.sprite = _upBGDailySprites[bgIndex];
        _downBGRenderer.sprite = _downBGDailySprites[bgIndex];
    }


    private int GetBGIndexForLevelPack(int packNumber)
    {
        // Packs below _packToStartNewBGs, or beyond the stored array, fall back to 0. For example,
        // with _packToStartNewBGs 2, pack 1 gives 0, while pack 3 gives its stored value, which
        // may be -1.
        if (_bgIndexes != null && _bgIndexes.Length > packNumber && packNumber >= _packToStartNewBGs)
        {
            return _bgIndexes[packNumber];
        }
        return 0;
    }

    private void SetBGIndexForLevelPack(int packNumber, int bgIndex)
    {
        if (_bgIndexes != null && _bgIndexes.Length > packNumber)
        {
            _bgIndexes[packNumber] = bgIndex;
        }

        // The whole array is saved even when packNumber is out of range and nothing changed.
        PlayerPrefsX.SetIntArray(kBGIndexPrefsKey, _bgIndexes);
    }


    /// <summary>
    /// Copies the existing values and pads the tail with defaultValue; for example, [3, 1] resized
    /// to 4 with -1 gives [3, 1, -1, -1]. A smaller newSize truncates the array.
    /// </summary>
    private void ResizeArray(ref int[] arrayToResize, int newSize, int defaultValue)
    {
        int[] newArray = new int[newSize];

        for (int j = 0; j < newSize; j++)
        {
            if (arrayToResize.Length > j)
            {
                newArray[j] = arrayToResize[j];
            }
            else
            {
                newArray[j] = defaultValue;
            }
        }

        arrayToResize = newArray;
    }

    private void PrepareBGIndexesArray()
    {
        int packCount = Toolbox.Instance.statePersister.NumberOfAllDownloadedLevelPacks;

        _bgIndexes = PlayerPrefsX.GetIntArray(kBGIndexPrefsKey);

        // Nothing stored yet, so every pack starts at -1 and its first visit rolls a random
        // background.
        if (_bgIndexes == null)
        {
            _bgIndexes = new int[packCount];
            for (int i = 0; i < packCount; i++)
            {
                _bgIndexes[i] = -1;
            }
        }
        else
        {
            // Добавляем проверку количества паков и если их больше чем значений в массиве - то увеличиваем массив
            if (_bgIndexes.Length < packCount)
            {
                ResizeArray(ref _bgIndexes, packCount, -1);
            }
        }
    }

}
