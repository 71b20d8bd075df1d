using UnityEngine;

/// <summary>
/// Builds a bike's body texture: the style's body texture tinted by the body colour, with the
/// decal's mask, tinted by the decal colour, drawn over it by the mask's alpha.
/// </summary>
public static class CarTextureMerger
{
    // The tint of each CustomizableColorType; None leaves the texture as it is.
    private static readonly Color[] Tints =
    {
        Color.white,
        new Color(0.95f, 0.95f, 0.95f),
        new Color(0.85f, 0.1f, 0.1f),
        new Color(0.1f, 0.3f, 0.85f),
        new Color(0.15f, 0.7f, 0.2f),
        new Color(0.12f, 0.12f, 0.12f)
    };

    public static Texture DrawDecalIntoBase(BikeStyleRecord style, BikeDecalRecord decal, CustomizableColorType bodyColor, CustomizableColorType decalColor)
    {
        Texture2D body = style.GetColorTexture(CustomizableType.Bike);
        Texture2D mask = decal.GetTexture(decalColor);
        int width = body.width;
        int height = body.height;
        Color[] pixels = body.GetPixels();
        Color[] maskPixels = mask != null ? mask.GetPixels() : null;
        Color bodyTint = Tints[(int)bodyColor];
        Color decalTint = Tints[(int)decalColor];

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int i = y * width + x;
                Color color = pixels[i] * bodyTint;
                if (maskPixels != null)
                {
                    // The mask is stretched over the body texture.
                    Color decalPixel = maskPixels[y * mask.height / height * mask.width + x * mask.width / width] * decalTint;
                    color = Color.Lerp(color, decalPixel, decalPixel.a);
                }
                color.a = pixels[i].a;
                pixels[i] = color;
            }
        }

        var result = new Texture2D(width, height);
        result.SetPixels(pixels);
        result.Apply();
        return result;
    }
}
