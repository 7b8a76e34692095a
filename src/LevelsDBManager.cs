/*
 * Reads the level JSON from Resources on first use and keeps it. LoadCurrentPack or
 * LoadNewDaylyPuzzlePack chooses the entry that the CurrentLevel or CurrentDPLevel getters and
 * GetColorPointsForFloor then read. One of them must be called before the matching getters, or
 * those read a null level.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The level packs and the daily puzzles from LevelsDB/Levels: for each level the free bone
/// positions of every floor and its difficulty. Pack 0 is the tutorial, built from
/// DifficaltTemplates instead.
/// </summary>
public class LevelsDBManager : MonoBehaviour
{
    class LevelData
    {
        /// <summary>
        /// Each floor is a flat list of x, y pairs; its index in the list is the floor number.
        /// </summary>
        public List<List<int>> floors { get; set; }
        public int direction { get; set; }
        public int minLexx { get; set; }
        public int maxLexx { get; set; }
        public float colorFactor { get; set; }
        public float iceFactor { get; set; }
        public float bombFactor { get; set; }
        public int bombTime { get; set; }
        public int maxWordLength { get; set; }
        public int multiBones { get; set; }
        public List<int> colorPoints { get; set; }
    }

    class LevelsData
    {
        /// <summary>
        /// Property names must match the JSON keys exactly, since System.Text.Json matches names
        /// case-sensitively by default.
        /// </summary>
        public List<List<LevelData>> packs { get; set; }
        public List<LevelData> daily { get; set; }
    }

    private LevelsData _data;
    private LevelData _level;
    private LevelData _dailyLevel;
    private readonly Dictionary<int, Sprite> _logos = new Dictionary<int, Sprite>();

    LevelsData Data
    {
        get
        {
            if (_data == null)
            {
                TextAsset text = Resources.Load("LevelsDB/Levels") as TextAsset;
                // The load runs once; later reads reuse _data, and a missing asset would fail here
                // on the first access.
                _data = JsonSerializer.Deserialize<LevelsData>(text.text);
            }
            return _data;
        }
    }

    public int NumberOfLevelPacks
    {
        get { return Data.packs.Count; }
    }

    public void LoadCurrentPack()
    {
        StatePersister sp = Toolbox.Instance.statePersister;
        // The current pack and level come from the state persister at call time, so this must be
        // called again after they change.
        _level = Data.packs[sp.CurrentLevelPack][sp.CurrentLevel];
    }

    public void LoadNewDaylyPuzzlePack(int day)
    {
        _dailyLevel = Data.daily[day];
    }

    public int GetColorPointsForFloor(int floor, bool daily)
    {
        LevelData level = daily ? _dailyLevel : _level;
        // A floor past the end of colorPoints gets 0 colour points rather than an error.
        return floor < level.colorPoints.Count ? level.colorPoints[floor] : 0;
    }

    /// <summary>
    /// The packs' logos are art that is not here; each pack gets a blank one of its own.
    /// </summary>
    public Sprite GetLogoForLevelPack(int pack)
    {
        Sprite logo;
        // Each pack's logo is created once and cached, so repeated calls return the same Sprite.
        if (!_logos.TryGetValue(pack, out logo))
        {
            Texture2D texture = new Texture2D(256, 256);
            logo = Sprite.Create(texture, new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f));
            logo.name = "LevelPackLogo" + pack;
            _logos[pack] = logo;
        }
        return logo;
    }

    static List<List<SerializableVector3>> PosList(LevelData level)
    {
        List<List<SerializableVector3>> floors = new List<List<SerializableVector3>>();
        for (int z = 0; z < level.floors.Count; z++)
        {
            List<SerializableVector3> positions = new List<SerializableVector3>();
            // The pairs are read in steps of two, and a trailing odd value is dropped. [4, 7, 6,
            // 7] on floor 0 gives (4, 7, 0) and (6, 7, 0).
            for (int i = 0; i + 1 < level.floors[z].Count; i += 2)
            {
                positions.Add(new SerializableVector3(level.floors[z][i], level.floors[z][i + 1], z));
            }
            floors.Add(positions);
        }
        return floors;
    }

    /// <summary>
    /// Every read builds new lists, so callers can change them without changing the loaded data.
    /// </summary>
    public List<List<SerializableVector3>> CurrentLevelPosList { get { return PosList(_level); } }
    public int CurrentLevelDifficultDirection { get { return _level.direction; } }
    public int CurrentLevelMinLexx { get { return _level.minLexx; } }
    public int CurrentLevelMaxLexx { get { return _level.maxLexx; } }
    public float CurrentLevelColorDifficultFactor { get { return _level.colorFactor; } }
    public float CurrentLevelIceDifficultFactor { get { return _level.iceFactor; } }
    public float CurrentLevelBombDifficultFactor { get { return _level.bombFactor; } }
    public int CurrentLevelBombTime { get { return _level.bombTime; } }
    public int CurrentLevelMaxWordLength { get { return _level.maxWordLength; } }
    public int CurrentLevelMultiBonesPerLevel { get { return _level.multiBones; } }

    public List<List<SerializableVector3>> CurrentDPLevelPosList { get { return PosList(_dailyLevel); } }
    public int CurrentDPLevelDifficultDirection { get { return _dailyLevel.direction; } }
    public int CurrentDPLevelMinLexx { get { return _dailyLevel.minLexx; } }
    public int CurrentDPLevelMaxLexx { get { return _dailyLevel.maxLexx; } }
    public float CurrentDPLevelColorDifficultFactor { get { return _dailyLevel.colorFactor; } }
    public float CurrentDPLevelIceDifficultFactor { get { return _dailyLevel.iceFactor; } }
    public float CurrentDPLevelBombDifficultFactor { get { return _dailyLevel.bombFactor; } }
    public int CurrentDPLevelBombTime { get { return _dailyLevel.bombTime; } }
    public int CurrentDPLevelMaxWordLength { get { return _dailyLevel.maxWordLength; } }
    public int CurrentDPLevelMultiBonesPerLevel { get { return _dailyLevel.multiBones; } }
}
