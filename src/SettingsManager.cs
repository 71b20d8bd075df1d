/*
 * Each setting is an int in PlayerPrefs, on only when it is 1; a toggle reads the value with the
 * same default as its getter and stores the opposite, so toggling an unset key stores the reverse
 * of its default.
 */
using UnityEngine;

/// <summary>
/// The player's settings, persisted: music, sound effects, HD graphics (on by default),
/// accelerometer control and the single-player ghost.
/// </summary>
public class SettingsManager
{
    /// <summary>
    /// Holds no state: every read and toggle goes to PlayerPrefs.
    /// </summary>
    public static SettingsManager data = new SettingsManager();

    public void ToggleSPGhost()
    {
        Toggle("SettingsSPGhost", true);
    }

    public void ToggleMusic()
    {
        Toggle("SettingsMusic", true);
    }

    public bool GetMusic()
    {
        return Get("SettingsMusic", true);
    }

    public void ToggleSfx()
    {
        Toggle("SettingsSfx", true);
    }

    public bool GetSfx()
    {
        return Get("SettingsSfx", true);
    }

    public void ToggleHD()
    {
        Toggle("SettingsHD", true);
    }

    public bool GetHD()
    {
        return Get("SettingsHD", true);
    }

    public void ToggleAccelerometer()
    {
        Toggle("SettingsAccelerometer", false);
    }

    public bool GetAccelerometer()
    {
        return Get("SettingsAccelerometer", false);
    }

    /// <summary>
    /// An unset key gives the default, so GetHD is true until a 0 is stored.
    /// </summary>
    private static bool Get(string key, bool byDefault)
    {
        return PlayerPrefs.GetInt(key, byDefault ? 1 : 0) == 1;
    }

    /// <summary>
    /// A stored 2 reads as off, so toggling it stores 1.
    /// </summary>
    private static void Toggle(string key, bool byDefault)
    {
        PlayerPrefs.SetInt(key, Get(key, byDefault) ? 0 : 1);
    }
}
