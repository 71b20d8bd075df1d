/*
 * Runs level objects through full races in the test game and checks what they do. Each test starts
 * a fresh game and builds or loads level 1 through GameScene. It then sends trigger, collision and
 * reset messages to the objects, checks particles, transforms, player state and reported states,
 * and finally asserts that HostHooks logged no errors. DirtBike is the build callback for the
 * first test. It registers a location record before the race looks it up, and it gives the level's
 * bike two wheels plus three tagged zones. The crate test finishes a short ridden race first, so
 * there is a coin count to display.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RaceTests;

public class LevelObjectTests
{
    /// <summary>Level 1's location (dirt and smoke emitters, a setting a track zone told by its emission rate) and a bike with wheels and dirt.</summary>
    private static void DirtBike(GameObject level)
    {
        // Each of the four track zones uses its emission rate as a label, so an emitter's
        // rateOverDistance shows which zone set it. Zone order matters: the first zone (rate 5) is
        // the one the wheels show outside any zone, while mud and the lake bring 7 and 3.
        var location = ScriptableObject.CreateInstance<LocationRecord>();
        foreach (var rate in new[] { 5f, 3f, 7f, 9f })
        {
            var zone = new ParticleSettingsForTrackZones();
            zone.dirtSettings.EmissionRate = zone.smokeSettings.EmissionRate = rate;
            // Only the rate-3 zone disables dirt. This is why the lake check expects DirtRear to
            // take rate 3 while not playing, and SmokeRear to play.
            zone.dirtSettings.Disabled = rate == 3f;
            location.TrackZones.Add(zone);
        }
        // The emitter prefabs load in the same order as the tuple assignment below, so e[0]
        // through e[3] land on the matching location fields.
        var e = new[] { "DirtFront", "DirtRear", "SmokeFront", "SmokeRear" }.Select(name => GameScene.Prefab("Particles/" + name, typeof(ParticleSystem))).ToArray();
        (location.DirtFront, location.DirtRear, location.SmokeFront, location.SmokeRear) = (e[0], e[1], e[2], e[3]);
        // The record is registered under level 1's location path, so the race loading that
        // location receives these zones and emitters.
        HostHooks.RegisterAsset("Locations/" + Regular("1").GetLocation(), location);

        // The build callback gets the already built level, so the Bike child exists here, but its
        // dirt behaviour and wheels do not yet.
        var bike = level.transform.Find("Bike").gameObject;
        var dirt = bike.AddComponent<BikeDirtBehaviour>();
        GameScene.Child(bike, "Smoke");
        // The front wheel sits at x = 1 and the rear wheel at x = -1, both half a unit below the
        // bike.
        foreach (var (name, x) in new[] { ("WheelFront", 1f), ("WheelRear", -1f) })
        {
            var wheel = GameScene.Child(bike, name);
            wheel.transform.localPosition = new Vector3(x, -0.5f, 0);
            wheel.AddComponent<BikeWheelCollider>();
            // The test sends its zone trigger messages to each wheel's entity_trigger child, which
            // carries a trigger collider.
            var trigger = GameScene.Child(wheel, "entity_trigger");
            trigger.AddComponent<Collider2D>().isTrigger = true;
            trigger.AddComponent<BikeWheelEntityTrigger>();
        }
        (dirt.WheelFrontTransform, dirt.WheelRearTransform) = (bike.transform.Find("WheelFront"), bike.transform.Find("WheelRear"));
        GameScene.Trigger(level, "Mud", "MudZone", 50);
        GameScene.Trigger(level, "Lake", "WaterZone", 50);
        // The jump is tagged Ramp and is built with the extra false argument. The contact checks
        // below expect ramp contacts not to move dirt.
        GameScene.Trigger(level, "Jump", "Ramp", 50, false);
    }

    [Fact]
    public void Dirt_takes_the_zone_of_each_wheel_moves_to_its_contacts_and_stops_on_reset_and_is_off_without_HD()
    {
        TestGame.Fresh();
        GameScene.StartRace(Regular("1"), build: DirtBike);
        var bike = GameManager.Player.transform;
        // Emitters lists the Smoke children whose names start with the pool name. An empty pool
        // name matches every emitter.
        ParticleSystem[] Emitters(string pool) => bike.Find("Smoke").Cast<Transform>().Where(t => t.name.StartsWith(pool)).Select(t => t.GetComponent<ParticleSystem>()).ToArray();
        bool Plays(string pool, float rate) => Emitters(pool).Any(p => p.isPlaying && p.emission.rateOverDistance == rate);
        // Each of the four pools holds 10 emitters.
        Assert.All(new[] { "DirtFront", "DirtRear", "SmokeFront", "SmokeRear" }, pool => Assert.Equal(10, Emitters(pool).Length));
        Assert.Contains(Emitters("SmokeRear"), p => p.emission.rateOverDistance == 5);
        // Before any zone or contact, nothing plays, though SmokeRear already carries the first
        // zone's rate 5.
        Assert.DoesNotContain(Emitters(""), p => p.isPlaying);

        var front = bike.Find("WheelFront/entity_trigger");
        var rear = bike.Find("WheelRear/entity_trigger");
        // Entering mud on the front wheel plays the front pools at rate 7 and leaves the rear pool
        // untouched.
        Hit(front, "OnTriggerEnter2D", "Mud");
        Assert.True(Plays("DirtFront", 7) && Plays("SmokeFront", 7));
        Assert.False(Plays("DirtRear", 7));
        Hit(rear, "OnTriggerEnter2D", "Lake");
        Assert.Contains(Emitters("DirtRear"), p => p.emission.rateOverDistance == 3);
        Assert.False(Plays("DirtRear", 3));
        Assert.True(Plays("SmokeRear", 3));
        // Leaving mud returns the front dirt to the first zone's rate 5.
        Hit(front, "OnTriggerExit2D", "Mud");
        Assert.True(Plays("DirtFront", 5));

        // Contact fakes a collision against a named level collider, with one contact point at (x,
        // -1).
        Collision2D Contact(string what, float x) => new Collision2D { collider = Level.Find(what).GetComponent<Collider2D>(), contacts = new[] { new ContactPoint2D { point = new Vector2(x, -1) } } };
        // At holds when any emitter in the pool stands within 0.001 of (x, -1), counting the x and
        // y distances together.
        bool At(string pool, float x) => Emitters(pool).Any(p => Mathf.Abs(p.transform.position.x - x) + Mathf.Abs(p.transform.position.y + 1) < 0.001f);
        var wheel = bike.Find("WheelRear");
        wheel.SendMessage("OnCollisionEnter2D", Contact("GeoContainer/Ground", 5));
        Assert.True(At("DirtRear", 5) && At("SmokeRear", 5) && Plays("DirtRear", 5));
        // Contacts with the Ramp-tagged jump at x = 7, whether stay or enter, must not place a
        // rear dirt emitter there.
        wheel.SendMessage("OnCollisionStay2D", Contact("Jump", 7));
        wheel.SendMessage("OnCollisionEnter2D", Contact("Jump", 7));
        Assert.False(At("DirtRear", 7));
        // A later ground contact at x = 6 moves the emitter away from 5 instead of adding a second
        // one.
        wheel.SendMessage("OnCollisionStay2D", Contact("GeoContainer/Ground", 6));
        Assert.True(At("DirtRear", 6) && !At("DirtRear", 5));

        GameManager.ExecuteCommand(GameCommand.KillBike);
        Reset();
        // After the kill and reset, every emitter has stopped and sits back at local zero.
        Assert.All(Emitters(""), p => Assert.False(p.isPlaying || p.transform.localPosition != Vector3.zero));

        // Two HD toggles followed by a hard reset rebuild the bike, so it is fetched again once
        // every manager reports ready.
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsHD);
        GameManager.ExecuteCommand(GameCommand.ToggleSettingsHD);
        GameManager.ExecuteCommand(GameCommand.HardReset);
        TestGame.StepUntil(() => GameManager.AllReady);
        bike = GameManager.Player.transform;
        Hit(bike.Find("WheelFront/entity_trigger"), "OnTriggerEnter2D", "Mud");
        bike.Find("WheelRear").SendMessage("OnCollisionEnter2D", Contact("GeoContainer/Ground", 5));
        Reset();
        // The rebuilt bike has no emitters, and the trigger and collision messages sent to it
        // still log no errors.
        Assert.Empty(Emitters(""));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void Level_objects_load_their_saved_settings_the_start_zone_boosts_the_bike_and_swings_come_back_on_reset()
    {
        TestGame.Fresh();
        // Maps each saveable component's type name to the JSON text of its Save result. The loaded
        // callback looks the text up by the same name.
        var saved = new Dictionary<string, string>();
        GameScene.StartRace(Regular("1"), build: level =>
        {
            var puddle = GameScene.Child(level, "PuddleZone");
            GameScene.Child(puddle, "Puddle");
            // The zone's scale is saved here. After loading, the asserts expect it on the Puddle
            // child and the zone itself at unit scale.
            puddle.transform.localScale = new Vector3(2, 3, 1);
            var wind = GameScene.Child(level, "Wind");
            GameScene.Child(wind, "particles").AddComponent<ParticleSystem>();
            // The asserted start rotation of 330 degrees is 360 minus the 30 set here.
            wind.transform.localRotation = Quaternion.Euler(0, 0, 30);
            wind.transform.localScale = new Vector3(1, 2, 1);
            var pad = GameScene.Child(level, "SpringPad");
            GameScene.Child(pad, "Spring", typeof(SpringBehaviour));
            var spring = pad.AddComponent<PSSpring>();
            spring.force = 400;
            var swing = GameScene.Child(level, "SwingZone");
            swing.layer = 5;
            // The StartBoost trigger gets PSStart. The asserts below expect only the entity
            // trigger collider to switch the acceleration start on and off.
            var start = GameScene.Trigger(level, "StartBoost", "Untagged", 0).gameObject;
            start.AddComponent<PSStart>();

            // The horizontal swing gets a body on each of its two hinges. The radial swing has no
            // hinges, so its Hinges holder carries the body.
            foreach (var (kind, hinges) in new[] { ("SwingPlatformHorizontal", new[] { "HingeTopLeft", "HingeTopRight" }), ("SwingPlatformRadial", new string[0]) })
            {
                var holder = GameScene.Child(GameScene.Child(level, kind), "Hinges");
                if (hinges.Length == 0)
                    holder.AddComponent<Rigidbody2D>();
                foreach (var hinge in hinges)
                    GameScene.Child(holder, hinge).AddComponent<Rigidbody2D>();
                var platform = GameScene.Child(holder, "Platform");
                platform.tag = "Swing";
                // The platform's local position (3, 4, 0) is where Reset must put each swing back.
                platform.transform.localPosition = new Vector3(3, 4, 0);
                platform.AddComponent<Rigidbody2D>();
                platform.AddComponent<SwingBehaviour>();
            }

            // Saving happens before the force is zeroed and before the platform collider is set,
            // so the loaded state comes only from the saved JSON.
            foreach (var part in new ISaveable[] { puddle.AddComponent<PSPuddle>(), wind.AddComponent<PSWindView>(), spring, swing.AddComponent<PSSwing>() })
                saved[part.GetType().Name] = part.Save().ToString();
            spring.force = 0;
            HostHooks.SetField(swing.GetComponent<PSSwing>(), "platformCollider", GameScene.Child(swing, "Platform").AddComponent<Collider2D>());
        }, loaded: level =>
        {
            // Every ISaveable in the loaded level reads its text by type name. Only the four types
            // saved above are expected here.
            foreach (var part in level.GetComponentsInChildren<ISaveable>())
                part.Load(JSON.Parse(saved[part.GetType().Name]));
            // A second load from an empty object follows for the swing. The layer assert below
            // still expects 5.
            level.Find("SwingZone").GetComponent<PSSwing>().Load(JSON.Parse("{}"));
        });

        Assert.Equal(new Vector3(2, 3, 1), Level.Find("PuddleZone/Puddle").localScale);
        Assert.Equal(Vector3.one, Level.Find("PuddleZone").localScale);
        var wind = Level.Find("Wind/particles").GetComponent<ParticleSystem>().main;
        Assert.Equal(330 * Mathf.Deg2Rad, wind.startRotationMultiplier, 3);
        Assert.Equal(4.26f, wind.startLifetimeMultiplier, 3);
        Assert.Equal(5, Level.Find("SwingZone/Platform").gameObject.layer);
        var body = GameManager.Player.GetComponent<Rigidbody2D>();
        // A spring hit from the entity trigger collider must give a vertical velocity of 400 times
        // the fixed step, for example 8 at a 0.02 s step.
        Level.Find("SpringPad/Spring").SendMessage("OnCollisionEnter2D", new Collision2D { collider = GameManager.EntityTrigger.GetComponent<Collider2D>() });
        Assert.Equal(400 * Time.fixedDeltaTime, body.velocity.y, 3);

        var start = Level.Find("StartBoost");
        start.SendMessage("OnTriggerEnter2D", GameManager.Player.transform.Find("Triggers/Collider").GetComponent<Collider2D>());
        Assert.False(GameManager.PlayerControl.useAccelerationStart);
        start.SendMessage("OnTriggerEnter2D", GameManager.EntityTrigger.GetComponent<Collider2D>());
        Assert.True(GameManager.PlayerControl.useAccelerationStart);
        start.SendMessage("OnTriggerExit2D", GameManager.EntityTrigger.GetComponent<Collider2D>());
        Assert.False(GameManager.PlayerControl.useAccelerationStart);

        var swings = GameObject.FindGameObjectsWithTag("Swing").Select(s => s.transform).ToArray();
        // Every body under each swing's holder gets a velocity, an offset and a 40-degree turn, so
        // Reset has something to undo.
        foreach (var rigid in swings.SelectMany(s => s.parent.GetComponentsInChildren<Rigidbody2D>()))
        {
            rigid.velocity = Vector2.one;
            rigid.transform.localPosition += Vector3.right;
            rigid.transform.localRotation = Quaternion.Euler(0, 0, 40);
        }
        Reset();
        Assert.All(swings, s => Assert.Equal((new Vector3(3, 4, 0), Quaternion.identity), (s.localPosition, s.localRotation)));
        Assert.All(swings.SelectMany(s => s.parent.GetComponentsInChildren<Rigidbody2D>()), r => Assert.Equal(Vector2.zero, r.velocity));
        Assert.Empty(HostHooks.Errors);
    }

    [Fact]
    public void The_crate_drops_then_reveals_with_its_sounds_and_shows_the_race_coins()
    {
        TestGame.Fresh();
        GameScene.StartRace(Regular("1"));
        // Holds a touch at the screen's lower right corner while the bike rides for 2 seconds. The
        // race must end with coins so the crate text check means something.
        HostHooks.Touch(new Vector2(Screen.width, 0));
        GameScene.Ride(2f);
        Finish();
        Assert.True(PickupManager.CoinsCollected > 0);

        var panel = new GameObject("CratePanel");
        var drop = GameScene.Child(panel, "ItemBox_Drop").AddComponent<Animator>();
        // The drop animator's state length is set to 2 seconds. The frame range below allows a
        // couple of frames either side of the drop's end.
        HostHooks.SetField(drop, "m_StateLength", 2f);
        var reveal = GameScene.Child(panel, "ItemBox_Reveal");
        reveal.AddComponent<Animator>();
        GameScene.Child(reveal, "item").AddComponent<Image>();
        var text = GameScene.Child(reveal, "Text").AddComponent<Text>();
        var button = GameScene.Child(panel, "CrateButton");
        button.AddComponent<Button>();
        var crate = panel.AddComponent<CratePanelBehaviour>();
        var states = new List<PostGameStates>();
        // Records every state the crate reports, in order.
        crate.stateDelegate = states.Add;
        crate.Reset();
        Assert.Equal("x" + PickupManager.CoinsCollected, text.text);
        Assert.False(button.activeSelf || reveal.activeSelf || drop.gameObject.activeSelf);

        crate.SetDropAnim();
        Assert.True(drop.gameObject.activeSelf && Playing("FinishCrateDrop"));
        // The drop sound is stopped here, so the later not-playing check shows that repeated
        // SetDropAnim calls do not restart it.
        GameObject.Find("Sounds").transform.Find("Sfx/FinishCrateDrop").GetComponent<AudioSource>().Stop();
        var frames = 0;
        // Steps the game and calls SetDropAnim again each frame until the crate reports a state. A
        // 400-frame cap keeps the loop finite.
        while (states.Count == 0 && frames++ < 400)
        {
            HostHooks.Step();
            crate.SetDropAnim();
        }
        Assert.InRange(frames, 178, 182);
        Assert.False(Playing("FinishCrateDrop"));
        Assert.Equal(new[] { PostGameStates.Idle, PostGameStates.WaitForReveal }, states);
        Assert.True(reveal.activeSelf && !drop.gameObject.activeSelf);

        // Calling UpdateReveal right away reports nothing new. Only after 61 more steps does it
        // move to WaitForText and play the click and open sounds.
        crate.UpdateReveal();
        Assert.Equal(2, states.Count);
        Assert.False(Playing("FinishCrateOpen"));
        for (int i = 0; i < 61; i++)
            HostHooks.Step();
        crate.UpdateReveal();
        Assert.Equal(PostGameStates.WaitForText, states.Last());
        Assert.True(Playing("FinishCrateClick") && Playing("FinishCrateOpen"));
        Assert.Empty(HostHooks.Errors);
    }
}
