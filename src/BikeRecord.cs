using UnityEngine;

/// <summary>
/// One bike of Bikes/bikes: its lock (persisted, the table's value until changed), its features,
/// its customization and its upgrades.
/// </summary>
public class BikeRecord
{
    public BikeUpgrades BikeUpgrades;

    private readonly bool _lockedInTable;
    private readonly string _key;

    public BikeRecord(int id, BikeType type, bool locked, BikeFeatures features, BikeStyleDataEntry style)
    {
        Id = id;
        Type = type;
        Features = features;
        _lockedInTable = locked;
        _key = "Bike_" + id + "_";
        StyleManager = new CustomizationManager(_key, style);
        BikeUpgrades = new BikeUpgrades(id);
        BikeUpgrades.Load();
    }

    public int Id { get; private set; }

    public BikeType Type { get; private set; }

    public BikeFeatures Features { get; private set; }

    public CustomizationManager StyleManager { get; private set; }

    public bool IsLocked()
    {
        return PlayerPrefs.GetInt(_key + "Locked", _lockedInTable ? 1 : 0) == 1;
    }

    /// <summary>
    /// Unlocking a locked bike marks it just unlocked until the garage has shown it.
    /// </summary>
    public void SetLock(bool locked)
    {
        if (IsLocked() && !locked)
        {
            PlayerPrefs.SetInt(_key + "JustUnlocked", 1);
        }
        PlayerPrefs.SetInt(_key + "Locked", locked ? 1 : 0);
    }

    public bool IsJustUnlocked()
    {
        return PlayerPrefs.GetInt(_key + "JustUnlocked", 0) == 1;
    }

    public void ClearJustUnlocked()
    {
        PlayerPrefs.SetInt(_key + "JustUnlocked", 0);
    }
}
