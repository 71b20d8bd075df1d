using UnityEngine;

/// <summary>
/// The race boosts of DataManager.Boosts. A bought boost costs one of its Number when activated
/// and stays Selected for the restarts; a free one (the bike's own power-up) costs nothing. The
/// invincibility boost makes the player's bike invincible while active.
/// </summary>
public static class BoostManager
{
    public static void ResetBoosts()
    {
        foreach (var key in DataManager.Boosts.Keys)
            DeactivateBoost(key);
    }

    public static void ActivateBoost(string key, bool free)
    {
        var boost = DataManager.Boosts[key];
        if (!free)
        {
            if (boost.Number <= 0)
                return;
            boost.Number--;
            boost.Selected = true;
        }
        EnableBoostEffect(key);
    }

    public static void DeactivateBoost(string key)
    {
        DataManager.Boosts[key].Active = false;
        SetEffect(key, false);
    }

    public static void EnableBoostEffect(string key)
    {
        DataManager.Boosts[key].Active = true;
        SetEffect(key, true);
    }

    private static void SetEffect(string key, bool on)
    {
        if (key == "invincibility" && GameManager.PlayerState != null)
            GameManager.PlayerState.invincible = on;
    }
}
