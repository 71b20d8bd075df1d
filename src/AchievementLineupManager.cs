/// <summary>
/// The game's achievements: crash once, 10 times, 50 times.
/// </summary>
public class AchievementLineupManager
{
    /// <summary>
    /// A single shared instance; AchievementManager reaches the records only through it.
    /// </summary>
    public static AchievementLineupManager data = new AchievementLineupManager();

    private readonly AchievementRecord[] _achievements =
    {
        new AchievementRecord(AchievementType.CRASH, 1f),
        new AchievementRecord(AchievementType.CRASH_2, 10f),
        new AchievementRecord(AchievementType.CRASH_3, 50f)
    };

    /// <summary>
    /// Returns the array itself, not a copy, so callers see and can change the same records.
    /// </summary>
    public AchievementRecord[] GetAchievements()
    {
        return _achievements;
    }
}
