/// <summary>
/// What callers ask of a regular or a special level.
/// </summary>
public interface ILevelRecord
{
    bool IsMultiplayer();
    bool IsRegular();
    bool IsBonus();
    string GetDisplayName();
    string GetName();
    LocationType GetLocation();
    string GetFolder();
    void Save();
}
