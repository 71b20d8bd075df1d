using UnityEngine;

/// <summary>
/// Scale and offset of a bike's picture, locked and unlocked (an entry of Bikes/styles).
/// </summary>
[System.Serializable]
public class BikeImagePositioning
{
    public float LockedScale = 1;
    public float UnlockedScale = 1;
    public Vector3 LockedOffset;
    public Vector3 UnlockedOffset;
}
