/// <summary>
/// The look of a bike, one entry of Bikes/styles each.
/// </summary>
public enum BikeStyleType
{
    Rookie,
    Racer,
    Gretel
}
