/*
 * Each fact starts from an empty engine, either through Play.Start or through Engine.Reset with a
 * scene built inline. It then moves simulated time forward with Engine.Run or Engine.Step and
 * asserts on the objects, PlayerPrefs values, scores or Time.timeScale that result. Play.Start
 * seeds Random with 1, so spawns and bot arrivals repeat the same way on every run. Many waits are
 * chosen to fall just before or just after a moment that an assertion checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void WithEveryPointNearAShipShipsGoToTheFurthestBand()
    {
        Play.Start("Game");
        // Within 230 of every spawn point: 202, 216, 223 and 209 away.
        new GameObject("Rock") { tag = "Ship", transform = { position = new Vector3(5, 0, 10) } };
        Engine.Run(1.6f);
        // The two players must still appear, at (-150,0,-150) and (150,0,-150) within 1 unit, even
        // though a Ship-tagged object sits near every spawn point.
        Play.Near(new Vector3(-150, 0, -150), Play.Ship(0).transform.position, 1);
        Play.Near(new Vector3(150, 0, -150), Play.Ship(1).transform.position, 1);
    }

    [Fact]
    public void OnePlayerGetsTwoBotsAtOnceAndThreeMoreArriveLater()
    {
        Play.Start("Game", players: 1);
        Engine.Run(1.6f);
        // An invulnerable player cannot be sunk by bots, so its respawns cannot disturb the bot
        // counts during the next 80 simulated seconds.
        Play.Ship(0).GetComponent<ShipHealth>().isInvulnerable = true;
        var seen = Play.Bots().ToHashSet();
        Assert.Equal(2, seen.Count);
        Engine.Run(18);
        // The union still holding 2 shows that no new bot object appeared in the first 19.6 s.
        Assert.Equal(2, seen.Union(Play.Bots()).Count());
        // Sampling once a second from 20 to 80 s collects every bot object alive at a sample. A
        // count of at least 5 means at least three bots beyond the first two.
        for (int second = 20; second <= 80; second++)
        {
            seen.UnionWith(Play.Bots());
            Engine.Run(1);
        }
        Assert.True(seen.Count >= 5);
    }

    [Fact]
    public void MatchEndsWhenNoPlayerHasLivesLeft()
    {
        Play.Start("Game", players: 1, lives: 1);
        Engine.Run(4.2f);
        // A ship spawns with 3 health points (see the shielded ship later), so 3 damage sinks it.
        // With lives set to 1, that uses the only life.
        Play.Ship(0).GetComponent<ShipHealth>().TakeDamage(3);
        Engine.Run(3.5f);
        Assert.True(Play.EndPanelOpen());
    }

    [Fact]
    public void TutorialShipsAppearAtTheLastCheckPointSailedThrough()
    {
        Play.Start("Tutorial", players: 1);
        Engine.Run(1.55f);
        // The tutorial spawns no bots, and the first ship appears on CheckPoint1.
        Assert.Empty(Play.Bots());
        Transform ship = Play.Ship(0).transform;
        Play.Near(GameObject.Find("CheckPoint1").transform.position, ship.position, 0.5f);

        Engine.Run(2.5f);
        Vector3 third = GameObject.Find("CheckPoint3").transform.position;
        // One frame on CheckPoint3 is enough to record it. After sinking, the ship that Play.Ship
        // returns 7.1 s later is the newest one, and it must stand at CheckPoint3.
        ship.position = third;
        Engine.Run(0.1f);
        Assert.Equal("CheckPoint3", CheckPoint.lastCheckPoint.name);
        ship.GetComponent<ShipHealth>().TakeDamage(3);
        Engine.Run(7.1f);
        Play.Near(third, Play.Ship(0).transform.position, 1);
    }

    [Fact]
    public void SelectionsAreKeptWithinRangeAtBothEnds()
    {
        // Both stored values lie out of range, so the displays show the clamped 1 player and 5
        // lives.
        Play.Start("Game", players: 0, lives: 9);
        Engine.Run(0.1f);
        var players = Object.FindObjectOfType<PlayerSelection>();
        var lives = Object.FindObjectOfType<LifeCountSelection>();
        Assert.Equal("1 Player", players.displayText.text);
        Assert.Equal("5 Lives", lives.displayText.text);

        // Decreasing at the minimum of 1 keeps the count and disables the button. Only the first
        // of the four ship controllers shows its turn button.
        players.DecreasePlayerCount();
        Assert.Equal(1, PlayerCountManager.instance.playerCount);
        Assert.False(players.decreasePlayerButton.interactable);
        Assert.Equal(new[] { true, false, false, false }, players.shipControllers.Select(p => p.turnLeftButton.activeSelf));
        players.IncreasePlayerCount();
        Assert.True(players.decreasePlayerButton.interactable);

        // Increasing at the maximum of 5 keeps the count and disables the button. One decrease
        // turns it back on.
        lives.IncreaseLifeCount();
        Assert.Equal(5, DeathManager.instance.maxLives);
        Assert.False(lives.increasePlayerButton.interactable);
        lives.DecreaseLifeCount();
        Assert.Equal("4 Lives", lives.displayText.text);
        Assert.True(lives.increasePlayerButton.interactable);
    }

    [Fact]
    public void TakeDamageReturnsTheDamagePlusOneForTheSinkingHitAndNothingWhenItCannotBeHurt()
    {
        Play.Start("Game", players: 3);
        Engine.Run(2.1f);
        ShipHealth ship = Play.Ship(0).GetComponent<ShipHealth>();
        // Trace from 3 health points: the first two hits of 1 each return 1. The third hit sinks
        // the ship and returns 1 + 1 = 2. A fourth hit on the sunk ship returns 0, and health
        // stays at 0.
        Assert.Equal(1, ship.TakeDamage(1));
        Assert.Equal(1, ship.TakeDamage(1));
        Assert.Equal(2, ship.TakeDamage(1));
        Assert.Equal(0, ship.TakeDamage(1));
        Assert.Equal(0, ship.healthPoints);

        ShipHealth shielded = Play.Ship(1).GetComponent<ShipHealth>();
        shielded.isInvulnerable = true;
        Assert.Equal(0, shielded.TakeDamage(1));
        Assert.Equal(3, shielded.healthPoints);
    }

    [Fact]
    public void ShipsThatRunIntoAnIslandOrAShipSinkAndSunkBotsAreReplaced()
    {
        Play.Start("Game", players: 3);
        Engine.Run(4.2f);
        ShipHealth ship = Play.Ship(0).GetComponent<ShipHealth>();
        // The player ship is set at (0,0,-40) facing +z, and two bots are set 4 units apart at z =
        // 100.
        ship.transform.position = new Vector3(0, 0, -40);
        ship.transform.rotation = Quaternion.identity;
        GameObject bot = DeathManager.instance.botShip;
        var bots = new[] { Object.Instantiate(bot, new Vector3(0, 0, 100), Quaternion.identity), Object.Instantiate(bot, new Vector3(4, 0, 100), Quaternion.identity) };

        Engine.Run(2);
        Assert.Equal(0, ship.healthPoints);
        // Only player 0 loses a point. The other two scores stay at 0.
        Assert.Equal(new float[] { -1, 0, 0 }, Object.FindObjectOfType<ScoreManager>().playerScores);
        Assert.All(bots, b => Assert.Equal(0, b.GetComponent<ShipHealth>().healthPoints));

        // Sunk bots are replaced after 6 s, not at once.
        Engine.Run(3.9f);
        // At 5.9 s the two sunk originals still count as Ship-tagged objects. By 6.5 s they are
        // destroyed, and two replacements make the count.
        Assert.Equal(2, Play.Bots().Length);
        Engine.Run(0.6f);
        // The == null check uses Unity's equality, which is true for destroyed objects.
        // Assert.Null would see a live reference.
        Assert.All(bots, b => Assert.True(b == null));
        Assert.Equal(2, Play.Bots().Length);
    }

    [Fact]
    public void CannonWillNotFireWhileReloading()
    {
        Play.Start("Game", players: 1);
        Engine.Run(2.1f);
        ShipInputController ship = Play.Ship(0);
        // Half a second after the first shot, the second call adds no ball. The first ball is
        // still in flight.
        ship.FireLeftCannon();
        Engine.Run(0.5f);
        ship.FireLeftCannon();
        Assert.Single(Object.FindObjectsOfType<CannonBall>());
    }

    [Fact]
    public void BallsOfPiratesAndBotsCreditNobody()
    {
        Play.Start("Game", players: 3, lives: 1);
        Engine.Run(4.2f);
        // With lives at 1, sinking player 0 uses its only life. The ship it gets back after 7.1 s
        // fires balls marked isPirateBall.
        Play.Ship(0).GetComponent<ShipHealth>().TakeDamage(3);
        Engine.Run(7.1f);
        ShipInputController pirate = Play.Ship(0);
        ShipHealth target = Play.Ship(1).GetComponent<ShipHealth>();
        // Movement is turned off on both ships so their positions hold while each ball flies for
        // its 1 s.
        pirate.movement.enabled = false;
        target.GetComponent<ShipMovement>().enabled = false;
        float[] scores = Object.FindObjectOfType<ScoreManager>().playerScores;
        // The copy is taken before any shot, so the final comparison sees any change written into
        // the scores array.
        float[] before = scores.ToArray();

        // The target is placed 30 units along the pirate's -right, which is the side the left
        // cannon covers.
        target.transform.position = pirate.transform.position - pirate.transform.right * 30;
        pirate.FireLeftCannon();
        Assert.True(Object.FindObjectOfType<CannonBall>().isPirateBall);
        Engine.Run(1);
        Assert.Equal(2, target.healthPoints);

        GameObject bot = Object.Instantiate(DeathManager.instance.botShip, target.transform.position + Vector3.right * 30, Quaternion.identity);
        bot.GetComponentsInChildren<CannonScript>().First(c => c.name == "LeftCannon").FireCannon();
        // A bot's ball carries player index -1. It still costs the target a point of health, but
        // it credits no score.
        Assert.Equal(-1, Object.FindObjectOfType<CannonBall>().myPlayerIndex);
        Engine.Run(1);
        Assert.Equal(1, target.healthPoints);
        Assert.Equal(before, scores);
    }

    [Fact]
    public void PitchChangesEveryHalfSecondOnlyWhileAsked()
    {
        Engine.Reset();
        Engine.scenes["Pitch"] = () =>
        {
            var source = new GameObject("Source");
            source.AddComponent<AudioSource>();
            source.AddComponent<PitchVariation>().keepSwitching = true;
        };
        Engine.Load("Pitch");
        var audio = Object.FindObjectOfType<AudioSource>();
        Engine.Run(0.1f);
        // After 0.5 s the pitch has changed and lies within 0.95 to 1.05.
        float first = audio.pitch;
        Engine.Run(0.5f);
        Assert.NotEqual(first, audio.pitch);
        Assert.InRange(audio.pitch, 0.95f, 1.05f);

        Object.FindObjectOfType<PitchVariation>().keepSwitching = false;
        // One more half-second lets any pending change land. After that, the pitch must stay
        // exactly the same for a full second.
        Engine.Run(0.5f);
        float last = audio.pitch;
        Engine.Run(1);
        Assert.Equal(last, audio.pitch);
    }

    [Fact]
    public void SoundSwitchLeavesAStoredValueOtherThanZeroOrOneAlone()
    {
        Engine.Reset();
        Scenes.Register();
        // A stored value of 2 is neither on nor off. SwitchSound sets no sprite and no
        // MasterVolume, and it leaves the stored 2 as it was.
        PlayerPrefs.SetInt("SoundOn", 2);
        Engine.Load("MainMenu");
        Engine.Run(0.1f);
        var mute = Object.FindObjectOfType<SoundOnOffMixer>();
        mute.SwitchSound();
        Assert.Null(mute.GetComponent<Button>().image.sprite);
        Assert.False(mute.myMixer.GetFloat("MasterVolume", out _));
        Assert.Equal(2, PlayerPrefs.GetInt("SoundOn"));
        // With no volume saved, the volume is 1.
        Assert.True(mute.myMixer.GetFloat("EffectsVolume", out float volume) && volume == 1);
    }

    [Fact]
    public void TrackingCameraDragKeepsPitchInBounds()
    {
        Play.Tracking(out _, out _);
        Engine.Run(0.1f);
        Transform camera = Camera.main.transform;
        // Alt plus the left mouse button drives the drag. Each Drag call sets the pointer position
        // and then runs for the given time.
        Engine.SetKey(KeyCode.LeftAlt, true);
        Engine.SetMouseButton(0, true);
        void Drag(float x, float y, float seconds)
        {
            Engine.mousePosition = new Vector3(x, y, 0);
            Engine.Run(seconds);
        }

        Drag(200, 0, 0.1f);
        Drag(200, -100, 3);
        // Looking almost straight down makes the horizontal part of forward tiny, so forward + up
        // is projected instead to read the heading. Pitch stops 1 degree short of straight down.
        Play.Near(Quaternion.Euler(0, 200, 0) * Vector3.forward, Vector3.ProjectOnPlane(camera.forward + camera.up, Vector3.up).normalized, 0.01f);
        Assert.Equal(1, Vector3.Angle(Vector3.down, camera.forward), 0.5f);
        Drag(-200, 100, 3);
        Play.Near(Quaternion.Euler(0, 160, 0) * Vector3.forward, Vector3.ProjectOnPlane(camera.forward, Vector3.up).normalized, 0.01f);
        // The opposite drag gives heading 160 and stops pitch at 80 degrees from straight down,
        // which is 10 degrees below the horizon.
        Assert.Equal(80, Vector3.Angle(Vector3.down, camera.forward), 0.5f);
    }

    [Fact]
    public void FighterJumpsOnlyFromTheGroundAndBrakesThere()
    {
        Engine.Reset();
        Engine.scenes["Fighter"] = () =>
        {
            // The ground circle's top is at y -0.5, level with the ledge's top. The fighter's
            // 0.6-radius trigger at the origin overlaps both.
            new GameObject("Ground") { transform = { position = new Vector3(0, -100.5f, 0) } }.AddComponent<CircleCollider2D>().radius = 100;
            // A second piece of ground that the fighter walks off.
            new GameObject("Ledge") { transform = { position = new Vector3(-0.2f, -1, 0) } }.AddComponent<CircleCollider2D>().radius = 0.5f;
            var fighter = new GameObject("Fighter");
            fighter.AddComponent<Rigidbody2D>();
            var feet = fighter.AddComponent<CircleCollider2D>();
            feet.isTrigger = true;
            feet.radius = 0.6f;
            fighter.AddComponent<PlayerFighter>();
        };
        Engine.Load("Fighter");
        Rigidbody2D body = Object.FindObjectOfType<Rigidbody2D>();
        Engine.SetKey(KeyCode.RightArrow, true);
        Engine.Run(0.1f);
        // Five physics steps in one frame push as five frames do: a force of 10 for 0.2 s on a mass of 1.
        Engine.Step(0.1f);
        Engine.SetKey(KeyCode.RightArrow, false);
        float speed = body.velocity.x;
        Assert.Equal(2, speed, 3);
        Engine.Run(0.2f);
        // After the key is released, speed falls but stays positive while the fighter is on the
        // ground.
        Assert.True(body.velocity.x > 0 && body.velocity.x < speed);

        Engine.SetKey(KeyCode.UpArrow, true);
        Engine.Run(0.5f);
        float rising = body.velocity.y;
        Assert.True(rising > 0);
        Engine.Run(0.5f);
        // The y velocity stays exactly the same while the key is still held, so holding it off the
        // ground adds no further push.
        Assert.Equal(rising, body.velocity.y);
    }

    [Fact]
    public void PauseCalledOnASecondCopyActsOnTheFirst()
    {
        Play.Start("Game");
        // A second PauseManager exists before the first frame. Calls on it must change
        // Time.timeScale, while instance stays the first one.
        var copy = new GameObject("PauseManager2").AddComponent<PauseManager>();
        Engine.Run(0.1f);
        PauseManager first = PauseManager.instance;
        copy.PauseOrUnpauseGame();
        Assert.Equal(0, Time.timeScale);
        copy.PauseOrUnpauseGame();
        Assert.Equal(1, Time.timeScale);
        copy.PauseGame();
        Assert.Equal(0, Time.timeScale);
        copy.UnpauseGame();
        Assert.Equal(1, Time.timeScale);
        Assert.Same(first, PauseManager.instance);
        Assert.NotSame(copy, first);
    }

    [Fact]
    public void LoadersResetWaitTurnTheMenuOffOpenAddressesAndCopyTheMenu()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.scenes["Loaders"] = () =>
        {
            // MenuUI sits under an inactive Prefabs object. MenuSceneLoader clones it, so
            // MenuUI(Clone) exists right after loading.
            var menu = new GameObject("Menu").AddComponent<SceneAndURLLoader>();
            new GameObject("PauseMenu").AddComponent<PauseMenu>().transform.SetParent(menu.transform, false);
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var menuUI = new GameObject("MenuUI");
            menuUI.transform.SetParent(prefabs.transform, false);
            new GameObject("Loader").AddComponent<MenuSceneLoader>().menuUI = menuUI;
            new GameObject("Reset").AddComponent<LevelReset>();
            new GameObject("Wait").AddComponent<WaitAndLoadScene>().sceneToLoad = "MainMenu";
        };
        Engine.Load("Loaders");
        Assert.NotNull(GameObject.Find("MenuUI(Clone)"));
        var reset = Object.FindObjectOfType<LevelReset>();
        // One step after the click, the LevelReset object is gone but the scene is still Loaders,
        // so the same scene was loaded again.
        reset.OnPointerClick(new PointerEventData(null));
        Engine.Step(0.02f);
        Assert.True(reset == null);
        Assert.Equal("Loaders", SceneManager.GetActiveScene().name);

        var loader = Object.FindObjectOfType<SceneAndURLLoader>();
        loader.LoadURL("http://localhost/news");
        Assert.Equal("http://localhost/news", Engine.openedURL);
        // WaitAndLoadScene in the reloaded scene switches to MainMenu between 0.4 and 0.6 s later.
        Engine.Run(0.4f);
        Assert.Equal("Loaders", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Engine.Load("Loaders");
        // Time.timeScale starts at 0 here. SceneLoad must put it back to 1 and remove PauseMenu at
        // once, while the scene only changes on the next step.
        Time.timeScale = 0;
        Object.FindObjectOfType<SceneAndURLLoader>().SceneLoad("Game");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Engine.Step(0.02f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
