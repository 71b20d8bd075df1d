/// <summary>
/// What a special level scores: the distance ridden or the time to its finish.
/// </summary>
public enum SpecialRaceType
{
    Distance,
    Time
}
