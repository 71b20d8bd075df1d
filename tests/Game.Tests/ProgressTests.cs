/*
 * Exercises the saved game tables (levels, special levels, tricks, tutorial steps and bike
 * upgrades), plus the backup ID command and the Bezier and triangulation helpers. Each test begins
 * with TestGame.Fresh, which returns a data handle. Writing through the singletons and then
 * calling TestGame.Restart with that handle reloads everything from what was stored, so any
 * assertion after a restart checks persistence, not in-memory state. Most tests end by asserting
 * HostHooks.Errors is empty, so any error logged along the way fails them. The static helpers
 * fetch records by name, id or index from the shared singletons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalnemex.SimpleJSON;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    static LevelData Levels => LevelData.Instance;
    static LevelRecord Level(string name) => Levels.GetLevels()[name];
    /// <summary>
    /// Single throws when no special level, or more than one, carries the id, so a wrong id fails
    /// the test at once instead of returning null.
    /// </summary>
    static LevelsSpecialRecord Special(string id) => LevelSpecialData.Instance.GetList().Single(s => s.GetName() == id);
    /// <summary>
    /// Returns null for an index past the table, which the Trick(9) assertion relies on.
    /// </summary>
    static TrickRecord Trick(int index) => TrickData.Instance.GetTrickByIndex(index);
    static BikeUpgrades Upgrades(int bike) => BikeData.Instance.GetBikeByID(bike).BikeUpgrades;

    /// <summary>
    /// Selection goes through the lineup manager because that is what fills LevelData's next-level
    /// list and selected record. The same record is returned so callers can keep working with it.
    /// </summary>
    static LevelRecord Select(string name)
    {
        LevelLineupManager.SetSelectedLevel(Level(name));
        return Level(name);
    }

    [Fact]
    public void Start_loads_every_table_and_recounts_the_saved_stars()
    {
        var data = TestGame.Fresh();
        Assert.True(Startup.Initialized);
        Assert.Equal(18, Levels.GetLevelCount());
        Assert.Equal("mp1", Levels.GetMPLevelByName("MP_Duel Track").Name);
        Assert.Equal(3, LevelSpecialData.Instance.GetList().Count());
        Assert.Equal(4, TrickData.Instance.Length);
        Assert.Equal(3, BikeData.Instance.GetLength());
        Assert.Equal(1, TutorialData.CurrentTutorial);

        // The saved star total is recomputed from each level's saved best stars on start. So after
        // the restart the bogus 99 must give way to the 2 stars saved for level 1.
        Level("1").LevelCollected.BestStars = 2;
        Level("1").Save();
        DataManager.Stars = 99;
        TestGame.Restart(data);
        Assert.Equal(2, DataManager.Stars);
        Assert.Empty(HostHooks.Errors);

        // Appends a second multiplayer row to the levels table asset and reloads it, so the random
        // multiplayer pick has two candidates.
        var table = Resources.Load<TextAsset>("Levels/levels").text;
        HostHooks.RegisterAsset("Levels/levels", new TextAsset(table + "mp2|MP_Hill Duel|1|mp2|2|0|0|0||0||0||0|0|0||0\n"));
        Levels.LoadAllLevels();
        var picked = new HashSet<string>();
        // With two candidates, fifty draws make it very unlikely either is never picked. A false
        // return adds null to the set and fails the comparison.
        for (int i = 0; i < 50; i++)
            picked.Add(Levels.GetRandomMPLevel(out var mp) ? mp.Name : null);
        Assert.Equal(new[] { "mp1", "mp2" }, picked.OrderBy(n => n));
    }

    [Fact]
    public void Level_progress_unlocks_the_next_levels_is_saved_loaded_and_cleared()
    {
        var data = TestGame.Fresh();
        var level = Select("3");
        // Selecting level 3 fills NextLevels with its main-path successor and the side level b1.
        Assert.Equal(new[] { "4", "b1" }, Levels.NextLevels);
        Assert.Equal("4", Levels.GetNextLevelButtonID("3"));
        // An unknown id falls back to "7" rather than null.
        Assert.Equal("7", Levels.GetNextLevelButtonID("unknown"));
        level.LevelCollected.BestStars = 2;
        level.LevelCollected.Tried = true;
        // 30.1234 is expected back as 30.123 after the restart, so the save and load path keeps
        // three decimals.
        level.SetNewBestTime(30.1234f);
        Levels.Save();
        Levels.UnlockLevels();
        Assert.True(Level("4").Button.ShowUnlockAnimation);
        // An empty cache file for level 5 must load as still locked and without logging an error.
        File.WriteAllText(DataManager.LevelCacheFilePath + "5.moto", "");

        TestGame.Restart(data);
        level = Level("3");
        Assert.Equal((2, 30.123f, true), (level.LevelCollected.BestStars, level.LevelCollected.BestTime, level.HasTried()));
        Assert.False(Level("4").IsLocked() || Level("b1").IsLocked());
        Assert.True(Level("5").IsLocked());
        Assert.Equal(2, DataManager.Stars);

        // ClearCache zeroes best stars, best time and the star total, but level 4, already
        // unlocked, stays unlocked.
        Levels.ClearCache();
        Assert.Equal((0, 0f), (Level("3").LevelCollected.BestStars, Level("3").LevelCollected.BestTime));
        Assert.False(Level("4").IsLocked());
        Assert.Equal(0, DataManager.Stars);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Stars_follow_coin_and_rounded_time_pars_and_only_a_faster_time_is_a_record()
    {
        TestGame.Fresh();
        var level = Level("1");
        // The time par is compared after rounding to two decimals: 20.004 still earns the third
        // star, while 20.006 does not.
        Assert.Equal(3, level.StarsEarned(10, 20.004f));
        Assert.Equal(2, level.StarsEarned(10, 20.006f));
        // Fewer coins lower the count. At 30 s, 6 coins give 2 stars, 5 coins give 1 and 2 coins
        // give none. At 45.01 s even all 10 coins give none.
        Assert.Equal(2, level.StarsEarned(6, 30f));
        Assert.Equal(1, level.StarsEarned(5, 20f));
        Assert.Equal(0, level.StarsEarned(2, 20f));
        Assert.Equal(0, level.StarsEarned(10, 45.01f));
        // The side level b1 gives 3 stars for 30 coins at 600 s.
        Assert.Equal(3, Level("b1").StarsEarned(30, 600f));

        var collected = level.LevelCollected;
        // Each tuple holds the time passed in, the expected record flag and the expected best. The
        // first 25 sets a record. An equal time, a slower time and a zero time all keep 25 without
        // a record, and 24.5 beats it.
        foreach (var (time, record, best) in new[] { (25f, true, 25f), (25f, false, 25f), (26f, false, 25f), (0f, false, 25f), (24.5f, true, 24.5f) })
        {
            level.SetNewBestTime(time);
            Assert.Equal((record, best), (collected.IsNewRecord, collected.BestTime));
        }
    }

    [Fact]
    public void Unlock_lists_open_the_gates_and_MP_moves_to_level_15()
    {
        TestGame.Fresh();
        // A fresh save hides the change-name prompt and the levels header, keeps multiplayer
        // locked and reports true from CheckBackup.
        Assert.False(Levels.ShowChangeName() || Levels.ShowLevelsHeader());
        Assert.True(Levels.IsMPLocked() && Levels.CheckBackup());

        var custom = new LevelRecord();
        // A custom record built from a raw table row. Its second-to-last field is a semicolon list
        // with padded numbers and a non-numeric entry, which UnlockLevels must handle without
        // logging an error.
        custom.CreateLevelRecord("x|X|1|x|0|0|0|0|||||||0|1| 6 ; nope;9|0".Split('|'));
        LevelLineupManager.SetSelectedLevel(custom);
        Levels.UnlockLevels();
        Level("2").LevelCollected.Tried = true;
        // Unlocking from the custom level and marking level 2 as tried turns on the name prompt
        // and header, opens multiplayer and makes CheckBackup false.
        Assert.True(Levels.ShowChangeName() && Levels.ShowLevelsHeader());
        Assert.False(Levels.IsMPLocked() || Levels.CheckBackup());

        // MPTypeUlock values 1 and 0 both keep multiplayer locked. Unlocking level 15 is what
        // opens it again.
        DataManager.MPTypeUlock = 1;
        Assert.True(Levels.IsMPLocked());
        DataManager.MPTypeUlock = 0;
        Assert.True(Levels.IsMPLocked());
        Level("15").Unlock();
        Assert.False(Levels.IsMPLocked());
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Selection_follows_a_regular_then_a_special_level_and_clears()
    {
        TestGame.Fresh();
        var regular = Select("9");
        Assert.Same(regular, Levels.SelectedRecord);
        Assert.Same(regular, LevelLineupManager.GetSelectedReg());
        // The location prefix follows the kind of selection: LO for a regular level, TO for a
        // special one, AS when nothing is selected.
        Assert.Equal("LO", LevelLineupManager.GetLocationPrefix());

        LevelLineupManager.SetSelectedLevel(Special("s2"));
        Assert.Same(Special("s2"), LevelSpecialData.Instance.GetSelected());
        // Selecting a special level drops the regular selection.
        Assert.Null(LevelLineupManager.GetSelectedReg());
        Assert.Equal("TO", LevelLineupManager.GetLocationPrefix());

        LevelLineupManager.ClearSelected();
        Assert.Null(Levels.SelectedRecord);
        Assert.False(LevelSpecialData.Instance.HasSelected());
        Assert.Equal("AS", LevelLineupManager.GetLocationPrefix());
    }

    [Fact]
    public void Special_levels_unlock_and_keep_their_best_distance_position_and_finish()
    {
        var data = TestGame.Fresh();
        var level = Special("s2");
        // s2 starts locked with a price of 5000, while s1 starts unlocked.
        Assert.Equal((false, 5000, true), (level.IsUnlocked(), level.Price, Special("s1").IsUnlocked()));
        level.Unlock();
        level.SetDistance(120f);
        level.SetPosition(new Vector3(120, 3, 0));
        // The later, shorter distance and its position must not replace the earlier best, so only
        // 120 and (120, 3, 0) survive the restart.
        level.SetDistance(80f);
        level.SetPosition(new Vector3(80, 0, 0));
        // Finishing marks the level done. No time was set, so the restart reads the time as 0.
        level.Finished();
        // An empty cache file for s3 must load as locked with a time of -1 and no error.
        File.WriteAllText(DataManager.SpecialLevelCacheFilePath + "s3.moto", "");

        TestGame.Restart(data);
        level = Special("s2");
        Assert.Equal((true, 120f, new Vector3(120, 3, 0)), (level.IsUnlocked(), level.GetBestDistance(), level.GetBestPosition()));
        Assert.Equal((true, 0f), (level.DidFinish(), level.GetTime()));
        Assert.Equal((false, -1f), (Special("s3").IsUnlocked(), Special("s3").GetTime()));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Trick_locks_are_saved_loaded_and_restored_from_a_backup()
    {
        var data = TestGame.Fresh();
        // Trick 2 is named Frontflip and costs 750.
        Assert.Equal(("Frontflip", 750), (Trick(2).Name, Trick(2).Price));
        Assert.Null(Trick(9));
        Trick(1).SetLock(false);
        Trick(1).Save();
        // The backup unlocks the trick at index 3. The entry for index 9 matches no trick and is
        // passed over without an error.
        TrickData.Instance.RestoreFromBackup(new List<TrickRecord> { new TrickRecord("", 0, 3, false), new TrickRecord("", 0, 9, false) });

        TestGame.Restart(data);
        // After the restart, only trick 2 is still locked. Trick 1 was unlocked and saved
        // directly, and trick 3 was unlocked by the backup.
        Assert.Equal(new[] { false, false, true, false }, TrickData.Instance.GetTricks().Select(t => t.IsLocked()));
        // A second restart still finds trick 2 locked.
        TestGame.Restart(data);
        Assert.True(Trick(2).IsLocked());
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Tutorial_steps_advance_only_on_their_level_and_are_saved()
    {
        var data = TestGame.Fresh();
        // A fresh save starts on tutorial 1 with pointer 7.
        Assert.Equal((1, 7), (TutorialData.CurrentTutorial, TutorialData.CurrentPointer));
        // Advancing only counts while the selected level belongs to the current tutorial, so
        // advancing on level 2 during tutorial 1 changes nothing.
        Select("2");
        TutorialData.AdvanceTutorial();
        Assert.Equal(1, TutorialData.CurrentTutorial);
        // Level 1 moves tutorial 1 on to 2, then level 2 moves it on to 3, where the pointer reads
        // -9001.
        Select("1");
        TutorialData.AdvanceTutorial();
        Select("2");
        TutorialData.AdvanceTutorial();
        Assert.Equal((3, -9001), (TutorialData.CurrentTutorial, TutorialData.CurrentPointer));

        // Opening the gift box of level 1 changes tutorial 3's pointer to 9.
        var giftBox = new GiftBoxStateComponent();
        giftBox.Init("1");
        giftBox.State = GiftState.Opened;
        Assert.Equal(9, TutorialData.CurrentPointer);
        // A forced pointer takes precedence over the computed one.
        TutorialData.ForcedPointer = 5;
        Assert.Equal(5, TutorialData.CurrentPointer);
        Select("3");
        TutorialData.AdvanceTutorial();
        Assert.Equal((4, -1), (TutorialData.CurrentTutorial, TutorialData.CurrentPointer));
        // Advancing again with level 3 still selected leaves tutorial 4 in place, as the restart
        // confirms.
        TutorialData.AdvanceTutorial();

        TestGame.Restart(data);
        Assert.Equal(4, TutorialData.CurrentTutorial);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Bike_upgrades_change_the_stats_and_are_saved_restored_and_never_saved_for_bike_0()
    {
        var data = TestGame.Fresh();
        var upgrades = Upgrades(1);
        // Bike 1's base stats. Performance reads 8 of 24 before any upgrade.
        Assert.Equal((22f, 9f, 5.5f, 6.5f), (upgrades.GetTopSpeed(), upgrades.GetAcceleration(), upgrades.GetBrakes(), upgrades.GetJumps()));
        Assert.Equal("Performance: 8 / 24", upgrades.GetPerformaceText());
        int changes = 0;
        upgrades.Subscribe(() => changes++);
        // Upgrade 0 goes to level 2, and the request for level 99 on upgrade 3 is clamped to 4.
        upgrades.SetUpgradeLevel(0, 2);
        upgrades.SetUpgradeLevel(3, 99);
        // Top speed rises from 22 to 26 and performance from 8 to 14. The subscriber fired once
        // for each of the two SetUpgradeLevel calls.
        Assert.Equal((26f, 4, 14, 2), (upgrades.GetTopSpeed(), upgrades.GetJumpsLevel(), upgrades.GetPerformance(), changes));
        // Bike 0 is changed in memory only. The restart reads level 0 back, so bike 0 is never
        // saved.
        Upgrades(0).SetUpgradeLevel(0, 3);
        // Bike 4 stages a restore payload, a null payload does not cancel it, and UseFromRestore
        // applies level 3 to upgrade 1, which survives the restart.
        Upgrades(4).UpdateFromRestore(JSON.Parse("{\"1\":3}"));
        Upgrades(4).UpdateFromRestore(null);
        Upgrades(4).UseFromRestore();

        TestGame.Restart(data);
        Assert.Equal(new[] { 2, 0, 0, 4 }, Enumerable.Range(0, 4).Select(Upgrades(1).GetUpgradeLevel));
        Assert.Equal((0, 3), (Upgrades(0).GetUpgradeLevel(0), Upgrades(4).GetUpgradeLevel(1)));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void The_backup_ID_is_reported_hashed_once_or_why_not()
    {
        TestGame.Fresh();
        // Sets the advertising id, runs a new command twice and joins everything both callbacks
        // reported. A single entry in the result shows the second Execute reported nothing.
        string Run(bool initialised, bool adTracking, string id)
        {
            HostHooks.AdvertisingId(initialised, adTracking, id);
            var command = new GetBackupIDCommand();
            var reports = new List<string>();
            command.SetCallbacks(reports.Add, state => reports.Add(state.ToString()));
            command.Execute();
            command.Execute();
            return string.Join(",", reports);
        }
        var hash = Run(true, true, "ad-1");
        // Success yields 64 lowercase hex characters. The same id gives the same value and a
        // different id gives a different one.
        Assert.Matches("^[0-9a-f]{64}$", hash);
        Assert.Equal(hash, Run(true, true, "ad-1"));
        Assert.NotEqual(hash, Run(true, true, "ad-2"));
        // Each failure reports the name of its state instead of a hash.
        Assert.Equal("NotInitialised", Run(false, true, "ad-1"));
        Assert.Equal("AdTrackinDisabled", Run(true, false, "ad-1"));
        Assert.Equal("Empty", Run(true, true, ""));
    }

    [Fact]
    public void Bezier_passes_its_curve_point_and_ear_clipping_covers_a_concave_polygon_either_way()
    {
        TestGame.Fresh();
        // A quadratic Bezier at t = 0.5 weighs its points 0.25, 0.5 and 0.25, so 0.25·0 + 0.5·2 +
        // 0.25·0 = 1.
        Assert.Equal(1f, Bezier.Curve(0f, 2f, 0f, 0.5f));
        Vector3 from = new Vector3(0, 0, 0), to = new Vector3(4, 0, 0), through = new Vector3(2, 1, 0);
        // (2, 2) is the control point that puts the curve through the given point at t = 0.5:
        // 2·(2, 1) − ((0, 0) + (4, 0))/2 = (4, 2) − (2, 0).
        var control = Bezier.Control(from, to, through);
        Assert.Equal(new Vector3(2, 2, 0), control);
        Assert.Equal(through, Bezier.Curve(from, control, to, 0.5f));

        // An L-shaped hexagon with a reflex corner at (1, 1) and area 2·2 − 1·1 = 3. It is
        // triangulated in both windings.
        var shape = new[] { (0, 0), (2, 0), (2, 1), (1, 1), (1, 2), (0, 2) }.Select(p => new Vector3(p.Item1, p.Item2, 0)).ToArray();
        foreach (var points in new[] { shape, shape.Reverse().ToArray() })
        {
            var indices = Triangulate.Points(points);
            Assert.Equal(12, indices.Length);
            // Four triangles, so 12 indices. All come out with negative signed area whatever the
            // input winding, and together they cover the area of 3.
            var areas = indices.Chunk(3).Select(t => Vector3.Cross(points[t[1]] - points[t[0]], points[t[2]] - points[t[0]]).z / 2).ToList();
            Assert.All(areas, a => Assert.True(a < 0));
            Assert.Equal(3f, areas.Sum(System.Math.Abs), 4);
        }
        // Fewer than three points yield no indices.
        Assert.Empty(Triangulate.Points(new Vector3[2]));
    }
}
