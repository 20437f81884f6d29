/*
 * Hosts the scripts from the console: each input line becomes a run of 0.01 s frames that feed the
 * head pose and four buttons, call the scripts' lifecycle methods by reflection, step the physics
 * and close the frame. Build runs on every scene load and wires fresh objects into public statics
 * that Main and the tests read. NewGame must come first, because its load makes the first build. A
 * reload that a script requests lands at a frame's end, and the next frame calls Start on the new
 * objects.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valve.VR;

/// <summary>Does Unity's and the headset's part: builds the scene, runs the frames, feeds head and buttons.</summary>
public static class Program
{
    /// <summary>
    /// Start, reset and boost come from the right hand and pause from the left; Step feeds them to
    /// match.
    /// </summary>
    private const SteamVR_Input_Sources left = SteamVR_Input_Sources.LeftHand, right = SteamVR_Input_Sources.RightHand;

    /// <summary>
    /// Replaced on each scene load, so a reference kept across a reload points at a dropped object,
    /// which is how a restart can be told from the same run.
    /// </summary>
    public static GameObject rider, rig, head, leftHand, rightHand, panel, prompt, display, ground;
    public static ParticleSystem snow;
    public static Light light;
    public static LineRenderer line;
    private static SteamVR_Action_Boolean start, reset, boost, pause;
    /// <summary>
    /// Set by Build and cleared after Start, so each build's scripts get Start once, on the next
    /// frame.
    /// </summary>
    private static bool built;
    private static int frame;

    /// <summary>
    /// Runs before Main, so Build handles the first load that NewGame makes.
    /// </summary>
    static Program() => SceneManager.sceneLoaded += Build;

    public static void Main()
    {
        NewGame();
        // Added after NewGame's load, so only the reloads requested during play are printed.
        SceneManager.sceneLoaded += scene => Console.WriteLine("the scene reloads");
        for (string input; (input = Console.ReadLine()) != null;)
        {
            Step(input);
            Console.WriteLine($"frame {frame}: started {HudStart.gameStarted}, panel shown {panel.GetComponent<Renderer>().enabled} {panel.transform.localScale}, prompt {prompt.GetComponent<Renderer>().enabled}, " +
                $"line {line.enabled}, rider {rider.transform.position} yaw {rider.transform.eulerAngles.y:F1}, rig yaw {rig.transform.eulerAngles.y:F1}, " +
                $"speed {ControllerMove.velocity.magnitude:F2}, spray and trails {rider.GetComponent<ControllerMove>().snowSpray.enableEmission}\n  snow {snow.enableEmission}, light {light.color}, " +
                $"tint {RenderSettings.skybox.GetColor("_Tint")}, time scale {Time.timeScale}, display {display.GetComponent<TextMesh>().text?.Replace('\n', ' ')}");
        }
    }

    /// <summary>A fresh game: the scripts' statics at their defaults, and the scene built.</summary>
    public static void NewGame()
    {
        // These statics and the time scale outlive a scene load, so a started, moving or paused
        // run would otherwise carry into the new game.
        HudStart.gameStarted = false;
        ControllerMove.velocity = Vector3.zero;
        Time.timeScale = 1;
        (start, reset, boost, pause) = (new SteamVR_Action_Boolean(), new SteamVR_Action_Boolean(), new SteamVR_Action_Boolean(), new SteamVR_Action_Boolean());
        SceneManager.LoadScene(0);
        SceneManager.EndFrame();
    }

    /// <summary>Runs a line: FRAMES frames of 0.01 s, HEAD_X HEAD_Y HEAD_YAW, the buttons held.</summary>
    public static void Step(string input)
    {
        string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // For "5 0 1 0 start": five frames, head at x 0, height 1 and yaw 0, with start held;
        // later words are only matched against button names.
        float[] pose = words[1..4].Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
        for (int i = int.Parse(words[0]); i > 0; i--)
        {
            frame++;
            // Taken at the frame's start, so objects made during a frame get no calls until the
            // next one.
            MonoBehaviour[] behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
            if (built)
            {
                Call(behaviours, "Start");
                built = false;
            }
            head.transform.localPosition = new Vector3(pose[0], pose[1], 0);
            head.transform.localRotation = Quaternion.Euler(0, pose[2], 0);
            // Fed each frame: a button held through a five-frame line is down on its first frame
            // only, and up on the first frame of a line without it.
            start.Feed(right, words.Contains("start"));
            reset.Feed(right, words.Contains("reset"));
            boost.Feed(right, words.Contains("boost"));
            pause.Feed(left, words.Contains("pause"));
            // At time scale 0, FixedUpdate and the physics stop, but Update still runs so a second
            // pause press is seen.
            if (Time.timeScale > 0)
            {
                Call(behaviours, "FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Call(behaviours, "Update");
            SceneManager.EndFrame();
        }
    }

    // Unity calls the scripts' private lifecycle methods by name.
    private static void Call(MonoBehaviour[] behaviours, string method)
    {
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Only non-public instance methods are found; a script without one is skipped.
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    private static void Build(Scene scene)
    {
        built = true;
        // A tree 30 units ahead of the rider, two beside the track.
        Terrain terrain = new GameObject().AddComponent<Terrain>();
        terrain.transform.position = new Vector3(400, 0, 400);
        terrain.terrainData = new TerrainData
        {
            size = new Vector3(1000, 100, 1000),
            treeInstances = new[] { Tree(0.1f, 0.13f), Tree(0.09f, 0.16f), Tree(0.11f, 0.2f) }
        };
        // Top at y = 0, ending 100 units ahead.
        ground = Box(new Vector3(500, -0.5f, 500), new Vector3(1000, 1, 200));
        rider = new GameObject();
        rider.transform.position = new Vector3(500, 1.2f, 500);
        rider.AddComponent<Rigidbody>();
        ControllerMove move = rider.AddComponent<ControllerMove>();
        (move.skis, move.handLeft, move.handRight, move.boost) = (Child(rider), left, right, boost);
        move.snowSpray = Child(rider).AddComponent<ParticleSystem>();
        move.leftTrail = Child(rider).AddComponent<TrailRenderer>();
        move.rightTrail = Child(rider).AddComponent<TrailRenderer>();
        rig = Child(rider);
        head = Child(rig);
        head.AddComponent<Camera>();
        // The right hand aims where the head looks; the left is below and ahead.
        (leftHand, rightHand) = (Child(head), Child(head));
        leftHand.transform.localPosition = new Vector3(0, -0.3f, 0.3f);

        panel = Box(Vector3.zero, new Vector3(2, 1, 0.05f));
        panel.AddComponent<Renderer>();
        HudStart hud = panel.AddComponent<HudStart>();
        (hud.character, hud.player, hud.handRight, hud.start, hud.reset) = (rider, rig, right, start, reset);
        hud.snow = snow = new GameObject().AddComponent<ParticleSystem>();
        hud.light = light = new GameObject().AddComponent<Light>();
        hud.line = line = new GameObject().AddComponent<LineRenderer>();
        hud.VRControllerPose = rightHand.AddComponent<SteamVR_Behaviour_Pose>();
        prompt = new GameObject();
        prompt.AddComponent<Renderer>();
        prompt.AddComponent<HudStartText>().character = rider;
        display = new GameObject();
        display.AddComponent<TextMesh>();
        HudText text = display.AddComponent<HudText>();
        (text.handLeft, text.pause, text.VRControllerPose) = (left, pause, leftHand.AddComponent<SteamVR_Behaviour_Pose>());
    }

    private static TreeInstance Tree(float x, float z) => new TreeInstance { position = new Vector3(x, 0, z) };

    private static GameObject Child(GameObject parent)
    {
        GameObject child = new GameObject();
        child.transform.parent = parent.transform;
        return child;
    }

    private static GameObject Box(Vector3 position, Vector3 scale)
    {
        GameObject box = new GameObject();
        (box.transform.position, box.transform.localScale) = (position, scale);
        // The position is set before any parent exists, so it is in world space; the collider's
        // box is this scale.
        box.AddComponent<Collider>();
        return box;
    }
}
