/// <summary>
/// Adds the amount to each record of that type; progress is written to PlayerPrefs and keeps
/// growing past the goal.
/// </summary>
public static class AchievementManager
{
    public static void AchievementProgress(AchievementType type, float amount)
    {
        foreach (var achievement in AchievementLineupManager.data.GetAchievements())
        {
            if (achievement.Type == type)
                achievement.Progress += amount;
        }
    }
}
