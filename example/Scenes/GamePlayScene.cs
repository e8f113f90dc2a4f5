/*
 * Builds the gameplay scene in code: one root holding the game, data and other managers, a camera
 * rig, the player with eight selectable characters, the road and hurdle spawners, the whole UI
 * canvas, a log reporter and the ad SDK object. The spawnable assets (road chunk, rider, boar,
 * finish gate, two hit particles, broken box) are built once by BuildPrefabs into static fields.
 * They are collected in one PathScript, which both the road generator and the hurdle spawner
 * receive. Build wires everything by assigning fields directly, and it builds the player and road
 * before the canvas, reporter and SDK object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Build index 1: the run. The player rides up +z from the origin; riders come the other way in the
/// lane at x 3, turned to face him. Reaches, as the colliders have them: the player's lance from 2
/// to 50 ahead of him, a rider's lance from 1 to 25 ahead of the rider. So a tap that has the
/// lance out while a rider is 50 to 25 away unhorses him, and a rider that gets within 25 unhorses
/// the player. The camera rides 12 behind and 6 up, so the gauge shows from about 78 away and is
/// full at 32; at speeds of 30 the first rider, placed 200 ahead of the camera, is 33 away 2.6 s
/// after the tap.
/// </summary>
static class GamePlayScene
{
    /// <summary>
    /// Filled only by BuildPrefabs; the road generator and the hurdle spawner both receive this
    /// same object.
    /// </summary>
    static PathScript path;
    /// <summary>
    /// Asset roots kept in static fields across calls to Build, so a later build reuses the same
    /// assets instead of making a second set.
    /// </summary>
    static GameObject hitParticle, pigHitParticle, brokenBox;

    public static void Build ()
    {
        // Unity's bool test on an object is false both for null and for a destroyed object, so the
        // assets are built on the first call and again only if hitParticle has since been
        // destroyed.
        if (!hitParticle)
            BuildPrefabs ();

        // A null parent makes a root object; every manager below sits on this one object and
        // shares its lifetime.
        GameObject manager = Parts.Add (null, "GameManager");
        GameManager game = manager.AddComponent<GameManager> ();
        manager.AddComponent<DataManager> ();
        manager.AddComponent<lvlMnager> ();
        manager.AddComponent<OfflineTimeManager> ();
        manager.AddComponent<TimeManager> ();
        // Of these managers, only the analytics component is handed to GameManager by reference
        // here.
        game.myGameAnalytics = manager.AddComponent<MyGameAnalytis> ();
        // The clip is an empty object that carries only a name.
        manager.AddComponent<SoundManager> ().lanceHitSound = new AudioClip { name = "LanceHit" };
        manager.AddComponent<AudioSource> ();
        // Four procedural-sky materials that differ only by name; the array order is the index
        // order skyBoxSet receives.
        manager.AddComponent<skyBoxSet> ().skyBoxMaterials = new[] { Sky ("SkyMeadow"), Sky ("SkyDusk"), Sky ("SkyStorm"), Sky ("SkyNight") };
        GameObject environments = Parts.Add (null, "Environments");
        GameObject[] envs = new GameObject[6];
        // Six empty roots, all inactive, so that array index i holds Environment(i + 1).
        for (int i = 0; i < 6; i++)
            envs[i] = Parts.Add (environments, "Environment" + (i + 1), active: false);
        manager.AddComponent<envirenmentSelection> ().envs = envs;
        game.hitParticle = hitParticle;
        game.pigHitParticle = pigHitParticle;
        game.destterctedBox = brokenBox;
        // Five prices for the six bought characters that Canvas builds, whose priceId runs 0, 0,
        // 1, 2, 3, 4.
        game.charPrices = new[] { 100, 200, 300, 400, 500 };
        // Two entries, matching the two daily-retention shop items in Canvas, whose daysId is 0
        // and 1.
        game.fixedDaysRetention = new[] { 2, 5 };
        Parts.Add (null, "StayAwake").AddComponent<StayAwake> ();

        // The rig sits 6 up and 12 behind the origin where the player starts; the camera is its
        // child at local zero, so it takes the rig's position.
        GameObject rig = Parts.Add (null, "CameraRig", 0, 6, -12);
        rig.AddComponent<CameraController> ();
        GameObject camera = Parts.Add (rig, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera> ();
        camera.AddComponent<EZCameraShake.CameraShaker> ();

        // The player is made after the camera rig and before the road and spawner.
        game.Player = Player ();

        PathGeneration road = Parts.Add (null, "PathGeneration").AddComponent<PathGeneration> ();
        // The road and the spawner hold the same PathScript, so both take their prefabs from the
        // one object BuildPrefabs filled.
        road.path = new[] { path };
        road.maxVisibleChunks = 5;
        road.spawnPoint = new Vector3 (0, 0, -100);
        // Matches the RoadChunkEnd marker that BuildPrefabs places at local z 100 in each chunk;
        // spawnPoint at z -100 is one chunk length behind the start.
        road.chunkLength = 100;
        road.amountToPool = 8;
        oneSideHurdleSpawner spawner = Parts.Add (null, "HurdleSpawner").AddComponent<oneSideHurdleSpawner> ();
        spawner.hurdle = path;
        spawner.MaxHurdleToSpawn = 2;
        spawner.firstEnemyDistance = 200;
        spawner.HurdleDistance = 200;
        // Lane x 3 is the same value given to the rider's EnemyMotor and the boar's boarRun in
        // BuildPrefabs.
        spawner.xPos = 3;

        // The canvas, reporter and SDK object come last, after the scene objects exist.
        Canvas ();
        Reporter ();
        Parts.Sdk ();
    }

    static Material Sky (string name)
    {
        Material sky = new Material (Shader.Find ("Skybox/Procedural"));
        sky.name = name;
        return sky;
    }

    static GameObject Player ()
    {
        // Builds the player tree: a root with its collider and motor, a Rider child holding eight
        // characters of which only the first starts active, and a hidden attack gauge held by the
        // motor.
        GameObject player = Parts.Add (null, "Player");
        player.tag = "Player";
        // A box 2 high centred at y 1 spans y 0 to 2, so its bottom sits level with the root.
        Parts.Box (player, 1, 2, 3).center = new Vector3 (0, 1, 0);
        // Kinematic with gravity off, so the physics engine never moves the player.
        Parts.Body (player, true);
        player.AddComponent<Animator> ();
        playerMotor motor = player.AddComponent<playerMotor> ();
        // The PlayerBody box, at local y 2 and 2 high, covers y 1 to 3 and carries its own tag,
        // apart from the root's Player tag.
        Parts.Box (Parts.Add (player, "PlayerBody", 0, 2, 0), 1, 2, 1).tag = "PlayerBody";

        GameObject rider = Parts.Add (player, "Rider", 0, 1.5f, 0);
        motor.playerCharacter = rider;
        // The event goes on the Rider's own Animator, a second Animator apart from the root's, at
        // 0.5 into RightAttack and named AttackDisable.
        EngineHost.AddAnimationEvent (rider.AddComponent<Animator> (), "RightAttack", 0.5f, "AttackDisable");
        characterModelSelection models = rider.AddComponent<characterModelSelection> ();
        rider.AddComponent<playerAttackActive> ();
        rider.AddComponent<animEvent> ();
        // With the Rider at y 1.5, the -1.5 puts both fall points at player y 0, 3 to the left,
        // and 4 and 8 ahead.
        Parts.Add (rider, "RiderFallPoint", -3, -1.5f, 4);
        Parts.Add (rider, "LanceFallPoint", -4, -1.5f, 8);
        models.characters = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            string id = (i + 1).ToString ();
            // Ids run 1 to 8; the active flag is true only for i 0, so only Character1 starts
            // shown.
            GameObject character = Parts.Add (rider, "Character" + id, active: i == 0);
            characterWeaponActive weapon = character.AddComponent<characterWeaponActive> ();
            // At -1.5 under the Rider, which is at 1.5, the horse sits at player y 0.
            weapon.horse = Parts.Add (character, "Horse" + id, 0, -1.5f, 0);
            GameObject lance = Parts.Add (character, "Lance" + id, 1.5f, 0.5f, 26);
            // Centre z 26 and depth 48 give a box from z 2 to 50; x 1.5 with width 3.2 spans x
            // -0.1 to 3.1, reaching the riders' lane at x 3. The collider starts disabled, so it
            // touches nothing until enabled.
            Parts.Box (lance, 3.2f, 1, 48, false);
            // Kinematic, so the lance moves only with its parent and is never pushed by contacts.
            Parts.Body (lance, true);
            lance.AddComponent<playerWeaponAttack> ();
            Parts.Add (lance, "LanceSparks" + id).AddComponent<ParticleSystem> ();
            // The fever flames start inactive, unlike the sparks.
            Parts.Add (lance, "FeverFlames" + id, active: false);
            weapon.characterLance = lance;
            models.characters[i] = character;
        }

        // The gauge sits 4 up and 20 ahead of the player; the last argument of Parts.Add is its
        // active flag, so it starts hidden.
        GameObject graph = Parts.Add (player, "AttackGraphPanel", 0, 4, 20, false);
        motor.attackGraph = graph;
        graph.AddComponent<GraphShowCheck> ();
        // Only the fill gets changeColorGraph; the frame keeps plain white.
        Parts.Picture (graph, "AttackGraphFill", new Color (1f, 0.8f, 0.1f)).gameObject.AddComponent<changeColorGraph> ();
        Parts.Picture (graph, "AttackGraphFrame", Color.white);
        return player;
    }

    static void Canvas ()
    {
        // Every screen and panel below is a child of this one canvas; of the screens only
        // PlayScreen and HudPanel start active, the rest start hidden and are reachable through
        // GamePlayUi's fields.
        GameObject canvas = Parts.Add (null, "Canvas");
        canvas.AddComponent<Canvas> ();
        GamePlayUi ui = canvas.AddComponent<GamePlayUi> ();

        ui.mainPlayScreen = Parts.Add (canvas, "PlayScreen");
        mianMenu menu = ui.mainPlayScreen.AddComponent<mianMenu> ();
        // The shop badge starts hidden.
        menu.indicationMark = Parts.Picture (ui.mainPlayScreen, "ShopBadge", new Color (1f, 0.2f, 0.2f), false).gameObject;
        ui.currentLvlNo = Parts.Label (ui.mainPlayScreen, "CurrentLevelText");
        ui.nextLvlNo = Parts.Label (ui.mainPlayScreen, "NextLevelText");

        ui.lvlSliderObj = Parts.Add (canvas, "HudPanel");
        ui.lvlSlider = Parts.Add (ui.lvlSliderObj, "LevelProgress").AddComponent<Slider> ();
        ui.earningScoreText = Parts.Label (ui.lvlSliderObj, "EarningScoreText");
        ui.meterText = Parts.Label (ui.lvlSliderObj, "MeterText");
        ui.coinsCollect = Parts.Label (ui.lvlSliderObj, "CoinsCountText");

        ui.perfectImg = Parts.Picture (canvas, "PerfectImage", Color.white, false).gameObject;
        ui.perfectTxt = Parts.Label (canvas, "PerfectText", active: false);
        ui.perfectTxt.gameObject.AddComponent<Animation> ();
        ui.perfectTxt.gameObject.AddComponent<offItems> ().time = 1;
        // Only these labels get text here; every other label starts empty.
        ui.tapToHit = Parts.Label (canvas, "TapToHitText", "TAP TO HIT", false);
        ui.feverText = Parts.Label (canvas, "FeverText", "FEVER", false);
        ui.feverText.color = new Color (1f, 0.5f, 0f);
        ui.feverText.gameObject.AddComponent<feverColorTransition> ();
        ui.feverBlink = Parts.Picture (canvas, "FeverBlinkPanel", new Color (1f, 0.9f, 0.2f), false).gameObject;
        ui.feverBlink.AddComponent<feverColorTransitionImg> ();
        // The BoarCoins group starts hidden while its text child is active inside it, so showing
        // the group shows the text.
        ui.boarCoins = Parts.Add (canvas, "BoarCoins", active: false);
        ui.boarCoins.AddComponent<offItems> ().time = 1;
        ui.pigCoinsTxt = Parts.Label (ui.boarCoins, "BoarCoinsText");
        ui.resumeText = Parts.Label (canvas, "ResumeText", active: false);
        ui.coinsMove = CoinsMove (canvas);

        ui.gameOverScreen = Parts.Add (canvas, "GameOverScreen", active: false);
        GameOver over = ui.gameOverScreen.AddComponent<GameOver> ();
        over.progText = Parts.Label (ui.gameOverScreen, "ProgressText");
        // These labels are stored in no field; they carry tags, and the level-complete screen
        // reuses the ScoreText and HighScoreText tags on its own labels. Unity's tag searches skip
        // inactive objects, so while only one of the two screens is active a search for either tag
        // finds that screen's label.
        Parts.Label (ui.gameOverScreen, "GameOverScoreText", tag: "ScoreText");
        Parts.Label (ui.gameOverScreen, "GameOverBestText", tag: "HighScoreText");
        // The revive button starts hidden inside the hidden game-over screen, so both must be
        // activated before it shows.
        ui.rewardedVideoBtn = Parts.Add (ui.gameOverScreen, "ReviveButton", active: false);
        Parts.Picture (ui.rewardedVideoBtn, "ReviveFill", new Color (0.2f, 0.9f, 0.3f)).gameObject.AddComponent<fillImgScript> ();

        ui.lvlCompleteScreen = Parts.Add (canvas, "LevelCompleteScreen", active: false);
        ui.lvlCompleteScreen.AddComponent<LevelComplete> ();
        Parts.Label (ui.lvlCompleteScreen, "LevelCompleteText", tag: "LevelCompleteText");
        Parts.Label (ui.lvlCompleteScreen, "LevelCompleteScoreText", tag: "ScoreText");
        Parts.Label (ui.lvlCompleteScreen, "LevelCompleteBestText", tag: "HighScoreText");
        UICoins (ui.lvlCompleteScreen);

        ui.settingsScreen = Parts.Add (canvas, "SettingsScreen", active: false);
        settings sets = ui.settingsScreen.AddComponent<settings> ();
        // The settings screen starts with both Off buttons showing and both On buttons hidden.
        sets.soundActive = Parts.Add (ui.settingsScreen, "SoundOffButton");
        sets.soundDeactive = Parts.Add (ui.settingsScreen, "SoundOnButton", active: false);
        sets.vibrationActive = Parts.Add (ui.settingsScreen, "VibrationOffButton");
        sets.vibrationDeactive = Parts.Add (ui.settingsScreen, "VibrationOnButton", active: false);

        ui.pauseScreen = Parts.Add (canvas, "PauseScreen", active: false);

        ui.charSelectionPanel = Parts.Add (canvas, "CharacterPanel", active: false);
        ui.coinsText = Parts.Label (ui.charSelectionPanel, "ShopCoinsText");
        // Six bought characters; priceId = Max(i - 1, 0) makes the first two share 0, while "3" at
        // i 2 gets 1 and "7" at i 5 gets 4, the last index of the five prices.
        string[] priced = { "1", "2", "3", "4", "6", "7" };
        for (int i = 0; i < priced.Length; i++)
        {
            unlockSystem item = Parts.Add (ui.charSelectionPanel, "Character" + priced[i] + "Item").AddComponent<unlockSystem> ();
            item.priceId = Mathf.Max (i - 1, 0);
            item.uniqueName = priced[i];
            item.lockedBtn = Parts.Add (item.gameObject, "Character" + priced[i] + "LockedButton");
            item.priceText = Parts.Label (item.lockedBtn, "Character" + priced[i] + "PriceText");
        }
        // Characters 5 and 8 are not priced; their daysId 0 and 1 line up with the two entries of
        // fixedDaysRetention.
        string[] daily = { "5", "8" };
        for (int i = 0; i < daily.Length; i++)
        {
            charSelectionRetention item = Parts.Add (ui.charSelectionPanel, "Character" + daily[i] + "Item").AddComponent<charSelectionRetention> ();
            item.daysId = i;
            item.uniqueName = daily[i];
            item.retentionBar = Parts.Add (item.gameObject, "Character" + daily[i] + "DaysBadge");
            item.currentDayTxt = Parts.Label (item.retentionBar, "Character" + daily[i] + "DaysText");
            item.fixedDayTxt = Parts.Label (item.retentionBar, "Character" + daily[i] + "DaysNeededText");
        }

        ui.rateUsPanel = Parts.Add (canvas, "RateUsPanel", active: false);
        rateGame rate = ui.rateUsPanel.AddComponent<rateGame> ();
        Color grey = new Color (0.5f, 0.5f, 0.5f);
        // The orange and grey star templates start hidden; the six visible stars all begin grey.
        rate.orangeObj = Parts.Picture (ui.rateUsPanel, "StarOrange", new Color (1f, 0.55f, 0f), false).gameObject;
        rate.greyObj = Parts.Picture (ui.rateUsPanel, "StarGrey", grey, false).gameObject;
        rate.stars = new GameObject[6];
        for (int i = 0; i < 6; i++)
            rate.stars[i] = Parts.Picture (ui.rateUsPanel, "Star" + i, grey).gameObject;

        GameObject icon = Parts.Add (canvas, "PromoIconButton");
        PromoIcon2 promo = icon.AddComponent<PromoIcon2> ();
        icon.AddComponent<CanvasGroup> ();
        promo.promoImage = Parts.Add (icon, "PromoIconImage").AddComponent<RawImage> ();
        // All three platform addresses point to the same local promo file.
        promo.crossPromoXMLUrlIOS = promo.crossPromoXMLUrlWeb = promo.crossPromoXMLUrlAndroid = Parts.Server ("promo-icon.xml");
    }

    /// <summary>
    /// The coins that fly from the middle of the screen to the spinning coin by the counter after
    /// a hit.
    /// </summary>
    static GameObject CoinsMove (GameObject canvas)
    {
        // The counter icon sits at canvas-local (4, 8, 0) at quarter scale and spins; this icon,
        // its renderer and its audio source are the targets handed to every coin.
        GameObject counter = Parts.Add (canvas, "CoinIcon", 4, 8, 0);
        counter.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
        SpriteRenderer icon = counter.AddComponent<SpriteRenderer> ();
        AudioSource sound = counter.AddComponent<AudioSource> ();
        counter.AddComponent<Rotate> ();
        // The group starts hidden, and each coin holds it as its parent field.
        GameObject group = Parts.Add (canvas, "CoinsMove", active: false);
        Transform start = Parts.Add (group, "CoinsStart", 0, 2, 0).transform;
        for (int i = 0; i < 5; i++)
        {
            // Coins start in a row at y 2 with x 0, 0.2, 0.4, 0.6 and 0.8, beside CoinsStart at
            // (0, 2, 0).
            GameObject coin = Parts.Add (group, "Coin" + (i + 1), i * 0.2f, 2, 0);
            coin.AddComponent<SpriteRenderer> ();
            coinsMove move = coin.AddComponent<coinsMove> ();
            move.destination = counter;
            move.coindestination = icon;
            move.CoinSound = sound;
            move.position = start;
            move.parent = group;
            // Only the fifth coin, i 4, is marked as last.
            move.isLastCoin = i == 4;
            // Each coin gets its own new UnityEvent, with no listeners attached here.
            move.end = new UnityEvent ();
        }
        return group;
    }

    /// <summary>
    /// The level-complete screen's coins, flying to its coin icon.
    /// </summary>
    static void UICoins (GameObject screen)
    {
        // The icon is moved to (300, 500) after creation, while the five coins stay at the
        // screen's origin.
        Image icon = Parts.Picture (screen, "UICoinIcon", new Color (1f, 0.85f, 0.1f));
        icon.transform.localPosition = new Vector3 (300, 500, 0);
        for (int i = 0; i < 5; i++)
        {
            Image coin = Parts.Picture (screen, "UICoin" + (i + 1), new Color (1f, 0.85f, 0.1f));
            CoinsAnimation move = coin.gameObject.AddComponent<CoinsAnimation> ();
            move.destination = icon.gameObject;
            move.coindestination = icon;
            // destination, coindestination and position all point at the one icon, here as its
            // RectTransform.
            move.position = icon.GetComponent<RectTransform> ();
            move.end = new UnityEvent ();
        }
    }

    static void Reporter ()
    {
        // A root object carrying the Reporter and its GUI component together.
        GameObject reporter = Parts.Add (null, "Reporter");
        reporter.AddComponent<Reporter> ();
        reporter.AddComponent<ReporterGUI> ();
    }

    /// <summary>
    /// The assets the scripts instantiate: road chunk, rider, boar, finish gate, hit particles and
    /// the broken box, named by one PathScript.
    /// </summary>
    static void BuildPrefabs ()
    {
        // One PathScript collects the road, rider, boar and gate roots built here; Build hands it
        // to both the road and the spawner.
        path = ScriptableObject.CreateInstance<PathScript> ();

        path.pathPrefab = Parts.Add (null, "RoadChunk");
        // The end marker sits at z 100, one chunk length from the chunk's origin.
        Parts.Add (path.pathPrefab, "RoadChunkEnd", 0, 0, 100).AddComponent<PathChunk> ();

        path.rightEnemies = Rider ();

        path.pigEnemy = Parts.Add (null, "Boar");
        // Turned 180° to face the player, with lane x 3 given to boarRun.
        path.pigEnemy.transform.rotation = Quaternion.Euler (0, 180, 0);
        path.pigEnemy.AddComponent<Animator> ();
        path.pigEnemy.AddComponent<boarRun> ().xPos = 3;
        // PigBox at y 1.25 with a 1.5 cube spans y 0.5 to 2.
        GameObject box = Parts.Add (path.pigEnemy, "PigBox", 0, 1.25f, 0);
        box.tag = "PigBox";
        Parts.Box (box, 1.5f, 1.5f, 1.5f);

        path.finishPoint = Parts.Add (null, "FinishGate");
        path.finishPoint.AddComponent<endPointMove> ();
        GameObject gate = Parts.Add (path.finishPoint, "GateTrigger", 0, 2, 0);
        gate.AddComponent<GateCollider> ();
        // A trigger 12 wide spans x -6 to 6 around the gate, covering both the player's lane at 0
        // and the riders' lane at 3.
        Parts.Box (gate, 12, 4, 2).isTrigger = true;

        hitParticle = Particle ("HitParticle");
        pigHitParticle = Particle ("PigHitParticle");

        brokenBox = Parts.Add (null, "BrokenBox");
        boxAddforce blast = brokenBox.AddComponent<boxAddforce> ();
        // The blast power is 300, and destroyItems gets a time of 2.
        blast.power = 300;
        brokenBox.AddComponent<destroyItems> ().time = 2;
        for (int i = 0; i < 4; i++)
        {
            // i % 2 - 0.5 gives x -0.5, 0.5, -0.5, 0.5, and integer i / 2 - 0.5 gives z -0.5,
            // -0.5, 0.5, 0.5, so the four 0.5 pieces form a 2×2 square one unit apart.
            GameObject piece = Parts.Add (brokenBox, "BoxPiece" + (i + 1), i % 2 - 0.5f, 0, i / 2 - 0.5f);
            Parts.Box (piece, 0.5f, 0.5f, 0.5f);
            // Not kinematic, so these pieces have gravity and fall.
            Parts.Body (piece, false);
        }

        // Every asset root goes through EngineHost.MarkPrefab, including the particles and broken
        // box that are held only in static fields.
        foreach (GameObject prefab in new[] { path.pathPrefab, path.rightEnemies, path.pigEnemy, path.finishPoint, hitParticle, pigHitParticle, brokenBox })
            EngineHost.MarkPrefab (prefab);
    }

    static GameObject Particle (string name)
    {
        // Both hit particles are built the same way: a particle system, an audio source and a
        // destroyItems flagged with isAudioSource.
        GameObject particle = Parts.Add (null, name);
        particle.AddComponent<ParticleSystem> ();
        particle.AddComponent<AudioSource> ();
        destroyItems destroy = particle.AddComponent<destroyItems> ();
        destroy.isAudioSource = true;
        return particle;
    }

    /// <summary>
    /// A rider turned to face the player; his body is one of six, by the level's environment.
    /// </summary>
    static GameObject Rider ()
    {
        // The 180° turn makes local +z point to world -z, toward the oncoming player.
        GameObject rider = Parts.Add (null, "Rider");
        rider.transform.rotation = Quaternion.Euler (0, 180, 0);
        rider.AddComponent<Animator> ();
        EnemyMotor motor = rider.AddComponent<EnemyMotor> ();
        motor.xPos = 3;
        GameObject horse = Parts.Add (rider, "RiderHorse");

        // The box at local z 13 with depth 24 spans 1 to 25 in front of the rider; turned, local x
        // 1.5 lies at world x -1.5 from the rider, so a rider at x 3 covers x -0.1 to 3.1 and
        // reaches the player's lane at 0. Unlike the player's lance, this collider starts enabled.
        GameObject lance = Parts.Add (rider, "RiderLance", 1.5f, 2, 13);
        Parts.Box (lance, 3.2f, 0.5f, 24);
        Parts.Body (lance, true);
        lance.AddComponent<enemyWeaponAttack> ().eMotor = motor;
        motor.lanceInsPoint_Right = lance;

        GameObject human = Parts.Add (rider, "RiderCharacter", 0, 1.5f, 0);
        motor.humanCharacter = human;
        human.AddComponent<Animator> ();
        // Under the 180° turn the negative z puts these points 4 and 8 toward world +z, the same
        // way as the player's fall points, and the -3 x comes out 3 toward world +x.
        Parts.Add (human, "RiderFallPoint", -3, -1.5f, -4);
        Parts.Add (human, "RiderLanceFallPoint", -4, -1.5f, -8);
        bodyAssignning bodies = human.AddComponent<bodyAssignning> ();
        // Six bodies, one per environment, each inactive and wrapped in a single-entry array,
        // handed to bodyAssignning's six fields in order.
        GameObject[][] envBodies = new GameObject[6][];
        for (int i = 0; i < 6; i++)
        {
            GameObject body = Parts.Add (human, "Body" + (i + 1), active: false);
            GameObject pelvis = Parts.Add (body, "Pelvis");
            // The pelvis is its own pelvis reference; the chest, 1 above it, points to the same
            // pelvis.
            NpcPart (pelvis, motor, pelvis);
            NpcPart (Parts.Add (body, "Chest", 0, 1, 0), motor, pelvis);
            envBodies[i] = new[] { body };
        }
        bodies.Env_1bodys = envBodies[0];
        bodies.Env_2bodys = envBodies[1];
        bodies.Env_3bodys = envBodies[2];
        bodies.Env_4bodys = envBodies[3];
        bodies.Env_5bodys = envBodies[4];
        bodies.Env_6bodys = envBodies[5];
        // The same component the player's characters use, here flagged as enemy and given this
        // rider's lance and horse.
        characterWeaponActive weapon = human.AddComponent<characterWeaponActive> ();
        weapon.isEnemy = true;
        weapon.characterLance = lance;
        weapon.horse = horse;
        return rider;
    }

    static void NpcPart (GameObject part, EnemyMotor motor, GameObject pelvis)
    {
        // Each body part is tagged NPC_BODY and gets a kinematic body, a unit box and a ragdolHit
        // pointing at the rider's motor and pelvis.
        part.tag = "NPC_BODY";
        ragdolHit hit = part.AddComponent<ragdolHit> ();
        hit.eMotor = motor;
        hit.pelvis = pelvis;
        Parts.Body (part, true);
        Parts.Box (part, 1, 1, 1);
    }
}
