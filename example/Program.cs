// The start: does Unity's part as host. It registers the scenes, loads the one named by the first
// argument (default Game), runs the frame loop for the seconds in the second (default 120) or until
// the game quits, and prints the game's log. Nobody sits at the screen, so each second every
// player taps one of the buttons that its panel shows, chosen at random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scenes.Register();
string scene = args.Length > 0 ? args[0] : "Game";
float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
Engine.Load(scene);
var random = new System.Random();
var seen = new HashSet<ShipHealth>();

// There is no renderer: what the screen shows is printed whenever it changes.
string shown = "";
for (int second = 1; second <= seconds && !Engine.quit; second++)
{
    foreach (ShipUIController panel in UnityEngine.Object.FindObjectsOfType<ShipUIController>())
        Tap(panel, random);
    Engine.Run(1);
    foreach (ShipHealth ship in UnityEngine.Object.FindObjectsOfType<ShipHealth>().Where(seen.Add))
        Console.WriteLine("[" + second + " s] " + Who(ship) + " appears at " + ship.transform.position);
    string screen = Show();
    if (screen != shown)
        Console.WriteLine("[" + second + " s] " + screen);
    shown = screen;
}

// Lifts the finger from the last button, then presses one of those shown.
static void Tap(ShipUIController panel, System.Random random)
{
    if (!panel.controller)
        return;
    panel.StopTurning();
    panel.StopSail();
    var buttons = new (GameObject button, Action click)[]
    {
        (panel.steerControlButton, panel.SwitchToSteeringMode),
        (panel.sailControlButton, panel.SwitchToSailMode),
        (panel.cannonControlButton, panel.SwitchToCannonMode),
        (panel.turnLeftButton, panel.SetTurnLeft),
        (panel.turnRightButton, panel.SetTurnRight),
        (panel.raiseSailButton, panel.SetRaiseSail),
        (panel.lowerSailButton, panel.SetLowerSail),
        (panel.leftCannonButton, panel.FireLeftCannon),
        (panel.rightCannonButon, panel.FireRightCannon),
    }.Where(b => b.button.activeSelf).ToArray();
    if (buttons.Length > 0)
        buttons[random.Next(buttons.Length)].click();
}

static string Who(ShipHealth ship)
{
    ShipInputController input = ship.GetComponent<ShipInputController>();
    return input ? "player " + (input.controllerID + 1) + (input.isPirateShip ? " (pirate)" : "") : "bot";
}

static string Show()
{
    var ships = UnityEngine.Object.FindObjectsOfType<ShipHealth>().Select(ship => Who(ship) + " hp " + ship.healthPoints);
    string screen = "ships: " + string.Join(", ", ships);
    if (DeathManager.instance && DeathManager.instance.livesLeft != null)
        screen += " | lives: " + string.Join(", ", DeathManager.instance.livesLeft);
    ScoreManager scores = UnityEngine.Object.FindObjectOfType<ScoreManager>();
    if (scores && scores.playerScores != null)
        screen += " | scores: " + string.Join(", ", scores.playerScores);
    if (CheckPoint.lastCheckPoint)
        screen += " | last checkpoint: " + CheckPoint.lastCheckPoint.name;
    if (GameObject.Find("NewsCanvas"))
        screen += " | news shown";
    return screen;
}
