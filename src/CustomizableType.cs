/// <summary>
/// The bike part a MaterialSwapperBehaviour styles.
/// </summary>
public enum CustomizableType
{
    Bike,
    Rims,
    Decal
}
