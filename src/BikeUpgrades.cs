/*
 * Holds a bike's four upgrades, read from a text resource for the bike id, and keeps running
 * totals of their current and maximum stats. A purchase on any upgrade calls Bought, which
 * recomputes the totals, notifies subscribers and writes the levels to a per-bike .moto JSON cache
 * file. Load reads that file back. UpdateFromRestore stores a level set, and a later
 * UseFromRestore applies it once and saves it.
 */
using jalnemex.SimpleJSON;
using System;
using System.IO;
using UnityEngine;

public class BikeUpgrades
{
    #region Variables
    private int _id;
    private BikeUpgrade[] _upgrades;

    /// <summary>
    /// Holds levels from UpdateFromRestore until UseFromRestore applies and clears them.
    /// </summary>
    private JSONNode _backup;
    /// <summary>
    /// Suffix added to the id for the resource name; for example, id 7 loads Bikes/7_bikeUpgrades.
    /// </summary>
    private string _fails = "_bikeUpgrades";

    private float _performanceStat;
    private float _maxPerformanceStat;
    #endregion

    #region Settup
    public BikeUpgrades(int ID)
    {
        _id = ID;

        //Load Upgrades
        TextAsset t = Resources.Load<TextAsset>("Bikes/" + _id + _fails);
        // Section 0, before the first separator, is skipped, and sections 1 to 4 each describe one
        // upgrade, so at least five sections are required.
        string[] S = t.text.Split(new string[] { "|||/new" }, System.StringSplitOptions.RemoveEmptyEntries);
        if(S.Length < 5)
        {
            Utils.LogError("something is wrong... " + _id.ToString() + _fails);
            return;
        }
        _upgrades = new BikeUpgrade[4];
        for (int i = 1; i <= 4; i++)
        {
            int t1 = -1;

            string S1 = S[i].TrimStart(new char[] { '\n', '\r' });
            // The first character after leading newlines gives the type; GetNumericValue returns
            // -1 for a non-digit, so only '0' to '3' pass the check below.
            t1 = (int)Char.GetNumericValue(S1[0]);

            if(t1 >= 0 && t1 < 4)
            {
                _upgrades[i - 1] = new BikeUpgrade((BikeUpgradeType)t1, S1);
                // Wiring Bought here makes every purchase recompute the totals and save.
                _upgrades[i - 1].Delegate = Bought;
            }
            else
            {
                Utils.LogError("something is wrong... at reading type " + _id.ToString() + _fails);
                return;
            }
        }

        RecalculateStat();
    }

    public void Subscribe(Action callback)
    {
        _upgradeStatChange += callback;
    }

    public void Unsubscribe(Action callback)
    {
        _upgradeStatChange -= callback;
    }

    private event Action _upgradeStatChange;

    private void Callback()
    {
        if (_upgradeStatChange != null)
            _upgradeStatChange();
    }
    #endregion

    #region Getters
    /// <summary>
    /// The getters read fixed slots in file order, so section 1 must be top speed, section 2
    /// acceleration and so on; the slot's type is not checked.
    /// </summary>
    public float GetTopSpeed()
    {
        return _upgrades[0].GetValue();
    }
    public float GetAcceleration()
    {
        return _upgrades[1].GetValue();
    }
    public float GetBrakes()
    {
        return _upgrades[2].GetValue();
    }
    public float GetJumps()
    {
        return _upgrades[3].GetValue();
    }
    public int GetJumpsLevel()
    {
        return _upgrades[3].GetCurrentLevelInt();
    }
    public int GetPerformance()
    {
        return Mathf.RoundToInt(_performanceStat);
    }
    /// <summary>
    /// An index out of range gives level 0 instead of throwing.
    /// </summary>
    public int GetUpgradeLevel(int index)
    {
        if (index < 0 || index >= _upgrades.Length)
        {
            return 0;
        }
        else
        {
            return _upgrades[index].GetCurrentLevelInt();
        }
    }
    public BikeUpgrade GetUpgrade(int index)
    {
        if(_upgrades == null)
            return null;

        if (index < 0 || index > _upgrades.Length - 1)
            return null;
        return _upgrades[index];
    }

    #endregion

    private void Bought()
    {
        RecalculateStat();
        Save();
    }

    private void RecalculateStat()
    {
        // The totals are rebuilt from zero on each call, and subscribers are notified only after
        // both sums are done.
        _performanceStat = 0.0f;
        _maxPerformanceStat = 0.0f;

        foreach (BikeUpgrade b in _upgrades)
        {
            _performanceStat += b.GetCurrentStat();
            _maxPerformanceStat += b.GetMaxStat();
        }

        Callback();
    }

    public float GetCurrentStats()
    {
        return _performanceStat;
    }

    public float GetMaxStats()
    {
        return _maxPerformanceStat;
    }

    public string GetPerformaceText()
    {
        // Shows the unrounded float totals, unlike GetPerformance.
        return Lang.Get("UI:Performance") + ": " + GetCurrentStats() + " / " + GetMaxStats();
    }

    private void Save()
    {
        // Id 0 is never saved or loaded.
        if (_id == 0 || _upgrades.Length <= 0)
            return;

        if (!Directory.Exists(DataManager.BikeUpgradesCacheFilePath))
        {
            Utils.Log("File Doesnt exist, create BikeUpgrades-Cache folder", Utils.LogType.DEBUG, false);
            Directory.CreateDirectory(DataManager.BikeUpgradesCacheFilePath);
        }

        JSONClass main = new JSONClass();

        foreach (BikeUpgrade bu in _upgrades)
        {
            // Level-0 upgrades are left out, and keys are the numeric type, so type 1 at level 3
            // becomes key "1" with value 3.
            if (bu.GetCurrentLevelInt() > 0)
                main[((int)bu.Type).ToString()].AsInt = bu.GetCurrentLevelInt();
        }

        string final = main.ToString();

        File.WriteAllText(DataManager.BikeUpgradesCacheFilePath + _id + ".moto", final);
    }

    public void Load()
    {
        if (_id == 0 || _upgrades.Length <= 0)
            return;

        if (!Directory.Exists(DataManager.BikeUpgradesCacheFilePath))
            return;

        if (!File.Exists(DataManager.BikeUpgradesCacheFilePath + _id + ".moto"))
            return;

        string text = File.ReadAllText(DataManager.BikeUpgradesCacheFilePath + _id + ".moto");

        if (text.Length == 0)
            return;

        JSONNode N = JSON.Parse(text);

        foreach (BikeUpgrade bu in _upgrades)
        {
            // Types missing from the file keep their current level.
            if (N[bu.GetTypeString()] != null)
                bu.SetCurrent(N[bu.GetTypeString()].AsInt);
        }

        RecalculateStat();

    }

    public void UseFromRestore()
    {
        if (_backup == null)
            return;

        foreach (BikeUpgrade bu in _upgrades)
        {
            if (_backup[bu.GetTypeString()] != null)
                bu.SetCurrent(_backup[bu.GetTypeString()].AsInt);
        }

        Save();
        RecalculateStat();

        // Clearing the backup means the restore is applied only once.
        _backup = null;

    }

    public void SetBikeUpgradeAtIndex(BikeUpgrade bu, int index)
    {
        // Replaces the slot as given: no Delegate is assigned and the totals are not recalculated.
        _upgrades[index] = bu;
    }

    public void SetUpgradeLevel(int type, int level)
    {
        // type is used as a slot index, and no recalculation or save follows.
        _upgrades[type].SetCurrent(level);
    }

    public JSONClass GetJSON()
    {
        // Builds the same JSON shape that Save writes.
        JSONClass main = new JSONClass();
        

        foreach (BikeUpgrade bu in _upgrades)
        {
            if (bu.GetCurrentLevelInt() > 0)
                main[((int)bu.Type).ToString()].AsInt = bu.GetCurrentLevelInt();
        }
        return main;
    }

    #region Restore
    public void UpdateFromRestore(JSONNode N)
    {
        // A null node leaves any earlier backup in place.
        if (N != null)
            _backup = N;
    }
    #endregion
}
