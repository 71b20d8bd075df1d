/// <summary>
/// Locations a level can be set in; LocationRecord.Load finds each by its name.
/// </summary>
public enum LocationType
{
    None,
    AliceSprings,
    England,
    Japan,
    London,
    Miami,
    NewYork,
    Sydney,
    Tokyo,
    Wasteland,
    Winterland
}
