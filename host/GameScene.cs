// The host's part of the Unity editor and engine: the main scene and the prefabs the game's code looks up
// by name, built as the editor would hold them, and the physics' part of a ride (bodies move, triggers fire).
using System;
using UnityEngine;

public static class GameScene
{
    public const float TrackLength = 200f;

    /// <summary>
    /// A fresh engine on the data folder with the race prefabs and the main scene: the camera, the UI
    /// root with one screen a GameScreenType, the sounds, and Startup, which loads the tables and progress.
    /// </summary>
    public static void Start(string dataPath)
    {
        HostHooks.Clear();
        HostHooks.SetDataPath(dataPath);
        RegisterRacePrefabs();

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<BikeCamera>();
        camera.AddComponent<GlitchEffect>();

        var ui = new GameObject("UI");
        foreach (GameScreenType type in Enum.GetValues(typeof(GameScreenType)))
            Child(ui, type.ToString()).SetActive(false);

        var sfx = Child(new GameObject("Sounds"), "Sfx");
        foreach (var name in new[] { "BikeCrash", "Coin", "FinishCrateClick", "FinishCrateDrop", "FinishCrateOpen", "FinishLineCrossed", "Play", "Restart", "StyleUnlock" })
            Child(sfx, name).AddComponent<AudioSource>();

        new GameObject("Startup").AddComponent<Startup>();
    }

    /// <summary>
    /// The crash animation and the rider flag the race instantiates.
    /// </summary>
    private static void RegisterRacePrefabs()
    {
        var crash = Prefab("Prefabs/AnimatedObjects/Crash");
        Child(crash, "animation").AddComponent<Animator>();
        Child(crash, "sparks").AddComponent<SpriteRenderer>();

        var flag = Prefab("Prefabs/UI/Game/RiderFlag");
        flag.AddComponent<RiderFlagBehaviour>();
        Child(flag, "Flag").AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A level prefab, registered under the record's folder and name: Timer on the root, the ground in "GeoContainer", the start, coins spread along
    /// the track, a checkpoint halfway, the pre-finish zone, the finish line and the player's bike.
    /// </summary>
    public static GameObject BuildLevel(ILevelRecord record, int coins)
    {
        var level = Prefab(record.GetFolder() + record.GetName());
        level.AddComponent<Timer>();

        var ground = Child(Child(level, "GeoContainer"), "Ground").AddComponent<Collider2D>();
        ground.localBounds = new Bounds(new Vector3(TrackLength / 2, 0, 0), new Vector3(TrackLength + 40, 40, 0));

        Child(level, "Start").tag = "StartZone";
        for (int i = 1; i <= coins; i++)
            Trigger(level, "Coin" + i, "Coin", TrackLength * i / (coins + 2));
        Trigger(level, "Checkpoint", "CheckpointZone", TrackLength / 2).gameObject.AddComponent<PSCheckpoint>();
        Trigger(level, "PreFinish", "PreFinishZone", TrackLength - 10);
        Trigger(level, "Finish", "Finish", TrackLength);

        var finishLine = Child(level, "FinishLine");
        finishLine.tag = "FinishLine";
        finishLine.AddComponent<FinishLineBehaviour>();
        Child(finishLine, FinishLineRacerType.Player.ToString()).SetActive(false);
        Child(Child(finishLine, "Flag"), "animation").AddComponent<Animator>();

        BuildBike(level);
        return level;
    }

    private static void BuildBike(GameObject level)
    {
        var bike = Child(level, "Bike");
        bike.tag = "Player";
        bike.AddComponent<Rigidbody2D>();
        bike.AddComponent<BikeStateData>();
        bike.AddComponent<BikeInputDevice>();
        bike.AddComponent<BikeControl>();
        bike.AddComponent<BikeResetForces>();

        var visuals = Child(bike, "Visuals");
        visuals.AddComponent<Animator>();
        visuals.AddComponent<RiderAnimationControl>();
        Child(visuals, "Rider").AddComponent<SpriteRenderer>();

        var triggers = Child(bike, "Triggers");
        var entity = Child(triggers, "entity_trigger");
        entity.AddComponent<Collider2D>().isTrigger = true;
        entity.AddComponent<BikeEntityTrigger>();
        var body = Child(triggers, "Collider");
        body.AddComponent<Collider2D>().isTrigger = true;
        body.AddComponent<BikeDeathTrigger>();

        var exhaust = Child(bike, "Exhaust");
        exhaust.AddComponent<ParticleSystem>();
        exhaust.AddComponent<ExhaustBehaviour>();
    }

    /// <summary>
    /// The level loaded through LevelManager as the player starts it, up to the end of the countdown (StartGame,
    /// PauseOff): build adds to the level prefab before it loads, loaded touches the loaded copy before its first frame.
    /// </summary>
    public static void StartRace(ILevelRecord record, int coins = 10, Action<GameObject> build = null, Action<Transform> loaded = null)
    {
        LevelLineupManager.SetSelectedLevel(record);
        var prefab = BuildLevel(record, coins);
        build?.Invoke(prefab);
        LevelManager.LoadLevel(record);
        loaded?.Invoke(GameObject.Find("LevelContainer").transform);
        for (int frame = 0; !GameManager.AllReady; frame++)
        {
            if (frame == 600)
                throw new TimeoutException(record.GetName() + " is not ready after 600 frames");
            HostHooks.Step();
        }
        GameManager.StartGame();
        GameManager.ExecuteCommand(GameCommand.PauseOff);
    }

    /// <summary>
    /// The physics' part of a ride, one frame at a time: each simulated body moves by its velocity, and
    /// the player's entity trigger gets OnTriggerEnter2D for every level trigger it passes.
    /// </summary>
    public static void Ride(float seconds, float frame = 1f / 60f)
    {
        for (int i = 0, frames = (int)Math.Round(seconds / frame); i < frames; i++)
        {
            HostHooks.Step(frame);
            if (GameManager.Player == null)
                return;

            var player = GameManager.Player.transform;
            var from = player.position.x;
            var level = GameObject.Find("LevelContainer");
            foreach (var body in level.GetComponentsInChildren<Rigidbody2D>())
                if (body.simulated)
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            foreach (var trigger in level.GetComponentsInChildren<Collider2D>())
            {
                var x = trigger.bounds.center.x;
                if (trigger.isTrigger && !trigger.transform.IsChildOf(player) && x > from && x <= player.position.x)
                    GameManager.EntityTrigger.SendMessage("OnTriggerEnter2D", trigger, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>A collider on a new child of the level at x along the track, a trigger unless isTrigger is false.</summary>
    public static Collider2D Trigger(GameObject level, string name, string tag, float x, bool isTrigger = true)
    {
        var trigger = Child(level, name);
        trigger.tag = tag;
        trigger.transform.localPosition = new Vector3(x, 0, 0);
        var collider = trigger.AddComponent<Collider2D>();
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>A prefab registered under the path, named by its last part; the components are added once it is an asset.</summary>
    public static GameObject Prefab(string path, params Type[] components)
    {
        var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        HostHooks.RegisterAsset(path, prefab);
        return Add(prefab, components);
    }

    /// <summary>A new child of the parent; the components are added once it is in place.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return Add(child, components);
    }

    private static GameObject Add(GameObject go, Type[] components)
    {
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }
}
