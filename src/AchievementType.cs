/// <summary>
/// Kinds of achievement; each record's PlayerPrefs keys end in the member's name.
/// </summary>
public enum AchievementType
{
    CRASH,
    CRASH_2,
    CRASH_3
}
