using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bike's style from its Bikes/styles entry: garage assets (loaded by the entry's paths),
/// positions, camera views, defaults and body colour prices (bought colours, persisted per style,
/// cost 0).
/// </summary>
public class BikeStyleRecord
{
    private readonly BikeStyleDataEntry _entry;
    private readonly CustomizationManager _owner;

    public BikeStyleRecord(BikeStyleDataEntry entry, CustomizationManager owner)
    {
        _entry = entry;
        _owner = owner;
    }

    public GameObject GaragePrefab => Resources.Load<GameObject>(_entry.GaragePrefab);

    public Sprite Icon => Resources.Load<Sprite>(_entry.icon3D);

    public BikeImagePositioning ImagePos => _entry.ImagePositioning;

    public BikeImagePositioning GaragePos => _entry.Garage3dPositioning;

    public BikeImagePositioning CustomisationPos => _entry.CustomisationPositioning;

    public Vector2 FlagPos => _entry.NewFlagPosition;

    public CustomizableColorType DefaultBikeColor => _entry.DefaultBodyColorID;

    public CustomizableColorType DefaultRimColor => _entry.DefaultWheelColorID;

    /// <summary>
    /// The rim colour applied to the bike.
    /// </summary>
    public CustomizableColorType RimColor => _owner.GetRimColor();

    public BikeDecalType DefaultDecalType => _entry.DefaultDecalType;

    public RimStyleType DefaultRimType => _entry.DefaultRimType;

    public CameraPos DefaultCameraPos => _entry.DefaultCameraPos;

    public CameraPos BodyCameraPos => _entry.BodyCameraPos;

    public CameraPos DecalCameraPos => _entry.DecalCameraPos;

    public CameraPos RimCameraPos => _entry.RimCameraPos;

    public CameraPos ParticleCameraPos => _entry.ParticleCameraPos;

    /// <summary>
    /// The part's uncoloured texture: bodyColorTextures holds one path per CustomizableType.
    /// </summary>
    public Texture2D GetColorTexture(CustomizableType type)
    {
        return LoadTexture(_entry.bodyColorTextures, (int)type);
    }

    /// <summary>
    /// The specular texture of the applied body colour: one path per CustomizableColorType.
    /// </summary>
    public Texture2D GetCurrentBodySpecularColorTexture()
    {
        return LoadTexture(_entry.bodySpecularColorTextures, (int)_owner.GetBikeColor());
    }

    public void BuyColor(CustomizableColorType color)
    {
        PlayerPrefs.SetInt(BoughtKey(color), 1);
    }

    public int GetColorPrice(CustomizableColorType color)
    {
        int index = (int)color;
        if (PlayerPrefs.GetInt(BoughtKey(color), 0) == 1 || _entry.ColorPrice == null || index >= _entry.ColorPrice.Count)
        {
            return 0;
        }
        return _entry.ColorPrice[index];
    }

    private string BoughtKey(CustomizableColorType color)
    {
        return "Style_" + _entry.type + "_Color_" + color;
    }

    private static Texture2D LoadTexture(List<string> paths, int index)
    {
        return paths != null && index < paths.Count ? Resources.Load<Texture2D>(paths[index]) : null;
    }
}
