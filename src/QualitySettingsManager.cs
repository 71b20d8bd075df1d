using UnityEngine;

/// <summary>
/// The engine's quality level follows the HD setting: the highest level in HD, the lowest without.
/// </summary>
public static class QualitySettingsManager
{
    public static void UpdateQualityLevel()
    {
        QualitySettings.SetQualityLevel(SettingsManager.data.GetHD() ? QualitySettings.names.Length - 1 : 0, true);
    }
}
