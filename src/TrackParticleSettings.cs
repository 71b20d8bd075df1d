using System;
using UnityEngine;

/// <summary>
/// How a wheel's emitter looks on one kind of track zone (read by ParticlePool).
/// </summary>
[Serializable]
public class TrackParticleSettings
{
    public bool Disabled;
    public Color ColorFrontStart = Color.white;
    public Color ColorFrontEnd = Color.white;
    public Color ColorRearStart = Color.white;
    public Color ColorRearEnd = Color.white;
    public float SizeStart = 1f;
    public float SizeEnd = 1f;
    public float SpeedStart = 1f;
    public float SpeedEnd = 1f;
    public float EmissionRate = 5f;
    public float Lifetime = 1f;
    public bool SizeOverLifetimeDisabled;
}
