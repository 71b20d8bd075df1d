/*
 * Each choice is saved as an int under the bike's key plus its name; with BikeRecord's key
 * "Bike_3_", the body colour lives at "Bike_3_BodyColor". Getters cast that int back to the enum,
 * and decal and rim choices are resolved into records through BikeData.Instance's managers. Each
 * setter goes through Set, which writes the pref and then notifies subscribers.
 */
using System;
using UnityEngine;

/// <summary>
/// A bike's applied body colour, decal, decal colour, rim and rim colour, persisted per bike; the
/// style's defaults until chosen. Subscribers are called on every change.
/// </summary>
public class CustomizationManager
{
    private readonly string _key;
    private readonly BikeStyleDataEntry _entry;
    private readonly BikeStyleRecord _style;

    /// <summary>
    /// Stays null until something subscribes, which is why Set checks it before calling.
    /// </summary>
    private event Action _changed;

    public CustomizationManager(string bikeKey, BikeStyleDataEntry entry)
    {
        _key = bikeKey;
        _entry = entry;
        // The style record gets this manager so its RimColor and specular texture follow the
        // current choices.
        _style = new BikeStyleRecord(entry, this);
    }

    public BikeStyleRecord GetBikeStyleRecord()
    {
        return _style;
    }

    public CustomizableColorType GetBikeColor()
    {
        return (CustomizableColorType)Get("BodyColor", (int)_entry.DefaultBodyColorID);
    }

    public void SetBikeColor(CustomizableColorType color)
    {
        Set("BodyColor", (int)color);
    }

    /// <summary>
    /// With current false this gives the style's default decal colour, whatever is saved.
    /// </summary>
    public CustomizableColorType GetDecalColor(bool current = true)
    {
        return (CustomizableColorType)Get("DecalColor", (int)_entry.DefaultDecalColorID, current);
    }

    public void SetDecalColor(CustomizableColorType color)
    {
        Set("DecalColor", (int)color);
    }

    public CustomizableColorType GetRimColor()
    {
        return (CustomizableColorType)Get("RimColor", (int)_entry.DefaultWheelColorID);
    }

    public void SetRimColor(CustomizableColorType color)
    {
        Set("RimColor", (int)color);
    }

    public BikeDecalRecord GetCurrentDecal(bool current = true)
    {
        return GetDecal((BikeDecalType)Get("Decal", (int)_entry.DefaultDecalType, current));
    }

    public void SetCurrentDecal(BikeDecalType decal)
    {
        Set("Decal", (int)decal);
    }

    public RimStyleRecord GetCurrentRim(bool current = true)
    {
        // Rim type to record goes through the RimManager of BikeData.Instance, which must already
        // exist.
        return BikeData.Instance.RimManager.GetRimRecord((RimStyleType)Get("Rim", (int)_entry.DefaultRimType, current));
    }

    /// <summary>
    /// Takes no current flag, so it gives the saved rim type whenever one is saved.
    /// </summary>
    public RimStyleType GetCurrentRimType()
    {
        return (RimStyleType)Get("Rim", (int)_entry.DefaultRimType);
    }

    public void SetCurrentRim(RimStyleType rim)
    {
        Set("Rim", (int)rim);
    }

    public BikeDecalRecord GetDecal(BikeDecalType decal)
    {
        return BikeData.Instance.DecalManager.GetDecal(decal);
    }

    public void Subscribe(Action listener)
    {
        _changed += listener;
    }

    public void Unsubscribe(Action listener)
    {
        _changed -= listener;
    }

    /// <summary>
    /// The saved choice, or the style's default when none is saved or current is false.
    /// </summary>
    private int Get(string name, int defaultValue, bool current = true)
    {
        // Enums are stored as their int values; Red, for example, is saved as 2.
        return current ? PlayerPrefs.GetInt(_key + name, defaultValue) : defaultValue;
    }

    private void Set(string name, int value)
    {
        PlayerPrefs.SetInt(_key + name, value);
        // The pref is written first, so listeners that read a choice back see the new value.
        if (_changed != null)
        {
            _changed();
        }
    }
}
