/*
 * Keys each entry's decal record by its type, a later entry of the same type replacing an earlier
 * one. Prices come from a fixed table indexed by the type's int value. A per-decal PlayerPrefs
 * flag makes the price 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The decals of Bikes/decals and their prices; a bought decal (persisted) costs 0.
/// </summary>
public class DecalManager
{
    /// <summary>
    /// Indexed by (int)BikeDecalType, so it covers type values 0 to 3.
    /// </summary>
    private static readonly int[] Prices = { 0, 250, 500, 750 };

    private readonly Dictionary<BikeDecalType, BikeDecalRecord> _decals = new Dictionary<BikeDecalType, BikeDecalRecord>();

    public DecalManager(IEnumerable<BikeDecalDataEntry> entries)
    {
        foreach (BikeDecalDataEntry entry in entries)
        {
            _decals[entry.type] = new BikeDecalRecord(entry);
        }
    }

    public BikeDecalRecord GetDecal(BikeDecalType decal)
    {
        BikeDecalRecord record;
        // An unknown type leaves record null, so callers get null.
        _decals.TryGetValue(decal, out record);
        return record;
    }

    public void BuyDecal(BikeDecalType decal)
    {
        PlayerPrefs.SetInt("Decal_" + decal + "_Bought", 1);
    }

    public int GetDecalPrice(BikeDecalType decal)
    {
        return PlayerPrefs.GetInt("Decal_" + decal + "_Bought", 0) == 1 ? 0 : Prices[(int)decal];
    }
}
