// The start: does the engine's part for one race of level 1, from the game's start to the finish, and
// prints what happens. The progress is kept in the data folder (first argument, else one under the
// system's temp folder), so a second run starts from what the first saved.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bikegame-host");
        GameScene.Start(dataPath);
        Console.WriteLine("Started: " + Startup.Initialized + ", data in " + Application.persistentDataPath);

        var record = LevelData.Instance.GetLevels()["1"];
        Console.WriteLine("Saved progress: " + Progress(record));

        GameScene.StartRace(record, record.CoinsInLevel);
        Console.WriteLine("Racing " + record.GetDisplayName() + ": holding the right side of the screen");
        HostHooks.Touch(new Vector2(Screen.width * 0.75f, Screen.height / 2f));
        for (int second = 0; second < 60 && !GameManager.PlayerState.finished; second++)
        {
            GameScene.Ride(1f);
            Console.WriteLine($"  {GameManager.TimeElapsed,5:0.00} s  x = {GameManager.Player.transform.position.x,6:0.0}  coins {PickupManager.CoinsCollected}");
        }
        HostHooks.Touch();

        var finished = GameManager.PlayerState.finished;
        Console.WriteLine(finished
            ? $"Finished in {GameManager.TimeElapsed:0.00} s with {PickupManager.CoinsCollected} coins: {record.StarsEarned(PickupManager.CoinsCollected, GameManager.TimeElapsed)} stars"
            : "Did not finish");
        Console.WriteLine("Saved progress: " + Progress(record));
        Console.WriteLine($"Player: {DataManager.Coins} coins, {DataManager.Stars} stars, {DataManager.RaceCount} races; level 2 locked: {LevelData.Instance.GetLevels()["2"].IsLocked()}; tutorial step {TutorialData.CurrentTutorial}");

        GameManager.ExecuteCommand(GameCommand.KillLevel);
        HostHooks.Step();
        foreach (var error in HostHooks.Errors)
            Console.Error.WriteLine(error);
        return finished && HostHooks.Errors.Count == 0 ? 0 : 1;
    }

    private static string Progress(LevelRecord record)
    {
        var collected = record.LevelCollected;
        return $"level {record.Name} best {collected.BestStars} stars, {collected.BestCoins} coins, time {collected.BestTime:0.00} s, tried {collected.Tried}";
    }
}
