/*
 * Keeps the level chosen in the lineup, regular or special, in one static field and forwards it to
 * the matching data singleton, LevelData or LevelSpecialData. The type checks compare exact
 * runtime types, so a subclass of either record type is stored but not forwarded. Most accessors
 * read the selection's type directly and throw when nothing is selected; IsSelectedNull lets
 * callers check first.
 */
using UnityEngine;

public class LevelLineupManager
{
    #region VARS

    private static ILevelRecord _selected;
    #endregion

    #region METHODS

    public static void SetSelectedLevel(ILevelRecord record)
    {
        // A null record throws at GetType after the field has already been set to null.
        _selected = record;
        if(_selected.GetType() == typeof(LevelRecord))
        {
            LevelRecord reg = _selected as LevelRecord;
            LevelData.Instance.SelectedRecord = reg;
        }
        if(_selected.GetType() == typeof(LevelsSpecialRecord))
        {
            LevelsSpecialRecord spec = _selected as LevelsSpecialRecord;
            LevelSpecialData.Instance.SetSelected(spec);
        }
    }

    public static bool IsSelectedNull()
    {
        return _selected == null;
    }

    public static ILevelRecord GetSelected()
    {
        return _selected;
    }

    /// <summary>
    /// Returns null for a special record and throws when nothing is selected.
    /// </summary>
    public static LevelRecord GetSelectedReg()
    {
        if (_selected.GetType() == typeof(LevelRecord))
            return _selected as LevelRecord;
        return null;
    }

    public static LevelsSpecialRecord GetSelectedSpec()
    {
        if (_selected.GetType() == typeof(LevelsSpecialRecord))
            return _selected as LevelsSpecialRecord;
        return null;
    }

    /// <summary>
    /// Clears the selection here and in both data singletons so all three agree.
    /// </summary>
    public static void ClearSelected()
    {
        _selected = null;
        LevelData.Instance.ClearSelected();
        LevelSpecialData.Instance.ClearSelected();
    }

    public static bool IsRegularLevel()
    {
        return _selected.GetType() == typeof(LevelRecord);
    }

    public static string GetLocationPrefix()
    {
        // The prefix is "AS" with nothing selected, for None and for any unlisted location; New
        // York is the only location with a three-letter prefix.
        if (IsSelectedNull())
            return "AS";
        switch(_selected.GetLocation())
        {
            case LocationType.AliceSprings:
                    return "AS";
            case LocationType.England:
                    return "EN";
            case LocationType.Japan:
                    return "JP";
            case LocationType.London:
                    return "LO";
            case LocationType.Miami:
                    return "MI";
            case LocationType.NewYork:
                    return "NYC";
            case LocationType.Sydney:
                    return "SY";
            case LocationType.Tokyo:
                    return "TO";
            case LocationType.Wasteland:
                    return "WS";
            case LocationType.Winterland:
                    return "WI";
            case LocationType.None:
                    return "AS";
            default:
                    return "AS";
        }
    }
    #endregion
}
