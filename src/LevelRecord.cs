/*
 * Represents one level from a catalogue row, holding its fixed data (names, location, race type,
 * difficulty, star thresholds and the button IDs it unlocks) and the player's progress
 * (LevelCollected, lock state and animation flags). CreateLevelRecord fills the fixed data by
 * column position. Load, Save and ClearCache keep progress in a JSON file named after the level in
 * DataManager.LevelCacheFilePath, and most state changes end with Button.Reset. StarsEarned scores
 * a run against LevelStars, and SetWinState marks a full completion. BackupJSONString and
 * UpdateFromRestore carry progress to and from backups.
 */
using System;
using System.IO;
using jalnemex.SimpleJSON;
using UnityEngine;

public class LevelRecord: ICloneable, ILevelRecord
{
    #region VARS
    public LevelStars LevelStars = new LevelStars();
    public string DisplayName { get; private set; }
    public LocationType Location;
    public string ButtonID { get; private set; }
    public RaceType RaceType;
    public int CoinsInLevel;
    public RaceDifficultyLevel Difficulty;
    public int PreferredBikeID;
    public int Particles;
    public LevelCollected LevelCollected = new LevelCollected();
    public LevelButtonRecord Button = new LevelButtonRecord();
    /// <summary>
    /// Both flags are persisted in the level file; ShowAgainStarsAnim clears the star flag without
    /// saving.
    /// </summary>
    private bool _hadStarsAnimation = false;
    private bool _hadUnlockAnimation = false;

    //Level names when it was created
    public string Name;
    /// <summary>
    /// This starting value is overwritten by the CSV's Locked column and then by any saved file.
    /// </summary>
    private bool _locked = true;
    /// <summary>
    /// Raw ';'-separated list of button IDs this level unlocks, taken verbatim from the CSV.
    /// </summary>
    private string _willUnlock = String.Empty;
    public int RecomPerformance;

    /// <summary>
    /// Member order fixes the column index each field is read from, so a row needs at least 18
    /// fields, and reordering members shifts every column read.
    /// </summary>
    private enum Hdr
    {
        Name, DisplayName, Location, ButtonID, RaceType, CoinsInLevel, Difficulty, PrefferedBikeID, TimePar1, CoinPar1, TimePar2, CoinPar2, TimePar3, CoinPar3, Particles, Locked, WillUnlock, RecommendedPerformance
    }

    #endregion
    #region METHODS

    public bool IsBonus()
    {
        return RaceType == RaceType.Bonus;
    }

    public bool HasTried()
    {
        return LevelCollected.Tried;
    }

	//Atgriez vai uzvareeja levelu ar 3 stariem (bronze, sidver, gold)
    public void SetWinState()
    {
        // Records a maximum result: unlocked, all coins, 3 stars, tried, and a best time of 2 if
        // that beats the saved one. UnlockLevels works from LevelData's selected record rather
        // than from this one, so that selection decides which levels open. Save comes last, so the
        // file holds the final state.
        _locked = false;
        LevelCollected.BestCoins = CoinsInLevel;
        LevelCollected.BestStars = 3;
        LevelCollected.Tried = true;
        SetNewBestTime(2);

        LevelData.Instance.UnlockLevels();
        Save();
    }
    
    //no strinngu uztaisa levelRecord objektu
    public bool CreateLevelRecord(string [] data)
    {
        // Numeric fields fall back to 0 when unparseable, since TryParse writes 0 on failure. That
        // includes Locked, so a malformed Locked cell leaves the level unlocked.
        Name = data[(int) Hdr.Name];
        DisplayName = data[(int) Hdr.DisplayName];
        int locTemp = 0;
        int.TryParse(data[(int) Hdr.Location], out locTemp);
        Location = (LocationType) locTemp;
        ButtonID = data[(int) Hdr.ButtonID];
        int type = 0;
        int.TryParse(data[(int)Hdr.RaceType], out type);
        RaceType = (RaceType)type;
        CoinsInLevel = 0;
        int.TryParse(data[(int) Hdr.CoinsInLevel], out CoinsInLevel);
        int diff = 0;
        int.TryParse(data[(int)Hdr.Difficulty].Trim(), out diff);
        Difficulty = (RaceDifficultyLevel)diff;
        PreferredBikeID = 0;
        int.TryParse(data[(int)Hdr.PrefferedBikeID], out PreferredBikeID);
        // The CSV's first par pair becomes LevelStars tier 3 and its third pair tier 1. So
        // TimePar1 and CoinPar1 are the three-star thresholds, which StarsEarned reads as TimePar3
        // and CoinPar3.
        LevelStars.SetTime(3, data[(int) Hdr.TimePar1]);
        LevelStars.SetCoin(3, data[(int) Hdr.CoinPar1]);
        LevelStars.SetTime(2, data[(int) Hdr.TimePar2]);
        LevelStars.SetCoin(2, data[(int) Hdr.CoinPar2]);
        LevelStars.SetTime(1, data[(int) Hdr.TimePar3]);
        LevelStars.SetCoin(1, data[(int) Hdr.CoinPar3]);
        int.TryParse(data[(int) Hdr.Particles], out Particles);
        int locked = 1;
        int.TryParse(data[(int)Hdr.Locked], out locked);
        _locked = locked == 1;
        _willUnlock = data[(int) Hdr.WillUnlock];

        int.TryParse(data[(int)Hdr.RecommendedPerformance], out RecomPerformance);

        // The button is set up before validation, so it also runs for rows that are then rejected.
        Button.SetUp(this);

        // Only an empty Name, DisplayName or ButtonID rejects the row; bad numbers do not.
        return (Name != String.Empty) && (DisplayName != String.Empty) && (ButtonID != String.Empty);
    }
    
    //izvada cik steens saglabaats pie attieciigaas speles
    public int StarsEarned(int coinsEarned, float timeElapsed)
    {
        // Tiers are checked from easiest to hardest, and the first one missed decides the count.
        // Example: with coin pars 10/20/30 and time pars 60/50/40, a run with 25 coins in 45 s
        // passes tiers 1 and 2 but has fewer than 30 coins, giving 2.
        if (LevelStars == null)
        {
            return 0;
        }
        if (coinsEarned < LevelStars.CoinPar || !CompareTimes(timeElapsed, LevelStars.TimePar))
        {
            return 0;
        }
        if (coinsEarned < LevelStars.CoinPar2 || !CompareTimes(timeElapsed, LevelStars.TimePar2))
        {
            return 1;
        }
        if (coinsEarned < LevelStars.CoinPar3 || !CompareTimes(timeElapsed, LevelStars.TimePar3))
        {
            return 2;
        }
        return 3;
    }

    //atverj vai level type ir MP
    public bool IsMultiplayer()
    {
        return RaceType == RaceType.Multiplayer || RaceType == RaceType.Multiplayer_Test;
    }
    
    //viens no apvienoteejiem metodiem, kuri nostrada abas levelu kategorijas
    public string GetDisplayName()
    {
        return DisplayName;
    }

    public LocationType GetLocation()
    {
        return Location;
    }

    //viens no apvienoteejiem metodiem, kuri nostrada abas levelu kategorijas
    public string GetFolder()
    {
        return DataManager.LevelFolder;
    }

    //viens no apvienoteejiem metodiem, kuri nostrada abas levelu kategorijas
    public string GetName()
    {
        return Name;
    }
    
    //iin1joot, kaut ko saku regularie leveli
    public bool IsRegular()
    {
        return true;
    }

    public int ParticleType()
    {
        return Particles;
    }

    //pareiz obj pashreizeejo locked statu
    public bool IsLocked()
    {
        return _locked;
    }
    
    public void Unlock()
    {
        // Only the in-memory flag changes; LevelData.UnlockLevels saves afterwards.
        _locked = false;
        Button.Reset();
    }

    public int GetRecommendedPerformance()
    {
        return RecomPerformance;
    }

    public string[] GetUnlockableLevels()
    {
        // Entries are not trimmed, and an empty unlock column yields one empty entry rather than
        // an empty array.
        return _willUnlock.Split(';');
    }

    #region Local metodes

    private static bool CompareTimes(float timeElapsed, float timePar)
    {
        // A non-positive par means no time limit for that tier; LevelStars uses -1 when the CSV
        // time was missing or malformed. Otherwise the elapsed time is first rounded to
        // hundredths, so 40.004 s meets a 40 s par but 40.006 s does not.
        if (timePar <= 0)
        {
            return true;
        }
        return (Mathf.Round(timeElapsed*100)/100) <= timePar;
    }

    //piefikseej (menaj tikai) uzvarees laiku
    void SetBestTime(float newTime)
    {
        LevelCollected.BestTime = newTime;
    }

    //mesunasanai nakamii uzvaras laiki (true - uzvarees par labaako)
    public void SetNewBestTime(float newTime)
    {
        // A record needs a positive time and either no best yet (0) or a lower one. It is stored
        // rounded to 3 decimals, and IsNewRecord reflects the last call. Example: with a best of
        // 52.5, a new time of 51.23456 stores 51.235.
        if (GetIfNewRecord(newTime))
        {
            LevelCollected.IsNewRecord = true;
            newTime = (float) Math.Round(newTime,3);
            LevelCollected.BestTime = newTime;
        }
        else
        {
            LevelCollected.IsNewRecord = false;
        }
    }

    //iegust vai ir uzstaadiits jauns rekords
    private bool GetIfNewRecord(float newTime)
    {
        return (newTime > 0 && (LevelCollected.BestTime == 0 || newTime < LevelCollected.BestTime));
    }
    #endregion
    
    //atgrieez vai ir spaeleets animaacijas btn
    public bool HasShownStarsAnimation()
    {
        return _hadStarsAnimation;
    }

    //izsauc animaciju (ja ir) un atjaunina btn pareees dat
    public void ShowStarsAnimation()
    {
        // The flag is persisted at once, unlike ShowAgainStarsAnim below, which clears it only in
        // memory until the next Save.
        _hadStarsAnimation = true;
        Button.CheckAnimation();
        Save();
    }

    public void ShowAgainStarsAnim()
    {
        _hadStarsAnimation = false;
        Button.CheckAnimation();
    }

    //atgrieez vai ir animeets us btn kas rada to, ka nu btn ir pieejams
    public bool HasShownUnlockAnimation()
    {
        return _hadUnlockAnimation;
    }

    //izsauc animaciju (ja ir) un atjaunina btn pareees dat
    public void ShowUnlockAnimation()
    {
        _hadUnlockAnimation = true;
        Button.CheckAnimation();
        Save();
    }

    //uzglabaa lokaali visus levela datus par palaistajaam sessionam
    public void Save()
    {
        // Nothing is written for a record without a name. The whole file is rewritten each time,
        // and booleans are stored as 0/1 ints except the two animation flags, which Load reads
        // back as bools.
        if(String.IsNullOrEmpty(Name))
        {
            return;
        }

        if(!Directory.Exists(DataManager.LevelCacheFilePath))
        {
            Directory.CreateDirectory(DataManager.LevelCacheFilePath);
        }

        var jn = new JSONClass();
        jn["ID"] = Name;
        jn["BestStars"].AsInt = LevelCollected.BestStars;
        jn["BestTime"].AsFloat = LevelCollected.BestTime;
        jn["BestCoins"].AsInt = LevelCollected.BestCoins;
        jn["DiamondEggCollected"].AsInt = (LevelCollected.DiamondEggCollected) ? 1 : 0;
        jn["BoostIceCrateCollected"].AsInt = (LevelCollected.BoostIceCrateCollected) ? 1 : 0;
        jn["BoostMagnetCrateCollected"].AsInt = (LevelCollected.BoostMagnetCrateCollected) ? 1 : 0;
        jn["BoostInvincibilityCrateCollected"].AsInt = (LevelCollected.BoostInvincibilityCrateCollected) ? 1 : 0;
        jn["CoinCrateCollected"].AsInt = (LevelCollected.CoinCrateCollected) ? 1 : 0;
        jn["Shared"].AsInt = (LevelCollected.Shared) ? 1 : 0;
        jn["Tried"].AsInt = (LevelCollected.Tried) ? 1 : 0;
        jn["Locked"].AsInt = (_locked) ? 1 : 0;
        jn["HadStarsAnimation"].AsBool = _hadStarsAnimation;
        jn["HadUnlockAnimation"].AsBool = _hadUnlockAnimation;

        var jsonString = jn.ToString();

        File.WriteAllText((DataManager.LevelCacheFilePath + Name + ".moto"), jsonString);
        Button.Reset();
    }

    //dzest info, ta ka pie nakosii reizes ielaadees levelu ir kaa no jauna
    public void ClearCache()
    {
        // Resets progress to a fresh LevelCollected and writes it out. It keeps the current lock
        // state and writes both animation flags as false while leaving the in-memory flags
        // unchanged. Unlike Save, it writes no ID key.
        if (Name == String.Empty)
        {
            return;
        }
        if (!Directory.Exists(DataManager.LevelCacheFilePath))
        {
            Directory.CreateDirectory(DataManager.LevelCacheFilePath);
        }
        LevelCollected = new LevelCollected();

        var jn = new JSONClass();
        jn["BestStars"].AsInt = LevelCollected.BestStars;
        jn["BestTime"].AsFloat = LevelCollected.BestTime;
        jn["BestCoins"].AsInt = LevelCollected.BestCoins;
        jn["DiamondEggCollected"].AsInt = (LevelCollected.DiamondEggCollected) ? 1 : 0;
        jn["BoostIceCrateCollected"].AsInt = (LevelCollected.BoostIceCrateCollected) ? 1 : 0;
        jn["BoostMagnetCrateCollected"].AsInt = (LevelCollected.BoostMagnetCrateCollected) ? 1 : 0;
        jn["BoostInvincibilityCrateCollected"].AsInt = (LevelCollected.BoostInvincibilityCrateCollected) ? 1 : 0;
        jn["CoinCrateCollected"].AsInt = (LevelCollected.CoinCrateCollected) ? 1 : 0;
        jn["Shared"].AsInt = (LevelCollected.Shared) ? 1 : 0;
        jn["Tried"].AsInt = (LevelCollected.Tried) ? 1 : 0;
        jn["Locked"].AsInt = (_locked) ? 1 : 0;
        jn["HadStarsAnimation"].AsBool = false;
        jn["HadUnlockAnimation"].AsBool = false;
        var jsonString = jn.ToString();
        File.WriteAllText((DataManager.LevelCacheFilePath + Name + ".moto"), jsonString);
        Button.Reset();
    }

    //ielaadee visus lokaali saglabaataas levelu but datus
    public void Load()
    {
        // A missing or empty file leaves the CSV defaults in place.
        if (!File.Exists(DataManager.LevelCacheFilePath + Name + ".moto"))
        {
            return;
        }

        var jsonString = File.ReadAllText((DataManager.LevelCacheFilePath + Name + ".moto"));
        if (jsonString.Length == 0)
        {
            return;
        }

        JSONNode N = JSON.Parse(jsonString);
        var collect = new LevelCollected
        {
            BestStars = N["BestStars"].AsInt,
            BestCoins = N["BestCoins"].AsInt,
            DiamondEggCollected = (N["DiamondEggCollected"].AsInt == 1),
            BoostIceCrateCollected = (N["BoostIceCrateCollected"].AsInt == 1),
            BoostMagnetCrateCollected = (N["BoostMagnetCrateCollected"].AsInt == 1),
            BoostInvincibilityCrateCollected = (N["BoostInvincibilityCrateCollected"].AsInt == 1),
            CoinCrateCollected = N["CoinCrateCollected"] != null && (N["CoinCrateCollected"].AsInt == 1),
            Shared = (N["Shared"].AsInt == 1),
            Tried = (N["Tried"].AsInt == 1)
        };
        _locked = (N["Locked"].AsInt == 1);
        _hadStarsAnimation = N["HadStarsAnimation"].AsBool;
        _hadUnlockAnimation = N["HadUnlockAnimation"].AsBool;
        // Only positive star counts are added to DataManager.RecountStars, and LevelData.Load
        // compares the total after all records are loaded. Calling Load again on the same record
        // adds its stars again.
        if (collect.BestStars > 0)
            DataManager.RecountStars += collect.BestStars;
        LevelCollected = collect;
        // Assigned directly, without the new-record check, after LevelCollected is replaced so the
        // saved best time is kept.
        SetBestTime(N["BestTime"].AsFloat);

        Button.Reset();
    }

    //lai ieliktu ieksaa dict
    public object Clone()
    {
        // MemberwiseClone copies references, so LevelCollected is cloned separately to give the
        // copy its own progress, while LevelStars and Button stay shared with the original.
        var newLevel = MemberwiseClone() as LevelRecord;
        newLevel.LevelCollected = LevelCollected.Clone() as LevelCollected;
        return newLevel;
    }

    //Lai nolasitu "backup"
    public void UpdateFromRestore(JSONNode N)
    {
        // Reads the keys BackupJSONString writes. The best time is assigned directly, so a slower
        // backed-up time still replaces the current one.
        LevelCollected.BestStars = N["BestStars"].AsInt;
        SetBestTime(N["BestTime"].AsFloat);
        LevelCollected.BestCoins = N["BestCoins"].AsInt;
        LevelCollected.Shared = (N["Shared"].AsInt == 1);
        LevelCollected.Tried = (N["Tried"].AsInt == 1);
        _locked = (N["Locked"].AsInt == 1);
    }

    public void UpdateFromRestore(LevelRecord level)
    {
        // Stars, coins, best time and lock state are overwritten, while a restore can only turn
        // Shared and Tried on, never clear them.
        LevelCollected.BestStars = level.LevelCollected.BestStars;
        SetBestTime(level.LevelCollected.BestTime);
        LevelCollected.BestCoins = level.LevelCollected.BestCoins;
        if (level.LevelCollected.Shared)
            LevelCollected.Shared = true;
        if (level.LevelCollected.Tried)
            LevelCollected.Tried = true;
        _locked = level.IsLocked();

        Button.Reset();
    }

    //Atgriez backupam visus levelu datus
    public JSONClass BackupJSONString()
    {
        // Covers only stars, time, coins, shared, tried and lock state; collectible and animation
        // flags are not part of a backup.
        var jn = new JSONClass();
        jn["BestStars"].AsInt = LevelCollected.BestStars;
        jn["BestTime"].AsFloat = LevelCollected.BestTime;
        jn["BestCoins"].AsInt = LevelCollected.BestCoins;
        jn["Shared"].AsInt = (LevelCollected.Shared) ? 1 : 0;
        jn["Tried"].AsInt = (LevelCollected.Tried) ? 1 : 0;
        jn["Locked"].AsInt = (_locked) ? 1 : 0;
        return jn;
    }
    #endregion
}
