using UnityEngine;

/// <summary>
/// Puts the garage's textures for one bike part (customizableType) onto its Renderer's material.
/// </summary>
public class MaterialSwapperBehaviour : MonoBehaviour
{
    public CustomizableType customizableType;

    /// <summary>
    /// The colour comes already in the texture. With ownMaterial the renderer's own copy of the
    /// material changes, not the material it shares with other bikes.
    /// </summary>
    public void SetTexture(Texture texture, CustomizableColorType colorType, bool ownMaterial)
    {
        Renderer bodyRenderer = GetComponent<Renderer>();
        Material material = ownMaterial ? bodyRenderer.material : bodyRenderer.sharedMaterial;
        material.mainTexture = texture;
    }

    public void SetSpecularTexture(Texture texture)
    {
        GetComponent<Renderer>().material.SetTexture("_SpecGlossMap", texture);
    }
}
