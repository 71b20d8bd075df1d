/// <summary>
/// Decals of the bike body; None (0) is the bare body and gets no selection bar.
/// </summary>
public enum BikeDecalType
{
    None,
    Stripes,
    Flames,
    Stars
}
