/// <summary>
/// Colours of a bike's body, decal and rims; None (0) gets no selection bar.
/// </summary>
public enum CustomizableColorType
{
    None,
    White,
    Red,
    Blue,
    Green,
    Black
}
