/*
 * Builds the scenes in code and registers their builders with Engine by name: MainMenu, plus Game
 * and Tutorial, which share one builder told apart by a flag. Each builder makes objects through
 * Make, adds components and fills their public fields with the references an inspector would hold.
 * Ship, cannonball and effect templates sit under an inactive Prefabs holder, so loading the scene
 * wakes none of their scripts; the ship templates go to DeathManager. The layer numbers given to
 * islands and ships also build the bot's obstacle mask and the bot cannons' ship mask.
 */
using DMTC;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code since Unity scenes are not written here: only the objects,
/// components and inspector values that the scripts need. Art is blank placeholders; prefabs sit
/// under an inactive holder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Bot masks are built from these as 1 &lt;&lt; layer, so islands give 1 &lt;&lt; 8 = 256 and
    /// ships 1 &lt;&lt; 9 = 512; changing a number here moves the objects and the masks together.
    /// </summary>
    public const int environmentLayer = 8;
    public const int shipLayer = 9;

    /// <summary>
    /// Must run before Engine.Load, which looks the name up in Engine.scenes and logs an error when
    /// it is missing.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["MainMenu"] = BuildMainMenu;
        Engine.scenes["Game"] = () => BuildGame(false);
        Engine.scenes["Tutorial"] = () => BuildGame(true);
    }

    /// <summary>
    /// SetParent with false keeps the local values, so the position is relative to the parent, or
    /// world space when the parent is null; the default is the origin.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The mute button and both sliders share one mixer; the news canvas starts inactive and is
    /// handed to UpdateShowCanvas; the three buttons load Game or Tutorial, or quit.
    /// </summary>
    static void BuildMainMenu()
    {
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var mixer = new AudioMixer { name = "MainMixer" };
        var mute = Make("SoundButton");
        mute.AddComponent<Button>().image = mute.AddComponent<Image>();
        var sound = mute.AddComponent<SoundOnOffMixer>();
        sound.soundOnSprite = new Sprite { name = "SoundOn" };
        sound.soundOffSprite = new Sprite { name = "SoundOff" };
        sound.myMixer = mixer;
        sound.variableNameOnMixer = "MasterVolume";
        for (int i = 1; i <= 2; i++)
        {
            var slider = Make("VolumeSlider" + i);
            slider.AddComponent<Slider>();
            slider.AddComponent<SoundOnOffMixerSlider>().myMixer = mixer;
        }

        var news = Make("NewsCanvas");
        // Deactivated before anything else exists under it, so loading does not wake it, and
        // GameObject.Find, which only finds active objects, misses it until it is turned on.
        news.SetActive(false);
        Make("News").AddComponent<UpdateShowCanvas>().canvasToActivate = news;

        Make("PlayButton").AddComponent<LoadScene>().sceneToLoad = "Game";
        Make("TutorialButton").AddComponent<LoadScene>().sceneToLoad = "Tutorial";
        Make("ExitButton").AddComponent<ExitButton>();
    }

    /// <summary>
    /// Camera, managers, ship templates, islands, panels and end panel are made in both modes; the
    /// tutorial then adds checkpoints and stops, while Game adds spawn points and match settings.
    /// With no ScoreManager in the tutorial, CannonBall credits no points there.
    /// </summary>
    static void BuildGame(bool tutorial)
    {
        var pivot = Make("CameraPivot");
        pivot.AddComponent<RotateAround>();
        // The camera sits 250 up and 350 back from the pivot, pitched 35 degrees down, so
        // RotateAround turning the pivot swings it around the middle of the scene.
        var camera = Make("Main Camera", pivot.transform, new Vector3(0, 250, -350));
        camera.transform.localRotation = Quaternion.Euler(35, 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Disabled, so after its Awake the engine skips its OnEnable, Start and frame messages
        // until something enables it.
        camera.AddComponent<DMTCamera>().enabled = false;

        // Overrides the component's own default of 2 players with 1.
        Make("PlayerCountManager").AddComponent<PlayerCountManager>().playerCount = 1;
        var deathManager = Make("DeathManager").AddComponent<DeathManager>();
        deathManager.isTutorial = tutorial;
        if (!tutorial)
            Make("ScoreManager").AddComponent<ScoreManager>();
        Make("PauseManager").AddComponent<PauseManager>();

        var prefabs = Make("Prefabs");
        // Deactivated before any template is added: Engine.Load only activates down through active
        // objects, so no template script wakes with the scene.
        prefabs.SetActive(false);
        var ball = Make("CannonBall", prefabs.transform);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<CannonBall>();
        var particles = Make("ShotParticles", prefabs.transform);
        var explosion = Make("ShipExplosion", prefabs.transform);
        // Indices 0 to 3, matching the panels' controllerID and the score texts' playerIndex.
        deathManager.playerShips = new GameObject[4];
        for (int i = 0; i < 4; i++)
            deathManager.playerShips[i] = PlayerShip(i, prefabs.transform, ball, particles, explosion);
        deathManager.botShip = BotShip(prefabs.transform, ball, particles, explosion);

        // An island in the middle and a closed ring of islands around the sea.
        Island(Vector3.zero, 30);
        Island(new Vector3(60, 0, -80), 15);
        Island(new Vector3(-70, 0, 50), 15);
        // 36 islands every 10 degrees on a circle of radius 300; neighbours are 2·300·sin 5° ≈
        // 52.3 apart, less than their summed radii of 54, so the colliders overlap and the ring
        // has no gap.
        for (int i = 0; i < 36; i++)
            Island(Quaternion.Euler(0, i * 10, 0) * new Vector3(0, 0, 300), 27);

        // Made in both modes, but only handed to PlayerSelection in Game.
        var panels = new ShipUIController[4];
        for (int i = 0; i < 4; i++)
            panels[i] = Panel(i);

        var endPanel = Make("EndScorePanel");
        endPanel.AddComponent<Animator>();
        endPanel.AddComponent<AnimationManager>();
        for (int i = 0; i < 4; i++)
        {
            var score = Make("Player" + (i + 1) + "Score", endPanel.transform);
            score.AddComponent<TextMeshProUGUI>();
            score.AddComponent<PlayerScoreText>().playerIndex = i;
        }
        Make("RestartButton", endPanel.transform).AddComponent<RestartScene>();
        Make("MenuButton", endPanel.transform).AddComponent<LoadScene>().sceneToLoad = "MainMenu";

        if (tutorial)
        {
            // Ships first appear at the first checkpoint, facing along the row.
            for (int i = 0; i < 6; i++)
            {
                // A row at x -110 from z -200 to 100, 60 apart; created first, CheckPoint1 is
                // woken first and so becomes CheckPoint.lastCheckPoint when that is still empty.
                var checkPoint = Make("CheckPoint" + (i + 1), null, new Vector3(-110, 0, -200 + i * 60));
                var trigger = checkPoint.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 15;
                checkPoint.AddComponent<CheckPoint>();
            }
            return;
        }

        // Spawn points far apart, facing along the shore.
        for (int i = 0; i < 4; i++)
        {
            // Points at 45, 135, 225 and 315 degrees on a circle of radius 212, between the
            // central islands and the ring.
            var spawn = Make("SpawnPosition" + (i + 1), null, Quaternion.Euler(0, 45 + i * 90, 0) * new Vector3(0, 0, 212));
            // Needs the position set first: forward is up × position, a tangent; at (150, 0, 150)
            // that gives (150, 0, -150), heading clockwise seen from above.
            spawn.transform.rotation = Quaternion.LookRotation(Vector3.Cross(Vector3.up, spawn.transform.position));
            spawn.tag = "SpawnPosition";
            spawn.AddComponent<SpawnPosition>();
        }

        var settings = Make("Settings");
        var players = Make("PlayerSelection", settings.transform).AddComponent<PlayerSelection>();
        // The settings allow 1 to 4 players and 1 to 5 lives.
        players.minPlayers = 1;
        players.maxPlayers = 4;
        players.decreasePlayerButton = Make("FewerPlayers", settings.transform).AddComponent<Button>();
        players.increasePlayerButton = Make("MorePlayers", settings.transform).AddComponent<Button>();
        players.displayText = Make("PlayerCountText", settings.transform).AddComponent<TextMeshProUGUI>();
        players.shipControllers = panels;
        var lives = Make("LifeCountSelection", settings.transform).AddComponent<LifeCountSelection>();
        lives.minLives = 1;
        lives.maxLives = 5;
        lives.decreasePlayerButton = Make("FewerLives", settings.transform).AddComponent<Button>();
        lives.increasePlayerButton = Make("MoreLives", settings.transform).AddComponent<Button>();
        lives.displayText = Make("LifeCountText", settings.transform).AddComponent<TextMeshProUGUI>();
        var bots = Make("AddBotsToggle", settings.transform);
        bots.AddComponent<Toggle>();
        bots.AddComponent<AddBotsToggle>();
    }

    /// <summary>
    /// Every island is an Environment-tagged sphere collider on environmentLayer, the only layer
    /// the bot's obstacle mask covers.
    /// </summary>
    static void Island(Vector3 position, float radius)
    {
        var island = Make("Island", null, position);
        island.tag = "Environment";
        island.layer = environmentLayer;
        island.AddComponent<SphereCollider>().radius = radius;
    }

    /// <summary>
    /// Panel for the 0-based id, named from 1; its nine control objects are empty children.
    /// </summary>
    static ShipUIController Panel(int id)
    {
        var panel = Make("ShipPanel" + (id + 1));
        var ui = panel.AddComponent<ShipUIController>();
        ui.controllerID = id;
        ui.steerControlButton = Make("SteerControlButton", panel.transform);
        ui.sailControlButton = Make("SailControlButton", panel.transform);
        ui.cannonControlButton = Make("CannonControlButton", panel.transform);
        ui.turnLeftButton = Make("TurnLeftButton", panel.transform);
        ui.turnRightButton = Make("TurnRightButton", panel.transform);
        ui.raiseSailButton = Make("RaiseSailButton", panel.transform);
        ui.lowerSailButton = Make("LowerSailButton", panel.transform);
        ui.leftCannonButton = Make("LeftCannonButton", panel.transform);
        ui.rightCannonButon = Make("RightCannonButton", panel.transform);
        return ui;
    }

    // Hull with its collider, health bar and sail, shared by player and bot ships.
    static GameObject Hull(string name, string tag, Transform holder, GameObject explosion, out ShipSail sail)
    {
        var ship = Make(name, holder);
        ship.tag = tag;
        ship.layer = shipLayer;
        // Physics may move the hull but not rotate it; the radius-3 sphere is what balls and
        // islands collide with.
        ship.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        ship.AddComponent<SphereCollider>().radius = 3;
        ship.AddComponent<Renderer>().material = new Material { name = name + "Hull" };
        var health = ship.AddComponent<ShipHealth>();
        health.healthIndicatorSlider = Make("HealthBar", ship.transform, new Vector3(0, 8, 0)).AddComponent<Slider>();
        health.healthIndicatorSlider.value = 1;
        health.shipExplosionPrefab = explosion;

        sail = Make("Sail", ship.transform).AddComponent<ShipSail>();
        // Lowered, the sail is 4 high centred at 4; raised, it is a quarter of that height and
        // sits higher, at 5.5.
        sail.sailDownScale = new Vector3(4, 4, 1);
        sail.sailUpScale = new Vector3(4, 1, 1);
        sail.sailDownPosition = new Vector3(0, 4, 0);
        sail.sailUpPosition = new Vector3(0, 5.5f, 0);
        sail.gameObject.AddComponent<Renderer>().material = new Material { name = "Sail" };
        return ship;
    }

    static GameObject PlayerShip(int index, Transform holder, GameObject ball, GameObject particles, GameObject explosion)
    {
        // Tagged Player, the tag CheckPoint reacts to; the bot is tagged Ship instead.
        var ship = Hull("PlayerShip" + (index + 1), "Player", holder, explosion, out ShipSail sail);
        var movement = ship.AddComponent<ShipMovement>();
        movement.minSpeed = 2;
        movement.maxSpeed = 6;
        ship.AddComponent<DMTTracker>();
        Make("SailGauge", ship.transform).AddComponent<ShipSailInfo>().myShipSale = sail;
        Make("Wheel", ship.transform).AddComponent<ShipWheelInfo>();

        var input = ship.AddComponent<ShipInputController>();
        input.movement = movement;
        input.sail = sail;
        // Side -1 is left and 1 right; these cannons get reload indicators instead of triggers.
        input.leftCannon = Cannon(ship, -1, ball, particles, false);
        input.rightCannon = Cannon(ship, 1, ball, particles, false);
        input.shipControlInfo = Make("ShipControlInfo", ship.transform);
        input.sailControlInfo = Make("SailControlInfo", ship.transform);
        input.cannonControlInfo = Make("CannonControlInfo", ship.transform);
        input.shipRenderer = ship.GetComponent<Renderer>();
        input.sailRenderers = new[] { sail.GetComponent<Renderer>() };
        input.pirateMaterial = new Material { name = "PirateHull" };
        input.pirateSailMaterial = new Material { name = "PirateSail" };
        return ship;
    }

    static GameObject BotShip(Transform holder, GameObject ball, GameObject particles, GameObject explosion)
    {
        // Tagged Ship, so checkpoints ignore it, and lacking a ShipInputController, Program's Who
        // names it a bot.
        var ship = Hull("BotShip", "Ship", holder, explosion, out ShipSail sail);
        var bot = ship.AddComponent<BotMovement>();
        bot.minSpeed = 2;
        bot.maxSpeed = 5;
        bot.obstacleLayerMask = 1 << environmentLayer;
        bot.mySail = sail;
        Cannon(ship, -1, ball, particles, true);
        Cannon(ship, 1, ball, particles, true);
        return ship;
    }

    // side -1 is the left cannon, 1 the right one; a bot's cannon fires on what enters its trigger.
    static CannonScript Cannon(GameObject ship, int side, GameObject ball, GameObject particles, bool forBot)
    {
        // Cannon 2.5 out and 1 up, muzzle 2 further, so muzzles sit at local x -4.5 and 4.5 of the
        // ship.
        var cannonObject = Make(side < 0 ? "LeftCannon" : "RightCannon", ship.transform, new Vector3(2.5f * side, 1, 0));
        var cannon = cannonObject.AddComponent<CannonScript>();
        cannon.cannonBallPrefab = ball;
        cannon.shotParticles = particles;
        cannon.gunEndPoint = Make("Muzzle", cannonObject.transform, new Vector3(2 * side, 0, 0)).transform;
        cannonObject.AddComponent<AudioSource>();
        cannonObject.AddComponent<PitchVariation>();
        // SoundPlaylist picks one of these two at random for each shot.
        cannonObject.AddComponent<SoundPlaylist>().sfx1Clips = new[] { new AudioClip { name = "Shot1" }, new AudioClip { name = "Shot2" } };

        if (forBot)
        {
            // Its up points out of the ship's side, and the sphere lies ahead of it.
            var trigger = Make("CannonTrigger", cannonObject.transform);
            // Rolling -90·side about z turns local up out of the side: for the right cannon,
            // Euler(0, 0, -90) maps (0, 1, 0) to (1, 0, 0).
            trigger.transform.localRotation = Quaternion.Euler(0, 0, -90 * side);
            var sphere = trigger.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            // Centred 22 along that up with radius 20, the sphere covers 2 to 42 units out from
            // the cannon, beside the ship rather than over it.
            sphere.center = new Vector3(0, 22, 0);
            sphere.radius = 20;
            trigger.AddComponent<BotCannonTrigger>().shipLayer = 1 << shipLayer;
        }
        else
        {
            var reload = Make("ReloadInfo", cannonObject.transform);
            var image = reload.AddComponent<Image>();
            image.color = new Color(1, 1, 1, 0.8f);
            // CannonBallInfo gets the cannon it reports on and the image it fills.
            var info = reload.AddComponent<CannonBallInfo>();
            info.myCannon = cannon;
            info.fillImage = image;
        }
        return cannon;
    }
}
