/// <summary>
/// The four upgrade tracks, numbered as the type digit of each track in Bikes/&lt;id&gt;_bikeUpgrades.
/// </summary>
public enum BikeUpgradeType
{
    TopSpeed,
    Acceleration,
    Brakes,
    Jumps
}
