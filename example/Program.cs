// The start: does Unity's part as host. It registers the scenes, loads the one named by the first
// argument (default Game), hands the game what the person at the screen does, one line of the
// standard input at a time until it ends, then runs the frame loop for the seconds in the second
// argument (default 120) or until the game quits, and prints the game's log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

Scenes.Register();
string scene = args.Length > 0 ? args[0] : "Game";
float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
Engine.Load(scene);
var seen = new HashSet<ShipHealth>();
string shown = "";
double clock = 0;

for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    Do(line);
Wait(seconds);

// Runs the frame loop that long; there is no renderer, so each ship is printed as it appears and
// what the screen shows whenever it changes.
void Wait(double time)
{
    for (double left = time; left > 1e-6 && !Engine.quit; left -= 1)
    {
        double step = Math.Min(1, left);
        Engine.Run((float)step);
        clock += step;
        string at = "[" + clock.ToString("0.##", CultureInfo.InvariantCulture) + " s] ";
        foreach (ShipHealth ship in UnityEngine.Object.FindObjectsOfType<ShipHealth>().Where(seen.Add))
            Console.WriteLine(at + Who(ship) + " appears at " + ship.transform.position);
        string screen = Show();
        if (screen != shown)
            Console.WriteLine(at + screen);
        shown = screen;
    }
}

// One line: wait SECONDS, key KEY down|up, mouse X Y down|up, or OBJECT MEMBER [VALUE].
void Do(string line)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        return;
    if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double time))
    {
        Wait(time);
        return;
    }
    // The person acts on a screen that has been drawn: a frame passes first.
    Wait(1 / 60f);
    bool? held = words[^1] == "down" ? true : words[^1] == "up" ? false : null;
    if (words[0] == "key" && words.Length == 3 && held != null && Enum.TryParse(words[1], out KeyCode key))
        Engine.SetKey(key, held.Value);
    else if (words[0] == "mouse" && words.Length == 4 && held != null && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
        && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
    {
        Engine.mousePosition = new Vector3(x, y, 0);
        Engine.SetMouseButton(0, held.Value);
    }
    else if (words[0] is not ("wait" or "key" or "mouse") && words.Length is 2 or 3)
        Send(words[0], words[1], words.Length == 3 ? words[2] : null);
    else
        Console.WriteLine("Not understood: " + line);
}

// What a button, toggle or slider sends, named as a Unity UI event names its target: on the active
// object, the first component with that public method, field or property; the method is called,
// with the value where it takes one, or the field or property is set to the value.
static void Send(string objectName, string member, string value)
{
    GameObject target = GameObject.Find(objectName);
    if (!target)
    {
        Console.WriteLine("No active object named " + objectName);
        return;
    }
    foreach (Component component in target.GetComponents<Component>())
    {
        Type type = component.GetType();
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == member && m.GetParameters().Length <= 1)
            .OrderBy(m => m.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
        FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
        PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
        if (method == null && field == null && property?.SetMethod?.IsPublic != true)
            continue;
        object Read(Type to) => Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
        try
        {
            if (method != null)
                method.Invoke(component, method.GetParameters().Select(p => Read(p.ParameterType)).ToArray());
            else if (field != null)
                field.SetValue(component, Read(field.FieldType));
            else
                property.SetValue(component, Read(property.PropertyType));
        }
        catch (TargetInvocationException e)
        {
            // The game's own error, logged as Unity logs it.
            Debug.LogError(e.InnerException);
        }
        catch (Exception e)
        {
            Console.WriteLine("Not understood: " + objectName + " " + member + " " + value + " (" + e.Message + ")");
        }
        return;
    }
    Console.WriteLine(objectName + " has no public method, field or property named " + member);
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
