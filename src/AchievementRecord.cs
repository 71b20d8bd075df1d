using UnityEngine;

/// <summary>
/// One achievement: its persisted progress towards the goal, and whether its reward was claimed.
/// </summary>
public class AchievementRecord
{
    public readonly AchievementType Type;
    public readonly float Goal;

    public AchievementRecord(AchievementType type, float goal)
    {
        Type = type;
        Goal = goal;
    }

    public float Progress
    {
        get { return PlayerPrefs.GetFloat("Achievement" + Type, 0f); }
        set { PlayerPrefs.SetFloat("Achievement" + Type, value); }
    }

    public bool Done
    {
        get { return Progress >= Goal; }
    }

    public bool Claimed
    {
        get { return PlayerPrefs.GetInt("AchievementClaimed" + Type, 0) == 1; }
    }
}
