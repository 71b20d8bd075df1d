/*
 * Keeps the player's counters and flags in PlayerPrefs under fixed keys, each read back as 0 or
 * false until set, and holds the race boosts in memory only. Setters change PlayerPrefs at once,
 * but only Flush writes them out with PlayerPrefs.Save. ResetAllPlayerInfo clears prefs, boosts,
 * tutorial, upgrade levels and cache folders, reloads progress, then saves. SaveLevelBikeGhost
 * writes a ride under the ghost folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's persisted values (PlayerPrefs) and the paths of the progress caches.
/// </summary>
public static class DataManager
{
    public static string LevelCacheFilePath => Application.persistentDataPath + "/Levels/";
    public static string SpecialLevelCacheFilePath => Application.persistentDataPath + "/SpecialLevels/";
    public static string CustomizationFilePath => Application.persistentDataPath + "/Customization-Cache";
    public static string TutorialCacheFilePath => Application.persistentDataPath + "/Tutorial-Cache/";
    public static string BikeUpgradesCacheFilePath => Application.persistentDataPath + "/BikeUpgrades-Cache/";
    /// <summary>
    /// Ends with "/" so SaveLevelBikeGhost can append the file name directly.
    /// </summary>
    private static string GhostFilePath => Application.persistentDataPath + "/Ghosts/";

    public const string LevelFolder = "Levels/";
    public const string SpecialLevelFolder = "SpecialLevels/";

    /// <summary>
    /// Stars of the loaded levels, summed by LevelRecord.Load until CompareStars takes them.
    /// </summary>
    public static int RecountStars;

    /// <summary>
    /// Not persisted. BoostManager indexes this dictionary by these four keys, so any other key
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, BoostRecord> Boosts = NewBoosts();

    /// <summary>
    /// Reads and writes the same "Coins" pref as CoinsWOAchievement, so a change through either
    /// shows in both.
    /// </summary>
    public static int Coins
    {
        get { return CoinsWOAchievement; }
        set { CoinsWOAchievement = value; }
    }

    public static int CoinsWOAchievement
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public static int Stars
    {
        get { return PlayerPrefs.GetInt("Stars", 0); }
        set { PlayerPrefs.SetInt("Stars", value); }
    }

    public static int RaceCount
    {
        get { return PlayerPrefs.GetInt("RaceCount", 0); }
        set { PlayerPrefs.SetInt("RaceCount", value); }
    }

    public static int MPTypeUlock
    {
        get { return PlayerPrefs.GetInt("MPTypeUlock", 0); }
        set { PlayerPrefs.SetInt("MPTypeUlock", value); }
    }

    public static int RateUsShowCount
    {
        get { return PlayerPrefs.GetInt("RateUsShowCount", 0); }
        set { PlayerPrefs.SetInt("RateUsShowCount", value); }
    }

    public static bool HasRatedUs
    {
        // Stored as 1 or 0; any other stored number reads as false.
        get { return PlayerPrefs.GetInt("HasRatedUs", 0) == 1; }
        set { PlayerPrefs.SetInt("HasRatedUs", value ? 1 : 0); }
    }

    public static bool AcceptedPrivacy
    {
        get { return PlayerPrefs.GetInt("AcceptedPrivacy", 0) == 1; }
        set { PlayerPrefs.SetInt("AcceptedPrivacy", value ? 1 : 0); }
    }

    public static bool HasBoughtAnything
    {
        get { return PlayerPrefs.GetInt("HasBoughtAnything", 0) == 1; }
        set { PlayerPrefs.SetInt("HasBoughtAnything", value ? 1 : 0); }
    }

    private static Dictionary<string, BoostRecord> NewBoosts()
    {
        return new Dictionary<string, BoostRecord>
        {
            { "ice", new BoostRecord() },
            { "magnet", new BoostRecord() },
            { "invincibility", new BoostRecord() },
            { "fuel", new BoostRecord() }
        };
    }

    /// <summary>
    /// Stars takes the recount of the loaded levels; the recount starts again from 0.
    /// </summary>
    public static void CompareStars()
    {
        // Overwrites rather than adds: levels with 3, 2 and 1 stars give RecountStars 6, so Stars
        // becomes 6 and the recount returns to 0. A lower recount lowers Stars.
        Stars = RecountStars;
        RecountStars = 0;
    }

    public static void Flush()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears every persisted value and cache folder, then loads the tables' defaults again.
    /// </summary>
    public static void ResetAllPlayerInfo()
    {
        // After this every property above reads its default again, for example Coins reads 0.
        PlayerPrefs.DeleteAll();
        Boosts = NewBoosts();
        RecountStars = 0;

        // The cache goes first, so the two setters below write no earlier step back.
        TutorialData.ClearCache();
        TutorialData.CurrentTutorial = 1;
        TutorialData.ForcedPointer = TutorialData.DontForce;
        foreach (BikeRecord bike in BikeData.Instance.GetAllBikeArray())
        {
            // Stops at the first index with no upgrade, so only upgrades numbered without a gap
            // from 0 are reset.
            for (int i = 0; bike.BikeUpgrades.GetUpgrade(i) != null; i++)
            {
                bike.BikeUpgrades.SetUpgradeLevel(i, 0);
            }
        }
        // Each existing folder is deleted with its contents; a folder that is not there is
        // skipped.
        foreach (string path in new[] { LevelCacheFilePath, SpecialLevelCacheFilePath, CustomizationFilePath, BikeUpgradesCacheFilePath, GhostFilePath })
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        LevelLineupManager.ClearSelected();
        Startup.LoadProgress();
        // Writes the cleared prefs and whatever LoadProgress stored to disk.
        Flush();
    }

    /// <summary>
    /// Writes the recorded ride as Ghosts/&lt;name&gt;.moto: the selected level's name, or
    /// GameManager.MpLastSaveGameName for a multiplayer ride.
    /// </summary>
    public static void SaveLevelBikeGhost(string json, bool isMultiplayer)
    {
        // The name becomes the file name as is, so a later ride on the same level or save name
        // overwrites the earlier ghost.
        string name = isMultiplayer ? GameManager.MpLastSaveGameName : LevelLineupManager.GetSelected().GetName();
        if (!Directory.Exists(GhostFilePath))
        {
            Directory.CreateDirectory(GhostFilePath);
        }
        File.WriteAllText(GhostFilePath + name + ".moto", json);
    }
}
