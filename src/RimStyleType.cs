/// <summary>
/// Rim styles; None (0) gets no selection bar.
/// </summary>
public enum RimStyleType
{
    None,
    Spoke,
    Disc
}
