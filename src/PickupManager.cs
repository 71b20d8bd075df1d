using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race's coins (tag "Coin"): a collected coin disappears and counts; a reset shows the
/// collected coins again and counts from 0.
/// </summary>
public static class PickupManager
{
    private static readonly List<GameObject> _collected = new List<GameObject>();

    public static int CoinsCollected { get; private set; }

    public static void CollectCoin(GameObject coin)
    {
        if (!coin.activeSelf)
            return;

        coin.SetActive(false);
        _collected.Add(coin);
        CoinsCollected++;
        SoundManager.Play("Coin");
    }

    public static void ResetPickupsReg()
    {
        ResetPickups();
    }

    public static void ResetPickupsSpec()
    {
        ResetPickups();
    }

    /// <summary>
    /// The post-race crate holds the coins collected in the race.
    /// </summary>
    public static int CoinCrateAmount()
    {
        return CoinsCollected;
    }

    private static void ResetPickups()
    {
        // Coins of a level destroyed since are skipped.
        foreach (var coin in _collected)
        {
            if (coin != null)
                coin.SetActive(true);
        }
        _collected.Clear();
        CoinsCollected = 0;
    }
}
