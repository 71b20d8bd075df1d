/*
 * Loads special levels from a pipe-separated text resource into records and stores each record's
 * progress as a JSON file named after its level ID. LevelSpecialData is a lazily created singleton
 * that holds the list and the selected record. LoadSpecials rebuilds the list from the resource.
 * Load then overlays saved progress onto the records, so it must run afterwards. Save writes only
 * the selected record. A record also saves itself on unlock, on finish and on a new best position.
 */
using jalnemex.SimpleJSON;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelSpecialData
{
	private static LevelSpecialData _instance;
	private LevelsSpecialRecord _selected;
	private List<LevelsSpecialRecord> _levels = new List<LevelsSpecialRecord>();
	
	private LevelSpecialData()
	{
	}
	
	public static LevelSpecialData Instance
	{
		get 
		{
			if (_instance == null)
			{
			    _instance = new LevelSpecialData();
			}
			return _instance;
		}
	}
	
	public void LoadSpecials()
	{
		ReadFromCSV();
	}
	
	private void ReadFromCSV()
	{
		// The selection and list are cleared first, so repeated calls replace the records instead
		// of appending to them.
		_selected = null;
		_levels.Clear();
		
		TextAsset file = Resources.Load<TextAsset>(DataManager.SpecialLevelFolder + "levels");
		string lines = file.text;
		
		// new line character could be either "\n" or "\r\n"
		string[] csvLines = lines.Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);

		// start at 2nd index since 0 index is headers and 1 index is our version
		for (int i = 2; i < csvLines.Length; i++)
		{
		    // RemoveEmptyEntries drops blank lines, so the two skipped entries are the first two
		    // non-empty lines.
		    CsvLineToRecord(csvLines[i]);
		}
	}
	
	private void CsvLineToRecord(string data)
	{
	    // Lines with fewer than four '|'-separated fields are skipped. Records whose Create
	    // returns false are not added.
	    string[] csvLine = data.Split(new char[] {'|'});
	    if (csvLine.Length < 4)
	    {
	        return;
	    }
	    
	    LevelsSpecialRecord lr = new LevelsSpecialRecord();
	    if (!lr.Create(csvLine))
	    {
	        return;
	    }
	    
	    _levels.Add(lr);
	}
	
	public IEnumerable<LevelsSpecialRecord> GetList()
	{
	    // Returns the live list, not a copy, so a later LoadSpecials changes what callers
	    // enumerate.
	    return _levels;
	}
	
	public bool HasSelected()
	{
	    return (_selected != null);
	}
	
	public void SetSelected(LevelsSpecialRecord selected)
	{
	    _selected = selected;
	}
	
	public void ClearSelected()
	{
	    _selected = null;
	}
	
	public LevelsSpecialRecord GetSelected()
	{
	    return _selected;
	}
	
	public LevelsSpecialRecord GetLevel(int index)
	{
	    // Negative or too-large indices give null instead of throwing.
	    return (InRange(index) ? _levels[index] : null);
	}
	
	private bool InRange(int index)
	{
	    return (index >= 0) && (index < _levels.Count);
	}
	
	public void Save()
	{
		if (_selected == null)
		{
			return;
		}
		_selected.Save();
	}
	
	public void Load()
	{
		foreach (LevelsSpecialRecord lr in _levels)
		{
		    lr.Load();
		}
	}
}

public class LevelsSpecialRecord : ILevelRecord
{
    /// <summary>
    /// Column positions in a CSV line: ID 0, DisplayName 1, Location 2, Type 3, Locked 4, Price 5.
    /// </summary>
    private enum Hdr
    {
        ID,
        DisplayName,
        Location,
        Type,
        Locked,
        Price
    }
    
    private string _id;
    public string DisplayName { get; private set; }

    public int Price { get; private set; }

    private SpecialRaceType _type;
    private LocationType _location;

    private bool _locked = true;
    
    /// <summary>
    /// -1 means no finish time has been recorded yet, and SetTime treats it as beaten by any time.
    /// </summary>
    private float _personalBestTime = -1f;
    private float _personalBestDistance;
    public bool IsNewBest;
    public bool IsMultiplayer()
    {
        return false;
    }

    public string GetDisplayName()
    {
        return DisplayName;
    }

    public LocationType GetLocation()
    {
        return _location;
    }

    public string GetFolder()
    {
        return DataManager.SpecialLevelFolder;
    }

    public string GetName()
    {
        return _id;
    }
    
    public int GetRecommendedPerformance()
    {
        return -1;
    }
    
    public bool IsBonus()
    {
        return false;
    }
    
    public bool IsRegular()
    {
        return false;
    }
    
    public int ParticleType()
    {
        return 0;
    }

    // This is used when passing data straight from CSV
    public bool Create(string[] data)
    {
        // Fields are trimmed. A non-numeric Type, Location or Locked falls back to 0, and Price
        // falls back to 1000. The level is locked only when Locked is 1. The record is rejected
        // when the trimmed ID is empty.
        _id = data[(int) Hdr.ID].Trim();
        DisplayName = data[(int) Hdr.DisplayName].Trim();
        _type = (SpecialRaceType)GetDataInt(data, (int) Hdr.Type);
        _location = (LocationType)GetDataInt(data, (int) Hdr.Location);
        var locked = GetDataInt(data, (int) Hdr.Locked);
        _locked = locked == 1;
        Price = GetDataInt(data, (int) Hdr.Price, 1000);
        return _id != string.Empty;
    }
    
    /// <summary>
    /// Parses the trimmed field at index and returns def when it isn't an integer. For example, "
    /// 12 " gives 12 and "abc" gives def.
    /// </summary>
    private int GetDataInt(IList<string> data, int index, int def = 0)
    {
        int attr;
        if (!int.TryParse(data[index].Trim(), out attr))
        {
            attr = def;
        }
        return attr;
    }
    
    public void Unlock()
    {
        _locked = false;
        Save();
    }
    
    public bool IsUnlocked()
    {
        return !_locked;
    }
    
    private void SetTime()
    {
        // Lower is better. With a best of 50, a run of 45 replaces it and sets IsNewBest, while a
        // run of 55 leaves both unchanged.
        if (_personalBestTime == -1 || GameManager.TimeElapsed < _personalBestTime)
        {
            _personalBestTime = GameManager.TimeElapsed;
            IsNewBest = true;
        }
    }
    
    public float GetTime()
    {
        return _personalBestTime;
    }
    
    public void SetDistance(float newDist)
    {
        // IsNewBest is overwritten on every call, and an equal distance doesn't count. SetPosition
        // afterwards saves the position only when this distance beat the old best.
        IsNewBest = (newDist > _personalBestDistance);
        if (!IsNewBest) { return; }
        
        _personalBestDistance = newDist;
    }
    
    public float GetBestDistance()
    {
        return _personalBestDistance;
    }
    
    private bool _didFinish;
    public void Finished()
    {
        SetTime();
        _didFinish = true;
        Save();
    }
    
    public bool DidFinish()
    {
        return _didFinish;
    }

    private Vector3 _bestPosition = Vector3.zero;
    public void SetPosition(Vector3 pos)
    {
        if (!IsNewBest) { return; }
        
        _bestPosition = pos;
        Save();
    }
    
    public Vector3 GetBestPosition()
    {
        return _bestPosition;
    }

    public void Save()
    {
        // Without an ID there is no file name, so nothing is written.
        if (string.IsNullOrEmpty(_id))
        {
            return;
        }
        
        if (!Directory.Exists(DataManager.SpecialLevelCacheFilePath))
        {
            Directory.CreateDirectory(DataManager.SpecialLevelCacheFilePath);
        }
        
		JSONClass levelDataJSON = new JSONClass();
		// These keys must match the ones Load reads. The position is nested under BestPosition as
		// x, y and z.
		levelDataJSON["ID"] = _id;
		levelDataJSON["Locked"].AsBool = _locked;
		levelDataJSON["BestTime"].AsFloat = _personalBestTime;
		levelDataJSON["BestDistance"].AsFloat = _personalBestDistance;
		levelDataJSON["DidFinish"].AsBool = _didFinish;
		levelDataJSON["BestPosition"]["x"].AsFloat = _bestPosition.x;
		levelDataJSON["BestPosition"]["y"].AsFloat = _bestPosition.y;
		levelDataJSON["BestPosition"]["z"].AsFloat = _bestPosition.z;
		
		string eventJSONString = levelDataJSON.ToString();
		
		System.IO.File.WriteAllText(DataManager.SpecialLevelCacheFilePath + _id + ".moto", eventJSONString);
    }
    
    public void Load()
    {
        try
        {
            // A missing or empty file leaves the values set by Create and the field defaults in
            // place.
            if (!File.Exists(DataManager.SpecialLevelCacheFilePath + _id + ".moto"))
            {
                return;
            }
            
            string json = System.IO.File.ReadAllText(DataManager.SpecialLevelCacheFilePath + _id + ".moto");
            if (json.Length == 0)
            {
                return;
            }
            
            JSONNode levelDataJSON = JSON.Parse(json);
            _locked = levelDataJSON["Locked"].AsBool;
            _personalBestTime = levelDataJSON["BestTime"].AsFloat;
            _personalBestDistance = levelDataJSON["BestDistance"].AsFloat;
            _didFinish = levelDataJSON["DidFinish"].AsBool;
            if (levelDataJSON["BestPosition"] != null)
            {
                _bestPosition = new Vector3(levelDataJSON["BestPosition"]["x"].AsFloat, levelDataJSON["BestPosition"]["y"].AsFloat, levelDataJSON["BestPosition"]["z"].AsFloat);
            }
        }
        catch (System.Exception e)
        {
            Utils.LogError("Load() LevelSpecialData -> LevelSpecialRecord " + _id + " nespeej ielaadeed JSONu; meegjini izdzeest appu vai " + _id + ".moto failu - tas paliidz 99% gadiijumu!\ne:" + e, false);
        }
    }
    
    public void ClearCache()
    {
        Utils.Log("I dont know if this is needed...", Utils.LogType.DEBUG, false);
    }
}
