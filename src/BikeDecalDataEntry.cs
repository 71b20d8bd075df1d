/*
 * Serializable plain data for one bike decal option, with no logic.
 */
using System.Collections.Generic;

[System.Serializable]
public class BikeDecalDataEntry
{
    public string name;
    public BikeDecalType type;
    public CustomizableColorType DefaultColor;
    
    public string icon;
    public List<string> colors;
}
