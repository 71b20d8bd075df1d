using UnityEngine;

/// <summary>
/// One garage camera view: the local positions and world rotations of the camera rig's X and Y
/// parts, and the zoom along local z (an entry of Bikes/styles).
/// </summary>
[System.Serializable]
public class CameraPos
{
    public Vector3 PosX;
    public Vector3 PosY;
    public Vector3 PosXRotation;
    public Vector3 PosYRotation;
    public float Zoom;
}
