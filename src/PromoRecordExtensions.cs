using UnityEngine;

public static class PromoRecordExtensions
{
    /// <summary>
    /// An offer shows until PromoBehaviour marks it bought under its PlayerPrefsId.
    /// </summary>
    public static bool ShouldShow(this PromoRecord record)
    {
        return PlayerPrefs.GetInt(record.PlayerPrefsId, 0) != 1;
    }
}
