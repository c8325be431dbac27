using System.Linq;
using DMTC;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // A fresh engine with the example's scenes and the saved settings, then the scene loaded.
    public static void Start(string scene, int players = 2, int lives = 2, int bots = 1)
    {
        Engine.Reset();
        Random.InitState(1);
        Scenes.Register();
        PlayerPrefs.SetInt("PlayerCount", players);
        PlayerPrefs.SetInt("LifeCount", lives);
        PlayerPrefs.SetInt("BotsAllowed", bots);
        Engine.Load(scene);
    }

    // The newest ship of that player.
    public static ShipInputController Ship(int controllerID) =>
        Object.FindObjectsOfType<ShipInputController>().Last(s => s.controllerID == controllerID);

    public static ShipUIController Panel(int controllerID) =>
        Object.FindObjectsOfType<ShipUIController>().Single(p => p.controllerID == controllerID);

    public static GameObject[] Bots() => GameObject.FindGameObjectsWithTag("Ship");

    public static bool EndPanelOpen() => GameObject.Find("EndScorePanel").GetComponent<Animator>().GetBool("isOpen");

    public static GameObject MainCamera()
    {
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    // A tracking camera and two targets, one tagged and one with a tracker.
    public static DMTCamera Tracking(out GameObject tagged, out GameObject tracked)
    {
        Engine.Reset();
        GameObject a = null, b = null;
        Engine.scenes["Tracking"] = () =>
        {
            MainCamera().AddComponent<DMTCamera>();
            a = new GameObject("Tagged") { tag = "Player", transform = { position = new Vector3(-60, 0, 0) } };
            b = new GameObject("Tracked") { transform = { position = new Vector3(60, 0, 40) } };
            b.AddComponent<DMTTracker>();
        };
        Engine.Load("Tracking");
        tagged = a;
        tracked = b;
        return Camera.main.GetComponent<DMTCamera>();
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
}
