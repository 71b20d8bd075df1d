/*
 * Serializable plain data for one bike style, bundling its default color, decal and rim choices,
 * image placements, camera positions, prefab and icon names, and color texture lists, with no
 * logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BikeStyleDataEntry
{
    public string name;
    public BikeStyleType type;
    public CustomizableColorType DefaultBodyColorID;
    public CustomizableColorType DefaultWheelColorID;
    public BikeDecalType DefaultDecalType;
    public CustomizableColorType DefaultDecalColorID;
    
    public RimStyleType DefaultRimType;

    public BikeImagePositioning ImagePositioning;
    public BikeImagePositioning Garage3dPositioning;
    public BikeImagePositioning CustomisationPositioning;
    public Vector2 NewFlagPosition;

    /// <summary>
    /// One default camera position plus one for each customizable part: body, decal, rim and
    /// particles.
    /// </summary>
    public CameraPos DefaultCameraPos;
    public CameraPos BodyCameraPos;
    public CameraPos DecalCameraPos;
    public CameraPos RimCameraPos;
    public CameraPos ParticleCameraPos;

    public string GamePrefab;
    public string GaragePrefab;
    public string icon3D;

    /// <summary>
    /// Texture names are kept as strings.
    /// </summary>
    public List<string> bodyColorTextures;
    public List<string> bodySpecularColorTextures;
    public List<int> ColorPrice;
    public BikePedalEntry PedalStyle;
}
