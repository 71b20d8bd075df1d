/*
 * Drives whole races through the test scene. GameScene.StartRace builds a level for a record,
 * HostHooks.Step and GameScene.Ride advance frames, and GameManager.ExecuteCommand sends game
 * commands. Hit calls a trigger message on a component with the collider of a named level child,
 * which is how the tests simulate finishes, crashes and zones without physics contact. Several
 * commands complete over two frames, so the tests assert the in-between state before stepping.
 * Restart with the handle from Fresh reloads the stored data to check what a race saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Looked up by name on every access, so after HardReset it returns the rebuilt level.
    /// </summary>
    internal static Transform Level => GameObject.Find("LevelContainer").transform;
    internal static LevelRecord Regular(string name) => LevelData.Instance.GetLevels()[name];
    /// <summary>
    /// True only while the named effect source under Sounds/Sfx is playing.
    /// </summary>
    internal static bool Playing(string sfx) => GameObject.Find("Sounds").transform.Find("Sfx/" + sfx).GetComponent<AudioSource>().isPlaying;
    internal static bool Shown(GameScreenType screen) => UIManager.GetScreen(screen).gameObject.activeSelf;
    /// <summary>
    /// Calls the named message on the sender's object, passing the collider of the named level
    /// child. This stands in for a physics contact.
    /// </summary>
    internal static void Hit(Component by, string message, string what) => by.SendMessage(message, Level.Find(what).GetComponent<Collider2D>());
    internal static void Finish() => Hit(GameManager.EntityTrigger.transform, "OnTriggerEnter2D", "Finish");
    /// <summary>
    /// Reset finishes on the following frame, so the helper steps once after sending the command.
    /// </summary>
    internal static void Reset() { GameManager.ExecuteCommand(GameCommand.Reset); HostHooks.Step(); }

    /// <summary>What the action writes to the console.</summary>
    internal static string Logged(Action run)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void Regular_race_unlocks_at_its_start_awards_stars_and_coins_once_moves_the_tutorial_only_on_its_level_and_KillLevel_saves_when_paused()
    {
        var data = TestGame.Fresh();
        // Starting a race on level 3 unlocks its successors before the race is finished.
        GameScene.StartRace(Regular("3"));
        Assert.False(Regular("4").IsLocked() || Regular("b1").IsLocked());
        // A second finish trigger is ignored, so the race count rises only once.
        Finish();
        Finish();
        Assert.Equal(1, DataManager.RaceCount);
        // Finishing level 3 leaves the tutorial at 1, since tutorial 1 belongs to level 1.
        Assert.Equal(1, TutorialData.CurrentTutorial);

        GameScene.StartRace(Regular("1"));
        // A touch at the right edge of the screen is held while riding. Ten seconds finish level 1
        // with three stars and ten coins, and move the tutorial on to 2.
        HostHooks.Touch(new Vector2(Screen.width, 0));
        GameScene.Ride(10f);
        Assert.True(GameManager.PlayerState.finished);
        Assert.Equal(3, Regular("1").LevelCollected.BestStars);
        Assert.Equal(10, DataManager.Coins);
        Assert.Equal(2, TutorialData.CurrentTutorial);

        GameScene.StartRace(Regular("b1"));
        Finish();
        // Finishing the side level b1 records it as the last selected button.
        Assert.Equal("b1", LevelData.Instance.LastSelectedButtonID);

        // Killing a paused level removes the level object, clears the initialized flag, restores
        // time scale 1 and still writes the level's cache file.
        GameScene.StartRace(Regular("20"));
        GameManager.ExecuteCommand(GameCommand.PauseOn);
        GameManager.ExecuteCommand(GameCommand.KillLevel);
        HostHooks.Step();
        Assert.Null(GameObject.Find("LevelContainer"));
        Assert.False(GameManager.Initialized);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(File.Exists(DataManager.LevelCacheFilePath + "20.moto"));

        TestGame.Restart(data);
        Assert.False(Regular("4").IsLocked() || Regular("b1").IsLocked());
        Assert.Equal(2, TutorialData.CurrentTutorial);
        Assert.Equal(3, Regular("1").LevelCollected.BestStars);
        // The saved star total after the restart is 3, matching level 1's best.
        Assert.Equal(3, DataManager.Stars);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Multiplayer_race_flags_the_rider_spends_restarts_and_finishes_without_awards()
    {
        TestGame.Fresh();
        GameScene.StartRace(LevelData.Instance.GetMPLevelByName("mp1"));
        // The player's racer flag is green in a multiplayer race.
        Assert.Equal(Color.green, GameManager.PlayerRider.Find("RacerFlag/Flag").GetComponent<SpriteRenderer>().color);
        // A reset after a kill spends one multiplayer restart.
        var restarts = GameManager.MultiPlayerRestarts;
        GameManager.ExecuteCommand(GameCommand.KillBike);
        Reset();
        Assert.Equal(restarts - 1, GameManager.MultiPlayerRestarts);

        // A multiplayer finish only raises the MultiplayerRaces pref. It adds no regular race,
        // sets no tried flag and gives no tutorial progress.
        GameManager.ExecuteCommand(GameCommand.PauseOff);
        Finish();
        Assert.True(GameManager.PlayerState.finished);
        Assert.Equal(1, PlayerPrefs.GetInt("MultiplayerRaces", 0));
        Assert.Equal(0, DataManager.RaceCount);
        Assert.False(LevelData.Instance.GetMPLevelByName("mp1").LevelCollected.Tried);
        Assert.Equal(1, TutorialData.CurrentTutorial);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Special_race_keeps_the_best_distance_from_an_empty_tank_and_the_time_of_a_finish_and_ResetFuel_rides_on()
    {
        var data = TestGame.Fresh();
        var record = LevelSpecialData.Instance.GetLevel(0);
        GameScene.StartRace(record);
        // Riding 29 s, calling ResetFuel and riding 29 s more still leaves the rider alive, so the
        // refill lets the run carry on.
        GameScene.Ride(29f, 0.25f);
        GameManager.ExecuteCommand(GameCommand.ResetFuel);
        GameScene.Ride(29f, 0.25f);
        Assert.False(GameManager.PlayerState.dead);

        // Two more seconds with the right-edge touch held end the run. The best distance is the x
        // position where it stopped, and the body leaves the simulation.
        HostHooks.Touch(new Vector2(Screen.width, 0));
        GameScene.Ride(2f);
        Assert.True(GameManager.PlayerState.dead);
        var crashedAt = GameManager.Player.transform.position.x;
        Assert.True(crashedAt > 1);
        Assert.Equal(crashedAt, record.GetBestDistance(), 3);
        Assert.False(GameManager.Player.GetComponent<Rigidbody2D>().simulated);

        // After the reset the test waits until everything reports ready, unpauses and rides to the
        // end.
        Reset();
        TestGame.StepUntil(() => GameManager.AllReady);
        GameManager.ExecuteCommand(GameCommand.PauseOff);
        GameScene.Ride(10f);
        Assert.True(record.DidFinish());
        // A finish records a distance within 1 of the track length and the elapsed race time. A
        // special race gives no coins, and both values survive the restart.
        Assert.True(record.GetBestDistance() > GameScene.TrackLength - 1);
        Assert.Equal(GameManager.TimeElapsed, record.GetTime(), 3);
        Assert.Equal(0, DataManager.Coins);

        TestGame.Restart(data);
        var saved = LevelSpecialData.Instance.GetLevel(0);
        Assert.True(saved.DidFinish());
        Assert.Equal(record.GetBestDistance(), saved.GetBestDistance(), 3);
        Assert.Equal(record.GetTime(), saved.GetTime(), 3);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void A_crash_shows_and_counts_drowning_does_not_and_Reset_runs_its_second_step_the_next_frame()
    {
        TestGame.Fresh();
        // The build step adds a rock tagged Untagged and a lake tagged WaterZone to the level.
        GameScene.StartRace(Regular("1"), build: level => { GameScene.Trigger(level, "Rock", "Untagged", 50, false); GameScene.Trigger(level, "Lake", "WaterZone", 50); });
        var body = GameManager.Player.transform.Find("Triggers/Collider");
        var sparks = Level.Find("Crash(Clone)/sparks").GetComponent<SpriteRenderer>();
        Assert.False(sparks.enabled);
        // Touching a coin does not kill.
        Hit(body, "OnTriggerEnter2D", "Coin1");
        Assert.False(GameManager.PlayerState.dead);

        HostHooks.Step();
        // The rock kills without drowning. It plays the crash sound, shows the sparks and fills
        // the first achievement's progress.
        Hit(body, "OnTriggerEnter2D", "Rock");
        Assert.True(GameManager.PlayerState.dead);
        Assert.False(GameManager.PlayerState.drowned);
        Assert.True(Playing("BikeCrash") && sparks.enabled);
        Assert.Equal(1f, AchievementLineupManager.data.GetAchievements()[0].Progress);
        // While the rider is dead, input and a frame change neither the race clock nor the body's
        // velocity.
        var time = GameManager.TimeElapsed;
        var speed = GameManager.Player.GetComponent<Rigidbody2D>().velocity;
        HostHooks.Touch(new Vector2(Screen.width, 0));
        HostHooks.Step();
        Assert.Equal(time, GameManager.TimeElapsed);
        Assert.Equal(speed, GameManager.Player.GetComponent<Rigidbody2D>().velocity);
        HostHooks.Touch();

        // Reset runs in two frames. First the loading popup shows while the rider is still dead.
        // On the next frame the crash effects clear, the restart sound plays, and the game stays
        // paused at (0, 0.58).
        GameManager.ExecuteCommand(GameCommand.Reset);
        Assert.True(Shown(GameScreenType.PopupLoading) && GameManager.PlayerState.dead);
        HostHooks.Step();
        Assert.False(Shown(GameScreenType.PopupLoading) || GameManager.PlayerState.dead || sparks.enabled || Playing("BikeCrash"));
        Assert.True(Playing("Restart") && GameManager.GamePaused);
        Assert.Equal(new Vector2(0, 0.58f), (Vector2)GameManager.Player.transform.position);

        GameManager.ExecuteCommand(GameCommand.PauseOff);
        // Drowning sets both dead and drowned but gives no crash sound and no sparks, and the
        // achievement stays at 1.
        Hit(body, "OnTriggerEnter2D", "Lake");
        Assert.True(GameManager.PlayerState.dead && GameManager.PlayerState.drowned);
        Assert.False(Playing("BikeCrash") || sparks.enabled);
        Assert.Equal(1f, AchievementLineupManager.data.GetAchievements()[0].Progress);

        // HardReset builds a new level object, so the transform taken before differs from the
        // current one.
        var level = Level;
        GameManager.ExecuteCommand(GameCommand.HardReset);
        TestGame.StepUntil(() => GameManager.AllReady);
        Assert.NotSame(level, Level);
        Assert.False(GameManager.PlayerState.dead || GameManager.PlayerState.drowned);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Falling_below_the_level_kills_even_an_invincible_bike_flying_above_does_not_and_KillBike_always_kills()
    {
        TestGame.Fresh();
        GameScene.StartRace(Regular("1"), build: level => GameScene.Trigger(level, "Rock", "Untagged", 50, false));
        // With invincibility active, a rock hit does not kill, and neither does flying high above
        // the level.
        BoostManager.ActivateBoost("invincibility", true);
        Hit(GameManager.Player.transform.Find("Triggers/Collider"), "OnTriggerEnter2D", "Rock");
        GameManager.Player.transform.position = new Vector3(50, 30, 0);
        HostHooks.Step();
        Assert.False(GameManager.PlayerState.dead || Shown(GameScreenType.PopupLoading));

        // Dropping below the level kills even an invincible bike, starting a reset that finishes
        // on the next frame.
        GameManager.Player.transform.position = new Vector3(50, -30, 0);
        HostHooks.Step();
        Assert.True(GameManager.PlayerState.dead && Shown(GameScreenType.PopupLoading) && Shown(GameScreenType.PreGame));
        HostHooks.Step();
        Assert.False(GameManager.PlayerState.dead || Shown(GameScreenType.PopupLoading));
        // Before PauseOff is sent, putting the bike below the level again does not kill it.
        GameManager.Player.transform.position = new Vector3(50, -30, 0);
        HostHooks.Step();
        Assert.False(GameManager.PlayerState.dead);

        GameManager.Player.transform.position = Vector3.zero;
        GameManager.ExecuteCommand(GameCommand.PauseOff);
        BoostManager.ActivateBoost("invincibility", true);
        // KillBike kills despite invincibility.
        GameManager.ExecuteCommand(GameCommand.KillBike);
        Assert.True(GameManager.PlayerState.dead);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void The_crash_sequence_switches_the_glitch_and_its_end_or_a_death_zone_after_death_restarts()
    {
        TestGame.Fresh();
        GameScene.StartRace(Regular("1"), build: level =>
        {
            // Adds a trigger-collider ragdoll under the bike and a DeathZone pit.
            var ragdoll = GameScene.Child(level.transform.Find("Bike").gameObject, "Ragdoll");
            ragdoll.AddComponent<Collider2D>().isTrigger = true;
            ragdoll.AddComponent<RagdollEntityTrigger>();
            GameScene.Trigger(level, "Pit", "DeathZone", 50);
        });
        // The overlay stays inactive until the crash overlay field is set, so its components are
        // enabled with the field already in place.
        var overlay = new GameObject("CrashOverlay");
        overlay.SetActive(false);
        var events = overlay.AddComponent<CrashOverlayBehaviour>();
        HostHooks.SetField(overlay.AddComponent<CrashBehaviour>(), "crashOverlay", events);
        overlay.SetActive(true);
        var glitch = Camera.main.GetComponent<GlitchEffect>();
        // 0 then 7 leaves the glitch off, and 1 then 7 leaves it on, so 7 changes nothing either
        // way.
        events.EnableGlitch(0);
        events.EnableGlitch(7);
        Assert.False(glitch.enabled);
        events.EnableGlitch(1);
        events.EnableGlitch(7);
        Assert.True(glitch.enabled);

        // After a kill, event 2 shows the pre-game screen and the loading popup, and the next
        // frame completes the reset.
        GameManager.ExecuteCommand(GameCommand.KillBike);
        events.EnableGlitch(2);
        Assert.True(Shown(GameScreenType.PreGame) && Shown(GameScreenType.PopupLoading));
        HostHooks.Step();
        Assert.False(GameManager.PlayerState.dead || Shown(GameScreenType.PopupLoading));

        var ragdoll = GameManager.Player.transform.Find("Ragdoll").GetComponent<RagdollEntityTrigger>();
        // A ragdoll hitting the pit while the rider lives is ignored. Once KillBike has run, the
        // same hit starts a restart.
        GameManager.ExecuteCommand(GameCommand.PauseOff);
        Hit(ragdoll, "OnTriggerEnter2D", "Pit");
        Assert.False(Shown(GameScreenType.PopupLoading));
        GameManager.ExecuteCommand(GameCommand.KillBike);
        Hit(ragdoll, "OnTriggerEnter2D", "Pit");
        Assert.True(Shown(GameScreenType.PopupLoading));
        HostHooks.Step();
        Assert.False(GameManager.PlayerState.dead);

        // Disabling the ragdoll collider while inside the pit clears its recorded tag on the next
        // frame.
        Hit(ragdoll, "OnTriggerEnter2D", "Pit");
        ragdoll.GetComponent<Collider2D>().enabled = false;
        HostHooks.Step();
        Assert.Equal("", ragdoll.collTag);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Pause_stops_controls_timer_and_AI_animators_follow_it_bullet_time_restores_the_step_checkpoints_and_AI_finishes_count()
    {
        TestGame.Fresh();
        GameScene.StartRace(Regular("1"), build: level =>
        {
            // Builds two AI bikes with the tag, components and child paths the assertions below
            // expect, each with a finish-capable entity trigger.
            foreach (var name in new[] { "AI1", "AI2" })
            {
                var ai = GameScene.Child(level, name);
                ai.tag = "AI";
                ai.AddComponent<Rigidbody2D>();
                ai.AddComponent<BikeStateData>();
                ai.AddComponent<BikeControl>();
                ai.AddComponent<BikeInputFile>();
                var visuals = GameScene.Child(ai, "Visuals");
                visuals.AddComponent<RiderAnimationControl>();
                GameScene.Child(visuals, "Char").AddComponent<Animator>();
                var trigger = GameScene.Child(GameScene.Child(ai, "Triggers"), "entity_trigger");
                trigger.AddComponent<Collider2D>().isTrigger = true;
                trigger.AddComponent<BikeEntityTrigger>();
            }
            // The finish flag animator starts disabled, so an AI finish can be seen turning it on.
            level.transform.Find("FinishLine/Flag/animation").GetComponent<Animator>().enabled = false;
        });
        var ais = GameManager.Ais;
        var animators = ais.Select(ai => ai.transform.Find("Visuals/Char").GetComponent<Animator>())
            .Append(GameManager.PlayerRider.GetComponent<Animator>()).ToArray();
        Assert.Equal(2, ais.Length);
        // All animators run on unscaled time at race start. After PauseOn they switch to Normal.
        Assert.All(animators, a => Assert.Equal(AnimatorUpdateMode.UnscaledTime, a.updateMode));

        HostHooks.Touch(new Vector2(Screen.width, 0));
        GameScene.Ride(3f);
        // The first checkpoint time falls between 0.5 s and the current race time. After a reset
        // it goes back to -1.
        Assert.InRange(GameManager.timecheckpoints[0], 0.5f, GameManager.TimeElapsed);
        // An AI finish records the current race time for the opponent, hides that AI's flag,
        // leaves the other AI's flag shown and starts the finish flag animation.
        Hit(ais[0].transform.Find("Triggers/entity_trigger"), "OnTriggerEnter2D", "Finish");
        Assert.Equal(GameManager.TimeElapsed, MultiplayerManager.CurrentOpponent.Time);
        Assert.False(ais[0].transform.Find("Visuals/AIFlag").gameObject.activeSelf);
        Assert.True(ais[1].transform.Find("Visuals/AIFlag").gameObject.activeSelf);
        Assert.True(Level.Find("FinishLine/Flag/animation").GetComponent<Animator>().enabled);

        // Pausing sets time scale 0 and disables player and AI control and the player's physics
        // body.
        GameManager.ExecuteCommand(GameCommand.TogglePause);
        var time = GameManager.TimeElapsed;
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameManager.PlayerControl.enabled || GameManager.Player.GetComponent<BikeInputDevice>().enabled);
        Assert.False(GameManager.Player.GetComponent<Rigidbody2D>().simulated);
        Assert.DoesNotContain(ais, ai => ai.GetComponent<BikeControl>().enabled || ai.GetComponent<BikeInputFile>().enabled);
        // Bullet time sets scale 0.25 and fixed step 0.005, and turning it off restores 1 and
        // 0.02. Riding while still paused does not move the race clock.
        GameManager.ExecuteCommand(GameCommand.BulletTimeOn);
        Assert.Equal((0.25f, 0.005f), (Time.timeScale, Time.fixedDeltaTime));
        GameScene.Ride(0.5f);
        Assert.Equal(time, GameManager.TimeElapsed);
        GameManager.ExecuteCommand(GameCommand.BulletTimeOff);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));

        GameManager.ExecuteCommand(GameCommand.PauseOn);
        Assert.All(animators, a => Assert.Equal(AnimatorUpdateMode.Normal, a.updateMode));
        // Unpausing brings back player and AI control, and the race clock moves on again.
        GameManager.ExecuteCommand(GameCommand.TogglePause);
        Assert.True(GameManager.PlayerControl.enabled && ais[1].GetComponent<BikeInputFile>().enabled);
        GameScene.Ride(0.5f);
        Assert.True(GameManager.TimeElapsed > time);
        Finish();
        // The second AI finishing after the player leaves the opponent time recorded from the
        // first AI unchanged.
        Hit(ais[1].transform.Find("Triggers/entity_trigger"), "OnTriggerEnter2D", "Finish");
        Assert.Equal(time, MultiplayerManager.CurrentOpponent.Time);

        Reset();
        Assert.Equal(-1f, GameManager.timecheckpoints[0]);
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Settings_toggles_persist_music_and_sfx_stop_their_sounds_HD_takes_two_steps_and_control_follows_the_tilt()
    {
        var data = TestGame.Fresh();
        // A music source is added under Ambience. Turning music off stops and blocks the theme
        // while effects keep playing.
        var music = GameScene.Child(GameScene.Child(GameObject.Find("Sounds"), "Ambience"), "Theme").AddComponent<AudioSource>();
        SoundManager.Play("Theme");
        SoundManager.Play("Coin");
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsMusic);
        SoundManager.Play("Theme");
        Assert.False(music.isPlaying);
        Assert.True(Playing("Coin"));
        // Turning sfx off stops the playing effect, and later effects stay silent.
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsSfx);
        Assert.False(Playing("Coin"));
        SoundManager.Play("Coin");
        Assert.False(Playing("Coin"));

        // The HD toggle takes two frames. First the popup shows with HD reported on and quality 2.
        // The next frame hides the popup, reports HD off and sets quality 0.
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsHD);
        Assert.True(Shown(GameScreenType.PopupLoading) && SettingsManager.data.GetHD());
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        HostHooks.Step();
        Assert.False(Shown(GameScreenType.PopupLoading) || SettingsManager.data.GetHD());
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsControl);
        GameManager.ExecuteCommand(GameCommand.ToggleSingleplayerGhost);

        // The toggled settings survive the restart, and the ghost pref reads 0 despite its default
        // of 1.
        TestGame.Restart(data);
        Assert.False(SettingsManager.data.GetMusic() || SettingsManager.data.GetSfx() || SettingsManager.data.GetHD());
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("SettingsSPGhost", 1));
        GameScene.StartRace(Regular("1"));
        // Tilt reaches the player control on the next frame.
        HostHooks.Tilt(new Vector3(0.5f, 0, 0));
        HostHooks.Step();
        Assert.Equal(0.5f, GameManager.PlayerControl.InputAccelerometerX);
        // ResetPlayerData brings the quality level back to 2.
        GameManager.ExecuteCommand(GameCommand.ResetPlayerData);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Developer_commands_give_coins_boosts_and_unlocks_the_toggle_follows_and_ResetPlayerData_clears_all()
    {
        var data = TestGame.Fresh();
        var toggle = new GameObject("DevToggle").AddComponent<Toggle>();
        toggle.gameObject.AddComponent<DevToggleBehaviour>();
        var changes = 0;
        // Counts toggle changes so the test can show the toggle switched exactly once.
        toggle.onValueChanged.AddListener(_ => changes++);
        GameManager.ExecuteCommand(GameCommand.ToggleDevelopmentMode);
        // The dev toggle follows development mode only after two frames.
        HostHooks.Step();
        HostHooks.Step();
        Assert.True(toggle.isOn);
        Assert.Equal(1, changes);
        // Entering development mode grants 1000000 coins and 13 invincibility boosts, and marks
        // the fuel boost discovered.
        Assert.Equal(1000000, DataManager.Coins);
        Assert.Equal(13, DataManager.Boosts["invincibility"].Number);
        Assert.True(DataManager.Boosts["fuel"].Discovered);
        GameManager.ExecuteCommand(GameCommand.ToggleDevelopmentMode);
        HostHooks.Step();
        Assert.False(toggle.isOn);
        // Free coins add 2500: 1000000 becomes 1002500.
        GameManager.ExecuteCommand(GameCommand.GiveFreeCoins);
        Assert.Equal(1002500, DataManager.Coins);

        // DevSwag sets coins to 5000000, and the restart shows every level and bike unlocked.
        GameManager.ExecuteCommand(GameCommand.DevSwag);
        Assert.Equal(5000000, DataManager.Coins);
        TestGame.Restart(data);
        Assert.DoesNotContain(LevelData.Instance.GetLevels().Values, l => l.IsLocked());
        Assert.DoesNotContain(BikeData.Instance.GetAllBikeArray(), b => b.IsLocked());

        GameManager.ExecuteCommand(GameCommand.ToggleDevelopmentMode);
        // ResetPlayerData turns development mode off, zeroes coins and boosts, and relocks level 2
        // and at least one bike. The relock survives a restart.
        GameManager.ExecuteCommand(GameCommand.ResetPlayerData);
        Assert.False(GameManager.DevelopmentMode);
        Assert.Equal(0, DataManager.Coins);
        Assert.Equal(0, DataManager.Boosts["ice"].Number);
        Assert.True(Regular("2").IsLocked());
        Assert.Contains(BikeData.Instance.GetAllBikeArray(), b => b.IsLocked());
        TestGame.Restart(data);
        Assert.True(Regular("2").IsLocked());
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Links_open_their_pages_and_the_rating_answers_close_the_popup_and_are_kept()
    {
        var data = TestGame.Fresh();
        const string Store = "market://details?id=com.example.bikegame";
        // Each link command is checked by the OpenURL line it writes to the console. Both store
        // commands open the same page.
        foreach (var (link, page) in new[] { (GameCommand.SettingsGoToSupportPage, "http://www.bikegame.example/support"), (GameCommand.ShowMoreGames, "http://www.gamestudio.example/games.html"),
            (GameCommand.OpenFBPage, "https://www.facebook.com/BikeGamePage"), (GameCommand.GoToPrivacy, "http://bikegame.example/privacy/"), (GameCommand.DownloadLatestVersion, Store), (GameCommand.Rate, Store) })
            Assert.Equal("OpenURL: " + page, Logged(() => GameManager.ExecuteCommand(link)).Trim());

        var popup = UIManager.GetScreen(GameScreenType.PopupRateUs).gameObject;
        // The Rate command in the loop above already marked the game as rated.
        Assert.True(DataManager.HasRatedUs);
        DataManager.HasRatedUs = false;
        popup.SetActive(true);
        // Rate later closes the popup without marking the game rated, and rate no closes it too.
        GameManager.ExecuteCommand(GameCommand.RateMeLater);
        Assert.False(popup.activeSelf || DataManager.HasRatedUs);
        popup.SetActive(true);
        GameManager.ExecuteCommand(GameCommand.RateMeNo);
        Assert.False(popup.activeSelf);
        GameManager.ExecuteCommand(GameCommand.AcceptPrivacy);

        TestGame.Restart(data);
        // Rated, privacy accepted and a rate prompt count of 1 are all kept across the restart.
        Assert.True(DataManager.HasRatedUs && DataManager.AcceptedPrivacy);
        Assert.Equal(1, DataManager.RateUsShowCount);
        Assert.Empty(HostHooks.Errors);
    }
}
