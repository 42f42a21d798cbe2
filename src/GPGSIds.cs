/// <summary>
/// Compile-time string constants that give the game's achievement identifiers readable names.
/// Because they are const, each value is copied into every place that uses it when that code is
/// compiled, so changing a string means recompiling its users. A field name and its string do not
/// always match word for word: achievement_ooops_found_bug_ball_has_departed holds the
/// ball-has-departed identifier. The chapter entries cover chapters 1 through 6. The free-bonus
/// entries cover counts of 1, 10, 25, 50 and 100.
/// </summary>
public static class GPGSIds
{
	public const string achievement_get_25_free_bonuses = "ACHIEVEMENT_ID_GET_25_FREE_BONUSES";
	public const string achievement_small_positive = "ACHIEVEMENT_ID_SMALL_POSITIVE";
	public const string achievement_real_destroyer = "ACHIEVEMENT_ID_REAL_DESTROYER";
	public const string achievement_get_10_free_bonuses = "ACHIEVEMENT_ID_GET_10_FREE_BONUSES";
	public const string achievement_get_50_free_bonuses = "ACHIEVEMENT_ID_GET_50_FREE_BONUSES";
	public const string achievement_get_1_free_bonus = "ACHIEVEMENT_ID_GET_1_FREE_BONUS";
	public const string achievement_fantastic_combo = "ACHIEVEMENT_ID_FANTASTIC_COMBO";
	public const string achievement_big_negative = "ACHIEVEMENT_ID_BIG_NEGATIVE";
	public const string achievement_i_like_breaks = "ACHIEVEMENT_ID_I_LIKE_BREAKS";
	public const string achievement_informative = "ACHIEVEMENT_ID_INFORMATIVE";
	public const string achievement_veteran_of_breaks = "ACHIEVEMENT_ID_VETERAN_OF_BREAKS";
	public const string achievement_ooops_found_bug_ball_has_departed = "ACHIEVEMENT_ID_BALL_HAS_DEPARTED";
	public const string achievement_medium_positive = "ACHIEVEMENT_ID_MEDIUM_POSITIVE";
	public const string achievement_beginer_of_breaks = "ACHIEVEMENT_ID_BEGINER_OF_BREAKS";
	public const string achievement_small_negative = "ACHIEVEMENT_ID_SMALL_NEGATIVE";
	public const string achievement_big_positive = "ACHIEVEMENT_ID_BIG_POSITIVE";
	public const string achievement_unreal_combo = "ACHIEVEMENT_ID_UNREAL_COMBO";
	public const string achievement_good_combo = "ACHIEVEMENT_ID_GOOD_COMBO";
	public const string achievement_medium_negative = "ACHIEVEMENT_ID_MEDIUM_NEGATIVE";
	public const string achievement_complete_chapter_1 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_1";
	public const string achievement_complete_chapter_2 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_2";
	public const string achievement_complete_chapter_3 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_3";
	public const string achievement_complete_chapter_4 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_4";
	public const string achievement_complete_chapter_5 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_5";
	public const string achievement_complete_chapter_6 = "ACHIEVEMENT_ID_COMPLETE_CHAPTER_6";
	public const string achievement_get_100_free_bonuses = "ACHIEVEMENT_ID_GET_100_FREE_BONUSES";
	public const string achievement_great_combo = "ACHIEVEMENT_ID_GREAT_COMBO";
	public const string achievement_i_want_more_breaks = "ACHIEVEMENT_ID_I_WANT_MORE_BREAKS";
	public const string achievement_god_of_destructions = "ACHIEVEMENT_ID_GOD_OF_DESTRUCTIONS";
	public const string achievement_really_tutorial_failed = "ACHIEVEMENT_ID_REALLY_TUTORIAL_FAILED";
}
