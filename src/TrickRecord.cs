/*
 * One trick with a name, price, index and lock flag. Only the lock flag is stored. Save writes it
 * as JSON under Locked, with 1 for locked and 0 for unlocked, to a file named after the index in
 * the Tricks folder under the customization path. Load reads it back, and the backup and restore
 * methods carry the same flag. Because the file name comes from _index, ChangeIndex changes which
 * file later saves and loads use.
 */
using System.IO;
using jalnemex.SimpleJSON;
using UnityEngine;

public class TrickRecord
{
	private const string Subfolder = "/Tricks";

	private string _name;

	private int _price;

	private int _index;

	private bool _locked;

	public TrickRecord(string name, int price, int index, bool locked)
	{
		_name = name;
		_price = price;
		_index = index;
		_locked = locked;
	}

	public string Name => _name;

	public int Price => _price;

	public int Index => _index;

	public bool Locked => _locked;

	public bool IsLocked()
	{
		return _locked;
	}

	public void SetLock(bool value)
	{
		_locked = value;
	}

	public void ChangeIndex(int value)
	{
		_index = value;
	}

	public void Save()
	{
		if (!Directory.Exists(DataManager.CustomizationFilePath + "/Tricks"))
		{
			Utils.Log("File Doesnt exist, create Customization-Cache/Tricks folder", Utils.LogType.DEBUG);
			Directory.CreateDirectory(DataManager.CustomizationFilePath + "/Tricks");
		}
		JSONClass jSONClass = new JSONClass();
		jSONClass["Locked"].AsInt = ((!_locked) ? 0 : 1);
		string text = jSONClass.ToString();
		File.WriteAllText(DataManager.CustomizationFilePath + "/Tricks/" + _index + ".moto", text);
	}

	public void Load()
	{
		if (!Directory.Exists(DataManager.CustomizationFilePath + "/Tricks"))
		{
			Utils.Log("File Doesnt exist, create Customization-Cache/Tricks folder", Utils.LogType.DEBUG);
			Directory.CreateDirectory(DataManager.CustomizationFilePath + "/Tricks");
		}
		// If the file is not there, an empty one is created and the flag from the table is kept.
		// The next Load then finds the file empty and saves the current flag.
		if (!File.Exists(DataManager.CustomizationFilePath + "/Tricks/" + _index + ".moto"))
		{
			File.WriteAllText(DataManager.CustomizationFilePath + "/Tricks/" + _index + ".moto", string.Empty);
			return;
		}
		string text = File.ReadAllText(DataManager.CustomizationFilePath + "/Tricks/" + _index + ".moto");
		if (text.Length == 0)
		{
			Save();
			return;
		}
		JSONNode jSONNode = JSON.Parse(text);
		_locked = jSONNode["Locked"].AsInt == 1;
	}

	public object Clone()
	{
		// A shallow copy, though every field is a value type or a string.
		return MemberwiseClone();
	}

	public JSONClass BackupJSONString()
	{
		JSONClass jSONClass = new JSONClass();
		jSONClass["Locked"].AsInt = ((!_locked) ? 0 : 1);
		return jSONClass;
	}

	public void UpdateFromRestore(TrickRecord trick)
	{
		// Only the lock state is taken; name, price and index stay as they are.
		_locked = trick._locked;
	}

	public void UpdateFromRestore(JSONNode N)
	{
		_locked = N["Locked"].AsInt == 1;
	}

	public void ClearCache()
	{
		if (Directory.Exists(DataManager.CustomizationFilePath))
		{
			// Deletes the whole customization folder recursively, including every trick file under
			// it.
			Directory.Delete(DataManager.CustomizationFilePath, true);
		}
	}
}
