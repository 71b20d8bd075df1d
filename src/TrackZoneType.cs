/// <summary>
/// Kinds of track zone; LocationRecord holds one particle setting for each, in this order.
/// </summary>
public enum TrackZoneType
{
    Default,
    Water,
    Mud,
    Rocks
}
