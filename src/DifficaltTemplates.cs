using System.Collections.Generic;

/// <summary>
/// The fixed layouts of the tutorial levels (pack 0), and the colour templates that spend a word's
/// colour points. Every read of a tutorial template builds new lists, so a level can change what
/// it got without changing the template.
/// </summary>
public static class DifficaltTemplates
{
    /// <summary>
    /// The value is the number of colour points a template spends; 5 has no template, and a word
    /// drawn with it stays stone.
    /// </summary>
    public enum DiffColorTemplates
    {
        oneChar = 1,
        oneFirstChar = 2,
        twoCharsOneColor = 3,
        twoCharsDiffColors = 4,
        threeCharsDiffColors = 6
    }

    /// <summary>
    /// Weights of the rules 1 to 6 (the colour points a word spends), from the hardest levels to
    /// the easiest.
    /// </summary>
    public static int[][] ColorChanceTemplates = new int[][]
    {
        new int[] { 2, 2, 3, 3, 0, 4 },
        new int[] { 3, 3, 3, 2, 0, 2 },
        new int[] { 4, 4, 3, 2, 0, 1 },
        new int[] { 5, 5, 2, 1, 0, 1 },
        new int[] { 6, 6, 1, 1, 0, 0 },
        new int[] { 8, 8, 1, 0, 0, 0 }
    };

    /// <summary>
    /// One tutorial word: its first bone, how many letters run to the right (two cells apart), its
    /// floor, and the colours of its letters (S stone, P pink, B blue, G green).
    /// </summary>
    internal struct Word
    {
        public int x, y, length, floor;
        public string colors;

        public Word(int x, int y, int length, int floor, string colors = null)
        {
            this.x = x;
            this.y = y;
            this.length = length;
            this.floor = floor;
            this.colors = colors ?? new string('S', length);
        }
    }

    /// <summary>
    /// The ten tutorial levels, their words stored floor by floor. The words themselves are the
    /// terms Tutorial/LvlWord0-{level}-{n}, with n counted from the last word.
    /// </summary>
    static readonly Word[][] kLevels = new Word[][]
    {
        new[] { new Word(5, 7, 3, 0) },
        new[] { new Word(5, 8, 3, 0, "SPS"), new Word(5, 6, 3, 0) },
        new[] { new Word(4, 7, 4, 0), new Word(5, 8, 3, 1) },
        new[] { new Word(4, 8, 4, 0), new Word(5, 6, 3, 0, "BSS"), new Word(5, 8, 3, 1) },
        new[] { new Word(4, 9, 4, 0), new Word(4, 7, 4, 0, "SGSS"), new Word(5, 5, 3, 0) },
        new[] { new Word(3, 8, 5, 0), new Word(4, 6, 4, 0, "SSPS") },
        new[] { new Word(3, 8, 5, 0), new Word(4, 6, 4, 0), new Word(5, 8, 3, 1, "BSS") },
        new[] { new Word(3, 7, 5, 0, "SSGSS"), new Word(4, 8, 5, 1) },
        new[] { new Word(3, 8, 5, 0), new Word(4, 6, 4, 0, "PSSS"), new Word(5, 8, 4, 1) },
        new[] { new Word(2, 8, 6, 0), new Word(3, 6, 5, 0, "SBSSS"), new Word(4, 8, 4, 1, "SSGS") }
    };

    static List<SerializableVector3> Positions(Word word)
    {
        List<SerializableVector3> positions = new List<SerializableVector3>();
        for (int i = 0; i < word.length; i++)
        {
            positions.Add(new SerializableVector3(word.x + 2 * i, word.y, word.floor));
        }
        return positions;
    }

    static Constants.BoneColor Color(char c)
    {
        switch (c)
        {
            case 'P': return Constants.BoneColor.Pink;
            case 'B': return Constants.BoneColor.Blue;
            case 'G': return Constants.BoneColor.Green;
            default: return Constants.BoneColor.Stone;
        }
    }

    public class Levels<T>
    {
        private readonly System.Func<Word[], T> _build;
        internal Levels(System.Func<Word[], T> build) { _build = build; }
        public T this[int level] { get { return _build(kLevels[level]); } }
    }

    /// <summary>
    /// The free positions of each floor.
    /// </summary>
    static readonly Levels<List<List<SerializableVector3>>> _tutorPosList = new Levels<List<List<SerializableVector3>>>(words =>
    {
        List<List<SerializableVector3>> floors = new List<List<SerializableVector3>>();
        foreach (Word word in words)
        {
            while (floors.Count <= word.floor)
            {
                floors.Add(new List<SerializableVector3>());
            }
            floors[word.floor].AddRange(Positions(word));
        }
        return floors;
    });

    static readonly Levels<List<List<SerializableVector3>>> _tutorPositions = new Levels<List<List<SerializableVector3>>>(words =>
        new List<Word>(words).ConvertAll(Positions));

    static readonly Levels<IEnumerable<List<Constants.BoneColor>>> _tutorColors = new Levels<IEnumerable<List<Constants.BoneColor>>>(words =>
        new List<Word>(words).ConvertAll(w => new List<char>(w.colors).ConvertAll(Color)));

    static readonly Levels<List<int>> _tutorWordsOnFloor = new Levels<List<int>>(words =>
    {
        List<int> counts = new List<int>();
        foreach (Word word in words)
        {
            while (counts.Count <= word.floor)
            {
                counts.Add(0);
            }
            counts[word.floor]++;
        }
        return counts;
    });

    public static Levels<List<List<SerializableVector3>>> tutorPosList { get { return _tutorPosList; } }
    public static Levels<List<List<SerializableVector3>>> tutorPositions { get { return _tutorPositions; } }
    public static Levels<IEnumerable<List<Constants.BoneColor>>> tutorColors { get { return _tutorColors; } }
    public static Levels<List<int>> tutorWordsOnFloor { get { return _tutorWordsOnFloor; } }
}
