/*
 * Declares a tree of compile-time string constants, grouped into static classes, so callers can
 * name a fixed key string by a C# member instead of repeating the literal. Constants placed
 * directly on the outer class hold a bare name. Each nested class prefixes every value with its
 * own class name and a slash, as in "CheerUp/Ch1". There is no state, no method and no call order
 * to respect; the compiler resolves every reference and copies the value into the calling code. An
 * identifier mirrors the text of its value, except that a hyphen or space in the value becomes an
 * underscore in the identifier.
 */
namespace I2.Loc
{
    /// <summary>
    /// The class is static and holds only const members, so it cannot be instantiated or inherited
    /// and works purely as a set of names. Outer constants are reached as ScriptTerms.Completed,
    /// and nested ones need their group, as ScriptTerms.Popups.OK. That qualification lets the same
    /// short name appear in several groups with different values. Because each member is const, any
    /// assembly that references one copies the literal into its own compiled code. A changed value
    /// therefore reaches that code only after it is rebuilt. Const strings can also serve as switch
    /// case labels and attribute arguments.
    /// </summary>
    public static class ScriptTerms
    {
		/// <summary>
		/// The outer constants have no group prefix, so each value is exactly its identifier;
		/// Completed resolves to "Completed". They share one flat scope, so a new bare key added
		/// here cannot reuse an existing outer identifier. A name already used inside a nested
		/// group is still free at this level, because the group name keeps the two apart. Renaming
		/// an identifier breaks its callers at compile time. Editing only a value compiles cleanly
		/// and silently changes the key every caller passes on.
		/// </summary>
		public const string Completed = "Completed";
		public const string Leaderboard = "Leaderboard";
		public const string ReplayLevels = "ReplayLevels";
		public const string Test = "Test";
		public const string Player = "Player";
		public const string ShareThatUnlocked = "ShareThatUnlocked";
		public const string Hints = "Hints";
		public const string HintsShop = "HintsShop";
		public const string Times = "Times";
		public const string Spins = "Spins";
		public const string Free = "Free";
		public const string FreeHints = "FreeHints";
		public const string SharingScore = "SharingScore";
		public const string EndPackPhrase = "EndPackPhrase";
		public const string UnlockedLevel = "UnlockedLevel";
		public const string NewPackLevelOnMap = "NewPackLevelOnMap";
		public const string LevelsOfPackCompleted = "LevelsOfPackCompleted";
		public const string ExtraWord = "ExtraWord";
		public const string ExtraWordsKettle = "ExtraWordsKettle";
		public const string DailyPuzzleReady = "DailyPuzzleReady";
		public const string YouHaveHour = "YouHaveHour";
		public const string SubscrHintsReady = "SubscrHintsReady";
		public const string BounsHints = "BounsHints";
		public const string BonusNotReady = "BonusNotReady";
		public const string BonusReady = "BonusReady";
		public const string BonusHintsReady = "BonusHintsReady";
		public const string BonusPuzzle = "BonusPuzzle";
		public const string RouletteReady = "RouletteReady";
		public const string MagicPower = "MagicPower";
		public const string FreeBag = "FreeBag";
		/// <summary>
		/// Hints234 and Hints5, like the Times, Spin/Spins and Player pairs that follow, carry the
		/// same numeric suffix in both identifier and value. The stems are not uniform across
		/// pairs: Spin234 sits beside Spins5. Appending a suffix to one shared stem therefore does
		/// not reproduce every member; "Spin5" and "Spins234" have no constant here. Code choosing
		/// between a pair has to name each constant directly.
		/// </summary>
		public const string Hints234 = "Hints234";
		public const string Hints5 = "Hints5";
		public const string Times234 = "Times234";
		public const string Times5 = "Times5";
		public const string Spin234 = "Spin234";
		public const string Spins5 = "Spins5";
		public const string Player234 = "Player234";
		public const string Player5 = "Player5";
		public const string Flag = "Flag";
		/// <summary>
		/// This bare constant and Fonts.PFBeauSansPro_Bold share an identifier but not a value.
		/// This one is "PFBeauSansPro-Bold" with no prefix, while the nested one is
		/// "Fonts/PFBeauSansPro-Bold". Which value a caller gets depends only on whether it writes
		/// the Fonts qualifier, so adding or dropping that qualifier changes the key string handed
		/// on without any compile error. The hyphen in the value appears as an underscore in the
		/// identifier.
		/// </summary>
		public const string PFBeauSansPro_Bold = "PFBeauSansPro-Bold";
		/// <summary>
		/// This follows the same pairing as the Bold entry. The outer PFBeauSansPro_Black resolves
		/// to "PFBeauSansPro-Black", and Fonts.PFBeauSansPro_Black resolves to
		/// "Fonts/PFBeauSansPro-Black". A caller outside Fonts that writes the name unqualified
		/// gets this outer value.
		/// </summary>
		public const string PFBeauSansPro_Black = "PFBeauSansPro-Black";
		
        /// <summary>
        /// The group holds twelve keys, Ch1 through Ch12, each prefixed "CheerUp/". They are listed
        /// in text order, which places Ch10, Ch11 and Ch12 between Ch1 and Ch2. Declaration order
        /// has no effect on const members, so a new entry can go anywhere in the block without
        /// changing any value.
        /// </summary>
        public static class CheerUp
        {
        	/// <summary>
        	/// Numbering here runs from 1 to 12, and there is no Ch0. DailyPuzzleNotify, which
        	/// follows, starts at 0 instead, so the two groups do not share one index convention. A
        	/// zero-based counter n maps to "CheerUp/Ch" followed by n + 1; for example, n = 0
        	/// gives "CheerUp/Ch1".
        	/// </summary>
        	public const string Ch1 = "CheerUp/Ch1";
        	public const string Ch10 = "CheerUp/Ch10";
        	public const string Ch11 = "CheerUp/Ch11";
        	public const string Ch12 = "CheerUp/Ch12";
        	public const string Ch2 = "CheerUp/Ch2";
        	public const string Ch3 = "CheerUp/Ch3";
        	public const string Ch4 = "CheerUp/Ch4";
        	public const string Ch5 = "CheerUp/Ch5";
        	public const string Ch6 = "CheerUp/Ch6";
        	public const string Ch7 = "CheerUp/Ch7";
        	public const string Ch8 = "CheerUp/Ch8";
        	public const string Ch9 = "CheerUp/Ch9";
        }
		
        /// <summary>
        /// The group holds ten keys, DailyNotify0 through DailyNotify9, contiguous and zero-based.
        /// Each is prefixed with the full group name "DailyPuzzleNotify/". Because numbering starts
        /// at 0, the highest suffix is one less than the count. A zero-based index n in 0..9 maps
        /// directly to "DailyPuzzleNotify/DailyNotify" followed by n; for example, n = 4 gives
        /// "DailyPuzzleNotify/DailyNotify4".
        /// </summary>
        public static class DailyPuzzleNotify
        {
        	public const string DailyNotify0 = "DailyPuzzleNotify/DailyNotify0";
        	public const string DailyNotify1 = "DailyPuzzleNotify/DailyNotify1";
        	public const string DailyNotify2 = "DailyPuzzleNotify/DailyNotify2";
        	public const string DailyNotify3 = "DailyPuzzleNotify/DailyNotify3";
        	public const string DailyNotify4 = "DailyPuzzleNotify/DailyNotify4";
        	public const string DailyNotify5 = "DailyPuzzleNotify/DailyNotify5";
        	public const string DailyNotify6 = "DailyPuzzleNotify/DailyNotify6";
        	public const string DailyNotify7 = "DailyPuzzleNotify/DailyNotify7";
        	public const string DailyNotify8 = "DailyPuzzleNotify/DailyNotify8";
        	/// <summary>
        	/// DailyNotify9 is the upper bound of the group. An index of 10 would form
        	/// "DailyPuzzleNotify/DailyNotify10", which has no named constant.
        	/// </summary>
        	public const string DailyNotify9 = "DailyPuzzleNotify/DailyNotify9";
        }
		
        /// <summary>
        /// The group holds two keys under "Fonts/" whose identifiers repeat the outer
        /// PFBeauSansPro_Bold and PFBeauSansPro_Black. C# resolves a simple name to the innermost
        /// scope that declares it. Code written inside this nested class that says
        /// PFBeauSansPro_Bold therefore gets the prefixed Fonts value. Code anywhere else in
        /// ScriptTerms gets the bare outer value unless it writes Fonts.PFBeauSansPro_Bold.
        /// </summary>
        public static class Fonts
        {
        	public const string PFBeauSansPro_Bold = "Fonts/PFBeauSansPro-Bold";
        	public const string PFBeauSansPro_Black = "Fonts/PFBeauSansPro-Black";
        }
		
        /// <summary>
        /// The group is a contiguous run of keys from KeywordFor2 through KeywordFor204, 203 in
        /// all, each prefixed "Keywords/". For a number n in 2..204, the value is
        /// "Keywords/KeywordFor" followed by n; for example, n = 37 gives "Keywords/KeywordFor37".
        /// Identifier suffix and value suffix are always the same number, so extending the run
        /// means adding both together.
        /// </summary>
        public static class Keywords
        {
        	/// <summary>
        	/// This first entry sets the lower bound at 2. "Keywords/KeywordFor0" and
        	/// "Keywords/KeywordFor1" have no constants, so any number below 2 falls outside this
        	/// group.
        	/// </summary>
        	public const string KeywordFor2 = "Keywords/KeywordFor2";
        	public const string KeywordFor3 = "Keywords/KeywordFor3";
        	public const string KeywordFor4 = "Keywords/KeywordFor4";
        	public const string KeywordFor5 = "Keywords/KeywordFor5";
        	public const string KeywordFor6 = "Keywords/KeywordFor6";
        	public const string KeywordFor7 = "Keywords/KeywordFor7";
        	public const string KeywordFor8 = "Keywords/KeywordFor8";
        	public const string KeywordFor9 = "Keywords/KeywordFor9";
        	public const string KeywordFor10 = "Keywords/KeywordFor10";
        	public const string KeywordFor11 = "Keywords/KeywordFor11";
        	public const string KeywordFor12 = "Keywords/KeywordFor12";
        	public const string KeywordFor13 = "Keywords/KeywordFor13";
        	public const string KeywordFor14 = "Keywords/KeywordFor14";
        	public const string KeywordFor15 = "Keywords/KeywordFor15";
        	public const string KeywordFor16 = "Keywords/KeywordFor16";
        	public const string KeywordFor17 = "Keywords/KeywordFor17";
        	public const string KeywordFor18 = "Keywords/KeywordFor18";
        	public const string KeywordFor19 = "Keywords/KeywordFor19";
        	public const string KeywordFor20 = "Keywords/KeywordFor20";
        	public const string KeywordFor21 = "Keywords/KeywordFor21";
        	public const string KeywordFor22 = "Keywords/KeywordFor22";
        	public const string KeywordFor23 = "Keywords/KeywordFor23";
        	public const string KeywordFor24 = "Keywords/KeywordFor24";
        	public const string KeywordFor25 = "Keywords/KeywordFor25";
        	public const string KeywordFor26 = "Keywords/KeywordFor26";
        	public const string KeywordFor27 = "Keywords/KeywordFor27";
        	public const string KeywordFor28 = "Keywords/KeywordFor28";
        	public const string KeywordFor29 = "Keywords/KeywordFor29";
        	public const string KeywordFor30 = "Keywords/KeywordFor30";
        	public const string KeywordFor31 = "Keywords/KeywordFor31";
        	public const string KeywordFor32 = "Keywords/KeywordFor32";
        	public const string KeywordFor33 = "Keywords/KeywordFor33";
        	public const string KeywordFor34 = "Keywords/KeywordFor34";
        	public const string KeywordFor35 = "Keywords/KeywordFor35";
        	public const string KeywordFor36 = "Keywords/KeywordFor36";
        	public const string KeywordFor37 = "Keywords/KeywordFor37";
        	public const string KeywordFor38 = "Keywords/KeywordFor38";
        	public const string KeywordFor39 = "Keywords/KeywordFor39";
        	public const string KeywordFor40 = "Keywords/KeywordFor40";
        	public const string KeywordFor41 = "Keywords/KeywordFor41";
        	public const string KeywordFor42 = "Keywords/KeywordFor42";
        	public const string KeywordFor43 = "Keywords/KeywordFor43";
        	public const string KeywordFor44 = "Keywords/KeywordFor44";
        	public const string KeywordFor45 = "Keywords/KeywordFor45";
        	public const string KeywordFor46 = "Keywords/KeywordFor46";
        	public const string KeywordFor47 = "Keywords/KeywordFor47";
        	public const string KeywordFor48 = "Keywords/KeywordFor48";
        	public const string KeywordFor49 = "Keywords/KeywordFor49";
        	public const string KeywordFor50 = "Keywords/KeywordFor50";
        	public const string KeywordFor51 = "Keywords/KeywordFor51";
        	public const string KeywordFor52 = "Keywords/KeywordFor52";
        	public const string KeywordFor53 = "Keywords/KeywordFor53";
        	public const string KeywordFor54 = "Keywords/KeywordFor54";
        	public const string KeywordFor55 = "Keywords/KeywordFor55";
        	public const string KeywordFor56 = "Keywords/KeywordFor56";
        	public const string KeywordFor57 = "Keywords/KeywordFor57";
        	public const string KeywordFor58 = "Keywords/KeywordFor58";
        	public const string KeywordFor59 = "Keywords/KeywordFor59";
        	public const string KeywordFor60 = "Keywords/KeywordFor60";
        	public const string KeywordFor61 = "Keywords/KeywordFor61";
        	public const string KeywordFor62 = "Keywords/KeywordFor62";
        	public const string KeywordFor63 = "Keywords/KeywordFor63";
        	public const string KeywordFor64 = "Keywords/KeywordFor64";
        	public const string KeywordFor65 = "Keywords/KeywordFor65";
        	public const string KeywordFor66 = "Keywords/KeywordFor66";
        	public const string KeywordFor67 = "Keywords/KeywordFor67";
        	public const string KeywordFor68 = "Keywords/KeywordFor68";
        	public const string KeywordFor69 = "Keywords/KeywordFor69";
        	public const string KeywordFor70 = "Keywords/KeywordFor70";
        	public const string KeywordFor71 = "Keywords/KeywordFor71";
        	public const string KeywordFor72 = "Keywords/KeywordFor72";
        	public const string KeywordFor73 = "Keywords/KeywordFor73";
        	public const string KeywordFor74 = "Keywords/KeywordFor74";
        	public const string KeywordFor75 = "Keywords/KeywordFor75";
        	public const string KeywordFor76 = "Keywords/KeywordFor76";
        	public const string KeywordFor77 = "Keywords/KeywordFor77";
        	public const string KeywordFor78 = "Keywords/KeywordFor78";
        	public const string KeywordFor79 = "Keywords/KeywordFor79";
        	public const string KeywordFor80 = "Keywords/KeywordFor80";
        	public const string KeywordFor81 = "Keywords/KeywordFor81";
        	public const string KeywordFor82 = "Keywords/KeywordFor82";
        	public const string KeywordFor83 = "Keywords/KeywordFor83";
        	public const string KeywordFor84 = "Keywords/KeywordFor84";
        	public const string KeywordFor85 = "Keywords/KeywordFor85";
        	public const string KeywordFor86 = "Keywords/KeywordFor86";
        	public const string KeywordFor87 = "Keywords/KeywordFor87";
        	public const string KeywordFor88 = "Keywords/KeywordFor88";
        	public const string KeywordFor89 = "Keywords/KeywordFor89";
        	public const string KeywordFor90 = "Keywords/KeywordFor90";
        	public const string KeywordFor91 = "Keywords/KeywordFor91";
        	public const string KeywordFor92 = "Keywords/KeywordFor92";
        	public const string KeywordFor93 = "Keywords/KeywordFor93";
        	public const string KeywordFor94 = "Keywords/KeywordFor94";
        	public const string KeywordFor95 = "Keywords/KeywordFor95";
        	public const string KeywordFor96 = "Keywords/KeywordFor96";
        	public const string KeywordFor97 = "Keywords/KeywordFor97";
        	public const string KeywordFor98 = "Keywords/KeywordFor98";
        	public const string KeywordFor99 = "Keywords/KeywordFor99";
        	public const string KeywordFor100 = "Keywords/KeywordFor100";
        	public const string KeywordFor101 = "Keywords/KeywordFor101";
        	public const string KeywordFor102 = "Keywords/KeywordFor102";
        	public const string KeywordFor103 = "Keywords/KeywordFor103";
        	public const string KeywordFor104 = "Keywords/KeywordFor104";
        	public const string KeywordFor105 = "Keywords/KeywordFor105";
        	public const string KeywordFor106 = "Keywords/KeywordFor106";
        	public const string KeywordFor107 = "Keywords/KeywordFor107";
        	public const string KeywordFor108 = "Keywords/KeywordFor108";
        	public const string KeywordFor109 = "Keywords/KeywordFor109";
        	public const string KeywordFor110 = "Keywords/KeywordFor110";
        	public const string KeywordFor111 = "Keywords/KeywordFor111";
        	public const string KeywordFor112 = "Keywords/KeywordFor112";
        	public const string KeywordFor113 = "Keywords/KeywordFor113";
        	public const string KeywordFor114 = "Keywords/KeywordFor114";
        	public const string KeywordFor115 = "Keywords/KeywordFor115";
        	public const string KeywordFor116 = "Keywords/KeywordFor116";
        	public const string KeywordFor117 = "Keywords/KeywordFor117";
        	public const string KeywordFor118 = "Keywords/KeywordFor118";
        	public const string KeywordFor119 = "Keywords/KeywordFor119";
        	public const string KeywordFor120 = "Keywords/KeywordFor120";
        	public const string KeywordFor121 = "Keywords/KeywordFor121";
        	public const string KeywordFor122 = "Keywords/KeywordFor122";
        	public const string KeywordFor123 = "Keywords/KeywordFor123";
        	public const string KeywordFor124 = "Keywords/KeywordFor124";
        	public const string KeywordFor125 = "Keywords/KeywordFor125";
        	public const string KeywordFor126 = "Keywords/KeywordFor126";
        	public const string KeywordFor127 = "Keywords/KeywordFor127";
        	public const string KeywordFor128 = "Keywords/KeywordFor128";
        	public const string KeywordFor129 = "Keywords/KeywordFor129";
        	public const string KeywordFor130 = "Keywords/KeywordFor130";
        	public const string KeywordFor131 = "Keywords/KeywordFor131";
        	public const string KeywordFor132 = "Keywords/KeywordFor132";
        	public const string KeywordFor133 = "Keywords/KeywordFor133";
        	public const string KeywordFor134 = "Keywords/KeywordFor134";
        	public const string KeywordFor135 = "Keywords/KeywordFor135";
        	public const string KeywordFor136 = "Keywords/KeywordFor136";
        	public const string KeywordFor137 = "Keywords/KeywordFor137";
        	public const string KeywordFor138 = "Keywords/KeywordFor138";
        	public const string KeywordFor139 = "Keywords/KeywordFor139";
        	public const string KeywordFor140 = "Keywords/KeywordFor140";
        	public const string KeywordFor141 = "Keywords/KeywordFor141";
        	public const string KeywordFor142 = "Keywords/KeywordFor142";
        	public const string KeywordFor143 = "Keywords/KeywordFor143";
        	public const string KeywordFor144 = "Keywords/KeywordFor144";
        	public const string KeywordFor145 = "Keywords/KeywordFor145";
        	public const string KeywordFor146 = "Keywords/KeywordFor146";
        	public const string KeywordFor147 = "Keywords/KeywordFor147";
        	public const string KeywordFor148 = "Keywords/KeywordFor148";
        	public const string KeywordFor149 = "Keywords/KeywordFor149";
        	public const string KeywordFor150 = "Keywords/KeywordFor150";
        	public const string KeywordFor151 = "Keywords/KeywordFor151";
        	public const string KeywordFor152 = "Keywords/KeywordFor152";
        	public const string KeywordFor153 = "Keywords/KeywordFor153";
        	public const string KeywordFor154 = "Keywords/KeywordFor154";
        	public const string KeywordFor155 = "Keywords/KeywordFor155";
        	public const string KeywordFor156 = "Keywords/KeywordFor156";
        	public const string KeywordFor157 = "Keywords/KeywordFor157";
        	public const string KeywordFor158 = "Keywords/KeywordFor158";
        	public const string KeywordFor159 = "Keywords/KeywordFor159";
        	public const string KeywordFor160 = "Keywords/KeywordFor160";
        	public const string KeywordFor161 = "Keywords/KeywordFor161";
        	public const string KeywordFor162 = "Keywords/KeywordFor162";
        	public const string KeywordFor163 = "Keywords/KeywordFor163";
        	public const string KeywordFor164 = "Keywords/KeywordFor164";
        	public const string KeywordFor165 = "Keywords/KeywordFor165";
        	public const string KeywordFor166 = "Keywords/KeywordFor166";
        	public const string KeywordFor167 = "Keywords/KeywordFor167";
        	public const string KeywordFor168 = "Keywords/KeywordFor168";
        	public const string KeywordFor169 = "Keywords/KeywordFor169";
        	public const string KeywordFor170 = "Keywords/KeywordFor170";
        	public const string KeywordFor171 = "Keywords/KeywordFor171";
        	public const string KeywordFor172 = "Keywords/KeywordFor172";
        	public const string KeywordFor173 = "Keywords/KeywordFor173";
        	public const string KeywordFor174 = "Keywords/KeywordFor174";
        	public const string KeywordFor175 = "Keywords/KeywordFor175";
        	public const string KeywordFor176 = "Keywords/KeywordFor176";
        	public const string KeywordFor177 = "Keywords/KeywordFor177";
        	public const string KeywordFor178 = "Keywords/KeywordFor178";
        	public const string KeywordFor179 = "Keywords/KeywordFor179";
        	public const string KeywordFor180 = "Keywords/KeywordFor180";
        	public const string KeywordFor181 = "Keywords/KeywordFor181";
        	public const string KeywordFor182 = "Keywords/KeywordFor182";
        	public const string KeywordFor183 = "Keywords/KeywordFor183";
        	public const string KeywordFor184 = "Keywords/KeywordFor184";
        	public const string KeywordFor185 = "Keywords/KeywordFor185";
        	public const string KeywordFor186 = "Keywords/KeywordFor186";
        	public const string KeywordFor187 = "Keywords/KeywordFor187";
        	public const string KeywordFor188 = "Keywords/KeywordFor188";
        	public const string KeywordFor189 = "Keywords/KeywordFor189";
        	public const string KeywordFor190 = "Keywords/KeywordFor190";
        	public const string KeywordFor191 = "Keywords/KeywordFor191";
        	public const string KeywordFor192 = "Keywords/KeywordFor192";
        	public const string KeywordFor193 = "Keywords/KeywordFor193";
        	public const string KeywordFor194 = "Keywords/KeywordFor194";
        	public const string KeywordFor195 = "Keywords/KeywordFor195";
        	public const string KeywordFor196 = "Keywords/KeywordFor196";
        	public const string KeywordFor197 = "Keywords/KeywordFor197";
        	public const string KeywordFor198 = "Keywords/KeywordFor198";
        	public const string KeywordFor199 = "Keywords/KeywordFor199";
        	public const string KeywordFor200 = "Keywords/KeywordFor200";
        	public const string KeywordFor201 = "Keywords/KeywordFor201";
        	public const string KeywordFor202 = "Keywords/KeywordFor202";
        	public const string KeywordFor203 = "Keywords/KeywordFor203";
        	/// <summary>
        	/// This last entry sets the upper bound at 204. That is one below the top of the
        	/// LevelPacks run, which ends at 205, so the two numbered groups do not cover the same
        	/// range.
        	/// </summary>
        	public const string KeywordFor204 = "Keywords/KeywordFor204";
        }
		
        /// <summary>
        /// The group is a contiguous run from LPName1 through LPName205, 205 keys in all, each
        /// prefixed "LevelPacks/". It is one-based: for a number n in 1..205, the value is
        /// "LevelPacks/LPName" followed by n; for example, n = 12 gives "LevelPacks/LPName12". Its
        /// bounds differ from Keywords, which covers 2..204. A number valid here, such as 1 or 205,
        /// therefore has no matching Keywords constant.
        /// </summary>
        public static class LevelPacks
        {
        	/// <summary>
        	/// This entry is the lower bound of the run; there is no LPName0, so a zero-based
        	/// counter must add one to land in this group.
        	/// </summary>
        	public const string LPName1 = "LevelPacks/LPName1";
        	public const string LPName2 = "LevelPacks/LPName2";
        	public const string LPName3 = "LevelPacks/LPName3";
        	public const string LPName4 = "LevelPacks/LPName4";
        	public const string LPName5 = "LevelPacks/LPName5";
        	public const string LPName6 = "LevelPacks/LPName6";
        	public const string LPName7 = "LevelPacks/LPName7";
        	public const string LPName8 = "LevelPacks/LPName8";
        	public const string LPName9 = "LevelPacks/LPName9";
        	public const string LPName10 = "LevelPacks/LPName10";
        	public const string LPName11 = "LevelPacks/LPName11";
        	public const string LPName12 = "LevelPacks/LPName12";
        	public const string LPName13 = "LevelPacks/LPName13";
        	public const string LPName14 = "LevelPacks/LPName14";
        	public const string LPName15 = "LevelPacks/LPName15";
        	public const string LPName16 = "LevelPacks/LPName16";
        	public const string LPName17 = "LevelPacks/LPName17";
        	public const string LPName18 = "LevelPacks/LPName18";
        	public const string LPName19 = "LevelPacks/LPName19";
        	public const string LPName20 = "LevelPacks/LPName20";
        	public const string LPName21 = "LevelPacks/LPName21";
        	public const string LPName22 = "LevelPacks/LPName22";
        	public const string LPName23 = "LevelPacks/LPName23";
        	public const string LPName24 = "LevelPacks/LPName24";
        	public const string LPName25 = "LevelPacks/LPName25";
        	public const string LPName26 = "LevelPacks/LPName26";
        	public const string LPName27 = "LevelPacks/LPName27";
        	public const string LPName28 = "LevelPacks/LPName28";
        	public const string LPName29 = "LevelPacks/LPName29";
        	public const string LPName30 = "LevelPacks/LPName30";
        	public const string LPName31 = "LevelPacks/LPName31";
        	public const string LPName32 = "LevelPacks/LPName32";
        	public const string LPName33 = "LevelPacks/LPName33";
        	public const string LPName34 = "LevelPacks/LPName34";
        	public const string LPName35 = "LevelPacks/LPName35";
        	public const string LPName36 = "LevelPacks/LPName36";
        	public const string LPName37 = "LevelPacks/LPName37";
        	public const string LPName38 = "LevelPacks/LPName38";
        	public const string LPName39 = "LevelPacks/LPName39";
        	public const string LPName40 = "LevelPacks/LPName40";
        	public const string LPName41 = "LevelPacks/LPName41";
        	public const string LPName42 = "LevelPacks/LPName42";
        	public const string LPName43 = "LevelPacks/LPName43";
        	public const string LPName44 = "LevelPacks/LPName44";
        	public const string LPName45 = "LevelPacks/LPName45";
        	public const string LPName46 = "LevelPacks/LPName46";
        	public const string LPName47 = "LevelPacks/LPName47";
        	public const string LPName48 = "LevelPacks/LPName48";
        	public const string LPName49 = "LevelPacks/LPName49";
        	public const string LPName50 = "LevelPacks/LPName50";
        	public const string LPName51 = "LevelPacks/LPName51";
        	public const string LPName52 = "LevelPacks/LPName52";
        	public const string LPName53 = "LevelPacks/LPName53";
        	public const string LPName54 = "LevelPacks/LPName54";
        	public const string LPName55 = "LevelPacks/LPName55";
        	public const string LPName56 = "LevelPacks/LPName56";
        	public const string LPName57 = "LevelPacks/LPName57";
        	public const string LPName58 = "LevelPacks/LPName58";
        	public const string LPName59 = "LevelPacks/LPName59";
        	public const string LPName60 = "LevelPacks/LPName60";
        	public const string LPName61 = "LevelPacks/LPName61";
        	public const string LPName62 = "LevelPacks/LPName62";
        	public const string LPName63 = "LevelPacks/LPName63";
        	public const string LPName64 = "LevelPacks/LPName64";
        	public const string LPName65 = "LevelPacks/LPName65";
        	public const string LPName66 = "LevelPacks/LPName66";
        	public const string LPName67 = "LevelPacks/LPName67";
        	public const string LPName68 = "LevelPacks/LPName68";
        	public const string LPName69 = "LevelPacks/LPName69";
        	public const string LPName70 = "LevelPacks/LPName70";
        	public const string LPName71 = "LevelPacks/LPName71";
        	public const string LPName72 = "LevelPacks/LPName72";
        	public const string LPName73 = "LevelPacks/LPName73";
        	public const string LPName74 = "LevelPacks/LPName74";
        	public const string LPName75 = "LevelPacks/LPName75";
        	public const string LPName76 = "LevelPacks/LPName76";
        	public const string LPName77 = "LevelPacks/LPName77";
        	public const string LPName78 = "LevelPacks/LPName78";
        	public const string LPName79 = "LevelPacks/LPName79";
        	public const string LPName80 = "LevelPacks/LPName80";
        	public const string LPName81 = "LevelPacks/LPName81";
        	public const string LPName82 = "LevelPacks/LPName82";
        	public const string LPName83 = "LevelPacks/LPName83";
        	public const string LPName84 = "LevelPacks/LPName84";
        	public const string LPName85 = "LevelPacks/LPName85";
        	public const string LPName86 = "LevelPacks/LPName86";
        	public const string LPName87 = "LevelPacks/LPName87";
        	public const string LPName88 = "LevelPacks/LPName88";
        	public const string LPName89 = "LevelPacks/LPName89";
        	public const string LPName90 = "LevelPacks/LPName90";
        	public const string LPName91 = "LevelPacks/LPName91";
        	public const string LPName92 = "LevelPacks/LPName92";
        	public const string LPName93 = "LevelPacks/LPName93";
        	public const string LPName94 = "LevelPacks/LPName94";
        	public const string LPName95 = "LevelPacks/LPName95";
        	public const string LPName96 = "LevelPacks/LPName96";
        	public const string LPName97 = "LevelPacks/LPName97";
        	public const string LPName98 = "LevelPacks/LPName98";
        	public const string LPName99 = "LevelPacks/LPName99";
        	public const string LPName100 = "LevelPacks/LPName100";
        	public const string LPName101 = "LevelPacks/LPName101";
        	public const string LPName102 = "LevelPacks/LPName102";
        	public const string LPName103 = "LevelPacks/LPName103";
        	public const string LPName104 = "LevelPacks/LPName104";
        	public const string LPName105 = "LevelPacks/LPName105";
        	public const string LPName106 = "LevelPacks/LPName106";
        	public const string LPName107 = "LevelPacks/LPName107";
        	public const string LPName108 = "LevelPacks/LPName108";
        	public const string LPName109 = "LevelPacks/LPName109";
        	public const string LPName110 = "LevelPacks/LPName110";
        	public const string LPName111 = "LevelPacks/LPName111";
        	public const string LPName112 = "LevelPacks/LPName112";
        	public const string LPName113 = "LevelPacks/LPName113";
        	public const string LPName114 = "LevelPacks/LPName114";
        	public const string LPName115 = "LevelPacks/LPName115";
        	public const string LPName116 = "LevelPacks/LPName116";
        	public const string LPName117 = "LevelPacks/LPName117";
        	public const string LPName118 = "LevelPacks/LPName118";
        	public const string LPName119 = "LevelPacks/LPName119";
        	public const string LPName120 = "LevelPacks/LPName120";
        	public const string LPName121 = "LevelPacks/LPName121";
        	public const string LPName122 = "LevelPacks/LPName122";
        	public const string LPName123 = "LevelPacks/LPName123";
        	public const string LPName124 = "LevelPacks/LPName124";
        	public const string LPName125 = "LevelPacks/LPName125";
        	public const string LPName126 = "LevelPacks/LPName126";
        	public const string LPName127 = "LevelPacks/LPName127";
        	public const string LPName128 = "LevelPacks/LPName128";
        	public const string LPName129 = "LevelPacks/LPName129";
        	public const string LPName130 = "LevelPacks/LPName130";
        	public const string LPName131 = "LevelPacks/LPName131";
        	public const string LPName132 = "LevelPacks/LPName132";
        	public const string LPName133 = "LevelPacks/LPName133";
        	public const string LPName134 = "LevelPacks/LPName134";
        	public const string LPName135 = "LevelPacks/LPName135";
        	public const string LPName136 = "LevelPacks/LPName136";
        	public const string LPName137 = "LevelPacks/LPName137";
        	public const string LPName138 = "LevelPacks/LPName138";
        	public const string LPName139 = "LevelPacks/LPName139";
        	public const string LPName140 = "LevelPacks/LPName140";
        	public const string LPName141 = "LevelPacks/LPName141";
        	public const string LPName142 = "LevelPacks/LPName142";
        	public const string LPName143 = "LevelPacks/LPName143";
        	public const string LPName144 = "LevelPacks/LPName144";
        	public const string LPName145 = "LevelPacks/LPName145";
        	public const string LPName146 = "LevelPacks/LPName146";
        	public const string LPName147 = "LevelPacks/LPName147";
        	public const string LPName148 = "LevelPacks/LPName148";
        	public const string LPName149 = "LevelPacks/LPName149";
        	public const string LPName150 = "LevelPacks/LPName150";
        	public const string LPName151 = "LevelPacks/LPName151";
        	public const string LPName152 = "LevelPacks/LPName152";
        	public const string LPName153 = "LevelPacks/LPName153";
        	public const string LPName154 = "LevelPacks/LPName154";
        	public const string LPName155 = "LevelPacks/LPName155";
        	public const string LPName156 = "LevelPacks/LPName156";
        	public const string LPName157 = "LevelPacks/LPName157";
        	public const string LPName158 = "LevelPacks/LPName158";
        	public const string LPName159 = "LevelPacks/LPName159";
        	public const string LPName160 = "LevelPacks/LPName160";
        	public const string LPName161 = "LevelPacks/LPName161";
        	public const string LPName162 = "LevelPacks/LPName162";
        	public const string LPName163 = "LevelPacks/LPName163";
        	public const string LPName164 = "LevelPacks/LPName164";
        	public const string LPName165 = "LevelPacks/LPName165";
        	public const string LPName166 = "LevelPacks/LPName166";
        	public const string LPName167 = "LevelPacks/LPName167";
        	public const string LPName168 = "LevelPacks/LPName168";
        	public const string LPName169 = "LevelPacks/LPName169";
        	public const string LPName170 = "LevelPacks/LPName170";
        	public const string LPName171 = "LevelPacks/LPName171";
        	public const string LPName172 = "LevelPacks/LPName172";
        	public const string LPName173 = "LevelPacks/LPName173";
        	public const string LPName174 = "LevelPacks/LPName174";
        	public const string LPName175 = "LevelPacks/LPName175";
        	public const string LPName176 = "LevelPacks/LPName176";
        	public const string LPName177 = "LevelPacks/LPName177";
        	public const string LPName178 = "LevelPacks/LPName178";
        	public const string LPName179 = "LevelPacks/LPName179";
        	public const string LPName180 = "LevelPacks/LPName180";
        	public const string LPName181 = "LevelPacks/LPName181";
        	public const string LPName182 = "LevelPacks/LPName182";
        	public const string LPName183 = "LevelPacks/LPName183";
        	public const string LPName184 = "LevelPacks/LPName184";
        	public const string LPName185 = "LevelPacks/LPName185";
        	public const string LPName186 = "LevelPacks/LPName186";
        	public const string LPName187 = "LevelPacks/LPName187";
        	public const string LPName188 = "LevelPacks/LPName188";
        	public const string LPName189 = "LevelPacks/LPName189";
        	public const string LPName190 = "LevelPacks/LPName190";
        	public const string LPName191 = "LevelPacks/LPName191";
        	public const string LPName192 = "LevelPacks/LPName192";
        	public const string LPName193 = "LevelPacks/LPName193";
        	public const string LPName194 = "LevelPacks/LPName194";
        	public const string LPName195 = "LevelPacks/LPName195";
        	public const string LPName196 = "LevelPacks/LPName196";
        	public const string LPName197 = "LevelPacks/LPName197";
        	public const string LPName198 = "LevelPacks/LPName198";
        	public const string LPName199 = "LevelPacks/LPName199";
        	public const string LPName200 = "LevelPacks/LPName200";
        	public const string LPName201 = "LevelPacks/LPName201";
        	public const string LPName202 = "LevelPacks/LPName202";
        	public const string LPName203 = "LevelPacks/LPName203";
        	public const string LPName204 = "LevelPacks/LPName204";
        	/// <summary>
        	/// This entry is the upper bound of the run, at 205. Extending the run means appending
        	/// LPName206 with the value "LevelPacks/LPName206", keeping the identifier suffix and
        	/// value suffix equal as every entry above does.
        	/// </summary>
        	public const string LPName205 = "LevelPacks/LPName205";
        }
		
        /// <summary>
        /// The group holds nineteen keys under "Missions/". None of their names contains a hyphen
        /// or a space, so each identifier matches the text after the slash character for character.
        /// The entries are independent keys; none is derived from another.
        /// </summary>
        public static class Missions
        {
        	public const string UseHints = "Missions/UseHints";
        	public const string Claim = "Missions/Claim";
        	public const string CompleteDailyPuzzle = "Missions/CompleteDailyPuzzle";
        	public const string CompleteMissions = "Missions/CompleteMissions";
        	public const string CompleteTutorial = "Missions/CompleteTutorial";
        	public const string CompleteWeeklyChallenge = "Missions/CompleteWeeklyChallenge";
        	public const string GetAllStars = "Missions/GetAllStars";
        	public const string LoginFB = "Missions/LoginFB";
        	public const string MissionsCaption = "Missions/MissionsCaption";
        	public const string OpenChest = "Missions/OpenChest";
        	public const string OpenLvlPack = "Missions/OpenLvlPack";
        	public const string OpenNewLvlPack = "Missions/OpenNewLvlPack";
        	/// <summary>
        	/// RestartExW1 and RestartExW2 are two separate keys that differ only in their final
        	/// digit, not one key taking a number. Adding a third would need its own constant with
        	/// a matching value.
        	/// </summary>
        	public const string RestartExW1 = "Missions/RestartExW1";
        	public const string RestartExW2 = "Missions/RestartExW2";
        	public const string RewHint = "Missions/RewHint";
        	public const string RewSpin = "Missions/RewSpin";
        	public const string ScorePoints = "Missions/ScorePoints";
        	public const string SolveWOHints = "Missions/SolveWOHints";
        	public const string SpinWheelofFortune = "Missions/SpinWheelofFortune";
        }
		
        /// <summary>
        /// This is the largest free-form group, all under "Popups/". Some short names here also
        /// exist in UI with a different prefix, including Discount, FantasticDeal, EveryDay and
        /// Notification. For example, Popups.Discount resolves to "Popups/Discount" and UI.Discount
        /// to "UI/Discount". Writing the wrong group qualifier compiles fine and yields a different
        /// key.
        /// </summary>
        public static class Popups
        {
        	/// <summary>
        	/// The entries follow case-sensitive ordinal text order, in which uppercase letters
        	/// sort before lowercase. That is why ALeaf precedes Accept and VIP precedes
        	/// VideoNotAvailInternet. The order is only for reading and has no effect on any value.
        	/// </summary>
        	public const string ALeaf = "Popups/ALeaf";
        	public const string Accept = "Popups/Accept";
        	public const string AllFriensGet = "Popups/AllFriensGet";
        	public const string BagReward = "Popups/BagReward";
        	public const string BonusKettleBody = "Popups/BonusKettleBody";
        	public const string BonusKettleTitle = "Popups/BonusKettleTitle";
        	public const string CheckInternet = "Popups/CheckInternet";
        	public const string Connect = "Popups/Connect";
        	public const string DailyRewardCaption = "Popups/DailyRewardCaption";
        	public const string DailySpin = "Popups/DailySpin";
        	public const string Discount = "Popups/Discount";
        	public const string DontMiss = "Popups/DontMiss";
        	public const string EarnedHintsForVideo = "Popups/EarnedHintsForVideo";
        	/// <summary>
        	/// The identifier Empty maps to the literal "Popups/Empty", which is 12 characters long
        	/// and not an empty string. It has no relation to string.Empty, and outside this class
        	/// it is always reached through the Popups qualifier.
        	/// </summary>
        	public const string Empty = "Popups/Empty";
        	public const string EnableNotify = "Popups/EnableNotify";
        	public const string EveryDay = "Popups/EveryDay";
        	public const string FailedMessage = "Popups/FailedMessage";
        	public const string FailedToConnect = "Popups/FailedToConnect";
        	public const string FantasticDeal = "Popups/FantasticDeal";
        	public const string FreeHintsEveryDay = "Popups/FreeHintsEveryDay";
        	public const string Frends = "Popups/Frends";
        	public const string FriendsAsked = "Popups/FriendsAsked";
        	public const string GetHintsConnect = "Popups/GetHintsConnect";
        	public const string GetMoreLeaves = "Popups/GetMoreLeaves";
        	public const string GotHints = "Popups/GotHints";
        	public const string HavingFun = "Popups/HavingFun";
        	public const string Info = "Popups/Info";
        	public const string InstaPopupCaption = "Popups/InstaPopupCaption";
        	public const string KettleNotReady = "Popups/KettleNotReady";
        	public const string KettleReady = "Popups/KettleReady";
        	public const string LanguageLater = "Popups/LanguageLater";
        	public const string Leaves = "Popups/Leaves";
        	public const string LimitedTime = "Popups/LimitedTime";
        	public const string Luck = "Popups/Luck";
        	public const string MessageSent = "Popups/MessageSent";
        	public const string MoreFun = "Popups/MoreFun";
        	public const string No = "Popups/No";
        	public const string NoThing = "Popups/NoThing";
        	public const string Notification = "Popups/Notification";
        	public const string OK = "Popups/OK";
        	public const string Offer = "Popups/Offer";
        	public const string OkSure = "Popups/OkSure";
        	public const string OneMoreTry = "Popups/OneMoreTry";
        	public const string PlayWith = "Popups/PlayWith";
        	public const string PleaseRate = "Popups/PleaseRate";
        	public const string PopupAds = "Popups/PopupAds";
        	public const string PopupAds1 = "Popups/PopupAds1";
        	public const string ProgressWillBeDeleted = "Popups/ProgressWillBeDeleted";
        	public const string Rate = "Popups/Rate";
        	public const string ReplayWith = "Popups/ReplayWith";
        	public const string RewardAfterTutorial = "Popups/RewardAfterTutorial";
        	public const string RewardFollow = "Popups/RewardFollow";
        	public const string RewardNotAvail = "Popups/RewardNotAvail";
        	public const string RewardRoulette = "Popups/RewardRoulette";
        	public const string RewardSignIn = "Popups/RewardSignIn";
        	public const string RewardSubscription = "Popups/RewardSubscription";
        	public const string SaveProgress = "Popups/SaveProgress";
        	public const string Send = "Popups/Send";
        	public const string SendLeavesAndAsk = "Popups/SendLeavesAndAsk";
        	public const string ShareReward = "Popups/ShareReward";
        	public const string SignInWith = "Popups/SignInWith";
        	public const string Spin = "Popups/Spin";
        	public const string SpinItem = "Popups/SpinItem";
        	/// <summary>
        	/// SpinItem, SpinItem234 and SpinItem5 are three separate keys. Their numeric suffixes
        	/// look like those on the outer Hints234 and Hints5 style constants, but nothing in
        	/// this class links the two sets, so each must be named directly.
        	/// </summary>
        	public const string SpinItem234 = "Popups/SpinItem234";
        	public const string SpinItem5 = "Popups/SpinItem5";
        	public const string SubsPriceMonth = "Popups/SubsPriceMonth";
        	public const string SubsPriteDay = "Popups/SubsPriteDay";
        	public const string SubscribeTo = "Popups/SubscribeTo";
        	public const string Subscribed = "Popups/Subscribed";
        	public const string SubscriptionRenew = "Popups/SubscriptionRenew";
        	public const string Thanx = "Popups/Thanx";
        	public const string TryNextTime = "Popups/TryNextTime";
        	public const string UpdateMessage1 = "Popups/UpdateMessage1";
        	public const string VIP = "Popups/VIP";
        	public const string VideoNotAvailInternet = "Popups/VideoNotAvailInternet";
        	public const string VideoNotAvailTime = "Popups/VideoNotAvailTime";
        	public const string VideoNotLoaded = "Popups/VideoNotLoaded";
        	public const string VideoReward = "Popups/VideoReward";
        	public const string VideoRewardCaption = "Popups/VideoRewardCaption";
        	public const string Warning = "Popups/Warning";
        	public const string Yes = "Popups/Yes";
        	public const string YouDontHaveSpins = "Popups/YouDontHaveSpins";
        	public const string YouGetDailyLeavesFrom = "Popups/YouGetDailyLeavesFrom";
        	public const string YouHaveSpin = "Popups/YouHaveSpin";
        	public const string YouRecieve = "Popups/YouRecieve";
        	public const string YourFriendsSwapLeaves = "Popups/YourFriendsSwapLeaves";
        }
		
        /// <summary>
        /// The group holds three keys under "Sharing/". TwiShare's value is a prefix of
        /// TwiSharePack's value. A comparison on the whole string keeps the two apart, while a
        /// prefix test on "Sharing/TwiShare" would match both.
        /// </summary>
        public static class Sharing
        {
        	public const string FBShare = "Sharing/FBShare";
        	public const string TwiShare = "Sharing/TwiShare";
        	public const string TwiSharePack = "Sharing/TwiSharePack";
        }
		
        /// <summary>
        /// Keys under "Tutorial/" come in two shapes: LvlWord entries whose values carry
        /// hyphen-separated numbers, and plainer names such as Tutorial3 or TutorialFrozen. In
        /// identifiers each hyphen becomes an underscore, so LvlWord0_3_2 holds
        /// "Tutorial/LvlWord0-3-2". A value assembled from numbers must use hyphens to equal one of
        /// these constants.
        /// </summary>
        public static class Tutorial
        {
        	/// <summary>
        	/// Every LvlWord triple has 0 as its first number and a middle number from 0 to 9. The
        	/// last number starts at 0 and its top depends on the middle: middle 0 has only 0,
        	/// middles 3, 4, 6, 8 and 9 reach 2, and middles 1, 2, 5 and 7 reach 1. That gives 24
        	/// keys. For example, "Tutorial/LvlWord0-4-2" exists but "Tutorial/LvlWord0-5-2" has no
        	/// constant.
        	/// </summary>
        	public const string LvlWord0_0_0 = "Tutorial/LvlWord0-0-0";
        	public const string LvlWord0_1_0 = "Tutorial/LvlWord0-1-0";
        	public const string LvlWord0_1_1 = "Tutorial/LvlWord0-1-1";
        	public const string LvlWord0_2_0 = "Tutorial/LvlWord0-2-0";
        	public const string LvlWord0_2_1 = "Tutorial/LvlWord0-2-1";
        	public const string LvlWord0_3_0 = "Tutorial/LvlWord0-3-0";
        	public const string LvlWord0_3_1 = "Tutorial/LvlWord0-3-1";
        	public const string LvlWord0_3_2 = "Tutorial/LvlWord0-3-2";
        	public const string LvlWord0_4_0 = "Tutorial/LvlWord0-4-0";
        	public const string LvlWord0_4_1 = "Tutorial/LvlWord0-4-1";
        	public const string LvlWord0_4_2 = "Tutorial/LvlWord0-4-2";
        	public const string LvlWord0_5_0 = "Tutorial/LvlWord0-5-0";
        	public const string LvlWord0_5_1 = "Tutorial/LvlWord0-5-1";
        	public const string LvlWord0_6_0 = "Tutorial/LvlWord0-6-0";
        	public const string LvlWord0_6_1 = "Tutorial/LvlWord0-6-1";
        	public const string LvlWord0_6_2 = "Tutorial/LvlWord0-6-2";
        	public const string LvlWord0_7_0 = "Tutorial/LvlWord0-7-0";
        	public const string LvlWord0_7_1 = "Tutorial/LvlWord0-7-1";
        	public const string LvlWord0_8_0 = "Tutorial/LvlWord0-8-0";
        	public const string LvlWord0_8_1 = "Tutorial/LvlWord0-8-1";
        	public const string LvlWord0_8_2 = "Tutorial/LvlWord0-8-2";
        	public const string LvlWord0_9_0 = "Tutorial/LvlWord0-9-0";
        	public const string LvlWord0_9_1 = "Tutorial/LvlWord0-9-1";
        	public const string LvlWord0_9_2 = "Tutorial/LvlWord0-9-2";
        	/// <summary>
        	/// The plain entries are listed in text order, so Tutorial01 through Tutorial033 come
        	/// before Tutorial1, and Tutorial10 comes before Tutorial2. Tutorial03, Tutorial031 and
        	/// Tutorial032 are distinct keys, not a numeric range. For example,
        	/// "Tutorial/Tutorial03" and "Tutorial/Tutorial031" differ only by one trailing
        	/// character.
        	/// </summary>
        	public const string Tutorial0 = "Tutorial/Tutorial0";
        	public const string Tutorial01 = "Tutorial/Tutorial01";
        	public const string Tutorial02 = "Tutorial/Tutorial02";
        	public const string Tutorial03 = "Tutorial/Tutorial03";
        	public const string Tutorial031 = "Tutorial/Tutorial031";
        	public const string Tutorial032 = "Tutorial/Tutorial032";
        	public const string Tutorial033 = "Tutorial/Tutorial033";
        	public const string Tutorial1 = "Tutorial/Tutorial1";
        	public const string Tutorial10 = "Tutorial/Tutorial10";
        	public const string Tutorial2 = "Tutorial/Tutorial2";
        	public const string Tutorial3 = "Tutorial/Tutorial3";
        	public const string Tutorial4 = "Tutorial/Tutorial4";
        	public const string Tutorial5 = "Tutorial/Tutorial5";
        	public const string Tutorial6 = "Tutorial/Tutorial6";
        	public const string Tutorial7 = "Tutorial/Tutorial7";
        	/// <summary>
        	/// The lowercase suffix appears the same way in identifier and value,
        	/// "Tutorial/Tutorial7hint". C# identifiers are case-sensitive, so Tutorial7Hint would
        	/// be a different name with no declaration.
        	/// </summary>
        	public const string Tutorial7hint = "Tutorial/Tutorial7hint";
        	public const string Tutorial8 = "Tutorial/Tutorial8";
        	public const string Tutorial81 = "Tutorial/Tutorial81";
        	public const string Tutorial9 = "Tutorial/Tutorial9";
			public const string Tutorial91 = "Tutorial/Tutorial91";
			/// <summary>
			/// TutorialBombed and TutorialBombs share a stem but are separate keys with different
			/// values. Neither one is a form of the other.
			/// </summary>
			public const string TutorialBombed = "Tutorial/TutorialBombed";
        	public const string TutorialBombs = "Tutorial/TutorialBombs";
        	public const string TutorialFrozen = "Tutorial/TutorialFrozen";
        	public const string TutorialMultibone = "Tutorial/TutorialMultibone";
        	public const string TutorialNew0 = "Tutorial/TutorialNew0";
        	public const string TutorialNew01 = "Tutorial/TutorialNew01";
        	public const string TutorialNew1 = "Tutorial/TutorialNew1";
        	public const string TutorialNew2 = "Tutorial/TutorialNew2";
        	public const string TutorialRestart0 = "Tutorial/TutorialRestart0";
        	public const string TutorialRestart1 = "Tutorial/TutorialRestart1";
        }
		
        /// <summary>
        /// This is the other large free-form group, all under "UI/". Week, Year and About are
        /// declared ahead of the run that follows, which changes nothing, since const declaration
        /// order has no effect. Two values contain a space, which an identifier cannot hold, so
        /// their identifiers use an underscore at that spot.
        /// </summary>
        public static class UI
        {
        	public const string Week = "UI/Week";
			public const string Year = "UI/Year";
			public const string About = "UI/About";
        	public const string AllFriendsRecieve = "UI/AllFriendsRecieve";
        	public const string AskForLeaves = "UI/AskForLeaves";
        	public const string BestValue = "UI/BestValue";
        	public const string ConnectAndGet = "UI/ConnectAndGet";
        	public const string DailyChAndTrophy = "UI/DailyChAndTrophy";
        	public const string DailyChallenge = "UI/DailyChallenge";
        	public const string Day = "UI/Day";
        	public const string DelProgress = "UI/DelProgress";
        	public const string Discount = "UI/Discount";
        	public const string Effects = "UI/Effects";
        	/// <summary>
        	/// The identifier Email_us differs from its value at the separator: the value keeps its
        	/// space as "UI/Email us", which is 11 characters long. Writing the value with an
        	/// underscore instead would make it a different key string that no constant here holds.
        	/// </summary>
        	public const string Email_us = "UI/Email us";
        	public const string EveryDay = "UI/EveryDay";
        	public const string FBInviteMessage = "UI/FBInviteMessage";
        	public const string FacebookConnect = "UI/FacebookConnect";
        	public const string FacebookDisconnect = "UI/FacebookDisconnect";
        	public const string FacebookTopList = "UI/FacebookTopList";
        	public const string FantasticDeal = "UI/FantasticDeal";
        	public const string FantasticReward = "UI/FantasticReward";
        	public const string FollowUs = "UI/FollowUs";
        	public const string FreeHintsAndDoubleScore = "UI/FreeHintsAndDoubleScore";
        	public const string FreeTrial = "UI/FreeTrial";
        	public const string GetHintsForInsta = "UI/GetHintsForInsta";
			public const string GiftWeek = "UI/GiftWeek";
			public const string GoodToStart = "UI/GoodToStart";
        	public const string HereIsAskFor = "UI/HereIsAskFor";
        	public const string HereIsHints = "UI/HereIsHints";
        	public const string HereIsLeaves = "UI/HereIsLeaves";
        	public const string Instagram = "UI/Instagram";
        	public const string InviteFriends = "UI/InviteFriends";
        	public const string InviteMoreFriends = "UI/InviteMoreFriends";
        	public const string LanguageCaption = "UI/LanguageCaption";
        	public const string Learn = "UI/Learn";
        	public const string MakeSelection = "UI/MakeSelection";
        	public const string Month = "UI/Month";
        	public const string MostPopular = "UI/MostPopular";
        	public const string Music = "UI/Music";
        	public const string NewPuzzleSoon = "UI/NewPuzzleSoon";
        	public const string Notification = "UI/Notification";
        	/// <summary>
        	/// This follows the same rule as Email_us. The value keeps its space, "UI/Now free",
        	/// while the identifier uses an underscore in its place.
        	/// </summary>
        	public const string Now_free = "UI/Now free";
        	public const string OnlyDay = "UI/OnlyDay";
        	public const string PPolicyandTermsofUse = "UI/PPolicyandTermsofUse";
        	public const string PleaseRateUs = "UI/PleaseRateUs";
        	public const string Publish = "UI/Publish";
        	public const string Record = "UI/Record";
        	public const string RestartScreenText1 = "UI/RestartScreenText1";
        	public const string RestartScreenText2 = "UI/RestartScreenText2";
        	public const string RestorePurch = "UI/RestorePurch";
        	public const string SaveAndContinue = "UI/SaveAndContinue";
        	public const string ScoreDailyPuzzleView = "UI/ScoreDailyPuzzleView";
        	public const string Screen = "UI/Screen";
        	public const string ScreenRotation = "UI/ScreenRotation";
        	public const string SeeFriends = "UI/SeeFriends";
        	public const string SelectAll = "UI/SelectAll";
        	public const string SendAsk = "UI/SendAsk";
        	public const string SendLeaves = "UI/SendLeaves";
        	public const string SendLeavesFor = "UI/SendLeavesFor";
        	public const string SendRequest = "UI/SendRequest";
        	public const string Settings = "UI/Settings";
        	public const string SharingLeaves = "UI/SharingLeaves";
        	public const string Shop = "UI/Shop";
        	public const string SpinsForWheel = "UI/SpinsForWheel";
        	public const string StartFreeTrial = "UI/StartFreeTrial";
        	public const string StartFreeTrial1 = "UI/StartFreeTrial1";
        	public const string SubscribeToEarn = "UI/SubscribeToEarn";
        	public const string SubscribeToGet = "UI/SubscribeToGet";
        	public const string SubscribeVIP = "UI/SubscribeVIP";
        	public const string SubscribedVIP = "UI/SubscribedVIP";
        	public const string SubscriptionHints = "UI/SubscriptionHints";
        	public const string SubscriptionRenewal = "UI/SubscriptionRenewal";
        	public const string SubscriptionText = "UI/SubscriptionText";
        	public const string SubscriptionTextTemp = "UI/SubscriptionTextTemp";
        	public const string SubsribeAndLike = "UI/SubsribeAndLike";
        	public const string Swap = "UI/Swap";
        	public const string SwapLeaves = "UI/SwapLeaves";
        	public const string SwapLeavesWithYou = "UI/SwapLeavesWithYou";
        	public const string SwapScreen = "UI/SwapScreen";
        	public const string TermsofUse = "UI/TermsofUse";
        	public const string ToPlayWithFriends = "UI/ToPlayWithFriends";
        	public const string ToPlayWithThem = "UI/ToPlayWithThem";
        	public const string TrialPrice = "UI/TrialPrice";
        	public const string TryForFree = "UI/TryForFree";
        	public const string TryOurGames = "UI/TryOurGames";
        	public const string UseTaptic = "UI/UseTaptic";
        	public const string VipMembership = "UI/VipMembership";
        	public const string WaitUntil = "UI/WaitUntil";
        	/// <summary>
        	/// Unlike its neighbours, this name starts with a lowercase letter, and identifier and
        	/// value agree as "UI/x2SpinsForSubscription". Because C# names are case-sensitive,
        	/// X2SpinsForSubscription would not resolve to this constant.
        	/// </summary>
        	public const string x2SpinsForSubscription = "UI/x2SpinsForSubscription";
        	public const string YouWinHints7thDay = "UI/YouWinHints7thDay";
        	public const string YouWinHintsToday = "UI/YouWinHintsToday";
        	public const string YourFriends = "UI/YourFriends";
        }
		
	}
}
