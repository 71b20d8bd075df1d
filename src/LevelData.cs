/*
 * Builds the catalogue of levels from a pipe-separated text asset and keeps it in a lazily created
 * singleton, LevelData.Instance. LoadAllLevels parses the rows into LevelRecord objects.
 * Multiplayer rows go into their own list, and the rest are indexed both by Name and by ButtonID.
 * Load then applies each record's saved progress file and has DataManager compare the stars it
 * counted. The selected record is set from outside and drives saving, the unlocking of the levels
 * it lists, and the cached NextLevels list. Backup restores feed records back in and notify
 * registered listeners, while a few fixed level names gate UI features and multiplayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.SimpleJSON;
using UnityEngine;

public class LevelData
{
    /// <summary>
    /// Setting this, even to the same value, marks NextLevels for recomputation on its next read.
    /// </summary>
    public string LastSelectedButtonID
    {
        get { return _lastSelectedButtonID; }
        set
        {
            _changedSelected = true;
            _lastSelectedButtonID = value;
        }
    }

    /// <summary>
    /// Returns the unlock entries of the level behind LastSelectedButtonID, recomputed only on the
    /// first read after LastSelectedButtonID was assigned; other reads return the previous array.
    /// The flag starts as changed, so the first read always computes.
    /// </summary>
    public IEnumerable<string> NextLevels
    {
        get
        {
            if (!_changedSelected)
                return _nextLevels;
            _changedSelected = false;
            _nextLevels = GetNextLevelList();
            return _nextLevels;
        }
    }

    public LevelRecord SelectedRecord
    {
        get
        {
            return _selectedRecord;
        }
        // A null value never replaces the selection; ClearSelected does that. Multiplayer and
        // Bonus records are not recorded in LastSelectedButtonID. When a record was already
        // selected, the ID stored is that earlier record's ButtonID, and only with no prior
        // selection is the new record's own ButtonID stored.
        set
        {
            if (_selectedRecord != null)
            {
                if (!_selectedRecord.IsMultiplayer() && _selectedRecord.RaceType != RaceType.Bonus)
                {
                    LastSelectedButtonID = _selectedRecord.ButtonID;
                }
            }
            else if (value != null && !value.IsMultiplayer() && value.RaceType != RaceType.Bonus)
            {
                LastSelectedButtonID = value.ButtonID;
            }
            if (value != null)
            {
                _selectedRecord = value;
            }

        }
    }

    /// <summary>
    /// Raised once at the end of RestoreFromBackup; listeners attach through AddListener.
    /// </summary>
    private event Action _backupDone;

    #region VARS

    /// <summary>
    /// These are level names used as keys of _levels, except _firstLevel, which is the button ID
    /// GetNextLevelButtonID returns for unknown IDs. The header needs level _showHeader tried, name
    /// change needs _changeNameAt unlocked, and CheckBackup looks at _checkBackup.
    /// </summary>
    const string _showHeader = "2";
    const string _changeNameAt = "9";
    const string _firstLevel = "7";
    const string _checkBackup = "6";
    public static LevelData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new LevelData();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Level name whose lock state gates multiplayer; IsMPLocked may replace it.
    /// </summary>
    private string _mpUnlockAt = "6";
    private static LevelData _instance;
    private LevelRecord _selectedRecord;
    private string _lastSelectedButtonID = String.Empty;
    private bool _changedSelected = true;
    private string[] _nextLevels = new string[0];
    /// <summary>
    /// Counts only the Regular and Bonus rows kept in _levels; GetLevelCount returns it.
    /// </summary>
    private int RegularLevelCount;
    /// <summary>
    /// Non-multiplayer records keyed by Name; the first row with a given name wins.
    /// </summary>
    private Dictionary<string, LevelRecord> _levels = new Dictionary<string, LevelRecord>();
    /// <summary>
    /// The same records keyed by ButtonID; when two rows share a button ID, the first is kept.
    /// </summary>
    private Dictionary<string,LevelRecord> _buttonToLevel = new Dictionary<string, LevelRecord>();
    /// <summary>
    /// Maps header column names to their index and exists only while the CSV is parsed; it is set
    /// to null afterwards.
    /// </summary>
    private Dictionary<string, int> _csvHeader = new Dictionary<string, int>();
    /// <summary>
    /// Multiplayer and Multiplayer_Test rows in file order, with duplicates kept.
    /// </summary>
    private List<LevelRecord> _mpLevels = new List<LevelRecord>();

    #endregion

    #region METHODS
    /// <summary>
    /// Private, so the only instance comes from Instance.
    /// </summary>
    private LevelData()
    {
    }

    public void LoadAllLevels()
    {
        GetFreshLevelsFromCSV();
    }
    //IelaadeeLevels CSV failu un dabuu visus levelus
    private void GetFreshLevelsFromCSV()
    {
        // Rebuilds every collection from scratch, so records from an earlier load are dropped
        // while references held elsewhere still point at the old objects. The asset must hold at
        // least one non-empty line or arr[0] throws. Blank lines are removed by the split before
        // indexing, so the skipped second row is the second non-empty line.
        _levels.Clear();
        _mpLevels.Clear();
        _buttonToLevel.Clear();
        RegularLevelCount = 0;
        TextAsset textAsset = Resources.Load<TextAsset>(DataManager.LevelFolder + "levels");   //izmanto Resources lai neceltu parbuudes
        string mainText = textAsset.text;
        string[] arr = mainText.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);     //izrec pa rindam
        CSVHeaderRead(arr[0]);              //parveido hederi par 
        for (int i = 2; i < arr.Length; i++) //pirmaas 2 linijas nedrikst parveidot
        {
            CSVLineToLevel(arr[i]);
        }
        _csvHeader.Clear();
        // CSVHeaderRead builds a fresh dictionary on the next load, so CSVLineToLevel must only
        // run after it.
        _csvHeader = null;
    }
    
    //Parveido hederi par readable vertibu iekjai programmai
    private void CSVHeaderRead(string headerCSV)
    {
        // Only the number of non-blank header names is used afterwards, as the minimum field count
        // of a row; the column positions themselves come from LevelRecord. Names are stored
        // untrimmed, and a repeated name makes Dictionary.Add throw. Example: 'Name|DisplayName|
        // |Location' yields 3 entries.
        _csvHeader = new Dictionary<string, int>();
        string[] names = headerCSV.Split('|');
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i].Trim(' ') != String.Empty)
                _csvHeader.Add(names[i], i);
        }
    }

    //no vienas rindaas pagatavo level reakordu
    private void CSVLineToLevel(string levelCSV)
    {
        // Rows shorter than the header are ignored, as are rows that CreateLevelRecord rejects for
        // an empty Name, DisplayName or ButtonID.
        string[] arr = levelCSV.Split('|');
        if (arr.Length < _csvHeader.Count)
            return;
        LevelRecord level = new LevelRecord();
        if(level.CreateLevelRecord(arr))
        {
            switch(level.RaceType)
            {
                case RaceType.Multiplayer:
                case RaceType.Multiplayer_Test:
                    _mpLevels.Add(level);
                    break;
                default:
                    // A repeated name returns before the button map or the count are touched, so
                    // the first row with that name stays in force.
                    if (_levels.ContainsKey(level.Name))
                        return;
                    _levels.Add(level.Name, level);
                    if (!_buttonToLevel.ContainsKey(level.ButtonID))
                        _buttonToLevel.Add(level.ButtonID, level);      //za katra ID saglabaa levelu
                    if (level.RaceType == global::RaceType.Regular || level.RaceType == global::RaceType.Bonus)
                        RegularLevelCount++;
                    break;
            }
        }
    }

    /// <summary>
    /// Throws when nothing is selected, since _selectedRecord is read without a null check.
    /// </summary>
    public void SetLastSelectedButtonID()
    {
        if (!_selectedRecord.IsMultiplayer() && _selectedRecord.RaceType != RaceType.Bonus)
        {
            LastSelectedButtonID = _selectedRecord.ButtonID;
        }
    }

    public Dictionary<string, LevelRecord> GetLevels()
    {
        return _levels;
    }

    public IEnumerable< LevelRecord> GetLevelsAsList()
    {
        return new List<LevelRecord>(_levels.Values);
    }

    public int GetLevelCount()
    {
        return RegularLevelCount;
    }

    //egistej leveli par button ID
    public LevelRecord GetLevelFromButtonID(string buttonID)
    {
        // Returns null for an ID not in the map, including multiplayer button IDs, which are never
        // indexed.
        return _buttonToLevel.ContainsKey(buttonID) ? _buttonToLevel[buttonID] : null;
    }

    //atgriez next ID
    public string GetNextLevelButtonID(string buttonID)
    {
        // Unknown IDs give _firstLevel; otherwise the first unlock entry is returned, trimmed.
        // Example: a record whose unlock column is ' 4;5' gives '4'.
        if (!_buttonToLevel.ContainsKey(buttonID))
            return _firstLevel;
        string[] unlockable = _buttonToLevel[buttonID].GetUnlockableLevels();
        return unlockable.Length != 0 ? unlockable[0].Trim() : buttonID;
    }

    //atlauj level not locked state
    public void UnlockLevels()
    {
        // Needs a selected record. Entries are trimmed before lookup because the unlock column is
        // split on ';' without trimming, and IDs with no record are skipped. Each unlocked record
        // is saved to its own file at once.
        foreach (string unlockID in _selectedRecord.GetUnlockableLevels())
        {
            LevelRecord level = GetLevelFromButtonID(unlockID.Trim());
            if (level == null)
                continue;
            Utils.Log("unlocking " + unlockID, Utils.LogType.DEBUG, false);
            level.Unlock();
            level.Save();
        }
    }

    //atgriez nakamo levelu sarakstu
    private string[] GetNextLevelList()
    {
        // Returns a one-element array holding an empty string when no button ID was recorded or it
        // names no known level, so callers never get null.
        if (LastSelectedButtonID == String.Empty)
        {
            return new[] { String.Empty };
        }
        LevelRecord currentLevel = GetLevelFromButtonID(LastSelectedButtonID);
        if (currentLevel == null)
        {
            return new[] { String.Empty };
        }
        string[] nextLevelList = currentLevel.GetUnlockableLevels();
        return nextLevelList;
    }

    //izvada none selected
    public void ClearSelected()
    {
        // Unlike the SelectedRecord setter, this does set the selection to null, and it leaves
        // LastSelectedButtonID as it was.
        _selectedRecord = null;
    }

    public bool IsSelectedMultiplayer()
    {
        if (_selectedRecord == null)
            return false;
        return _selectedRecord.RaceType == global::RaceType.Multiplayer || _selectedRecord.RaceType == global::RaceType.Multiplayer_Test;
    }

    //atgriez mp levelu pec names
    public LevelRecord GetMPLevelByName(string name)
    {
        // Matches either the internal Name or the DisplayName and returns the first hit in file
        // order; an empty name returns null without searching.
        if (name == String.Empty)
            return null;
        foreach(LevelRecord level in _mpLevels)
        {
            if (level.Name == name || level.DisplayName == name)
                return level;
        }
        return null;
    }

    public bool GetRandomMPLevel(out LevelRecord level)
    {
        // When there are no multiplayer levels, the out value is the current selection, so callers
        // still get that record (possibly null) alongside false. Random.Range with int bounds
        // excludes the upper one, so the index lies in 0..Count-1.
        level = _selectedRecord;
        if (_mpLevels.Count<=0)
            return false;
        level = _mpLevels[UnityEngine.Random.Range(0, _mpLevels.Count)];
        return true;
    }

    //atlauj backupETAI pievienot level datus
    public void AddListener(Action listener)
    { _backupDone += listener; }

    //atlauj backupETAI izdzest level datus
    public void RemoveListener(Action listener)
    { _backupDone -= listener; }

    void BackupDone()
    {
        // An event with no subscribers is null, so invoking it unchecked would throw.
        if (_backupDone != null)
            _backupDone();
    }

    //parbauda vai backupam ir vajadziigie levelu dati (informacija, kas paliidz backupA zinaat vai exPlayer has already inited )
    public bool CheckBackup()
    {
        // True when level _checkBackup exists and is still locked; a missing level gives false.
        return _levels.ContainsKey(_checkBackup) && _levels[_checkBackup].IsLocked();
    }

    //Backup nolasa atpakal levelu datus
    public void RestoreFromBackup(IEnumerable<LevelRecord> levels)
    {
        // Backup records are matched by Name, and ones not in the catalogue are skipped. Each
        // match copies its progress into the live record and writes its file. Listeners are
        // notified once after the loop, even for an empty input.
        foreach(LevelRecord level in levels)
        {
            if (!_levels.ContainsKey(level.Name))
                continue;
            _levels[level.Name].UpdateFromRestore(level);

            _levels[level.Name].Save();
        }
        BackupDone();
    }

    //izanulee level record datus
    public void ClearCache()
    {
        // Each record's failure is logged and the loop continues, so one bad file does not stop
        // the rest.
        foreach(LevelRecord lev in _levels.Values)
        {
            try
            {
                lev.ClearCache();
            }
            catch(Exception e)
            {
                Utils.LogError("ClearCache() LevelData -> LevelRecord nespeej ielaadeed JSONu; meegjini izdzeest appu vai Levels/[levelName].moto failu - tas paliidz 99% gadiijumu!\ne:" + e, false);
            }
        }

        // Rebuilding from the CSV creates new record objects. Load must follow so they pick up the
        // files just rewritten and the stars are counted again.
        GetFreshLevelsFromCSV();

        //lai nonulleetu unlock states
        Load();

    }

    //Kad appa starts saak lasiit levelu datus
    public void Load()
    {
        // While loading, each record adds its saved BestStars to DataManager.RecountStars, so the
        // comparison below sees the sum over all records that loaded.
        foreach (LevelRecord lev in _levels.Values)
        {
            try
            {
                lev.Load();
            }
            catch(Exception e)
            {
                Utils.LogError("Load() LevelData -> LevelRecord nespeej ielaadeed JSONu; meegjini izdzeest appu vai Levels/[levelName].moto failu - tas paliidz 99% gadiijumu!\ne:" + e, false);
            }
        }
        //parbauda vai ir pietiekami daudz steens
        DataManager.CompareStars();
    }

    //likmee levelu datus ieksaa json
    public void Save()
    {
        // Writes only the selected record's file. With nothing selected it does nothing, and a
        // write failure is logged rather than thrown.
        if (_selectedRecord == null)
        {
            return;
        }
        try
        {
            _selectedRecord.Save();
        }
        catch(Exception e)
        {
            Utils.LogError("Save() LevelData -> LevelRecord nespeej ielaadeed JSONu; meegjini izdzeest appu vai Levels/[levelName].moto failu - tas paliidz 99% gadiijumu!\ne:" + e, false);
        }
    }

    //parbauda vai javada rainta level names
    public bool ShowChangeName()
    {
        // Requires the level named _changeNameAt to exist and be unlocked.
        return _levels.ContainsKey(_changeNameAt) && !_levels[_changeNameAt].IsLocked();
    }

    //parbauda vai rahda level skait 
    public bool ShowLevelsHeader()
    {
        // True once the level named _showHeader has been tried; a missing level gives false.
        return _levels.ContainsKey(_showHeader) && _levels[_showHeader].HasTried();
    }

    //parbauda vai mp ir pieejams
    public bool IsMPLocked()
    {
        // When DataManager.MPTypeUlock is 1, the gating level name is switched to "15" and stays
        // switched for later calls even if that value changes. Multiplayer counts as locked when
        // the gating level is missing or locked.
        if(DataManager.MPTypeUlock == 1)
        {
            _mpUnlockAt = "15";
        }

        return !_levels.ContainsKey(_mpUnlockAt) || _levels[_mpUnlockAt].IsLocked();
    }
    #endregion
}

/// <summary>
/// Plain holder of per-level item counts, all of which start at zero.
/// </summary>
public class LevelItems
{
    /////
    //konteineris, kam nakotnee varetu bit vairaak nekaa diimondu olii un randomboxi
    /////

    #region VARS
    public int DiamondEggs;
    public int BoostMagnetCrates;
    public int BoostInvincibilityCrates;
    public int BoostIceCrates;
    public int BoostFuelCrates;
    public int CoinCrates;
    #endregion

    public LevelItems()
    {
    }
}
