/*
 * Tests that play scenes of the game inside the Engine host. Each test loads a scene, lets
 * simulated seconds pass with Engine.Run or one frame with Engine.Step, calls the handlers a
 * button or key would call, and then reads components found by type. Play.Start begins a match
 * with a chosen number of players and lives. Tests that build or load scenes themselves first call
 * Engine.Reset, then either Scenes.Register or a builder put in Engine.scenes. Run lengths are
 * picked to land on either side of timed events in the game, so changing one of those delays means
 * changing these numbers. After asking the game for a new scene, a test runs the engine before
 * checking it, since SceneManager.LoadScene only records the scene for the end of the frame.
 */
using System.Collections.Generic;
using System.Linq;
using DMTC;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

// One test for each job of the game, run the way a player runs it.
public class JobTests
{
    [Fact]
    public void MatchStartSpawnsEachPlayerFarApartAndHoldsTheShips()
    {
        Play.Start("Game");
        Transform pivot = Object.FindObjectOfType<RotateAround>().transform;
        Vector3 facing = pivot.forward;
        // At 1.4 s no ship has spawned yet, while the RotateAround pivot is still turning, so its
        // forward has moved.
        Engine.Run(1.4f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
        Assert.NotEqual(facing, pivot.forward);

        // By 2.1 s in total the ships exist. With no player count given there are two, with
        // controller ids exactly 0 and 1, and each panel points at its own ship.
        Engine.Run(0.7f);
        ShipInputController[] ships = Object.FindObjectsOfType<ShipInputController>();
        Assert.Equal(new[] { 0, 1 }, ships.Select(s => s.controllerID).OrderBy(i => i));
        Assert.True(Vector3.Distance(ships[0].transform.position, ships[1].transform.position) >= 230);
        Assert.All(ships, s => Assert.Same(s, Play.Panel(s.controllerID).controller));
        Assert.Equal(new[] { 2, 2 }, DeathManager.instance.livesLeft);
        Assert.Equal(new float[] { 0, 0 }, Object.FindObjectOfType<ScoreManager>().playerScores);
        Assert.All(ships, s => Assert.False(s.GetComponent<ShipMovement>().enabled));
        Assert.True(Object.FindObjectOfType<DMTCamera>().enabled);
        Assert.Empty(Play.Bots());

        // Two more seconds, 4.1 s in total, is past the hold. Movement is on and the pivot has
        // stopped, so its forward no longer changes.
        facing = pivot.forward;
        Engine.Run(2);
        Assert.All(ships, s => Assert.True(s.GetComponent<ShipMovement>().enabled));
        Assert.Equal(facing, pivot.forward);
    }

    [Fact]
    public void MatchSettingsApplyTheSavedChoicesAndChangeWithinRange()
    {
        // Nothing saved: 2 players, 2 lives, bots on.
        Engine.Reset();
        Scenes.Register();
        Engine.Load("Game");
        Engine.Run(0.1f);
        var players = Object.FindObjectOfType<PlayerSelection>();
        var lives = Object.FindObjectOfType<LifeCountSelection>();
        Assert.Equal("2 Players", players.displayText.text);
        Assert.Equal("2 Lives", lives.displayText.text);
        Assert.Equal(2, DeathManager.instance.maxLives);
        Assert.True(DeathManager.instance.allowBots);
        // Of the four panels only the first two show controls, one for each player.
        Assert.Equal(new[] { true, true, false, false }, players.shipControllers.Select(p => p.turnLeftButton.activeSelf));

        // Going from 2 to 1 reaches the lowest count, so the decrease button turns off. The label
        // loses its plural, and the choice is saved under PlayerCount at once, not at the next
        // start.
        players.DecreasePlayerCount();
        Assert.Equal("1 Player", players.displayText.text);
        Assert.Equal(1, PlayerCountManager.instance.playerCount);
        Assert.False(players.decreasePlayerButton.interactable);
        Assert.Equal(new[] { true, false, false, false }, players.shipControllers.Select(p => p.turnLeftButton.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerCount"));

        lives.DecreaseLifeCount();
        Assert.Equal("1 Life", lives.displayText.text);
        Assert.Equal(1, DeathManager.instance.maxLives);
        Assert.Equal(1, PlayerPrefs.GetInt("LifeCount"));

        // The toggle is changed first and the handler is then called by hand, because nothing
        // calls it when isOn changes.
        var bots = Object.FindObjectOfType<AddBotsToggle>();
        bots.GetComponent<Toggle>().isOn = false;
        bots.AllowOrRemoveBots();
        Assert.False(DeathManager.instance.allowBots);
        // Reading with a default of 1 makes this check fail if nothing was saved under
        // BotsAllowed.
        Assert.Equal(0, PlayerPrefs.GetInt("BotsAllowed", 1));

        // The saved choices are applied at the next start.
        Object.FindObjectOfType<RestartScene>().RestartNow();
        Engine.Run(0.1f);
        Assert.Equal("1 Player", Object.FindObjectOfType<PlayerSelection>().displayText.text);
        Assert.Equal(1, DeathManager.instance.maxLives);
        Assert.False(DeathManager.instance.allowBots);
    }

    [Fact]
    public void PanelCyclesModesAndDrivesItsShip()
    {
        Play.Start("Game", players: 1);
        // 4.2 s is past both the spawn and the hold seen in the first test, so the ship takes
        // input.
        Engine.Run(4.2f);
        ShipUIController panel = Play.Panel(0);
        ShipInputController ship = panel.controller;
        Assert.True(ship.shipControlInfo.activeSelf);

        // A turnT below 0.5 means turning left and above 0.5 means right. Half a second of left
        // must bring it under 0.5, and 0.2 s of right must raise it again.
        panel.SetTurnLeft();
        Engine.Run(0.5f);
        Assert.True(ship.movement.turnT < 0.5f);
        float turnT = ship.movement.turnT;
        panel.SetTurnRight();
        Engine.Run(0.2f);
        panel.StopTurning();
        Assert.True(ship.movement.turnT > turnT);

        // The modes go steering, sail, cannon and back to steering. Each switch changes which
        // buttons show on the panel and which info object shows on the ship.
        panel.SwitchToSailMode();
        Assert.True(panel.raiseSailButton.activeSelf && panel.cannonControlButton.activeSelf);
        Assert.False(panel.turnLeftButton.activeSelf);
        Assert.True(ship.sailControlInfo.activeSelf);
        Assert.False(ship.shipControlInfo.activeSelf);
        // A sailT of 1 is the sail fully down, as the next test shows by the full-size gauge.
        // Raising for 0.5 s brings it under 1, StopSail holds it for 0.2 s, and lowering raises it
        // again.
        panel.SetRaiseSail();
        Engine.Run(0.5f);
        panel.StopSail();
        float sailT = ship.sail.sailT;
        Engine.Run(0.2f);
        Assert.True(sailT < 1 && ship.sail.sailT == sailT);
        panel.SetLowerSail();
        Engine.Run(0.2f);
        Assert.True(ship.sail.sailT > sailT);

        panel.SwitchToCannonMode();
        Assert.True(panel.leftCannonButton.activeSelf && panel.steerControlButton.activeSelf);
        Assert.True(ship.cannonControlInfo.activeSelf);
        // Firing right first checks that each button fires only its own cannon: the left one stays
        // loaded until its own call.
        panel.FireRightCannon();
        Assert.True(ship.leftCannon.isLoaded && !ship.rightCannon.isLoaded);
        panel.FireLeftCannon();
        Assert.False(ship.leftCannon.isLoaded);

        panel.SwitchToSteeringMode();
        Assert.True(panel.turnRightButton.activeSelf && panel.sailControlButton.activeSelf);
        Assert.True(ship.shipControlInfo.activeSelf);
        Assert.False(ship.cannonControlInfo.activeSelf);
    }

    [Fact]
    public void ShipSailsFasterWithSailDownAndTurnsFasterWithSailUp()
    {
        Play.Start("Game", players: 1);
        Engine.Run(4.2f);
        ShipInputController ship = Play.Ship(0);
        Transform wheel = ship.GetComponentInChildren<ShipWheelInfo>().transform;
        Transform gauge = ship.GetComponentInChildren<ShipSailInfo>().transform;
        // The wheel turns from 0 at turnT 0.5 to -360 at turnT 1: -90 at 0.625.
        ship.SetTurnRight();
        Engine.Run(0.25f);
        // From 0.5, a rise of 0.125 in 0.25 s means turnT climbs by 0.5 a second while steering
        // right. The 0.85 s run below therefore takes it to about 1.05, past the end.
        Assert.Equal(0.625f, ship.movement.turnT, 0.01f);
        // Only the direction of the wheel's up axis is compared, so any rotation that sends it the
        // same way passes.
        Play.Near(Quaternion.Euler(90, 0, -90) * Vector3.up, wheel.localRotation * Vector3.up);
        Engine.Run(0.85f);
        Assert.True(ship.movement.turnT >= 1);

        (float distance, float angle) Sail()
        {
            Vector3 position = ship.transform.position;
            Vector3 forward = ship.transform.forward;
            Engine.Run(0.5f);
            return (Vector3.Distance(position, ship.transform.position), Vector3.Angle(forward, ship.transform.forward));
        }
        var down = Sail();
        Play.Near(Vector3.one, gauge.localScale);
        ship.SetRaiseSail();
        // Raising from fully down takes at most 1.1 s, after which sailT is 0 and the gauge has
        // shrunk to nothing.
        Engine.Run(1.1f);
        Assert.True(ship.sail.sailT <= 0);
        Play.Near(Vector3.zero, gauge.localScale);
        var up = Sail();

        // Sail down must cover more than twice the distance, and sail up must turn more than 1.5
        // times the angle. The messages print both values when a check fails.
        Assert.True(down.distance > 2 * up.distance, $"{down.distance} {up.distance}");
        Assert.True(up.angle > 1.5f * down.angle, $"{up.angle} {down.angle}");
    }

    [Fact]
    public void CannonFiresABallFromItsMuzzleAndReloads()
    {
        Play.Start("Game", players: 1);
        // At 2.1 s the ship exists but its movement is still held, as the first test shows. Firing
        // is expected to work anyway.
        Engine.Run(2.1f);
        CannonScript cannon = Play.Ship(0).leftCannon;
        var audio = cannon.GetComponent<AudioSource>();
        Image reload = cannon.GetComponentInChildren<CannonBallInfo>().fillImage;
        // The pitch must lie within 0.05 of 1 but not be exactly 1, so a source whose pitch was
        // never varied fails.
        Assert.InRange(audio.pitch, 0.95f, 1.05f);
        Assert.NotEqual(1, audio.pitch);

        // The ball must start at gunEndPoint and fly along the barrel, in the direction from the
        // cannon's transform to its muzzle.
        Play.Ship(0).FireLeftCannon();
        var ball = Object.FindObjectOfType<CannonBall>();
        Play.Near(cannon.gunEndPoint.position, ball.transform.position);
        Play.Near((cannon.gunEndPoint.position - cannon.transform.position).normalized, ball.GetComponent<Rigidbody>().velocity.normalized, 0.001f);
        Assert.Equal(0, ball.myPlayerIndex);
        Assert.False(ball.isPirateBall);
        Assert.NotNull(GameObject.Find("ShotParticles(Clone)"));
        Assert.Contains(Engine.LastClip(audio), cannon.GetComponent<SoundPlaylist>().sfx1Clips);

        // A frame of zero length lets the reload display update without time passing, so it shows
        // the reload just begun: full and red.
        Engine.Step(0);
        Assert.Equal(1, reload.fillAmount);
        Assert.Equal(new Color(1, 0, 0, 0.8f), reload.color);
        // The fill falls from 1 to about 0.5 in half a second, so a reload lasts about a second,
        // and the cannon is loaded by 1.05 s.
        Engine.Run(0.5f);
        Assert.Equal(0.5f, reload.fillAmount, 0.05f);
        Assert.Equal(new Color(1, 1, 1, 0.8f), reload.color);
        Engine.Run(0.55f);
        Assert.True(cannon.isLoaded);
    }

    [Fact]
    public void BallHitsAShipThirtyUnitsAwayAndCreditsTheShooter()
    {
        Play.Start("Game");
        Engine.Run(2.1f);
        ShipInputController shooter = Play.Ship(0);
        ShipHealth target = Play.Ship(1).GetComponent<ShipHealth>();
        // Moving the target 30 units along the shooter's left side puts it in line with the left
        // cannon. One second is enough for the ball to arrive.
        target.transform.position = shooter.transform.position - shooter.transform.right * 30;

        shooter.FireLeftCannon();
        Engine.Run(1);
        // Health falls from 3 to 2, which the slider shows as 2/3 of its range. Player index 0
        // earns one point, and the ball is gone after the hit.
        Assert.Equal(2, target.healthPoints);
        Assert.Equal(2 / 3f, target.healthIndicatorSlider.value, 0.001f);
        Assert.Equal(new float[] { 1, 0 }, Object.FindObjectOfType<ScoreManager>().playerScores);
        Assert.Null(Object.FindObjectOfType<CannonBall>());
    }

    [Fact]
    public void SunkShipSinksLeavesAndReturnsWithALifeLessThenAsPirate()
    {
        Play.Start("Game", players: 3, lives: 2);
        Engine.Run(4.2f);
        ShipInputController ship = Play.Ship(1);
        float y = ship.transform.position.y;

        // Three points of damage sink a fresh ship at once. It leaves the camera's targets, and
        // its panel hides the steering and sail buttons.
        ship.GetComponent<ShipHealth>().TakeDamage(3);
        Assert.DoesNotContain(ship.gameObject, DMTCamera.m_scriptTrackedTargets);
        Assert.False(Play.Panel(1).turnLeftButton.activeSelf || Play.Panel(1).sailControlButton.activeSelf);
        // Timeline from the hit: 2 units lower after 1 s, still present at 5.9 s, destroyed by 6.1
        // s and replaced by 7.1 s.
        Engine.Run(1);
        Assert.Equal(y - 2, ship.transform.position.y, 0.1f);
        Engine.Run(4.9f);
        Assert.True(ship != null);
        Engine.Run(0.2f);
        Assert.True(ship == null);
        Engine.Run(1);
        ShipInputController second = Play.Ship(1);
        Assert.False(second.isPirateShip);
        Assert.True(Play.Panel(1).turnLeftButton.activeSelf);
        // The return costs a life, so 2 become 1.
        Assert.Equal(1, DeathManager.instance.livesLeft[1]);

        // After this second sinking, with livesLeft already at 1, the player comes back 7.1 s
        // later as a pirate. That ship wears the pirate material and is driven by the same panel.
        second.GetComponent<ShipHealth>().TakeDamage(3);
        Engine.Run(7.1f);
        ShipInputController pirate = Play.Ship(1);
        Assert.True(pirate.isPirateShip);
        Assert.Same(pirate.pirateMaterial, pirate.shipRenderer.material);
        Assert.Same(pirate, Play.Panel(1).controller);
    }

    [Fact]
    public void MatchEndsWhenOnePlayerIsLeftAndShowsTheScores()
    {
        Play.Start("Game", players: 3, lives: 1);
        Engine.Run(2.1f);
        // Player 3 sinks first: its return as a pirate falls due after the end, as do the bots.
        Play.Ship(2).GetComponent<ShipHealth>().TakeDamage(3);
        ShipInputController shooter = Play.Ship(1);
        ShipHealth target = Play.Ship(0).GetComponent<ShipHealth>();
        // With health at 1, a single hit sinks player 1, leaving player 2 as the only one of the
        // three not yet sunk.
        target.healthPoints = 1;
        target.transform.position = shooter.transform.position + shooter.transform.right * 30;

        shooter.FireRightCannon();
        // The end panel must open between 3 and 3.6 s after the shot.
        Engine.Run(3);
        Assert.False(Play.EndPanelOpen());
        Engine.Run(0.6f);
        Assert.True(Play.EndPanelOpen());
        var texts = Object.FindObjectsOfType<PlayerScoreText>().Select(t => t.GetComponent<TextMeshProUGUI>().text);
        // There are four score texts for three players, and the unused one stays empty. The check
        // also depends on the order FindObjectsOfType returns them in.
        Assert.Equal(new[] { "Player 1: 0", "Player 2: 2", "Player 3: 0", "" }, texts);
        Assert.All(Object.FindObjectsOfType<ShipMovement>(), m => Assert.False(m.enabled));

        // Player 1's sunk ship is gone and player 3's return has fallen due.
        Engine.Run(4);
        // One ship is left 4 s later, and 72 more seconds change nothing: neither a pirate return
        // nor a bot appears after the match has ended.
        Assert.Single(Object.FindObjectsOfType<ShipInputController>());
        Engine.Run(72);
        Assert.Single(Object.FindObjectsOfType<ShipInputController>());
        Assert.Empty(Play.Bots());
    }

    [Fact]
    public void BotTurnsAwayFromAnIslandAndFiresWhileAShipIsInLine()
    {
        Play.Start("Game", players: 1);
        Engine.Run(1.7f);
        // With one player, at least two bots are expected by 1.7 s.
        BotMovement bot = Play.Bots()[0].GetComponent<BotMovement>();
        // The other bot has open sea ahead.
        BotMovement free = Play.Bots()[1].GetComponent<BotMovement>();
        Vector3 ahead = free.transform.position + free.transform.forward * 11;
        // Held still, with the middle island ahead on its right and a ship abeam on its right.
        bot.enabled = false;
        // An identity rotation faces +z, so the ship placed 20 units away at x = 10 is straight
        // off the bot's right side.
        bot.transform.position = new Vector3(-10, 0, -80);
        bot.transform.rotation = Quaternion.identity;
        ShipHealth ship = Play.Ship(0).GetComponent<ShipHealth>();
        ship.transform.position = new Vector3(10, 0, -80);

        Engine.Run(2.2f);
        Assert.Equal(BotMovement.Bot_DesiredDirection.Left, bot.directionToGo);
        Assert.True(bot.sailShouldBeShort);
        // Health 1 of 3 means two hits landed in the 2.2 s while the ship stayed in line.
        Assert.Equal(1, ship.healthPoints);
        Assert.Equal(BotMovement.Bot_DesiredDirection.Forward, free.directionToGo);
        // The free bot keeps straight on, covering about 11 units in the same 2.2 s, to within
        // 0.5.
        Play.Near(ahead, free.transform.position, 0.5f);

        // With movement back on, the bot acts on its choice: within a second the rudder goes left
        // of 0.5 and the sail rises below 1.
        bot.enabled = true;
        Engine.Run(1);
        Assert.True(bot.turnT < 0.5f);
        Assert.True(bot.mySail.sailT < 1);
    }

    [Fact]
    public void PauseStopsShipsAndBotsAndANewSceneStartsUnpaused()
    {
        Play.Start("Game", players: 1);
        Engine.Run(4.2f);
        Transform ship = Play.Ship(0).transform;
        Transform bot = Play.Bots()[0].transform;
        // With the bot's rudder hard over and the ship turning right, any time that passes shows
        // up as a turn or a move.
        bot.GetComponent<BotMovement>().turnT = 1;
        Play.Ship(0).SetTurnRight();
        Vector3 position = ship.position;
        Vector3 botForward = bot.forward;

        PauseManager.instance.PauseOrUnpauseGame();
        Assert.Equal(0, Time.timeScale);
        Engine.Run(1);
        Assert.Equal(position, ship.position);
        Assert.Equal(botForward, bot.forward);

        PauseManager.instance.PauseOrUnpauseGame();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.5f);
        Assert.NotEqual(position, ship.position);

        // Time.timeScale is shared across scenes, so a restart made while paused must itself bring
        // it back to 1.
        PauseManager.instance.PauseGame();
        Object.FindObjectOfType<RestartScene>().RestartNow();
        Engine.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundSettingsMuteAndSetTheVolumeOfEverySlider()
    {
        Engine.Reset();
        Scenes.Register();
        // A saved volume of -30 must reach the mixer's EffectsVolume and every slider when the
        // menu loads.
        PlayerPrefs.SetFloat("SoundVolume", -30);
        Engine.Load("MainMenu");
        Engine.Run(0.1f);
        var mute = Object.FindObjectOfType<SoundOnOffMixer>();
        Image image = mute.GetComponent<Button>().image;
        AudioMixer mixer = mute.myMixer;
        SoundOnOffMixerSlider[] sliders = Object.FindObjectsOfType<SoundOnOffMixerSlider>();
        Assert.Same(mute.soundOnSprite, image.sprite);
        Assert.True(mixer.GetFloat("MasterVolume", out float master) && master == 1);
        Assert.True(mixer.GetFloat("EffectsVolume", out float volume) && volume == -30);
        Assert.All(sliders, s => Assert.Equal(-30, s.mySlider.value));

        // Muting sets MasterVolume to -90 and unmuting sets it back to 1. Each switch saves
        // SoundOn and swaps the button's sprite, and muting also logs an analytics line.
        mute.SwitchSound();
        Assert.Same(mute.soundOffSprite, image.sprite);
        Assert.True(mixer.GetFloat("MasterVolume", out master) && master == -90);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.Contains("Analytics soundOnOff: MasterVolume=Off", Engine.log);
        mute.SwitchSound();
        Assert.Same(mute.soundOnSprite, image.sprite);
        Assert.True(mixer.GetFloat("MasterVolume", out master) && master == 1);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));

        // The Slider clamps 50 to its maxValue, which the expected 20 shows to be 20. The mixer,
        // the saved value and the other slider all follow that clamped value.
        sliders[0].mySlider.value = 50;
        sliders[0].ChangeSoundVolumeWithSlider();
        Assert.True(mixer.GetFloat("EffectsVolume", out volume) && volume == 20);
        Assert.Equal(20, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(20, sliders[1].mySlider.value);
    }

    [Fact]
    public void MenuButtonsLoadScenesRestartAndQuit()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load("MainMenu");
        Engine.Run(0.1f);
        // NewsCanvas is present when the menu first loads, but it is gone when the menu is loaded
        // again after a game below.
        Assert.NotNull(GameObject.Find("NewsCanvas"));

        GameObject.Find("PlayButton").GetComponent<LoadScene>().LoadSceneNow();
        Engine.Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // A restart must build a new DeathManager.instance rather than keep the old one.
        DeathManager first = DeathManager.instance;
        Object.FindObjectOfType<RestartScene>().RestartNow();
        Engine.Run(0.1f);
        Assert.NotSame(first, DeathManager.instance);

        GameObject.Find("MenuButton").GetComponent<LoadScene>().LoadSceneNow();
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("NewsCanvas"));
        GameObject.Find("TutorialButton").GetComponent<LoadScene>().LoadSceneNow();
        Engine.Run(0.1f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<RestartScene>().RestartNow();
        Engine.Run(0.1f);
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);

        // No run follows Engine.Load here: the ExitButton is looked up at once, and ExitNow only
        // has to set Engine.quit.
        Engine.Load("MainMenu");
        Object.FindObjectOfType<ExitButton>().ExitNow();
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Moves the point into the camera's frame, then checks that it is in front and within half the
    /// field of view. For example, with a field of view of 60, tan 30° ≈ 0.577, so a point 10 ahead
    /// may be up to 5.77 above or below the centre, and that figure times the aspect to either
    /// side.
    /// </summary>
    static bool InView(Camera camera, Vector3 point)
    {
        Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (point - camera.transform.position);
        float tan = Mathf.Tan(camera.fieldOfView / 2 * Mathf.Deg2Rad);
        return local.z > 0 && Mathf.Abs(local.y / local.z) <= tan && Mathf.Abs(local.x / local.z) <= tan * camera.aspect;
    }

    [Fact]
    public void TrackingCameraFitsEveryTargetAndTurnsWithAltDrag()
    {
        DMTCamera tracking = Play.Tracking(out GameObject tagged, out GameObject tracked);
        Camera camera = Camera.main;
        Engine.Run(3);
        // After 3 s the camera looks 45 degrees down. It frames both targets tightly enough that a
        // point 30 units left of the tagged one is out of view.
        Assert.Equal(45, Vector3.Angle(Vector3.down, camera.transform.forward), 0.5f);
        Assert.True(InView(camera, tagged.transform.position) && InView(camera, tracked.transform.position));
        Assert.False(InView(camera, tagged.transform.position + Vector3.left * 30));

        // A drag turns the camera only with Alt held.
        Engine.SetMouseButton(0, true);
        // With the button held but no Alt, moving the mouse 30 pixels must leave the heading along
        // +z.
        Engine.mousePosition = new Vector3(30, 0, 0);
        Engine.Run(1);
        Play.Near(Vector3.forward, Vector3.ProjectOnPlane(camera.transform.forward, Vector3.up).normalized, 0.01f);
        Engine.SetKey(KeyCode.LeftAlt, true);
        // With Alt held, the next 30 pixels must turn the heading 30 degrees about the vertical.
        Engine.mousePosition = new Vector3(60, 0, 0);
        Engine.Run(3);
        Quaternion yaw = Quaternion.Euler(0, 30, 0);
        Play.Near(yaw * Vector3.forward, Vector3.ProjectOnPlane(camera.transform.forward, Vector3.up).normalized, 0.01f);
        // TopDownMovement turns a move's x and z by the camera's yaw and keeps y, so (1, 1, 1)
        // becomes yaw·forward + up + yaw·right.
        Play.Near(yaw * Vector3.forward + Vector3.up + yaw * Vector3.right, tracking.TopDownMovement(new Vector3(1, 1, 1)), 0.01f);

        // Disabling a DMTTracker must take its object off the static target list.
        tracked.GetComponent<DMTTracker>().enabled = false;
        Assert.DoesNotContain(tracked, DMTCamera.m_scriptTrackedTargets);
    }

    [Fact]
    public void ShipControlMovesTheFollowingCameraAndCameraSwitchCycles()
    {
        Engine.Reset();
        // A scene built by hand. ShipControl gets two stations, each with an object to look at, a
        // camera spot, a buttons object and a change time. CameraSwitch gets three objects and a
        // label.
        Engine.scenes["Stations"] = () =>
        {
            Play.MainCamera().AddComponent<FollowObject3D>();
            var ship = new GameObject("Ship").AddComponent<ShipControl>();
            ShipControl.ControlPosition Station(string name, Vector3 at, Vector3 cam, float changeTime) => new ShipControl.ControlPosition
            {
                controlName = name,
                objectToFollow = new GameObject(name + "Object") { transform = { position = at } }.transform,
                camPosition = new GameObject(name + "Camera") { transform = { position = cam } }.transform,
                cameraSpeed = 5,
                objectsToActivate = new[] { new GameObject(name + "Buttons") },
                positionChangeTime = changeTime,
            };
            ship.controlPositions = new[] { Station("Ship", Vector3.zero, new Vector3(0, 10, -20), 1), Station("Cannon", new Vector3(5, 0, 0), new Vector3(20, 5, 0), 2) };
            var cameras = new GameObject("Cameras").AddComponent<CameraSwitch>();
            cameras.objects = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
            cameras.text = new GameObject("Label").AddComponent<Text>();
        };
        Engine.Load("Stations");
        Transform camera = Camera.main.transform;
        // The first station's change time is 1, so by 1.1 s the camera sits on its spot and faces
        // its object at the origin.
        Engine.Run(1.1f);
        Play.Near(new Vector3(0, 10, -20), camera.position);
        Play.Near((Vector3.zero - camera.position).normalized, camera.forward, 0.001f);
        Assert.NotNull(GameObject.Find("ShipButtons"));

        Object.FindObjectOfType<ShipControl>().GoToControlPosition("Cannon");
        // The Cannon change time is 2 s, so after 1 s the camera is halfway: the midpoint of (0,
        // 10, -20) and (20, 5, 0) is (10, 7.5, -10).
        Engine.Run(1);
        Play.Near(new Vector3(10, 7.5f, -10), camera.position, 0.5f);
        Engine.Run(1.1f);
        Play.Near(new Vector3(20, 5, 0), camera.position);
        Play.Near((new Vector3(5, 0, 0) - camera.position).normalized, camera.forward, 0.001f);
        Assert.Null(GameObject.Find("ShipButtons"));
        Assert.NotNull(GameObject.Find("CannonButtons"));
        // Once settled, the camera keeps following its spot. Raising CannonCamera by 10 must bring
        // the camera to (20, 15, 0) within a second.
        GameObject.Find("CannonCamera").transform.position += Vector3.up * 10;
        Engine.Run(1);
        Play.Near(new Vector3(20, 15, 0), camera.position, 0.1f);

        var cameras = Object.FindObjectOfType<CameraSwitch>();
        // The label starts on the first object, and three NextCamera calls wrap back to it,
        // leaving only that object active.
        Assert.Equal("A", cameras.text.text);
        var names = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            cameras.NextCamera();
            names.Add(cameras.text.text);
        }
        Assert.Equal(new[] { "B", "C", "A" }, names);
        Assert.Equal(new[] { true, false, false }, cameras.objects.Select(o => o.activeSelf));
    }

    /// <summary>
    /// Gets the SetTarget message by name, since the method is private. The test expects
    /// PlaceTargetWithMouse to send the placed marker to setTargetOn.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public Transform target;

        void SetTarget(Transform t) { target = t; }
    }

    [Fact]
    public void PrototypeControlsMoveTheirBodiesAndTargets()
    {
        Engine.Reset();
        // A fixed seed makes TargetMove's start velocity, and any other random value, the same on
        // every run.
        Random.InitState(1);
        Engine.scenes["Prototypes"] = () =>
        {
            // The camera faces along x.
            GameObject camera = Play.MainCamera();
            // Facing +x, the camera's right is -z, which is why pressing D below gives a negative
            // z velocity.
            camera.transform.rotation = Quaternion.Euler(0, 90, 0);
            camera.AddComponent<DMTCamera>().enabled = false;
            new GameObject("Body").AddComponent<Rigidbody>().gameObject.AddComponent<PlayerMove>();
            new GameObject("Target").AddComponent<Rigidbody>().gameObject.AddComponent<TargetMove>();
            var boundary = new GameObject("Boundary").AddComponent<CircleCollider2D>();
            boundary.isTrigger = true;
            boundary.radius = 10;
            boundary.gameObject.AddComponent<Boundary>();
            // The rock, radius 0.5, starts at x = 9 inside the trigger of radius 10 and moves 0.4
            // per 0.02 s step. Once it passes x = 10.5 the pair parts, and the boundary gets
            // OnTriggerExit2D well within the runs below.
            var rock = new GameObject("Rock") { transform = { position = new Vector3(9, 0, 0) } }.AddComponent<Rigidbody2D>();
            rock.gameObject.AddComponent<CircleCollider2D>();
            rock.velocity = new Vector2(20, 0);
            var wall = new GameObject("Wall") { transform = { position = new Vector3(50, 0, 0) } }.AddComponent<SphereCollider>();
            wall.radius = 5;
            var marker = new GameObject("Marker").AddComponent<PlaceTargetWithMouse>();
            marker.setTargetOn = new GameObject("Receiver").AddComponent<Receiver>().gameObject;
        };
        Engine.Load("Prototypes");
        Rigidbody body = GameObject.Find("Body").GetComponent<Rigidbody>();
        Assert.NotEqual(Vector3.zero, GameObject.Find("Target").GetComponent<Rigidbody>().velocity);

        // Up to its speed of 10 along the camera's heading, then braking; D pushes to its right.
        Engine.SetKey(KeyCode.W, true);
        Engine.Run(2);
        // The speed cap of 10 may be overshot by at most 0.21, and sideways drift along z must
        // stay under 0.01.
        Assert.InRange(body.velocity.x, 10, 10.21f);
        Assert.True(Mathf.Abs(body.velocity.z) < 0.01f);
        float speed = body.velocity.magnitude;
        Engine.SetKey(KeyCode.W, false);
        Engine.Run(0.5f);
        Assert.True(body.velocity.magnitude < speed * 0.9f);
        Engine.SetKey(KeyCode.D, true);
        Engine.Run(0.5f);
        Assert.True(body.velocity.z < -4);
        Assert.Null(GameObject.Find("Rock"));

        // One frame at 60 fps, with the button held at the centre of the screen, must place the
        // marker on the wall sphere ahead and hand it to the receiver.
        Engine.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Engine.SetMouseButton(0, true);
        Engine.Step(1 / 60f);
        Transform marker = Object.FindObjectOfType<PlaceTargetWithMouse>().transform;
        Play.Near(new Vector3(43.5f, 0, 0), marker.position);
        Assert.Same(marker, Object.FindObjectOfType<Receiver>().target);
    }
}
