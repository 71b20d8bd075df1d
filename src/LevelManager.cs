using UnityEngine;

/// <summary>
/// Puts the selected level into the scene: the prefab at the record's folder and name, as
/// "LevelContainer", and starts GameManager on it.
/// </summary>
public static class LevelManager
{
    private static GameObject _level;

    /// <summary>
    /// The record must be the selected one (LevelLineupManager), which GameManager.Init reads.
    /// </summary>
    public static void LoadLevel(ILevelRecord record)
    {
        KillLevel();

        var prefab = Resources.Load<GameObject>(record.GetFolder() + record.GetName());
        _level = Object.Instantiate(prefab);
        _level.name = "LevelContainer";

        GameManager.Init();
    }

    public static void KillLevel()
    {
        // At once, so that a level loaded next is the only "LevelContainer".
        if (_level != null)
            Object.DestroyImmediate(_level);
        _level = null;

        GameManager.Initialized = false;
    }
}
