/*
 * Tests online features against the test game's simulated services. These cover backup upload and
 * restore across restarts in different data folders, social log-in and sharing commands, the
 * special-level button and the special leaderboard screen. The UI is built in code. Field creates
 * a child named after a private field and assigns the new component to that field, so Part and
 * Click can later reach it by that name. Objects are created inactive and switched on only after
 * they are wired, so their startup code sees every field set. Each test ends by asserting that
 * HostHooks logged no errors.
 */
using System;
using System.IO;
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// The placeholder picture given to leaderboard entries. Rows treats any other sprite as a
    /// loaded picture.
    /// </summary>
    private static readonly Sprite Default = new Sprite();

    private static T Part<T>(GameObject root, string path) => root.transform.Find(path).GetComponent<T>();

    private static void Click(GameObject root, string path) => Part<Button>(root, path).onClick.Invoke();

    /// <summary>A component on a new child, put in the owner's field of the same name.</summary>
    private static T Field<T>(Component owner, string field) where T : Component
    {
        // The child takes the field's name, so a path built from field names finds it again
        // through Part.
        var part = GameScene.Child(owner.gameObject, field).AddComponent<T>();
        HostHooks.SetField(owner, field, part);
        return part;
    }

    [Fact]
    public void Backup_is_sent_when_due_or_forced_and_only_a_fresh_install_restores_it_with_the_purchases()
    {
        // data is the fresh game's folder. A restart in data plus a suffix is a new install, while
        // a restart in data itself is the same install.
        var data = TestGame.Fresh();
        LevelData.Instance.GetLevels()["6"].Unlock();
        LevelData.Instance.GetLevels()["6"].Save();
        TrickData.Instance.GetTrickByIndex(1).SetLock(false);
        TrickData.Instance.GetTrickByIndex(1).Save();
        BikeData.Instance.GetBikeByID(1).BikeUpgrades.SetUpgradeLevel(0, 2);
        HostHooks.Step();
        // Right after the change the backup is not yet due, so the new install still finds level 6
        // locked.
        TestGame.Restart(data + "b");
        Assert.True(LevelData.Instance.GetLevels()["6"].IsLocked());

        TestGame.Restart(data);
        // After 301 seconds the backup is due and is sent. The "b" folder is no longer new,
        // though, so it keeps its own trick and still does not restore level 6.
        HostHooks.Step(301f);
        TestGame.Restart(data + "b");
        TrickData.Instance.GetTrickByIndex(3).SetLock(false);
        TrickData.Instance.GetTrickByIndex(3).Save();
        TestGame.Restart(data + "b");
        Assert.True(LevelData.Instance.GetLevels()["6"].IsLocked());
        Assert.False(TrickData.Instance.GetTrickByIndex(3).IsLocked());
        // Only the untouched "c" folder restores the backup, including the level, the trick and
        // upgrade level 2.
        TestGame.Restart(data + "c");
        Assert.False(LevelData.Instance.GetLevels()["6"].IsLocked());
        Assert.False(TrickData.Instance.GetTrickByIndex(1).IsLocked());
        Assert.Equal(2, BikeData.Instance.GetBikeByID(1).BikeUpgrades.GetUpgradeLevel(0));

        BikeData.Instance.GetBikeByID(1).BikeUpgrades.SetUpgradeLevel(0, 3);
        // Forcing the backup sends upgrade level 3 at once. The original folder still reads 2,
        // while the new "d" install restores 3.
        BackupData.Instance.ForceBackup = true;
        HostHooks.Step();
        TestGame.Restart(data);
        Assert.Equal(2, BikeData.Instance.GetBikeByID(1).BikeUpgrades.GetUpgradeLevel(0));
        TestGame.Restart(data + "d");
        Assert.Equal(3, BikeData.Instance.GetBikeByID(1).BikeUpgrades.GetUpgradeLevel(0));

        var promo = new GameObject("Promo");
        // The promo stays inactive until its exit button is set.
        promo.SetActive(false);
        promo.AddComponent<PromoBehaviour>().ExitButton = new GameObject("Exit");
        promo.SetActive(true);
        StoreBilling.PaysPurchases = true;
        // With billing set to pay, the purchase completes within two steps. The new "e" install
        // then restores its coins, bike, promos and bought flag.
        Startup.InAppPurchaseController.PurchaseConsumable("co.dalvonor.fearless.offer01");
        HostHooks.Step();
        HostHooks.Step();
        TestGame.Restart(data + "e");
        Assert.Equal(25000, DataManager.Coins);
        Assert.False(BikeData.Instance.GetBikeByID(4).IsLocked());
        Assert.Equal(5, PromoRecord.AvailablePromoCount);
        Assert.True(DataManager.HasBoughtAnything);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Facebook_button_and_social_commands_follow_the_log_in()
    {
        var data = TestGame.Fresh();
        // Without a race, SaveGameMP leaves no last save name.
        GameManager.SaveGameMP();
        Assert.Null(GameManager.MpLastSaveGameName);

        var fb = new GameObject("FB");
        fb.SetActive(false);
        fb.AddComponent<Button>();
        var text = GameScene.Child(fb, "Text").AddComponent<Text>();
        fb.AddComponent<FacebookButtonBehaviour>();
        fb.SetActive(true);
        Assert.Equal("Log in", text.text);
        // An empty path makes Part find the button on the root itself. The first click logs in,
        // sets the ID to mp1 and flips the label.
        Click(fb, "");
        Assert.True(MultiplayerManager.HasFB);
        Assert.Equal(("Log out", "mp1"), (text.text, MultiplayerManager.MPID));
        GameManager.ExecuteCommand(GameCommand.SettingsFBLogOut);
        Assert.Equal("Log in", text.text);
        GameManager.ExecuteCommand(GameCommand.FBLogin);
        Assert.Equal("Log out", text.text);
        Click(fb, "");
        Assert.False(MultiplayerManager.HasFB);
        Assert.Equal("Log in", text.text);

        // These share commands are run only to check that they log no errors.
        foreach (var c in new[] { GameCommand.ShareFB, GameCommand.ShareFBNewTrackRecord, GameCommand.ShareFBNewCharacterUnlocked })
            GameManager.ExecuteCommand(c);
        Assert.Equal("OpenURL: https://twitter.com/intent/tweet?text=I%27m%20racing%20bikes%21%20Can%20you%20beat%20my%20times%3F&url=https%3A%2F%2Fwww.facebook.com%2FBikeGamePage",
            RaceTests.Logged(() => GameManager.ExecuteCommand(GameCommand.ShareTwitter)).Trim());
        // The invite log line is asserted only while the debug flag is on. The flag is turned off
        // again right after.
        HostHooks.DebugBuild = true;
        Assert.Contains("FB invite sent: True", RaceTests.Logged(() => GameManager.ExecuteCommand(GameCommand.InviteFBFriends)));
        HostHooks.DebugBuild = false;
        Assert.Equal(0, DataManager.Coins);
        // Together the two share-for-coins commands raise coins from 0 to 15000.
        GameManager.ExecuteCommand(GameCommand.ShareToFacebookForFreeCoins);
        GameManager.ExecuteCommand(GameCommand.ShareToTwitterForFreeCoins);
        Assert.Equal(15000, DataManager.Coins);

        MultiplayerManager.CurrentOpponent.Time = 12f;
        GameManager.ExecuteCommand(GameCommand.MultiplayerQuit);
        Assert.Equal(0f, MultiplayerManager.CurrentOpponent.Time);
        // The first SaveGameSP is left in the command queue, and a second call empties it again.
        GameManager.ExecuteCommand(GameCommand.SaveGameSP);
        Assert.Equal(GameCommand.SaveGameSP, Assert.Single(GameManager.CommandQueue));
        GameManager.ExecuteCommand(GameCommand.SaveGameSP);
        Assert.Empty(GameManager.CommandQueue);

        GameScene.StartRace(LevelData.Instance.GetLevels()["1"]);
        // Half a second of riding gives the multiplayer save something to record. The save name
        // starts with the current ID, which changes from mp1 to the log-in ID after FBLogin.
        GameScene.Ride(0.5f);
        GameManager.SaveGameMP();
        Assert.StartsWith("mp1_", GameManager.MpLastSaveGameName);
        GameManager.ExecuteCommand(GameCommand.FBLogin);
        GameManager.SaveGameMP();
        Assert.StartsWith("100000000000001_", GameManager.MpLastSaveGameName);
        // The saved ghost is a .moto file under the data folder's Ghosts directory, and its JSON
        // includes a totalFrameCount field.
        Assert.Contains("\"totalFrameCount\":", File.ReadAllText(Path.Combine(data, "Ghosts", GameManager.MpLastSaveGameName + ".moto")));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Special_level_button_shows_the_level_buys_it_with_coins_and_opens_its_race_and_board()
    {
        var data = TestGame.Fresh();
        var level = LevelSpecialData.Instance.GetLevel(1);
        // A distance of 12.6 is shown rounded, as "Distance: 13 m".
        level.SetDistance(12.6f);
        var go = new GameObject("SpecialLevel");
        go.SetActive(false);
        var button = go.AddComponent<SpecialLevelButtonBehaviour>();
        foreach (var f in new[] { "_raceButton", "_leaderboardButton", "_unlockButton" })
            Field<Button>(button, f);
        foreach (var f in new[] { "_nameText", "_bestText", "_priceText" })
            Field<Text>(button, f);
        var locked = GameScene.Child(go, "Locked");
        var unlocked = GameScene.Child(go, "Unlocked");
        HostHooks.SetField(button, "_lockedPanel", locked);
        HostHooks.SetField(button, "_unlockedPanel", unlocked);
        go.SetActive(true);
        button.Init(level);
        Assert.Equal(new[] { "Tokyo Marathon", "Distance: 13 m", "5000" },
            new[] { "_nameText", "_bestText", "_priceText" }.Select(f => Part<Text>(go, f).text));
        Assert.True(locked.activeSelf && !unlocked.activeSelf);

        // With no coins, the unlock click changes nothing. With 6000 coins, the 5000 price leaves
        // 1000.
        Click(go, "_unlockButton");
        Assert.False(level.IsUnlocked());
        DataManager.Coins = 6000;
        Click(go, "_unlockButton");
        Assert.True(level.IsUnlocked() && !locked.activeSelf && unlocked.activeSelf);
        Assert.Equal(1000, DataManager.Coins);

        LevelsSpecialRecord asked = null;
        button.LeaderboardPress += l => asked = l;
        Click(go, "_leaderboardButton");
        Assert.Same(level, asked);
        // The special levels screen is shown first, so the race button's switch to the garage can
        // be seen.
        UIManager.SwitchScreen(GameScreenType.SpecialLevels);
        Click(go, "_raceButton");
        Assert.Same(level, LevelLineupManager.GetSelected());
        Assert.True(RaceTests.Shown(GameScreenType.Garage) && !RaceTests.Shown(GameScreenType.SpecialLevels));
        Assert.Empty(HostHooks.Errors);

        // The unlock was saved, so it survives a restart in the same data folder.
        TestGame.Restart(data);
        Assert.True(LevelSpecialData.Instance.GetLevel(1).IsUnlocked());
    }

    /// <summary>The leaderboard screen as the editor holds it, awake: rows come from a registered cell prefab.</summary>
    private static SpecialLeaderboardMainBehaviour Leaderboards()
    {
        // The cell prefab's scroll index callback points at its entry behaviour. Each list row is
        // built from this prefab.
        var cell = GameScene.Prefab("Cell");
        var entry = cell.AddComponent<SpecialLeaderboardEntryBehaviour>();
        HostHooks.SetField(cell.AddComponent<SpecialLeaderboardScrollIndexCallback>(), "_entryBehaviour", entry);
        HostHooks.SetField(entry, "_defaultPlayerImage", Default);
        foreach (var f in new[] { "_highlightImage", "_pictureImage" })
            Field<Image>(entry, f);
        foreach (var f in new[] { "_positionText", "_nameText", "_score" })
            Field<Text>(entry, f);

        // The screen stays inactive until every field it uses is filled.
        var main = new GameObject("SpecialLeaderboard");
        main.SetActive(false);
        var screen = main.AddComponent<SpecialLeaderboardMainBehaviour>();
        var boards = Field<SpecialLeaderbordsBehaviour>(screen, "_leaderbords");
        Field<Text>(screen, "_levelText");
        Field<Button>(screen, "_prevBtn");
        Field<Button>(screen, "_nextBtn");
        Field<Text>(boards, "_yourPosition");
        Field<Toggle>(boards, "_globalToggle");
        Field<Toggle>(boards, "_localToggle");
        var tab = Field<SpecialLeaderboardTabBehaviour>(boards, "_leaderboard");
        // The scroll rect builds rows under the Content child, which is where Rows reads them.
        var scroll = tab.loopVerticalScrollRect = tab.gameObject.AddComponent<LoopVerticalScrollRect>();
        scroll.cellPrefab = cell;
        scroll.content = GameScene.Child(tab.gameObject, "Content").AddComponent<RectTransform>();
        main.SetActive(true);
        return screen;
    }

    /// <summary>The shown rows: rank, name, score, "*" on the player's own row, "+" with a loaded picture.</summary>
    private static string[] Rows(GameObject main) =>
        main.transform.Find("_leaderbords/_leaderboard/Content").Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => string.Join(" ", new[] { "_positionText", "_nameText", "_score" }.Select(f => Part<Text>(t.gameObject, f).text))
                + (Part<Image>(t.gameObject, "_highlightImage").enabled ? " *" : "")
                + (Part<Image>(t.gameObject, "_pictureImage").sprite != Default ? " +" : "")).ToArray();

    [Fact]
    public void Special_leaderboard_shows_the_sample_list_then_the_servers_cached_for_a_minute()
    {
        TestGame.Fresh();
        var levels = LevelSpecialData.Instance.GetList().ToArray();
        var screen = Leaderboards();
        var main = screen.gameObject;
        // The next button is set before the first level is selected. As the first level has no
        // previous one, the previous button stays hidden.
        screen.SetNextButton(levels[1]);
        screen.SetSelectedLevel(levels[0]);
        Assert.Equal("Desert Endurance", Part<Text>(main, "_levelText").text);
        Assert.True(main.transform.Find("_nextBtn").gameObject.activeSelf);
        Assert.False(main.transform.Find("_prevBtn").gameObject.activeSelf);
        var rows = Rows(main);
        // The sample list has 100 rows, with the player's highlighted row at rank 25. Scores show
        // either a time or a distance.
        Assert.Equal(100, rows.Length);
        Assert.Equal(new[] { "1 Dummy_1 8.27s", "25 Dummy_25 8.27s *", "52 Dummy_52 9 m" }, new[] { rows[0], rows[24], rows[51] });
        var rank = Part<Text>(main, "_leaderbords/_yourPosition");
        Assert.Equal("25", rank.text);

        // After log-in, the player's distance of 150 is listed next to the posted rival score. The
        // player's row shows the loaded picture.
        MultiplayerManager.FBConnect();
        levels[0].SetDistance(150f);
        GameServer.PostSpecialScore("s1", "rival", "", 30f, 400f);
        var global = Part<Toggle>(main, "_leaderbords/_globalToggle");
        global.isOn = true;
        Assert.Equal(new[] { "1 rival 30.00s", "2 mp1 150 m * +" }, Rows(main));
        Assert.Equal("2", rank.text);

        // The new "ace" score does not appear after toggling off and on, because the cached global
        // list is reused.
        GameServer.PostSpecialScore("s1", "ace", "", 20f, 400f);
        global.isOn = false;
        global.isOn = true;
        Assert.Equal(2, Rows(main).Length);
        // Moving the cache time 61 seconds back puts it past the one-minute limit, so the next
        // toggle fetches the list again and the player drops to rank 3.
        HostHooks.SetField(SpecialLeaderboardList.Instance.Get("s1", LeaderboardTypes.GLOBAL), "_lastTime", DateTime.Now.AddSeconds(-61));
        global.isOn = false;
        global.isOn = true;
        Assert.Equal(new[] { "1 ace 20.00s", "2 rival 30.00s", "3 mp1 150 m * +" }, Rows(main));
        Assert.Equal("3", rank.text);

        LevelsSpecialRecord asked = null;
        screen.SetUpListener(l => asked = l);
        // The previous button on the first level gives the listener nothing, while the next button
        // passes the second level.
        Click(main, "_prevBtn");
        Assert.Null(asked);
        Click(main, "_nextBtn");
        Assert.Same(levels[1], asked);
        Assert.Empty(HostHooks.Errors);
    }
}
