using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bikes of Resources/Bikes/bikes (header row, version row, one row a bike, in carousel
/// order) with their styles and decals, and the persisted race and garage selections.
/// </summary>
public class BikeData
{
    private const string SelectedKey = "Bike_Selected";
    private const string SelectedAtGarageKey = "Bike_SelectedAtGarage";

    private static BikeData _instance;

    private readonly BikeRecord[] _bikes;

    private event Action _changed;

    [Serializable]
    private class JsonList<T>
    {
        public T[] items;
    }

    private BikeData()
    {
        RimManager = new RimManager();
        DecalManager = new DecalManager(LoadJson<BikeDecalDataEntry>("Bikes/decals"));
        BikeStyleDataEntry[] styles = LoadJson<BikeStyleDataEntry>("Bikes/styles");

        string[] rows = Resources.Load<TextAsset>("Bikes/bikes").text.Split('\n');
        string[] header = rows[0].Split('|').Select(h => h.Trim()).ToArray();
        var bikes = new List<BikeRecord>();
        for (int i = 2; i < rows.Length; i++)
        {
            if (rows[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = rows[i].Split('|');
            Func<string, string> cell = name => cells[Array.IndexOf(header, name)].Trim();

            var styleType = (BikeStyleType)Enum.Parse(typeof(BikeStyleType), cell("Style"));
            List<string> powerUps = cell("PowerUps").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
            bikes.Add(new BikeRecord(
                int.Parse(cell("ID")),
                (BikeType)Enum.Parse(typeof(BikeType), cell("Type")),
                cell("Locked") == "1",
                new BikeFeatures(int.Parse(cell("ExtraRestarts")), powerUps),
                styles.First(s => s.type == styleType)));
        }
        _bikes = bikes.ToArray();
    }

    public static BikeData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BikeData();
            }
            return _instance;
        }
    }

    public RimManager RimManager { get; private set; }

    public DecalManager DecalManager { get; private set; }

    private static T[] LoadJson<T>(string path)
    {
        return JsonUtility.FromJson<JsonList<T>>(Resources.Load<TextAsset>(path).text).items;
    }

    /// <summary>
    /// The bike the player races with.
    /// </summary>
    public BikeRecord GetSelected()
    {
        return GetSaved(SelectedKey);
    }

    /// <summary>
    /// The bike shown in the garage, locked or not.
    /// </summary>
    public BikeRecord GetSelectedAtGarage()
    {
        return GetSaved(SelectedAtGarageKey);
    }

    /// <summary>
    /// A saved id missing from the table gives the first bike.
    /// </summary>
    private BikeRecord GetSaved(string key)
    {
        return GetBikeByID(PlayerPrefs.GetInt(key, _bikes[0].Id)) ?? _bikes[0];
    }

    public int GetSelectedAtGarageByPos()
    {
        return Array.IndexOf(GetBikeArray(), GetSelectedAtGarage());
    }

    public void SetSelectedAtGarageByPos(int pos)
    {
        PlayerPrefs.SetInt(SelectedAtGarageKey, GetBikeByPos(pos).Id);
        Changed();
    }

    /// <summary>
    /// The garage bike becomes the race bike when it is unlocked.
    /// </summary>
    public void SetSelectedToAvailable()
    {
        BikeRecord bike = GetSelectedAtGarage();
        if (bike.IsLocked() || bike == GetSelected())
        {
            return;
        }
        PlayerPrefs.SetInt(SelectedKey, bike.Id);
        Changed();
    }

    public BikeType GetSelectedType()
    {
        return GetSelectedAtGarage().Type;
    }

    /// <summary>
    /// The bikes of the selected type, in carousel order.
    /// </summary>
    public BikeRecord[] GetBikeArray()
    {
        BikeType type = GetSelectedType();
        return _bikes.Where(b => b.Type == type).ToArray();
    }

    public BikeRecord[] GetAllBikeArray()
    {
        return _bikes;
    }

    public int GetLength()
    {
        return GetBikeArray().Length;
    }

    public BikeRecord GetBikeByID(int id)
    {
        return _bikes.FirstOrDefault(b => b.Id == id);
    }

    public BikeRecord GetBikeByPos(int pos)
    {
        return GetBikeArray()[pos];
    }

    public void ChangeBikeLock(bool locked, BikeRecord bike)
    {
        bike.SetLock(locked);
        Changed();
    }

    /// <summary>
    /// The listener is called on every selection and lock change.
    /// </summary>
    public void AddListener(Action listener)
    {
        _changed += listener;
    }

    public void RemoveListener(Action listener)
    {
        _changed -= listener;
    }

    private void Changed()
    {
        if (_changed != null)
        {
            _changed();
        }
    }
}
