/*
 * Lazily created singleton that holds the trick catalogue. LoadTricks reads a pipe-separated table
 * from Resources, maps the header names to column positions, and builds one TrickRecord per data
 * row. After that, Load has each record read its saved lock state, and RestoreFromBackup copies
 * lock states from other records, matched by Index, and saves them. Every other member reads
 * _tricks, so LoadTricks has to run first.
 */
using System;
using System.Collections.Generic;
using jalnemex.SimpleJSON;
using UnityEngine;

public class TrickData
{
	private static TrickData _instance;

	private TrickRecord _trick;

	private TrickRecord[] _tricks;

	/// <summary>
	/// Maps each non-blank header name to its column position.
	/// </summary>
	private Dictionary<string, int> _csvHeader = new Dictionary<string, int>();

	private TrickData()
	{
	}

	public static TrickData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TrickData();
			}
			return _instance;
		}
	}

	public int Length => _tricks.Length;

	public TrickRecord[] GetTricks()
	{
		return _tricks;
	}

	public TrickRecord GetTrickByIndex(int trickIndex)
	{
		foreach (TrickRecord trickRecord in _tricks)
		{
			if (trickRecord != null && trickRecord.Index == trickIndex)
			{
				return trickRecord;
			}
		}
		return null;
	}

	public void LoadTricks()
	{
		GetFreshTricksFromCSV();
	}

	private void GetFreshTricksFromCSV()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("Customization/tricks");
		string text = textAsset.text;
		string[] lines = text.Split('\n');
		_tricks = new TrickRecord[lines.Length - 3];
		CSVHeaderRead(lines[0]);
		for (int i = 2; i < lines.Length - 1; i++)
		{
			CSVLineToTrick(i - 2, lines[i]);
		}
		// The header map exists only while a load runs; CSVHeaderRead creates it again.
		_csvHeader.Clear();
		_csvHeader = null;
	}

	private void CSVLineToTrick(int place, string trickCSV)
	{
		string[] cells = trickCSV.Split('|');
		// A row with fewer cells than there are named headers leaves its slot null, which is why
		// the lookups check for null.
		if (cells.Length < _csvHeader.Count)
		{
			return;
		}
		string name = cells[_csvHeader["Name"]].Trim();
		int price = int.Parse(cells[_csvHeader["Price"]].Trim());
		int index = int.Parse(cells[_csvHeader["Index"]].Trim());
		// A Locked value of 1 means locked; any other number means unlocked.
		bool locked = int.Parse(cells[_csvHeader["Locked"]].Trim()) == 1;
		_tricks[place] = new TrickRecord(name, price, index, locked);
	}

	private void CSVHeaderRead(string headerCSV)
	{
		_csvHeader = new Dictionary<string, int>();
		string[] names = headerCSV.Split('|');
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].Trim(' ') != string.Empty)
			{
				_csvHeader.Add(names[i].Trim(), i);
			}
		}
	}

	public void Load()
	{
		// A null slot throws inside the try, so it is only logged and the loop goes on.
		foreach (TrickRecord trickRecord in _tricks)
		{
			try
			{
				trickRecord.Load();
			}
			catch (Exception ex)
			{
				Utils.LogError("Load() TrickData -> TrickRecord nespej ieladed JSONu; " + ex);
			}
		}
	}

	public void RestoreFromBackup(List<TrickRecord> tricks)
	{
		// Each backup record updates the first loaded record with the same Index; backup records
		// with no match are skipped.
		foreach (TrickRecord item in tricks)
		{
			foreach (TrickRecord trickRecord in _tricks)
			{
				if (trickRecord != null && trickRecord.Index == item.Index)
				{
					trickRecord.UpdateFromRestore(item);
					trickRecord.Save();
					break;
				}
			}
		}
	}
}
