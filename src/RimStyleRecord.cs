/*
 * No field keeps a loaded asset, so each read of Prefab or Icon calls Resources.Load again.
 */
using UnityEngine;

/// <summary>
/// A rim style's assets, loaded from Bikes/Rims/&lt;type&gt; (prefab), &lt;type&gt;_icon,
/// &lt;type&gt;_&lt;colour&gt; and &lt;type&gt;_&lt;colour&gt;_spec.
/// </summary>
public class RimStyleRecord
{
    private readonly string _path;

    public RimStyleRecord(RimStyleType rim)
    {
        _path = "Bikes/Rims/" + rim;
    }

    public GameObject Prefab => Resources.Load<GameObject>(_path);

    public Sprite Icon => Resources.Load<Sprite>(_path + "_icon");

    /// <summary>
    /// The colour enters the path by its enum name, as Bikes/Rims/Disc_&lt;colour&gt;; a missing
    /// asset gives null.
    /// </summary>
    public Texture2D GetColorTexture(CustomizableColorType color)
    {
        return Resources.Load<Texture2D>(_path + "_" + color);
    }

    public Texture2D GetSpecularTexture(CustomizableColorType color)
    {
        return Resources.Load<Texture2D>(_path + "_" + color + "_spec");
    }
}
