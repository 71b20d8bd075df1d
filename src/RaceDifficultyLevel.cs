/// <summary>
/// Three difficulty levels, from Easy (0) to Hard (2).
/// </summary>
public enum RaceDifficultyLevel
{
    Easy,
    Medium,
    Hard
}
