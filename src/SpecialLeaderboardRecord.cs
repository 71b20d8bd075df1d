/// <summary>
/// Plain data for one leaderboard row, including whether it is the player's own.
/// </summary>
public class SpecialLeaderboardRecord
{
    public string Name;
    public float Time;
    public float Distance;
    public string Picture;
    public int Rank;
    public string FBID;
    public bool IsMe;
}
