/*
 * Keeps per-length word lists for the persisted language across scene loads, draws a word of
 * length 3 to 7 from a percentage slice of its list, and tests whether a word exists. Start
 * registers the component in the Toolbox and loads the lists if loadDbAtStart is set. Both queries
 * need that state and reload every list when the persisted language has changed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WordsDBManager : MonoBehaviour
{
    /// <summary>
    /// wordsKey plus a length from 3 to 7 equals one of the five per-length keys, which is how the
    /// queries find their list.
    /// </summary>
    public const string wordsKey = "Words";
    public const string words3Key = "Words3";
    public const string words4Key = "Words4";
    public const string words5Key = "Words5";
    public const string words6Key = "Words6";
    public const string words7Key = "Words7";

    public Dictionary<string, List<string>> libDic;
    private List<string> _addWordsDB;
    private Constants.Languages _currentLang;
    private StatePersister _sp;

    public bool loadDbAtStart = true;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    private void Start()
    {
        Singleton<Toolbox>.Instance.wordsDBManager = this;
        _sp = Singleton<Toolbox>.Instance.statePersister;
        _currentLang = _sp.currentLanguage;

        libDic = new Dictionary<string, List<string>>();
        _addWordsDB = new List<string>();

        if (loadDbAtStart)
        {
            LoadDBsDifficaltOrder();
        }
    }

    /// <summary>
    /// Turns the percentages into indices and draws from that slice: with 1000 words, 20 and 60
    /// give indices 200 and 600, so Random.Range(200, 595) returns an index from 200 to 594, since
    /// its integer upper bound is excluded.
    /// </summary>
    public string GetWordWithLexxDiff(int size, int minDiff, int maxDiff)
    {
        // word with the diffcult in the range of of [mindiff maxdiff] 0-100%

        if(_currentLang != _sp.currentLanguage)
        {
            ChangeLanguage(_sp.currentLanguage);
        }

        //cap values
        size = Mathf.Clamp(size, 3, 7);
        minDiff = Mathf.Clamp(minDiff, 0, 100);
        maxDiff = Mathf.Clamp(maxDiff, 0, 100);

        var key = wordsKey + size;

        List<string> tempList = this.libDic[key];

        int totalCount = tempList.Count;
        int minIndex = (int)( totalCount * (minDiff / 100.0f) );
        int maxIndex = (int)( totalCount * (maxDiff / 100.0f) );

        //just return a value near the given range; a range narrower than 5 words takes its lowest
        string outWord = tempList[Random.Range(minIndex, Mathf.Max(minIndex + 1, maxIndex - 5))];

        // Moving the drawn word to the end of the shared list shifts later words down one index
        // and puts it in the top slice, so lower ranges are unlikely to return it again soon.
        tempList.Remove(outWord);
        tempList.Add(outWord);

        return outWord.ToUpper().Trim();
    }

    public void ChangeLanguage(Constants.Languages lang)
    {
        _currentLang = lang;
        LoadDBsDifficaltOrder();
    }

    public bool IsWordInDB(string wordToCheck)
    {
        if(_currentLang != _sp.currentLanguage)
        {
            ChangeLanguage(_sp.currentLanguage);
        }

        var size = wordToCheck.Length;
        // Only lengths 3 to 7 have a list; any other length makes this lookup throw.
        var words = libDic[wordsKey + size];

        // Matches only the all-lowercase or all-uppercase form, so a mixed-case entry never
        // matches.
        bool b1 = words.Contains(wordToCheck.ToLower()) || words.Contains(wordToCheck.ToUpper());
        if (b1)
        {
            return true;
        }

        bool b2 = _addWordsDB.Contains(wordToCheck.ToLower()) || _addWordsDB.Contains(wordToCheck.ToUpper());

        return b2;
    }

    /// <summary>
    /// Each list comes from a TextAsset under Resources named by length and language, split into
    /// one entry per line; a missing asset leaves txtWords null and the text read throws.
    /// </summary>
    private void LoadDBsDifficaltOrder()
    {
        #region 3
        var filePath = "WordsDB/words_3_" + _currentLang.ToString();
        TextAsset txtWords = Resources.Load(filePath) as TextAsset;

        var wordsLines = txtWords.text;
        libDic[words3Key] = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
        #endregion

        #region 4
        filePath = "WordsDB/words_4_" + _currentLang.ToString();
        txtWords = Resources.Load(filePath) as TextAsset;

        wordsLines = txtWords.text;
        libDic[words4Key] = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
        #endregion

        #region 5
        filePath = "WordsDB/words_5_" + _currentLang.ToString();
        txtWords = Resources.Load(filePath) as TextAsset;

        wordsLines = txtWords.text;
        libDic[words5Key] = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
        #endregion

        #region 6
        filePath = "WordsDB/words_6_" + _currentLang.ToString();
        txtWords = Resources.Load(filePath) as TextAsset;

        wordsLines = txtWords.text;
        libDic[words6Key] = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
        #endregion

        #region 7
        filePath = "WordsDB/words_7_" + _currentLang.ToString();
        txtWords = Resources.Load(filePath) as TextAsset;

        wordsLines = txtWords.text;
        libDic[words7Key] = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
        #endregion

        filePath = "WordsDB/AddDB/" + _currentLang + "New";
        txtWords = Resources.Load(filePath) as TextAsset;

        wordsLines = txtWords.text;
        // The additional list is consulted only by IsWordInDB.
        _addWordsDB = wordsLines.Split(new[] { "\n", "\r", "\r\n" }, System.StringSplitOptions.None).ToList<string>();
    }
}
