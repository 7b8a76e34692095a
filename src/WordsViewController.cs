/*
 * Lays out the current floor's words as rows of per-letter frames and tracks which words are
 * solved, which letters are hinted and which are iced. `InitWithWords` stores parallel lists of
 * words, letter colors and grid positions. On the first animation it builds at once while sliding
 * in; otherwise it slides out, rebuilds when the hide ends, and slides back in. `UpdateWords`
 * instantiates frames into the `_lineObjects` rows, restores saved hints, reopens solved words,
 * forces a layout pass and applies ice. `_charFrames` and `_frameContainers` are indexed in step
 * with `_words`, and ice is matched by comparing `_positions` against MainGameManager's
 * `posesToIce`.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WordsViewController : MonoBehaviour
{
    private const int kMaxLinesInPortrait = 3;
    private const int kMaxLinesInLandscape = 2;

    private const int kMaxLongWordsInPortrait = 2;
    private const int kMaxLongWordsInLandscape = 3;

    public UnityEvent OnWordsShowAnimationEnded;

    [SerializeField] private RectTransform _movingContainer;
    [SerializeField] private GameObject[] _lineObjects;
    [SerializeField] private GameObject _wordPrefab;
    [SerializeField] private GameObject _framePrefab;

    [SerializeField] private GameObject[] _particles;

    [SerializeField] private MainGameManager _mainGameManager;

    [Header("Options")] [SerializeField] private float _timeToHide;
    [SerializeField] private float _timeToPauseHide;

    /// <summary>
    /// `_words`, `_colors` and `_positions` are parallel: `_colors[i][j]` and `_positions[i][j]`
    /// belong to letter `j` of word `i`. The lists are stored by reference, as passed to
    /// `InitWithWords`.
    /// </summary>
    private List<string> _words;
    private List<List<Constants.BoneColor>> _colors;
    private List<List<SerializableVector3>> _positions;
    /// <summary>
    /// `_charFrames[i][j]` is the frame for letter `j` of word `i`, and `_frameContainers[i]` is
    /// the parent object of word `i`. Both are replaced by `UpdateWords` and emptied by `ClearAll`.
    /// </summary>
    private List<List<GameObject>> _charFrames;
    private List<GameObject> _frameContainers;
    /// <summary>
    /// Indexes of words opened since the last `InitWithWords`. They survive `ClearAll` and
    /// `UpdateWords`, so a rebuild can reopen them through `OpenSolvedWords`.
    /// </summary>
    private List<int> _openedWordsIndexes;
    /// <summary>
    /// Becomes true once `InitWithWords` receives non-null words and colors, and nothing here sets
    /// it back. Until then, `UpdateWords` and `RepositionNow` do nothing.
    /// </summary>
    private bool _inited;

    private RectTransform _rt;

    private Tweener _movConAnimTweener;
    /// <summary>
    /// Set by `InitWithWords` so that the next finished hide rebuilds and shows the new words.
    /// </summary>
    private bool _updateInAnimation;

    private StatePersister _sp;

    private Camera _mainCamera;

    /// <summary>
    /// Positions cleared of ice since the last `InitWithWords`. `IceChars` skips them, so a rebuild
    /// does not put ice back on them.
    /// </summary>
    private List<Vector3> _deIcedPositions;

    private void Awake()
    {
        _rt = GetComponent<RectTransform>();
        _sp = Singleton<Toolbox>.Instance.statePersister;
        _mainCamera = Camera.main;
    }

    /// <summary>
    /// Returns true as soon as any letter frame of the word is iced. `wordIndex` must be a valid
    /// index into `_charFrames`.
    /// </summary>
    public bool IfWordIsUnderIce(int wordIndex)
    {
        for (var i = 0; i < _charFrames[wordIndex].Count; i++)
        {
            if (_charFrames[wordIndex][i].GetComponent<ChangeSpriteControllerUI>().Iced)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns, in ascending order, the letter indexes of the word whose hint is enabled.
    /// </summary>
    public List<int> GetCharIndexesWithHintsOpened(int wordIndex)
    {
        var indexes = new List<int>();
        for (var i = 0; i < _charFrames[wordIndex].Count; i++)
        {
            var charFr = _charFrames[wordIndex][i].GetComponent<EmptyFrameControllerUIVer1_1>();
            if (charFr.hintEnabled)
            {
                indexes.Add(i);
            }
        }

        return indexes;
    }

    public void AnimateBulb()
    {
        // Does nothing before any words are built. Otherwise it scales to 1.05 over 0.05 s and
        // then back to 1.
        if (_frameContainers.Count <= 0) return;
        transform.DOScale(1.05f, 0.05f).OnComplete(() => { transform.DOScale(1.0f, 0.05f); });
    }

    /// <summary>
    /// Returns the first word equal to `word`, or -1 if there is none.
    /// </summary>
    public int GetFloorIndexOfWord(string word)
    {
        for (var i = 0; i < _words.Count; i++)
        {
            if (_words[i] == word)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Positions are taken at once from the current frame transforms, even when the visual opening
    /// is delayed. The index is recorded immediately, so a rebuild during the delay still reopens
    /// the word. If no word matches, it returns -1 and `positions` holds only zero vectors.
    /// </summary>
    public int OpenWord(string wordToOpen, out Vector3[] positions, float delay = 0)
    {
        positions = new Vector3[wordToOpen.Length];
        for (var i = 0; i < _words.Count; i++)
        {
            if (_words[i] == wordToOpen)
            {
                var camera = Camera.main;
                for (var j = 0; j < positions.Length; j++)
                {
                    // Each frame's transform position is passed to the main camera as a screen
                    // point to get a world position.
                    positions[j] = camera.ScreenToWorldPoint(_charFrames[i][j].transform.position);
                }

                _openedWordsIndexes.Add(i);
                StartCoroutine(OpenWordCorutine(wordToOpen, i, delay));
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Rebuilds without animation. Because `UpdateWords` reads the camera aspect again, line
    /// breaking follows the current orientation.
    /// </summary>
    public void RepositionNow()
    {
        if (!_inited) return;
        ClearAll();
        UpdateWords();
    }

    public void ClearAll()
    {
        if (_charFrames == null || _charFrames.Count == 0)
        {
            return;
        }

        MyDebug.Log("WVC: Clearing words");
        for (var i = 0; i < _charFrames.Count; i++)
        {
            for (var j = 0; j < _charFrames[i].Count; j++)
            {
                Destroy(_charFrames[i][j]);
            }

            Destroy(_frameContainers[i]);
        }

        _charFrames.Clear();
        _frameContainers.Clear();
    }

    public void InitWithWords(List<string> wordsOnFloor, List<List<Constants.BoneColor>> colorsOnFloor,
        bool firstAnimation = false, List<List<SerializableVector3>> positionsOnFloor = null)
    {
        MyDebug.Log("WVC: Init with words");
        // A null list leaves `_inited` unchanged rather than clearing it.
        if (wordsOnFloor != null && colorsOnFloor != null)
        {
            _inited = true;
        }

        if (_deIcedPositions != null)
        {
            _deIcedPositions.Clear();
        }
        else
        {
            _deIcedPositions = new List<Vector3>();
        }

        // On the first animation the old frames are destroyed now, the container is snapped
        // off-screen, and the new words are built while they slide in. Otherwise the old words
        // stay visible while they slide out, and the rebuild happens in `OnHideEnded`.
        if (firstAnimation)
        {
            ClearAll();
        }

        _words = wordsOnFloor;
        _colors = colorsOnFloor;
        _positions = positionsOnFloor;

        if (_openedWordsIndexes != null)
        {
            _openedWordsIndexes.Clear();
        }
        else
        {
            _openedWordsIndexes = new List<int>();
        }

        if (firstAnimation)
        {
            AnimateShow(true);
            // Passes `false` so that `IceChars` is called with `quick` false when this initial
            // build ends.
            UpdateWords(false);
        }
        else
        {
            _updateInAnimation = true;
            AnimateHide();
        }
    }

    /// <summary>
    /// Slides the words out but keeps their frames. The words are rebuilt afterwards only if an
    /// `InitWithWords` is pending.
    /// </summary>
    public void HideNow()
    {
        AnimateHide();
    }

    /// <summary>
    /// Same slide as `HideNow`, except every frame is destroyed once the slide finishes.
    /// </summary>
    public void HideNowLastWord()
    {
        AnimateHideLastWord();
    }

    /// <summary>
    /// The hinted letter is the one chosen by `GetWordWithFirstUnopenedChar`. Its reveal animates
    /// over 1 s and the particle starts after a 1 s delay. Returns false with a zero position when
    /// no letter qualifies.
    /// </summary>
    public bool OpenCharByHintButtonPressed(out Vector3 framePosition)
    {
        framePosition = Vector3.zero;
        var charIndex = -1;
        var wordIndex = GetWordWithFirstUnopenedChar(out charIndex);
        if (wordIndex == -1 || charIndex == -1)
        {
            return false;
        }

        var charFrame = _charFrames[wordIndex][charIndex].GetComponent<EmptyFrameControllerUIVer1_1>();
        charFrame.hintEnabled = true;
        charFrame.OpenHint(time: 1);
        if (_mainGameManager.saveAndLoadHints)
        {
            _mainGameManager.SaveHints(_words[wordIndex], charIndex);
        }

        ShowHintEffect(_charFrames[wordIndex][charIndex], delay: 1);
        framePosition = CharToWorldPosition(wordIndex, charIndex);
        return true;
    }

    public void OpenColorFramesIfNeeded()
    {
        // Starts at 1, so the color whose underlying value is 0 is never checked. Each `i` is cast
        // to the enum, which treats the color values as running 1, 2, 3 and so on.
        for (var i = 1; i < System.Enum.GetValues(typeof(Constants.BoneColor)).Length; i++)
        {
            var currColor = (Constants.BoneColor) i;
            var needToOpenThisColorSoon = _mainGameManager.IfNeedToOpenColorChar(currColor);
            if (!needToOpenThisColorSoon)
            {
                continue;
            }

            for (var j = 0; j < _charFrames.Count; j++)
            {
                for (var k = 0; k < _charFrames[j].Count; k++)
                {
                    // Only letters that are neither opened nor already hinted qualify. A hint
                    // sound plays once for each letter opened this way.
                    if (_charFrames[j][k].GetComponent<ChangeSpriteControllerUI>().BoneColor ==
                        currColor &&
                        !_charFrames[j][k].GetComponent<EmptyFrameControllerUIVer1_1>().opened &&
                        !_charFrames[j][k].GetComponent<EmptyFrameControllerUIVer1_1>().hintEnabled)
                    {
                        Singleton<Toolbox>.Instance.soundManager.PlayUsingHintSound();
                        OpenOneHintCharByIndexInWord(_words[j], k);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown word; otherwise it returns one world position per letter frame.
    /// </summary>
    public Vector3[] GetPositionsOfWord(string word)
    {
        var idx = GetWordIndexByString(word);
        if (idx < 0)
        {
            return null;
        }

        var count = _charFrames[idx].Count;
        var retVal = new Vector3[count];
        for (var i = 0; i < count; i++)
        {
            retVal[i] = CharToWorldPosition(idx, i);
        }

        return retVal;
    }

    /// <summary>
    /// Enables every hint that is not already on, with no sound or particle effect. It saves each
    /// one only when hint saving is on.
    /// </summary>
    public void OpenAllHints()
    {
        for (var i = 0; i < _charFrames.Count; i++)
        {
            for (var j = 0; j < _charFrames[i].Count; j++)
            {
                var charFr = _charFrames[i][j].GetComponent<EmptyFrameControllerUIVer1_1>();
                if (!charFr.hintEnabled)
                {
                    charFr.hintEnabled = true;
                    charFr.RegularChar = string.Empty;
                    if (_mainGameManager.saveAndLoadHints)
                    {
                        _mainGameManager.SaveHints(_words[i], j);
                    }
                }
            }
        }
    }

    public void IceChars(bool quick = true, bool viaZAlpha = false)
    {
        // Before the first `InitWithWords`, this list is null, so the method returns without icing
        // anything.
        if (_deIcedPositions == null) return;
        var posesToIce = _mainGameManager.posesToIce;

        for (var i = 0; i < posesToIce.Count; i++)
        {
            for (var j = 0; j < _positions.Count; j++)
            {
                for (var k = 0; k < _positions[j].Count; k++)
                {
                    var unit = _positions[j][k];
                    // Positions already cleared of ice since the last `InitWithWords` are skipped.
                    if (!_deIcedPositions.Contains(posesToIce[i]))
                    {
                        // Components are compared exactly. Example: if `posesToIce` holds (2,0,1)
                        // and `_positions[1][3]` is (2,0,1), letter 3 of word 1 is iced.
                        if (unit.x == posesToIce[i].x && unit.y == posesToIce[i].y && unit.z == posesToIce[i].z)
                        {
                            _charFrames[j][k].GetComponent<ChangeSpriteControllerUI>().Ice(quick, viaZAlpha);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears ice from every letter whose stored position equals `pos` exactly. Each match also
    /// adds `pos` to `_deIcedPositions`, so later `IceChars` calls leave that spot alone.
    /// </summary>
    public void DeIceCharWithPosition(Vector3 pos, bool quick = false)
    {
        for (var i = 0; i < _positions.Count; i++)
        {
            for (var j = 0; j < _positions[i].Count; j++)
            {
                var unit = _positions[i][j];
                if (unit.x == pos.x && unit.y == pos.y && unit.z == pos.z)
                {
                    _charFrames[i][j].GetComponent<ChangeSpriteControllerUI>().DeIce(quick);
                    _deIcedPositions.Add(pos);
                }
            }
        }
    }

    /// <summary>
    /// Breaks words into rows greedily, counting one separator between words. Example, in portrait
    /// (15 characters, 3 rows): for words of length 5, 6 and 6, the first goes on row 0 (0+1+5=6,
    /// counter 5), the second also fits (5+1+6=12, counter 12), and the third moves to row 1
    /// (12+1+6=19&gt;15, counter 6). On the last row no further break happens, so the remaining
    /// words are all placed there.
    /// </summary>
    private void UpdateWords(bool quickIce = true)
    {
        if (!_inited) return;

        MyDebug.Log("WVC: Updating words");

        // Fresh lists replace the old ones here, so each caller runs `ClearAll` first to destroy
        // the previous frames.
        _charFrames = new List<List<GameObject>>();
        _frameContainers = new List<GameObject>();

        int maxChars;
        int maxLines;
        // When the aspect ratio is wider than tall, a row allows 23 characters across 2 rows;
        // otherwise it allows 15 characters across 3 rows.
        if (_mainCamera.aspect > 1.0f)
        {
            maxChars = 23;
            maxLines = WordsViewController.kMaxLinesInLandscape;
        }
        else
        {
            maxChars = 15;
            maxLines = WordsViewController.kMaxLinesInPortrait;
        }

        var lineIndex = 0;
        var currCharsCounter = 0;
        for (var i = 0; i < _words.Count && lineIndex < maxLines; i++)
        {
            var currWordCharCount = _words[i].Length;
            // The `lineIndex != maxLines - 1` test keeps `lineIndex` below `maxLines`, which is
            // why indexing into `_lineObjects` stays in range.
            if (currCharsCounter + 1 + currWordCharCount > maxChars && lineIndex != maxLines - 1)
            {
                lineIndex++;
                currCharsCounter = 0;
            }

            var newWord = Instantiate(_wordPrefab);
            var oneWordFrames = new List<GameObject>();
            for (var j = 0; j < _words[i].Length; j++)
            {
                var str = _words[i].Substring(j, 1);
                var col = _colors[i][j];
                var frame = Instantiate(_framePrefab);
                var frameController = frame.GetComponent<EmptyFrameControllerUIVer1_1>();
                frameController.hintChar = str;
                frame.GetComponent<ChangeSpriteControllerUI>().BoneColor = col;
                oneWordFrames.Add(frame);
                frame.transform.SetParent(newWord.transform, false);
            }

            _charFrames.Add(oneWordFrames);
            _frameContainers.Add(newWord);
            newWord.transform.SetParent(_lineObjects[lineIndex].transform, false);

            // A separator is counted only when the row already holds a word.
            if (currCharsCounter != 0)
            {
                currCharsCounter++;
            }

            currCharsCounter += currWordCharCount;
        }

        for (var i = 0; i < _lineObjects.Length; i++)
        {
            // Rows after the last one used are hidden.
            _lineObjects[i].SetActive(i <= lineIndex && i < maxLines);
        }

        // Saved hints are restored only when the current level has saved state and hint saving is
        // on. Any restored hint marks hints as used.
        if (_sp.IfCurrentLevelSaved() && _mainGameManager.saveAndLoadHints)
        {
            var opened = OpenSavedHints();
            if (opened)
            {
                _mainGameManager.SetHintsUsed();
            }
        }

        OpenSolvedWords();
        // The layout is forced before icing so that frame positions are final when later code
        // converts them to world points.
        RebuildLayout();
        IceChars(quickIce);
    }

    private IEnumerator OpenWordCorutine(string wordToOpen, int index, float delay)
    {
        // Waits out the delay passed to `OpenWord` before filling the letters and playing effects.
        yield return new WaitForSeconds(delay);
        OpenWordWithStringAndIndex(wordToOpen, index);
        AnimateWordBulb(index);
        ShowWordParticleEffect(index);
    }

    private void OpenWordWithStringAndIndex(string wordToOpen, int i)
    {
        for (var j = 0; j < _charFrames[i].Count; j++)
        {
            // Letter `j` of the word is written into frame `j`, so the string must be at least as
            // long as the word's frame list.
            _charFrames[i][j].GetComponent<EmptyFrameControllerUIVer1_1>().RegularChar = wordToOpen.Substring(j, 1);
            _charFrames[i][j].GetComponent<EmptyFrameControllerUIVer1_1>().opened = true;
            _charFrames[i][j].GetComponent<ChangeSpriteControllerUI>().Filled = true;
        }
    }

    private void RebuildLayout()
    {
        // Rebuilds the root and every row immediately, so frame positions are valid in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rt);
        for (var i = 0; i < _lineObjects.Length; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(_lineObjects[i].GetComponent<RectTransform>());
        }
    }

    private void AnimateWordBulb(int wordIndex)
    {
        // Scales the word up to 1.2 over 0.2 s and then back down to 1.
        _frameContainers[wordIndex].transform.DOScale(1.2f, 0.2f)
            .OnComplete(() => { _frameContainers[wordIndex].transform.DOScale(1.0f, 0.2f); });
    }

    private void ShowWordParticleEffect(int wordIndex)
    {
        for (var i = 0; i < _charFrames[wordIndex].Count; i++)
        {
            // The particle prefab is chosen by the letter color's underlying value, so
            // `_particles` needs an entry at every value used.
            var particle =
                Instantiate(
                    _particles[(int) _charFrames[wordIndex][i].GetComponent<ChangeSpriteControllerUI>().BoneColor]);
            particle.transform.position = _charFrames[wordIndex][i].transform.position;
            particle.GetComponent<ParticleSystem>().Play();
        }
    }

    private void OpenWordByIndex(int wordIndex)
    {
        // Out-of-range indexes are ignored.
        if (wordIndex >= 0 && wordIndex < _words.Count)
        {
            for (var i = 0; i < _charFrames[wordIndex].Count; i++)
            {
                OpenWordWithStringAndIndex(_words[wordIndex], wordIndex);
            }
        }
    }

    private void OpenSolvedWords()
    {
        for (var i = 0; i < _words.Count; i++)
        {
            if (_openedWordsIndexes.Contains(i))
            {
                OpenWordByIndex(i);
            }
        }
    }

    private void OpenOneHintCharByIndexInWord(string word, int charIndex, bool tutorial = false)
    {
        var wordIdx = GetWordIndexByString(word);
        // The word is looked up by string, so when two words are equal, the first one gets the
        // hint.
        if (wordIdx < 0 || _charFrames.Count <= wordIdx)
        {
            return;
        }

        var charFr = _charFrames[wordIdx][charIndex].GetComponent<EmptyFrameControllerUIVer1_1>();
        if (!charFr.hintEnabled)
        {
            charFr.hintEnabled = true;
            charFr.RegularChar = string.Empty;
            // Tutorial hints are neither saved nor given a particle effect.
            if (!tutorial)
            {
                _mainGameManager.SaveHints(word, charIndex);
                ShowHintEffect(_charFrames[wordIdx][charIndex], 0);
            }
        }
    }

    private void AnimateHide()
    {
        // Slides the container left by the view's own width, after a pause, with a back-ease. The
        // tween is stored so that `AnimateShow` can kill it.
        var moveOut = _rt.rect.width;
        _movConAnimTweener = _movingContainer.DOAnchorPosX(-moveOut, _timeToHide)
            .SetDelay(_timeToPauseHide)
            .SetEase(Ease.InBack)
            .OnComplete(OnHideEnded);
    }

    private void AnimateHideLastWord()
    {
        var moveOut = _rt.rect.width;
        _movConAnimTweener = _movingContainer.DOAnchorPosX(-moveOut, _timeToHide)
            .SetDelay(_timeToPauseHide)
            .SetEase(Ease.InBack)
            .OnComplete(ClearAll);
    }

    private void AnimateShow(bool repositionFirst = false)
    {
        // Killing the running tween stops a pending hide, so its completion callback does not
        // fire.
        if (_movConAnimTweener != null)
        {
            _movConAnimTweener.Kill();
        }

        if (repositionFirst)
        {
            var moveOut = _rt.rect.width;
            _movingContainer.anchoredPosition = new Vector2(-moveOut, 0.0f);
        }

        _movConAnimTweener = _movingContainer.DOAnchorPos(new Vector2(0.0f, 0.0f), _timeToHide)
            .SetEase(Ease.OutBack).OnComplete(OnShowEnded);
    }

    private void OnHideEnded()
    {
        // Only the hide started by `InitWithWords` rebuilds; a hide from `HideNow` stays hidden.
        if (_updateInAnimation)
        {
            // Only the hide that InitWithWords started rebuilds; a later HideNow stays hidden.
            _updateInAnimation = false;
            ClearAll();
            UpdateWords();
            AnimateShow();
        }
    }

    private void OnShowEnded()
    {
        // Ice is applied again with `quick` false once the words are fully on screen.
        IceChars(false);
        if (OnWordsShowAnimationEnded != null)
        {
            OnWordsShowAnimationEnded.Invoke();
        }
    }

    /// <summary>
    /// Saved letter indexes past the word's length are ignored. The method still returns true when
    /// any word had saved indexes, even if none of them were in range.
    /// </summary>
    private bool OpenSavedHints()
    {
        var hintsAreOpened = false;
        for (var i = 0; i < _words.Count; i++)
        {
            var indexes = _mainGameManager.RestoreHints(_words[i]);
            if (indexes.Count > 0)
            {
                hintsAreOpened = true;
            }

            for (var j = 0; j < indexes.Count; j++)
            {
                var idx = indexes[j];
                if (_charFrames[i].Count > idx)
                {
                    _charFrames[i][idx].GetComponent<EmptyFrameControllerUIVer1_1>().hintEnabled = true;
                    _charFrames[i][idx].GetComponent<EmptyFrameControllerUIVer1_1>().RegularChar = string.Empty;
                }
            }
        }

        return hintsAreOpened;
    }

    private void ShowHintEffect(GameObject emptyFrame, float delay = 0)
    {
        emptyFrame.GetComponent<Animator>().SetTrigger("ShowHint");
        var colorIdx = (int) emptyFrame.GetComponent<ChangeSpriteControllerUI>().BoneColor;
        var newPar = Instantiate(_particles[colorIdx]);
        // The particle is parented to the frame. Its start delay is set before play, so the effect
        // can be held back to match the reveal.
        newPar.GetComponent<RectTransform>().SetParent(emptyFrame.GetComponent<RectTransform>(), false);
        newPar.transform.position = emptyFrame.transform.position;
        var main = newPar.GetComponent<ParticleSystem>().main;
        main.startDelay = delay;
        newPar.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The frame's position is taken as a screen point and converted with the main camera.
    /// </summary>
    private Vector3 CharToWorldPosition(int wordNumber, int charNumber)
    {
        return _mainCamera.ScreenToWorldPoint(_charFrames[wordNumber][charNumber].transform.position);
    }

    /// <summary>
    /// Picks the unsolved word with the fewest hinted letters, skipping words whose letters are all
    /// hinted; ties go to the lowest index. Example: with hint counts 2 of 4, 1 of 5 and 3 of 3, it
    /// returns 1. Returns -1 when no word qualifies.
    /// </summary>
    private int GetWordWithMinimumHintsOpened()
    {
        var minIndex = -1;
        var minVal = int.MaxValue;

        for (var i = 0; i < _frameContainers.Count; i++)
        {
            if (_openedWordsIndexes.Contains(i)) continue;
            var currVal = 0;
            for (var j = 0; j < _charFrames[i].Count; j++)
            {
                var charFrame = _charFrames[i][j];
                if (charFrame.GetComponent<EmptyFrameControllerUIVer1_1>().hintEnabled)
                {
                    currVal++;
                }
            }

            if (currVal < minVal && _charFrames[i].Count != currVal)
            {
                minVal = currVal;
                minIndex = i;
            }
        }

        return minIndex;
    }

    /// <summary>
    /// Scans letter positions column by column: position 0 in every word, then position 1, and so
    /// on up to position 6. It returns the first letter that is not hinted, opened or iced.
    /// Example: for "CAT" with C hinted and "DOG" with nothing hinted, it returns word 1 with
    /// `charIndex` 0.
    /// </summary>
    private int GetWordWithFirstUnopenedChar(out int charIndex)
    {
        charIndex = -1;
        var wordIndex = -1;
        var breakNow = false;
        var charIdx = 0;
        while (!breakNow)
        {
            for (var i = 0; i < _frameContainers.Count; i++)
            {
                var charFramesInWord = _charFrames[i];
                // Words shorter than the current position are skipped for this column.
                if (charIdx >= charFramesInWord.Count)
                {
                    continue;
                }

                if (!charFramesInWord[charIdx].GetComponent<EmptyFrameControllerUIVer1_1>().hintEnabled &&
                    !charFramesInWord[charIdx].GetComponent<EmptyFrameControllerUIVer1_1>().opened &&
                    !charFramesInWord[charIdx].GetComponent<ChangeSpriteControllerUI>().Iced)
                {
                    breakNow = true;
                    charIndex = charIdx;
                    wordIndex = i;
                    break;
                }
            }

            if (!breakNow)
            {
                // Positions 0 through 6 are checked. If nothing qualifies, both results stay -1.
                if (charIdx < 6)
                {
                    charIdx++;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        return wordIndex;
    }

    /// <summary>
    /// Returns the first index whose word equals `word`, or -1 if there is none.
    /// </summary>
    private int GetWordIndexByString(string word)
    {
        for (var i = 0; i < _words.Count; i++)
        {
            if (_words[i] == word)
            {
                return i;
            }
        }

        return -1;
    }
}
