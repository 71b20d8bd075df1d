using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A location's dirt and smoke, an engine asset kept under "Locations/&lt;LocationType&gt;":
/// the emitter prefabs and one particle setting per TrackZoneType, in the enum's order.
/// </summary>
public class LocationRecord : ScriptableObject
{
    public List<ParticleSettingsForTrackZones> TrackZones = new List<ParticleSettingsForTrackZones>();
    public GameObject DirtFront;
    public GameObject DirtRear;
    public GameObject SmokeFront;
    public GameObject SmokeRear;

    public static LocationRecord Load(LocationType location)
    {
        return Resources.Load<LocationRecord>("Locations/" + location);
    }
}
