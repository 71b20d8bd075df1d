/// <summary>
/// Two leaderboard scopes: LOCAL has value 0 and GLOBAL has value 1.
/// </summary>
public enum LeaderboardTypes
{
    LOCAL,
    GLOBAL
}
