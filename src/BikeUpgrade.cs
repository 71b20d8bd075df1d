using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One upgrade track of a bike. Its text: a first line starting with the type digit, then one line a
/// level, "value|stat" (level 0 first).
/// </summary>
public class BikeUpgrade
{
    public Action Delegate;
    public BikeUpgradeType Type { get; private set; }

    private readonly List<float> _values = new List<float>();
    private readonly List<float> _stats = new List<float>();
    private int _current;

    public BikeUpgrade(BikeUpgradeType type, string text)
    {
        Type = type;
        string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('|');
            if (cells.Length < 2)
            {
                continue;
            }
            _values.Add(float.Parse(cells[0].Trim(), CultureInfo.InvariantCulture));
            _stats.Add(float.Parse(cells[1].Trim(), CultureInfo.InvariantCulture));
        }
    }

    public float GetValue()
    {
        return _values[_current];
    }

    public int GetCurrentLevelInt()
    {
        return _current;
    }

    public float GetCurrentStat()
    {
        return _stats[_current];
    }

    public float GetMaxStat()
    {
        return _stats[_stats.Count - 1];
    }

    public string GetTypeString()
    {
        return ((int)Type).ToString();
    }

    /// <summary>
    /// Levels outside the track are clamped to it; a change calls Delegate.
    /// </summary>
    public void SetCurrent(int level)
    {
        level = Math.Max(0, Math.Min(level, _values.Count - 1));
        if (level == _current)
        {
            return;
        }
        _current = level;
        if (Delegate != null)
        {
            Delegate();
        }
    }
}
