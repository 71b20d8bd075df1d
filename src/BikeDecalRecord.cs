using UnityEngine;

/// <summary>
/// A decal of Bikes/decals; its assets are loaded by the entry's paths.
/// </summary>
public class BikeDecalRecord
{
    private readonly BikeDecalDataEntry _entry;

    public BikeDecalRecord(BikeDecalDataEntry entry)
    {
        _entry = entry;
    }

    public BikeDecalType Type => _entry.type;

    public Sprite Icon => Resources.Load<Sprite>(_entry.icon);

    /// <summary>
    /// The decal's mask for a colour: colors holds one path per CustomizableColorType, or one path
    /// for all; none for the bare body.
    /// </summary>
    public Texture2D GetTexture(CustomizableColorType color)
    {
        if (_entry.colors == null || _entry.colors.Count == 0)
        {
            return null;
        }
        int index = (int)color < _entry.colors.Count ? (int)color : 0;
        return Resources.Load<Texture2D>(_entry.colors[index]);
    }
}
