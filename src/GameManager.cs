using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;

public static class GameManager
{
    public static bool AllReady = false;
    public static bool Initialized = false;
    public static bool DevelopmentMode = false;
    public static bool GamePaused = false;
    public static int MultiPlayerRestarts = 0;

    public static float[] timecheckpoints = new float[] { -1f, -1f, -1f };
    public static string SelectedLevelName = String.Empty;
    public static string SelectedLevelNameNew = String.Empty;
    public static string MpLastSaveGameName;
    public static Queue<GameCommand> CommandQueue = new Queue<GameCommand>();
    public static int UnlockedBike = -1;
    public static bool ToggleAchievement = true;

    public static GameCommand LastCommand;

    private static Bounds _levelBounds;

    public static GameObject[] Ais;
    private static System.Collections.ArrayList _aiRiderOriginals;

    public static Transform PlayerRider;
    public static GameObject Player;
    public static BikeStateData PlayerState;
    private static BikeInputDevice _playerInput;
    public static BikeControl PlayerControl;
    public static GameObject EntityTrigger;
    public static GameObject MagnetTrigger;
    private static GameObject _crash;

    private static IGameManager _regularLevel = new GameManagerForReg();
    private static IGameManager _specialLevel = new GameManagerForSpec();

    public static Transform playerRider;
    private static GameObject[] _glass;
    private static GameObject[] _radialBombs;
    private static GameObject[] _fakeBombs;
    private static GameObject[] _bombPlanks;
    private static GameObject[] _windZones;
    private static GameObject[] _checkpointZones;
    private static GameObject[] _birds;
    private static GameObject[] _birdZones;
    private static GameObject[] _puddles;
    private static GameObject[] _leafPiles;
    private static GameObject[] _barrels;
    private static GameObject[] _swings;

    private static Timer _timer;

    private static ILevelRecord _levelRecord;

    public static GoogleAchievementHandler GoogleAchievement = new GoogleAchievementHandler();

    private static GameObject _start;

    private static ExhaustBehaviour _exhaustBehaviour;
    public static List<string> StyleBoosts;

    public static float TimeElapsed => _timer != null ? _timer.TimeElapsed : 0.0f;

    //
    // Entry points to manager control
    
    public static void Init()
    {
        Initialized = true;

        _levelRecord = LevelLineupManager.GetSelected();

        CommandQueue = new Queue<GameCommand>();
        MultiPlayerRestarts = 3;

        // link timer
        _timer = GameObject.Find("LevelContainer").GetComponent<Timer>();

        // calculate bounds
        var geoContainer = GameObject.Find("LevelContainer").transform.Find("GeoContainer");
        _levelBounds = CalculateBounds(geoContainer);

        // find start
        _start = GameObject.FindWithTag("StartZone");

        if (_levelRecord.IsRegular() && !_levelRecord.IsMultiplayer()) LevelData.Instance.UnlockLevels();

        // raise start, it's under the collider to not be visible
        var startPosition = _start.transform.position;
        startPosition.z = 1f;
        _start.transform.position = startPosition;

        // find player
        InitPlayer();

        // remove original riders (when in editor)
        if (_aiRiderOriginals != null)
            foreach (Transform riderOriginal in _aiRiderOriginals)
                if (riderOriginal != null)
                    GameObject.Destroy(riderOriginal.gameObject);

        // find all enemies
        Ais = GameObject.FindGameObjectsWithTag("AI");

        // get their riders originals and disable them
        _aiRiderOriginals = new System.Collections.ArrayList();
        var count = 0;
        foreach (var ai in Ais)
        {
            var visuals = ai.transform.Find("Visuals");
            if (visuals == null)
                continue;

            // get rider original
            var riderOriginal = GameObject.Instantiate(visuals, visuals.localPosition, visuals.localRotation);

            _aiRiderOriginals.Add(riderOriginal);

            riderOriginal.parent = visuals.parent.parent;

            ShowChildren(riderOriginal, false);
            riderOriginal.GetComponent<RiderAnimationControl>().enabled = false;

            count++;
        }

        // create crash animation
        if (Player != null)
        {
            var crashResource = Resources.Load("Prefabs/AnimatedObjects/Crash");
            _crash = (GameObject) UnityEngine.Object.Instantiate(crashResource);
            _crash.transform.parent = PlayerRider.transform.parent.parent;
        }

        //--------------------
        // find other objects

        // find bombs
        _radialBombs = GameObject.FindGameObjectsWithTag("BombRadial");
        _fakeBombs = GameObject.FindGameObjectsWithTag("BombFake");
        _bombPlanks = GameObject.FindGameObjectsWithTag("BombPlank");

        // find wind zones
        _windZones = GameObject.FindGameObjectsWithTag("WindZone");

        // find checkpoints and their zones
        _checkpointZones = GameObject.FindGameObjectsWithTag("CheckpointZone");

        // find glass
        _glass = GameObject.FindGameObjectsWithTag("Glass");
        _puddles = GameObject.FindGameObjectsWithTag("Puddle");
        _leafPiles = GameObject.FindGameObjectsWithTag("LeafPile");

        // find birds
        _birds = GameObject.FindGameObjectsWithTag("Bird");
        _birdZones = GameObject.FindGameObjectsWithTag("BirdZone");

        // find barrels
        _barrels = GameObject.FindGameObjectsWithTag("Barrel");

        // find swings
        _swings = GameObject.FindGameObjectsWithTag("Swing");

        // deactivate all boosts
        BoostManager.ResetBoosts();

        PauseGameSet(true);

        // reset the bikes state data etc.
        ResetGame();

        // deactivate all boosts after game reset
        foreach (var boostRecord in DataManager.Boosts)
        {
            if (boostRecord.Value.Active)
                BoostManager.DeactivateBoost(boostRecord.Key);

            boostRecord.Value.Active = false;
            boostRecord.Value.Selected = false;
        }

        // initialize pickups based on the level type
        if (_levelRecord.IsRegular())
            PickupManager.ResetPickupsReg();
        else
            PickupManager.ResetPickupsSpec();

        // Apply bike power-up bonus
        var bike = BikeData.Instance.GetSelected();
        if (bike != null)
            MultiPlayerRestarts += bike.Features.GetExtraRestarts();

        // initialize gamemode components
        if (_levelRecord.IsRegular())
            _regularLevel.Init();
        else
            _specialLevel.Init();
    }

    private static void InitPlayer()
    {
        Player = GameObject.FindWithTag("Player");
        if (Player == null)
            return;

        PlayerState = Player.GetComponent<BikeStateData>();
        _playerInput = Player.GetComponent<BikeInputDevice>();
        PlayerControl = Player.GetComponent<BikeControl>();
        PlayerRider = Player.transform.Find("Visuals");

        // get particle system
        var bSmoke = Player.transform.GetComponentInChildren<ExhaustBehaviour>();
        if (bSmoke != null)
        {
            _exhaustBehaviour = bSmoke;
            _exhaustBehaviour.TurnOff();
        }
        else
        {
            Debug.Log("no ExhaustSmoke");
        }

        if (_levelRecord.IsRegular())
            _regularLevel.InitPlayer();
        else
            _specialLevel.InitPlayer();
    }

    private static Bounds CalculateBounds(Transform t)
    {
        Vector3 center = Vector3.zero;

        center = CalculateCenter(t);

        var bounds = new Bounds(center, Vector3.zero);

        foreach (Transform child in t)
        {
            if (child.childCount > 0)
            {
                var b = CalculateBounds(child);
                if (b.size != Vector3.zero)
                    bounds.Encapsulate(b);
            }
            else
            {
                if (child.gameObject.GetComponent<Renderer>() != null)
                    bounds.Encapsulate(child.gameObject.GetComponent<Renderer>().bounds);
                else if (child.GetComponent<Collider2D>() != null)
                    bounds.Encapsulate(child.GetComponent<Collider2D>().bounds);
            }
        }

        return bounds;
    }

    private static Vector3 CalculateCenter(Transform t)
    {
        var pCount = 0;
        Vector3 pSum = Vector3.zero;
        foreach (Transform child in t)
        {
            if (child.childCount > 0)
            {
                var p = CalculateCenter(child);
                if (p != Vector3.zero)
                {
                    pSum += p;
                    pCount++;
                }
            }
            else
            {
                if (child.gameObject.GetComponent<Renderer>() != null)
                {
                    pSum += child.gameObject.GetComponent<Renderer>().bounds.center;
                    pCount++;
                }
                else if (child.GetComponent<Collider2D>() != null)
                {
                    pSum += child.GetComponent<Collider2D>().bounds.center;
                    pCount++;
                }
            }
        }
        if (pCount > 0)
            pSum /= pCount;
        return pSum;

    }


    public static void StartGame()
    {

        //Find avtive Style Power Up and set it active
        BikeRecord currentBike = BikeData.Instance.GetSelected();

        if(currentBike != null)
        {
            StyleBoosts = currentBike.Features.GetPowerUpsList();
            foreach(var p in StyleBoosts)
            {
                BoostManager.ActivateBoost(p, true);
            }
        }

        if (_levelRecord.IsRegular())
        {
            _regularLevel.StartGame();
        }
        else
        {
            _specialLevel.StartGame();
        }
    }

    private static void ResetCameraTargets()
    {
        if (_start == null)
            return;

        if (Player == null)
            ResetCameraTargetToAis();
        else
            ResetCameraTargetToPlayer();
    }

    private static Vector2 FindSpotAboveStart()
    {
        
        var hit = Physics2D.Raycast(
            _start.transform.position + Vector3.up * 3,
            Vector3.down,
            10f,
            LayerMask.GetMask("Track")
        );
        
        var point = hit.point;
        return (point == Vector2.zero) ? (Vector2)_start.transform.position : point;
    }

    private static void ResetPlayerAboveStart()
    {
        if (Player == null)
            return;

        var resetPosition = FindSpotAboveStart() + new Vector2(0, 0.58f);
        var playerPos = Player.transform.position;
        playerPos = resetPosition;
        playerPos.z = Player.transform.position.z;

        Player.transform.position = playerPos;
        Player.transform.rotation = _start.transform.rotation;
    }

    private static void ResetPlayerInputAndState()
    {
        _playerInput.Reset();
        _playerInput.passInputToControl = true;
        PlayerState.Reset();
        PlayerControl.enabled = false;
    }

    // in the editor mode
    private static void ResetCameraTargetToAis()
    {
        if (Ais.Length <= 1)
            return;

        if (Camera.main == null)
            return;

        var cameraScript = Camera.main.GetComponent<BikeCamera>();
        if (cameraScript == null)
            return;

        cameraScript.SetTarget(Ais[0]);
        cameraScript.SetSecondaryTarget(Ais[1]);
    }

    private static void ResetGame()
    {
        AllReady = false;

        SoundManager.StopSfx();

        if (!Initialized)
        {
            return;
        }

        // reset bought boosts
        if (!_levelRecord.IsMultiplayer())
        {
            // reset boosts
            foreach (var boostRecord in DataManager.Boosts)
            {
                if (boostRecord.Value.Active)
                {
                    BoostManager.DeactivateBoost(boostRecord.Key);

                    // activate boost if it was active. Here we just activate all
                    // bought boosts that were selected in the previous run.
                    if (boostRecord.Value.Selected && boostRecord.Value.Number != 0)
                        BoostManager.EnableBoostEffect(boostRecord.Key);
                }
            }
        }
        ResetCameraTargets();
        ResetBikeTriggers();
        ResetPlayerInputAndState();
        ResetPlayerAboveStart();
        ResetBehaviours();
        ResetRider();
        ResetInteractiveObjects();

        ShowChildren(_crash.transform, false);

        ResetWaterZones();

        // reset finish flag
        ResetFinishFlag();

        // reset timing checkpoints
        for (int c = 0; c < timecheckpoints.Length; c++)
        {
            timecheckpoints[c] = -1f;
        }

        // reset pickups
        if (_levelRecord.IsRegular())
        {
            PickupManager.ResetPickupsReg();
        }
        else
        {
            PickupManager.ResetPickupsSpec();
        }

        foreach (var ai in Ais)
        {
            // reset visualized ghost
            BikeInputFile bif = ai.GetComponent<BikeInputFile>();
            if (bif != null)
                bif.Reset();

            // reset state data
            var state = ai.GetComponent<BikeStateData>();
            if (state != null)
                state.Reset();

            // reset control
            var control = ai.GetComponent<BikeControl>();
            if (control != null)
                control.Reset();

            // place on the start line
            var resetPosition = FindSpotAboveStart() + new Vector2(0, 1.08f);
            var aiPos = ai.transform.position;
            aiPos = resetPosition;
            aiPos.z = 2.5f; // AI need to be on top of everything at the start, so they can actually stay
            ai.transform.position = aiPos;
            
            // reset rotation
            if (bif != null && bif.bikeRotation != null && bif.bikeRotation.Count > 0)
            {
                ai.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, bif.bikeRotation[0]));
            }

            // show AI that have no recorded frames
            if (bif != null && bif.totalFrameCount <= 0)
                ShowChildren(ai.transform, true);
        }

        // reset ai riders
        ResetAIRiders();
        
        // run the game
        if (_levelRecord.IsRegular())
            _regularLevel.ResetGame();
        else
            _specialLevel.ResetGame();

        Startup.MB.StartCoroutine(PauseOnOff());
    }
    
    private static void ResetBehaviours()
    {
        // invoke component's respective reset functions

        var bf = Player.GetComponent<BikeResetForces>();
        bf.Reset();

        PlayerControl.Reset();

        if (_exhaustBehaviour != null)
            _exhaustBehaviour.Reset();

        var bdb = Player.GetComponentInParent<BikeDirtBehaviour>();
        if (bdb != null)
            bdb.Reset();
    }

    public static void SaveGameMP()
    {
        if (!MultiplayerManager.HasFB && MultiplayerManager.MPID == String.Empty)
        {
            Utils.LogError("hmm, nav MP", false);
            return;
        }

        if (MultiplayerManager.HasFB)
            MpLastSaveGameName = AccessToken.CurrentAccessToken.UserId + "_" + DateTime.UtcNow.Ticks;
        else
            MpLastSaveGameName = MultiplayerManager.MPID + "_" + DateTime.UtcNow.Ticks;

        DataManager.SaveLevelBikeGhost(_playerInput.GetDataJSON(), true);
    }

    private static void ResetCameraTargetToPlayer()
    {
        var cameraScript = Camera.main.GetComponent<BikeCamera>();
        if (cameraScript == null)
            return;

        cameraScript.SetTarget(Player);

        // reset camera position
        cameraScript.Reset();
    }

    private static void ResetFinishFlag()
    {
        var ff = GameObject.FindGameObjectWithTag("FinishLine");
        if (ff == null)
            return;

        var behaviour = ff.GetComponent<FinishLineBehaviour>();
        if (behaviour != null)
            behaviour.Reset();
    }

    private static void ResetWaterZones()
    {
        var waterZones = GameObject.FindGameObjectsWithTag("WaterZone");
        foreach (var waterZon in waterZones)
        {
            var destructibleParticle = waterZon.GetComponent<PSWater>();
            if (destructibleParticle != null)
                destructibleParticle.Reset();
        }
    }

    private static void ResetAIRiders()
    {
        int count = 0;
        foreach (var ai in Ais)
        {
            var visuals = ai.transform.Find("Visuals");
            // Init keeps no rider original for an AI without Visuals, so it is skipped here too.
            if (visuals == null)
                continue;

            if (visuals != null)
            {
                // destroy
                if (Application.isPlaying)
                    GameObject.Destroy(visuals.gameObject);
                else if (Application.isEditor)
                    GameObject.DestroyImmediate(visuals.gameObject);

                var riderOriginal = (Transform)_aiRiderOriginals[count];

                visuals = GameObject.Instantiate(riderOriginal, Vector3.zero, Quaternion.identity);
                visuals.transform.parent = ai.transform;
                visuals.transform.localPosition = riderOriginal.position;
                visuals.transform.localScale = riderOriginal.localScale;
                visuals.name = "Visuals";
                visuals.GetComponent<RiderAnimationControl>().enabled = true;
                visuals.GetComponent<RiderAnimationControl>().Init();
            }

            // add dynamically generated flag
            var flagResource = Resources.Load<GameObject>("Prefabs/UI/Game/RiderFlag");
            var flagObject = GameObject.Instantiate(flagResource);

            var oldFlag = visuals.Find("RacerFlag");
            if (oldFlag != null)
                GameObject.Destroy(oldFlag.gameObject);

            flagObject.name = "AIFlag";

            flagObject.transform.SetParent(visuals);

            flagObject.transform.localScale = Vector3.one * 2;
            flagObject.transform.localPosition = new Vector3(-1.81f, 1.16f, 0f);

            var aiFlagBehaviour = flagObject.GetComponent<RiderFlagBehaviour>();
            aiFlagBehaviour.SetData(false);

            // all resets are done starting from the rider/visuals
            ShowChildren(visuals, true);

            // also reset animation
            var anim = visuals.GetComponent<RiderAnimationControl>();
            if (anim != null)
                anim.Reset();

            count++;
        }
    }

    private static void ResetRider()
    {
        // show all children
        ShowChildren(PlayerRider, true);

        // get new instance of animation control
        PlayerRider = Player.transform.Find("Visuals");
        PlayerRider.name = "Visuals";

        var anim = PlayerRider.GetComponent<RiderAnimationControl>();
        if (anim != null)
        {
            anim.enabled = true;
            anim.Init();
        }

        // show all children
        ShowChildren(PlayerRider, true);

        // also reset animation
        if (PlayerRider != null && anim != null)
            anim.Reset();

        if (!_levelRecord.IsMultiplayer())
            return;

        var oldFlag = PlayerRider.Find("RacerFlag");
        if (oldFlag != null)
            GameObject.Destroy(oldFlag.gameObject);

        var flagResource = Resources.Load<GameObject>("Prefabs/UI/Game/RiderFlag");
        var flagObject = GameObject.Instantiate(flagResource);
        flagObject.name = "RacerFlag";

        flagObject.transform.SetParent(PlayerRider);

        flagObject.transform.localScale = Vector3.one * 1.6f;
        flagObject.transform.localPosition = new Vector3(-0.72f, 0.56f, -3f);

        var playerFlagBehaviour = flagObject.GetComponent<RiderFlagBehaviour>();
        playerFlagBehaviour.SetData(true);
    }

    private static void ResetBikeTriggers()
    {
        EntityTrigger = Player.transform.Find("Triggers/entity_trigger").gameObject;
        EntityTrigger.GetComponent<Collider2D>().enabled = true;
        EntityTrigger.GetComponent<BikeEntityTrigger>().Reset();

        if (Player.transform.Find("Triggers/magnet_trigger") == null)
            return;

        MagnetTrigger = Player.transform.Find("Triggers/magnet_trigger").gameObject;
        MagnetTrigger.GetComponent<Collider2D>().enabled = true;
    }

    private static void ResetInteractiveObjects()
    {
        // find target objects (destroyed ones as well)
        GetAllObjects();

        // reset radial bombs
        foreach (GameObject radialBomb in _radialBombs)
        {
            if (radialBomb == null)
                continue;

            var bomb = radialBomb.GetComponent<BombRadialBehaviour>();
            if (bomb != null)
                bomb.Reset();
            else
                Debug.Log("Radial bomb or it's behaviour component doesn't exist");
        }

        // reset fake bombs
        foreach (GameObject fakeBomb in _fakeBombs)
        {
            var bomb = fakeBomb.GetComponent<BombFakeBehaviour>();
            bomb.Reset();
        }

        // reset plank bombs
        foreach (GameObject bombPlank in _bombPlanks)
        {
            var bomb = bombPlank.GetComponent<BombPlankBehaviour>();
            bomb.Reset();
        }
        
        // reset windzones
        foreach (var windZone in _windZones)
        {
            var wind = windZone.GetComponent<PSWind>();
            wind.Reset();
        }

        // reset glass
        foreach (GameObject glassA in _glass)
        {
            var glass1 = glassA.GetComponent<GlassBehaviour>();
            var glass2 = glassA.GetComponent<GlassBehaviour2>();

            if (glass1 != null)
                glass1.Reset();

            if (glass2 != null)
                glass2.Reset();

            // destructible particle is located above in the parent transform
            var destructibleParticle = glassA.GetComponentInParent<PSPreloadObject>();
            if (destructibleParticle != null)
                destructibleParticle.Reset();
        }

        foreach (var puddle in _puddles)
        {
            var pDrain = puddle.GetComponent<PuddleBehaviour>();
            pDrain.Reset();
        }

        foreach (var pile in _leafPiles)
        {
            var pBlow = pile.GetComponent<LeafPileBehaviour>();
            pBlow.Reset();
        }



        // reset birds
        foreach (var bird in _birds)
        {
            var b = bird.GetComponent<BirdBehaviour>();
            b.Reset();
        }

        // reset bird zones
        foreach (var birdZone in _birdZones)
        {
            var bz = birdZone.GetComponent<PSBirdZone>();
            bz.Reset();
        }

        // reset barrels
        foreach (var barrel in _barrels)
        {
            var b = barrel.GetComponent<BarrelBehaviour>();
            b.Reset();
        }

        // reset swings
        foreach (var swing in _swings)
        {
            var swingBehaviour = swing.GetComponent<SwingBehaviour>();
            swingBehaviour.Reset();
        }

        // reset checkpoint zones
        foreach (var checkpointZone in _checkpointZones)
        {
            var zone = checkpointZone.GetComponent<PSCheckpoint>();
            zone.Reset();
        }
    }

    private static void PauseGameToggle()
    {
        PauseGameSet(!GamePaused);
    }

    private static void PauseGameSet(bool on)
    {
        if (!Initialized)
            return;

        // freeze physics
        if (_levelRecord.IsRegular())
        {
            if (on)
                _regularLevel.StopGame();
            else
                _regularLevel.StartGame();
        }
        else
        {
            if (on)
                _specialLevel.StopGame();
            else
                _specialLevel.StartGame();
        }

        if (on)
        {
            Time.timeScale = 0f;

            // disable control scripts
            if (PlayerControl != null)
                PlayerControl.enabled = false;

            if (_playerInput != null)
                _playerInput.enabled = false;

            // stop timer
            _timer.Pause();

            // disable AI
            if (Ais != null)
            {
                foreach (var ai in Ais)
                {
                    if (ai == null)
                        continue;

                    // disable bike input file
                    BikeInputFile bif = ai.GetComponent<BikeInputFile>();
                    if (bif != null)
                        bif.enabled = false;

                    var control = ai.GetComponent<BikeControl>();
                    if (control != null)
                        control.enabled = false;
                }
            }
        }
        else
        {
            Time.timeScale = 1f;

            // enable AI
            if (Ais != null)
            {
                foreach (var ai in Ais)
                {
                    if (ai == null)
                        continue;

                    var bif = ai.GetComponent<BikeInputFile>();
                    if (bif != null)
                        bif.enabled = true;

                    var control = ai.GetComponent<BikeControl>();
                    if (control != null)
                        control.enabled = true;
                }
            }

            if (_playerInput != null)
                _playerInput.enabled = true;

            if (PlayerControl != null)
                PlayerControl.enabled = true;

            // start timer
            _timer.Unpause();
        }

        GamePaused = on;
    }

    public static void BikeJustDied()
    {
        if (!Initialized)
            return;

        // don't die
        if (PlayerState.invincible)
            return;

        if (PlayerState.dead)
            return;

        PlayerState.dead = true;

        // timer stop
        if (_timer != null)
            _timer.TimerStop();

        // reset drown
        PlayerState.drowned = false;

        // turn off smoke
        if (_exhaustBehaviour != null)
            _exhaustBehaviour.StopEmission();

        // check if player drowned
        var trigger = Player.transform.Find("Triggers/Collider").GetComponent<BikeDeathTrigger>();
        if (trigger.collTag == "WaterZone")
            PlayerState.drowned = true;

        //------------------------


        if (!PlayerState.drowned)
        {
            // crash achievements and sound
            AchievementManager.AchievementProgress(AchievementType.CRASH, 1f);
            AchievementManager.AchievementProgress(AchievementType.CRASH_2, 1f);
            AchievementManager.AchievementProgress(AchievementType.CRASH_3, 1f);

            SoundManager.Play("BikeCrash");
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log(PlayerState.drowned ? "Drowned" : "Crashed");
        }

        if (MagnetTrigger != null)
            MagnetTrigger.GetComponent<Collider2D>().enabled = false;

        if (!PlayerState.drowned)
        {
            // activate animated crash object
            ShowChildren(_crash.transform, true);

            _crash.transform.position = Player.transform.Find("Triggers/Collider").position;
            _crash.transform.Find("animation").GetComponent<Animator>().Play("Crash", -1, 0f);
        }

        if (!_levelRecord.IsRegular())
            _specialLevel.StopGame();
    }

    public static void ShowChildren(Transform t, bool show)
    {
        if (t == null)
            return;

        foreach (Transform child in t)
        {
            if (child.childCount > 0)
                ShowChildren(child, show);

            if (child.GetComponent<Collider2D>() != null)
                child.GetComponent<Collider2D>().enabled = show;

            if (child.GetComponent<Renderer>() != null)
                child.GetComponent<Renderer>().enabled = show;
        }
    }

    public static void AIJustFinished()
    {
        if (!PlayerState.finished)
            MultiplayerManager.CurrentOpponent.Time = _timer.TimeElapsed;

        if (Ais == null)
            return;

        // remove ai flag if they are finished
        foreach (var ai in Ais)
        {
            var state = ai.GetComponent<BikeStateData>();
            if (state != null && state.finished)
            {
                ai.transform.Find("Visuals/AIFlag").gameObject.SetActive(false);
            }
        }

        if (Ais.Length > 1)
        {
            int finishedCount = 0;
            foreach (var ai in Ais)
            {
                var state = ai.GetComponent<BikeStateData>();
                if (state.finished)
                    finishedCount++;
            }

            if (finishedCount == 1)
            {
                StartFlagAnimation();
            }

        }
    }

    private static void StartFlagAnimation()
    {
        // play flags animations from all objects
        var flagFensOrigin = GameObject.FindGameObjectWithTag("FinishLine");
        if (flagFensOrigin == null)
            return;

        foreach (Transform flagObject in flagFensOrigin.transform)
        {
            var anim = flagObject.Find("animation");
            if (anim == null)
                continue;

            ShowChildren(anim.transform, true);

            var animator = anim.GetComponent<Animator>();
            if (animator == null)
                continue;

            animator.enabled = true;
            animator.Play("Fireworks_v1", -1, 0f);
        }
    }

    public static void PlayerEnteredPreFinishZone()
    {
        var ff = GameObject.FindGameObjectWithTag("FinishLine");
        if (ff == null)
            return;

        var behaviour = ff.GetComponent<FinishLineBehaviour>();
        if (behaviour != null)
            behaviour.StartFinishAnimationForPlayer(FinishLineRacerType.Player);
    }

    // on trigger/collide
    public static void PlayerJustFinished()
    {
        if (PlayerState.finished)
            return;

        PlayerState.finished = true;
        if (_timer != null)
            _timer.TimerStop();

        if (PlayerControl != null)
        {
            _playerInput.passInputToControl = false;
            PlayerControl.InputAccelerometerX = 0;
            PlayerControl.InputTouchRight = false;
            PlayerControl.InputTouchLeft = true;
        }

        StartFlagAnimation();

        SoundManager.Play("FinishLineCrossed");

        // mp achievement progress
        if (_levelRecord.IsMultiplayer())
            GoogleAchievement.IncrementMultiplayerRace();

        // singleplayer handlers
        if (!_levelRecord.IsMultiplayer())
        {
            AwardPlayer();

            // ..if was bonus race
            if (_levelRecord.IsBonus())
            {
                LevelData.Instance.LastSelectedButtonID = LevelData.Instance.SelectedRecord.ButtonID;
            }
        }

        // handle the game logic
        if (_levelRecord.IsRegular())
        {
            _regularLevel.StopGame();
        }
        else
        {
            _specialLevel.StopGame();
        }

        DataManager.Flush();
    }

    public static void CheckBikeAgainstBounds()
    {
        if (Player == null)
            return;

        if (_levelBounds.max.x > Player.transform.position.x &&
            _levelBounds.max.y > Player.transform.position.y &&
            _levelBounds.min.x < Player.transform.position.x &&
            _levelBounds.min.y < Player.transform.position.y)
            return;

        if (Player.transform.position.y < _levelBounds.max.y)
        {
            PlayerState.invincible = false;

            // for map boundaries
            BikeJustDied();
            GameManager.ExecuteCommand(GameCommand.Reset);
            if (_levelRecord.IsRegular())
                UIManager.SwitchScreen(GameScreenType.PreGame);
        }
    }

    /// <summary>
    /// An empty tank ends a special run as KillBike does.
    /// </summary>
    public static void CheckFuel()
    {
        if (!_levelRecord.IsRegular() && PlayerState != null && !PlayerState.dead && GetSpecial().Fuel <= 0f)
            ExecuteCommand(GameCommand.KillBike);
    }

    private static void AwardPlayer()
    {
        if (_levelRecord.IsRegular())
        {
            _regularLevel.AwardPlayer();
        }
        else
        {
            _specialLevel.AwardPlayer();
        }
    }

    public static void PlayerReachedCheckpoint(int id, Vector2 position)
    {
        timecheckpoints[id] = _timer.TimeElapsed;
    }

    // updates values in arrays for all objects
    private static void GetAllObjects()
    {
        _glass = GameObject.FindGameObjectsWithTag("Glass");
        _radialBombs = GameObject.FindGameObjectsWithTag("BombRadial");
        _fakeBombs = GameObject.FindGameObjectsWithTag("BombFake");
        _bombPlanks = GameObject.FindGameObjectsWithTag("BombPlank");
        _windZones = GameObject.FindGameObjectsWithTag("WindZone");
        _checkpointZones = GameObject.FindGameObjectsWithTag("CheckpointZone");
        _puddles = GameObject.FindGameObjectsWithTag("Puddle");
        _leafPiles = GameObject.FindGameObjectsWithTag("LeafPile");
        _birds = GameObject.FindGameObjectsWithTag("Bird");
        _birdZones = GameObject.FindGameObjectsWithTag("BirdZone");
        _barrels = GameObject.FindGameObjectsWithTag("Barrel");
    }

    public static GameManagerForSpec GetSpecial()
    {
        var specialManager = _specialLevel as GameManagerForSpec;
        return specialManager;
    }

    public static GameObject InstantiateObject(GameObject obj)
    {
        return UnityEngine.Object.Instantiate(obj);
    }

    // Pause On-Off-Beats Camera Determination

    private static System.Collections.IEnumerator PauseOnOff()
    {
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.1f);
        Time.timeScale = 0;
        ResetCameraTargetToPlayer();
        _timer.TimerStart();
        GameManager.AllReady = true;
    }

    //
    // Basic Commands
    
    public static void ExecuteCommand(GameCommand rideCommand)
    {
        LastCommand = rideCommand;

        switch (rideCommand)
        {
            case GameCommand.Reset:
                if (CommandQueue.Count == 0 || CommandQueue.Peek() != GameCommand.Reset)
                {
                    CommandQueue.Enqueue(GameCommand.Reset);
                    UIManager.ToggleScreen(GameScreenType.PopupLoading, true);
                }
                else
                {
                    CommandQueue.Dequeue();

                    if (_levelRecord.IsMultiplayer() && MultiPlayerRestarts > 0)
                        MultiPlayerRestarts--;

                    PauseGameSet(true);
                    GameManager.ResetGame();
                    SoundManager.Play("Restart");

                    UIManager.ToggleScreen(GameScreenType.PopupLoading, false);
                }

                break;

            case GameCommand.HardReset:
                if (LevelLineupManager.GetSelected() != null)
                    LevelManager.LoadLevel(LevelLineupManager.GetSelected());
                break;

            case GameCommand.TogglePause:
                PauseGameToggle();
                break;

            case GameCommand.PauseOff:
                PauseGameSet(false);

                if (_exhaustBehaviour != null)
                    _exhaustBehaviour.TurnOn();

                if (PlayerRider != null)
                {
                    var anim = PlayerRider.GetComponent<Animator>();
                    anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                }

                if (Ais != null)
                {
                    foreach (var ai in Ais)
                    {
                        var visuals = ai.transform.Find("Visuals/Char");
                        if (visuals == null)
                            continue;

                        var anim = visuals.GetComponent<Animator>();
                        if (anim == null)
                            continue;

                        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                    }
                }

                break;

            case GameCommand.PauseOn:
                PauseGameSet(true);

                if (PlayerRider != null)
                {
                    var anim = PlayerRider.GetComponent<Animator>();
                    anim.updateMode = AnimatorUpdateMode.Normal;
                }

                if (Ais != null)
                {
                    foreach (var ai in Ais)
                    {
                        var visuals = ai.transform.Find("Visuals/Char");
                        if (visuals == null)
                            continue;

                        var anim = visuals.GetComponent<Animator>();
                        if (anim == null)
                            continue;

                        anim.updateMode = AnimatorUpdateMode.Normal;
                    }
                }

                break;

            case GameCommand.ToggleSingleplayerGhost:
                SettingsManager.data.ToggleSPGhost();
                break;

            case GameCommand.ToggleSettingsMusic:
                SettingsManager.data.ToggleMusic();
                if (!SettingsManager.data.GetMusic())
                    SoundManager.StopAmbience();
                break;

            case GameCommand.ToggleSettingsSfx:
                SettingsManager.data.ToggleSfx();
                if (!SettingsManager.data.GetSfx())
                    SoundManager.StopSfx();
                break;

            case GameCommand.ToggleSettingsHD:
                if (CommandQueue.Count == 0 || CommandQueue.Peek() != GameCommand.ToggleSettingsHD)
                {
                    Debug.Log("Delay");
                    CommandQueue.Enqueue(GameCommand.ToggleSettingsHD);
                    UIManager.ToggleScreen(GameScreenType.PopupLoading, true);
                }
                else
                {
                    Debug.Log("Execute");
                    CommandQueue.Dequeue();
                    SettingsManager.data.ToggleHD();
                    QualitySettingsManager.UpdateQualityLevel();
                    UIManager.ToggleScreen(GameScreenType.PopupLoading, false);
                }

                break;

            case GameCommand.ToggleSettingsControl:
                SettingsManager.data.ToggleAccelerometer();
                break;

            case GameCommand.BulletTimeOn:
                Time.timeScale = 0.25f;
                Time.fixedDeltaTime = Time.timeScale * Time.fixedDeltaTime;
                break;

            case GameCommand.BulletTimeOff:
                Time.fixedDeltaTime /= Time.timeScale;
                Time.timeScale = 1;
                break;

            case GameCommand.ToggleDevelopmentMode:
                DevelopmentMode = !DevelopmentMode;
                if (DevelopmentMode)
                {
                    DataManager.CoinsWOAchievement += 1000000;

                    DataManager.Boosts["ice"].Number = 11;
                    DataManager.Boosts["magnet"].Number = 12;
                    DataManager.Boosts["invincibility"].Number = 13;
                    DataManager.Boosts["fuel"].Number = 35;

                    DataManager.Boosts["ice"].Discovered = true;
                    DataManager.Boosts["magnet"].Discovered = true;
                    DataManager.Boosts["invincibility"].Discovered = true;
                    DataManager.Boosts["fuel"].Discovered = true;
                }
                UIManager.Reinit();
                break;

            case GameCommand.ResetPlayerData:
                DevelopmentMode = false;
                DataManager.CoinsWOAchievement = 0;
                DataManager.ResetAllPlayerInfo();
                UIManager.Reinit();
                break;

            case GameCommand.SettingsResetTeams:
                break;

            case GameCommand.SettingsGoToSupportPage:
                Application.OpenURL("http://www.bikegame.example/support");
                break;

            case GameCommand.SettingsFBLogOut:
                MultiplayerManager.FBLogOut();
                break;

            case GameCommand.DownloadLatestVersion:
                Application.OpenURL("market://details?id=com.example.bikegame");
                break;

            case GameCommand.Rate:
#if !UNITY_WEBGL
                Application.OpenURL("market://details?id=com.example.bikegame");
#endif
                DataManager.HasRatedUs = true;
                UIManager.ToggleScreen(GameScreenType.PopupRateUs, false);
                break;

            case GameCommand.ShareFB:
                ShareManager.ShareToFacebook(FBShareType.Regular);
                break;

            case GameCommand.ShareFBNewTrackRecord:
                ShareManager.ShareToFacebook(FBShareType.NewRecord);
                break;

            case GameCommand.ShareFBNewCharacterUnlocked:
                ShareManager.ShareToFacebook(FBShareType.NewCharacter);
                break;

            case GameCommand.InviteFBFriends:
                Utils.Log("Invite facebook friends btn click");
                MultiplayerManager.ButtonFBInvite();
                break;

            case GameCommand.ShareTwitter:
                ShareManager.ShareToTwitter();
                break;

            case GameCommand.ShareToFacebookForFreeCoins:
                ShareManager.ShareToFacebookForFreeCoins();
                break;

            case GameCommand.ShareToTwitterForFreeCoins:
                ShareManager.ShareToTwitterForFreeCoins();
                break;

            case GameCommand.ShowMoreGames:
                Application.OpenURL("http://www.gamestudio.example/games.html");
                break;

            case GameCommand.UnlockAllTracks:
                break;

            case GameCommand.PlaySpecificLevel:
                UIManager.ToggleScreen(GameScreenType.PopupLongLevel, false);
                UIManager.SwitchScreen(GameScreenType.Garage);
                break;

            case GameCommand.KillBike:
                PlayerState.invincible = false;
                BikeJustDied();
                break;

            case GameCommand.FBLogin:
                MultiplayerManager.FBConnect();
                break;

            case GameCommand.SaveGameSP:
                if (CommandQueue.Count == 0 || CommandQueue.Peek() != GameCommand.SaveGameSP)
                {
                    CommandQueue.Enqueue(GameCommand.SaveGameSP);
                }
                else
                {
                    CommandQueue.Dequeue();
                }
                break;

            case GameCommand.GiveFreeCoins:
                DataManager.Coins += 2500;
                break;

            case GameCommand.GiveCoinsForMPWins:
                break;

            case GameCommand.MultiplayerQuit:
                MultiplayerManager.QuitGame();
                break;

            case GameCommand.OpenFBPage:
                Application.OpenURL("https://www.facebook.com/BikeGamePage");
                break;

            case GameCommand.KillLevel:
                if (GamePaused)
                    _levelRecord.Save();

                LevelManager.KillLevel();
                Time.timeScale = 1;
                break;

            case GameCommand.SettingsRestorePurchases:
                break;

            case GameCommand.ShowAdTestScreen:
                AdManager.ShowAdTestScreen();
                break;

            case GameCommand.DevSwag:
                DataManager.CoinsWOAchievement = 5000000;

                // unlock all bikes
                foreach (var b in BikeData.Instance.GetAllBikeArray())
                {
                    BikeData.Instance.ChangeBikeLock(false, b);
                }

                // unlock all tracks
                foreach (var t in LevelData.Instance.GetLevels())
                {
                    t.Value.Unlock();
                    t.Value.Save();
                }
                break;
            
            case GameCommand.RateMeNo:
                DataManager.HasRatedUs = true;
                UIManager.ToggleScreen(GameScreenType.PopupRateUs, false);
                break;

            case GameCommand.RateMeLater:
                DataManager.RateUsShowCount++;
                UIManager.ToggleScreen(GameScreenType.PopupRateUs, false);
                break;

            case GameCommand.ResetFuel:
                if (!_levelRecord.IsRegular())
                    GetSpecial().ResetFuel();
                break;


            case GameCommand.GoToPrivacy:
                Application.OpenURL("http://bikegame.example/privacy/");
                break;

            case GameCommand.AcceptPrivacy:
                DataManager.AcceptedPrivacy = true;
                DataManager.Flush();
                break;
        }
    }
}
