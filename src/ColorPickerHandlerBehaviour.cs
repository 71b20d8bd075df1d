/*
 * Tints one shared Image with a serialized color picked by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerHandlerBehaviour : MonoBehaviour 
{
    [SerializeField]
    private Color[] _colors;
    [SerializeField]
    private Image _image;
    
    public Image GetColorSprite(int index)
    {
        if (index < 0 || index >= _colors.Length) 
        {
            return null;
        }
        _image.color = _colors[index];
        // Every valid call returns the same Image, so earlier holders see the new color too.
        return _image;
    }
}
