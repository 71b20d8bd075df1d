/// <summary>
/// The garage a bike belongs to; the carousel shows the bikes of the selected bike's type.
/// </summary>
public enum BikeType
{
    None,
    Motocross
}
