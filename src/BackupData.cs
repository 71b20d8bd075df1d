/*
 * A single lazily made instance holds the backup ID and a timer. Init looks up the ID, subscribes
 * LevelsRestored to LevelData and may pull the server copy once. Each Update call adds unscaled
 * time and sends the whole state from ToJSON when ForceBackup is set or the interval has passed.
 * Restore writes into TrickData, BikeData, PlayerPrefs and DataManager, and hands LevelData its
 * cloned level records last.
 */
using System.Collections.Generic;
using jalnemex.SimpleJSON;
using Services;
using UnityEngine;

/// <summary>
/// The cloud backup of levels, tricks, bike upgrades and what a purchase changes (coins, bike locks,
/// bought offers) on the game server, keyed by the backup ID (the hashed advertising ID). Only a
/// fresh install restores it; it is sent when forced or due.
/// </summary>
public class BackupData
{
    /// <summary>
    /// Seconds between routine sends, so 300 s is five minutes of unscaled time.
    /// </summary>
    private const float BackupInterval = 300f;

    private static BackupData _instance;
    /// <summary>
    /// Only the ID command's success callback sets this, so without that callback Update never
    /// sends and Init never restores.
    /// </summary>
    private string _backupId;
    private float _sinceBackup;

    public bool ForceBackup;

    private BackupData()
    {
    }

    public static BackupData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BackupData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs once the tables and saved progress are loaded. Without a backup ID nothing is backed up.
    /// </summary>
    public void Init(bool freshInstall)
    {
        // Clearing first means a repeated Init with a failed lookup keeps no ID from an earlier
        // call.
        _backupId = null;
        _sinceBackup = 0f;
        var command = new GetBackupIDCommand();
        command.SetCallbacks(id => _backupId = id, state => Utils.LogWarning("No backup ID: " + state, false));
        command.Execute();

        // Removing before adding keeps a single subscription when Init runs more than once.
        LevelData.Instance.RemoveListener(LevelsRestored);
        LevelData.Instance.AddListener(LevelsRestored);
        // A restore is tried only if the success callback has already run by the time Execute
        // returns.
        if (freshInstall && _backupId != null && LevelData.Instance.CheckBackup())
        {
            Restore();
        }
    }

    public void Update()
    {
        if (_backupId == null)
            return;
        // Unscaled time, so the timer keeps counting while Time.timeScale is 0.
        _sinceBackup += Time.unscaledDeltaTime;
        // With 120 s counted and no force, nothing is sent; at 300 s, or on ForceBackup, a send
        // goes out.
        if (!ForceBackup && _sinceBackup < BackupInterval)
            return;
        // Both are reset before the send, so the next routine send waits a full interval again.
        ForceBackup = false;
        _sinceBackup = 0f;
        GameServer.PutBackup(_backupId, ToJSON().ToString());
    }

    private JSONClass ToJSON()
    {
        var levels = new JSONClass();
        foreach (LevelRecord level in LevelData.Instance.GetLevelsAsList())
            levels[level.Name] = level.BackupJSONString();

        var tricks = new JSONClass();
        foreach (TrickRecord trick in TrickData.Instance.GetTricks())
        {
            // Null slots in the trick list are skipped; keys are trick indices as text.
            if (trick != null)
                tricks[trick.Index.ToString()] = trick.BackupJSONString();
        }

        var bikes = new JSONClass();
        var bikeLocks = new JSONClass();
        foreach (BikeRecord bike in BikeData.Instance.GetAllBikeArray())
        {
            bikes[bike.Id.ToString()] = bike.BikeUpgrades.GetJSON();
            // Locks sit beside upgrades under the same bike id key.
            bikeLocks[bike.Id.ToString()].AsBool = bike.IsLocked();
        }

        var promos = new JSONClass();
        // A promo that should no longer show is saved as true.
        foreach (PromoRecord promo in PromoRecord.Values)
            promos[promo.RemoteId].AsBool = !promo.ShouldShow();

        var backup = new JSONClass();
        backup["levels"] = levels;
        backup["tricks"] = tricks;
        backup["bikes"] = bikes;
        backup["bikeLocks"] = bikeLocks;
        backup["promos"] = promos;
        backup["coins"].AsInt = DataManager.Coins;
        backup["hasBoughtAnything"].AsBool = DataManager.HasBoughtAnything;
        return backup;
    }

    private void Restore()
    {
        // With no text from the server, nothing local is changed.
        string text = GameServer.GetBackup(_backupId);
        if (text == null)
            return;
        JSONNode backup = JSON.Parse(text);

        var tricks = new List<TrickRecord>();
        foreach (TrickRecord trick in TrickData.Instance.GetTricks())
        {
            if (trick == null || backup["tricks"][trick.Index.ToString()] == null)
                continue;
            // The backup is applied to a clone, not to the record TrickData holds.
            var copy = (TrickRecord)trick.Clone();
            copy.UpdateFromRestore(backup["tricks"][trick.Index.ToString()]);
            tricks.Add(copy);
        }
        TrickData.Instance.RestoreFromBackup(tricks);

        foreach (BikeRecord bike in BikeData.Instance.GetAllBikeArray())
        {
            // Unlike tricks and levels, bikes are changed in place, with no check for a missing
            // entry.
            bike.BikeUpgrades.UpdateFromRestore(backup["bikes"][bike.Id.ToString()]);
            bike.BikeUpgrades.UseFromRestore();
            bike.SetLock(backup["bikeLocks"][bike.Id.ToString()].AsBool);
        }

        foreach (PromoRecord promo in PromoRecord.Values)
        {
            // Only true entries are written; a false one leaves the device's value as it is.
            if (backup["promos"][promo.RemoteId].AsBool)
                PlayerPrefs.SetInt(promo.PlayerPrefsId, 1);
        }
        // Coins and the purchase flag are overwritten with the backup's values, not merged.
        DataManager.Coins = backup["coins"].AsInt;
        DataManager.HasBoughtAnything = backup["hasBoughtAnything"].AsBool;

        var levels = new List<LevelRecord>();
        foreach (LevelRecord level in LevelData.Instance.GetLevelsAsList())
        {
            // Levels missing from the backup are left out of the list passed to LevelData.
            if (backup["levels"][level.Name] == null)
                continue;
            var copy = (LevelRecord)level.Clone();
            copy.UpdateFromRestore(backup["levels"][level.Name]);
            levels.Add(copy);
        }
        LevelData.Instance.RestoreFromBackup(levels);
    }

    /// <summary>
    /// The restored levels are read back, so the stars count them.
    /// </summary>
    private void LevelsRestored()
    {
        // Runs through the listener Init registers on LevelData.
        LevelData.Instance.Load();
    }
}
