using UnityEngine;

/// <summary>
/// The platform achievements' counters, kept on the device.
/// </summary>
public class GoogleAchievementHandler
{
    public void IncrementMultiplayerRace()
    {
        PlayerPrefs.SetInt("MultiplayerRaces", PlayerPrefs.GetInt("MultiplayerRaces", 0) + 1);
    }
}
