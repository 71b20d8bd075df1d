/*
 * One zone's dirt and smoke emitter settings, a TrackParticleSettings each.
 */
using System;

[Serializable]
public class ParticleSettingsForTrackZones
{
    public TrackParticleSettings dirtSettings = new TrackParticleSettings();
    public TrackParticleSettings smokeSettings = new TrackParticleSettings();
}
