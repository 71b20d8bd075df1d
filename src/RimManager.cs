using UnityEngine;

/// <summary>
/// The rim styles (one record for each RimStyleType but None) and their prices; a bought rim
/// (persisted) costs 0.
/// </summary>
public class RimManager
{
    private static readonly int[] Prices = { 0, 300, 600 };

    public RimStyleRecord GetRimRecord(RimStyleType rim)
    {
        return rim == RimStyleType.None ? null : new RimStyleRecord(rim);
    }

    public void BuyRimType(RimStyleType rim)
    {
        PlayerPrefs.SetInt("Rim_" + rim + "_Bought", 1);
    }

    public int GetRimPrice(RimStyleType rim)
    {
        return PlayerPrefs.GetInt("Rim_" + rim + "_Bought", 0) == 1 ? 0 : Prices[(int)rim];
    }
}
