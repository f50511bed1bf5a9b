/// <summary>
/// Key names of the screen extras and of the saved player data.
/// </summary>
public static class Keys
{
	// Extras
	public const string KEY_CASUALMODE = "casualMode";
	/// <summary>
	/// The previous screen adds these with Extras.AddInt; GetInt gives 0 for any of them it didn't
	/// add, because TryGetValue leaves the default.
	/// </summary>
	public const string KEY_COMP_TIME = "compTime";
	/// <summary>
	/// Every value here must differ from the others, since AddInt overwrites a repeated key and two
	/// constants sharing one string would share one slot.
	/// </summary>
	public const string KEY_COMP_MAXXP = "compMaxXp";
	public const string KEY_COMP_SCORE = "compScore";
	public const string KEY_COMP_ROUNDS = "compRounds";
	public const string KEY_COMP_MAXDIFF = "compMaxDiff";
	public const string KEY_COMP_MINDIFF = "compMinDiff";
	public const string KEY_COMP_CORRECT = "compCorrect";
	public const string KEY_COMP_FALSE = "compFalse";
	public const string KEY_COMP_ACTSCORE = "compActScore";

	// PlayerPrefs
	public const string KEY_RATED = "rated";
	/// <summary>
	/// Saved values are found by these exact strings, so changing one leaves the value stored under
	/// the old name unread.
	/// </summary>
	public const string KEY_MONEY = "money";
	public const string KEY_XP = "xp";
	public const string KEY_CASUAL_UNLOCKED = "casualUnlocked";
	public const string KEY_CASUAL_LEVEL = "casualLevel";
	public const string KEY_COMP_UNLOCKED = "compUnlocked";
	public const string KEY_SOUNDS = "sounds";
	public const string KEY_MUSIC = "music";
	public const string KEY_VIDEO_STAMP = "videoStamp";
	public const string KEY_ACHIEVEMENT = "achievement";
	public const string KEY_HINT_USED = "hintUsed";
}
