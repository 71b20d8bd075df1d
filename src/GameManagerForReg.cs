using UnityEngine;

/// <summary>
/// GameManager's part for regular levels: the bikes' physics runs only while the game does, and a
/// finish earns stars and coins on the selected level.
/// </summary>
public class GameManagerForReg : IGameManager
{
    public void Init()
    {
    }

    public void InitPlayer()
    {
        InitPlayerDirt();
    }

    public void StartGame()
    {
        FreezeBikes(false);
    }

    public void StopGame()
    {
        FreezeBikes(true);
    }

    public void ResetGame()
    {
    }

    /// <summary>
    /// Stars for the coins collected and the time; best stars, coins and time and Tried on the
    /// level; new stars and the coins to the player; one more race; saved; the tutorial advances.
    /// </summary>
    public void AwardPlayer()
    {
        var record = LevelData.Instance.SelectedRecord;
        var coins = PickupManager.CoinsCollected;
        var stars = record.StarsEarned(coins, GameManager.TimeElapsed);
        var collected = record.LevelCollected;

        if (stars > collected.BestStars)
        {
            DataManager.Stars += stars - collected.BestStars;
            collected.BestStars = stars;
        }
        if (coins > collected.BestCoins)
            collected.BestCoins = coins;
        record.SetNewBestTime(GameManager.TimeElapsed);
        collected.Tried = true;

        DataManager.Coins += coins;
        DataManager.RaceCount++;
        record.Save();

        TutorialData.AdvanceTutorial();
    }

    /// <summary>
    /// Hands the player's dirt its level's location (Resources "Locations/&lt;LocationType&gt;").
    /// </summary>
    internal static void InitPlayerDirt()
    {
        var dirt = GameManager.Player.GetComponentInParent<IDirtBehaviour>();
        if (dirt == null)
            return;

        dirt.Init();
        dirt.SetData(LocationRecord.Load(LevelLineupManager.GetSelected().GetLocation()));
    }

    /// <summary>
    /// Freezes or frees every body of the player's and the AI bikes.
    /// </summary>
    internal static void FreezeBikes(bool frozen)
    {
        if (GameManager.Player != null)
            Freeze(GameManager.Player, frozen);

        if (GameManager.Ais == null)
            return;
        foreach (var ai in GameManager.Ais)
            if (ai != null)
                Freeze(ai, frozen);
    }

    private static void Freeze(GameObject bike, bool frozen)
    {
        foreach (var body in bike.GetComponentsInChildren<Rigidbody2D>(true))
            body.simulated = !frozen;
    }
}
