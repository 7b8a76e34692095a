using I2.Loc;
using UnityEngine;

public static class Constants
{
    public enum GameState
    {
        InMenu,
        SettingsScreen,
        WaitingTurn,
        RevealingBones,
        SelectingBones,
        AllBonesFlyingUp,
        ShowingUnlockLevelScreen,
        WaitingRestart
    }

    /// <summary>
    /// The value is the index of the colour's sprites, colours and animator triggers. Stone (also
    /// called Regular) is the plain bone; 1 to 3 are the three gem colours.
    /// </summary>
    public enum BoneColor
    {
        Stone = 0,
        Regular = Stone,
        Pink = 1,
        Blue = 2,
        Green = 3,
        Black = 4
    }

    /// <summary>
    /// One cell of the game field: the letter on it and how many letters the bone carries.
    /// </summary>
    public struct GFCell
    {
        public char symbol;
        public bool occupied;
        public int numberOf;
        public BoneColor color;

        public GFCell(char symbol, bool occupied, int numberOf, BoneColor color)
        {
            this.symbol = symbol;
            this.occupied = occupied;
            this.numberOf = numberOf;
            this.color = color;
        }
    }

    public enum TutorialStep
    {
        Level_1_WordsShow,
        Level_1_RunShowAllFirstWord,
        Level_1_WinScene,
        Level_2_RunShowAllOneColored,
        Level_2_WinScene,
        Level_3_RunShowAllTwoFloors,
        Level_3_WinScene,
        Level_4_LightLevelsButton,
        BeforeNormalGameplay,
        Roulette_Intro,
        ShowRouletteTutorial_Phase2_PerformRoulette,
        TutorialEnded
    }

    /// <summary>
    /// The names are the suffixes of the word lists and the I2 language names.
    /// </summary>
    public enum Languages
    {
        English,
        Russian
    }

    /// <summary>
    /// Picks the term for one (1, 21, 31...), a few (2-4, 22-24...) or many (5-20, 25...).
    /// </summary>
    static string PluralFor(int number, string one, string few, string many)
    {
        int lastTwo = Mathf.Abs(number) % 100;
        int last = lastTwo % 10;
        string term = many;
        if (last == 1 && lastTwo != 11)
        {
            term = one;
        }
        else if (last >= 2 && last <= 4 && (lastTwo < 12 || lastTwo > 14))
        {
            term = few;
        }
        return LocalizationManager.GetTranslation(term);
    }

    public static string HintsStringForNumber(int number)
    {
        return PluralFor(number, ScriptTerms.Hints, ScriptTerms.Hints234, ScriptTerms.Hints5);
    }

    public static string TimesStringForNumber(int number)
    {
        return PluralFor(number, ScriptTerms.Times, ScriptTerms.Times234, ScriptTerms.Times5);
    }

    public static string SpinsStringForNumber(int number)
    {
        return PluralFor(number, ScriptTerms.Spins, ScriptTerms.Spin234, ScriptTerms.Spins5);
    }

    public static string PlayersStringForNumber(int number)
    {
        return PluralFor(number, ScriptTerms.Player, ScriptTerms.Player234, ScriptTerms.Player5);
    }

    /// <summary>
    /// H:MM:SS with the hours unpadded; 3725 gives "1:02:05".
    /// </summary>
    public static string ConvertSecondsToString(int seconds)
    {
        seconds = Mathf.Max(seconds, 0);
        return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// M:SS; 75 gives "1:15".
    /// </summary>
    public static string ConvertSecondsToStringMinutes(int seconds)
    {
        seconds = Mathf.Max(seconds, 0);
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }
}
