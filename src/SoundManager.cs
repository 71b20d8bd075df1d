using UnityEngine;

/// <summary>
/// The game's sounds: AudioSources on the scene's "Sounds" object, one child a sound named after
/// it, sound effects under "Sounds/Sfx" and music under "Sounds/Ambience". A sound plays only while
/// its setting (sfx or music) is on.
/// </summary>
public static class SoundManager
{
    public static void Play(string name)
    {
        var sfx = Find("Sfx/" + name);
        if (sfx != null)
        {
            if (SettingsManager.data.GetSfx())
                sfx.Play();
            return;
        }

        var music = Find("Ambience/" + name);
        if (music != null && SettingsManager.data.GetMusic())
            music.Play();
    }

    public static void StopSfx()
    {
        StopAll("Sfx");
    }

    public static void StopAmbience()
    {
        StopAll("Ambience");
    }

    private static AudioSource Find(string path)
    {
        var sounds = GameObject.Find("Sounds");
        if (sounds == null)
            return null;
        var sound = sounds.transform.Find(path);
        return sound != null ? sound.GetComponent<AudioSource>() : null;
    }

    private static void StopAll(string group)
    {
        var sounds = GameObject.Find("Sounds");
        var parent = sounds != null ? sounds.transform.Find(group) : null;
        if (parent == null)
            return;
        foreach (var source in parent.GetComponentsInChildren<AudioSource>(true))
            source.Stop();
    }
}
