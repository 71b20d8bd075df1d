using jalnemex.SimpleJSON;

/// <summary>
/// A level object whose settings are kept as JSON with the level.
/// </summary>
public interface ISaveable
{
    void Load(JSONNode node);
    JSONClass Save();
}
