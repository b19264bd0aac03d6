// The start. It plays the part that Unity's player plays for this game, and no more: it builds the
// scenes from the game's classes (build index 0 the splash, 1 the main menu, 2 the level), plays the
// animator clips' events, feeds the gamepads and keyboard from standard input, and runs the loop.
// Input, one line each: "<seconds> <axis or KeyCode> <value>", or "<seconds> click Play|Quit".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Slime queues Spawn directly when it builds a creature; every entry, this one included, also
/// starts whenever its trigger is set on a listed animator.
/// </summary>
public static class Host
{
    // The clips: for each trigger, its events and when they come after the clip starts.
    static readonly Dictionary<string, (float, string)[]> clips = new Dictionary<string, (float, string)[]>
    {
        ["Spawn"] = new[] { (0f, "SetSpawnedBool"), (0.5f, "Spawned") },
        ["MovementTrigger"] = new[] { (0f, "PlaySlide"), (0.25f, "PlaySplat"), (0.3f, "SetMovementTriggerable") },
        ["HitTrigger"] = new[] { (0.1f, "EnableAttackCollider"), (0.3f, "DisableAttackCollider"), (0.35f, "SetHitTrigger") },
        ["FuzeTrigger"] = new[] { (0f, "Fusion"), (0.5f, "SetFuseTrigger") },
    };
    /// <summary>
    /// Only animators built by Slime are listed; a destroyed one compares equal to null under the
    /// stub's operator, so Step skips it.
    /// </summary>
    static List<Animator> animators = new List<Animator>();
    /// <summary>
    /// Times are absolute Time.time values, and each event is sent once and then removed.
    /// </summary>
    static List<(float time, GameObject target, string message)> events = new List<(float, GameObject, string)>();
    static List<Component> shown = new List<Component>();
    /// <summary>
    /// Set by the menu scene and read by Apply; while it is null or destroyed, clicks are dropped.
    /// </summary>
    static MainMenu menu;

    public static void Setup()
    {
        // The array position is the build index, so reordering it changes which scene each
        // LoadScene number builds.
        SceneManager.builders = new Action[] { BuildSplash, BuildMenu, BuildLevel };
        SceneManager.LoadScene(0);
    }

    public static void Step(float deltaTime)
    {
        // The engine frame runs first, so triggers set during it become clips in this same step,
        // timed from Time.time after that frame.
        EngineLoop.Frame(deltaTime);
        foreach (Animator animator in animators.Where(a => a != null))
            foreach (string trigger in clips.Keys)
                if (animator.GetBool(trigger))
                {
                    // Resetting before queueing plays the clip once per trigger, not on every step
                    // while the flag stays set.
                    animator.ResetTrigger(trigger);
                    Play(animator, trigger);
                }
        // ToList copies the due events first, since removing from the list while enumerating it
        // would throw; due events go out in the order they were queued.
        foreach (var e in events.Where(e => e.time <= Time.time).ToList())
        {
            events.Remove(e);
            if (e.target != null)
                e.target.SendMessage(e.message);
        }
    }

    static void Play(Animator animator, string clip)
    {
        // MovementTrigger at Time.time 2 queues PlaySlide at 2, PlaySplat at 2.25 and
        // SetMovementTriggerable at 2.3, all sent to the animator's own object.
        foreach (var (after, message) in clips[clip])
            events.Add((Time.time + after, animator.gameObject, message));
    }

    static void BuildSplash()
    {
        new GameObject("SplashScreen").AddComponent<SplashScreen>();
    }

    static void BuildMenu()
    {
        menu = new GameObject("MainMenu").AddComponent<MainMenu>();
    }

    static void BuildLevel()
    {
        // Clearing first drops the animators, events and printed components left from an earlier
        // load of the level.
        animators.Clear();
        events.Clear();
        shown.Clear();

        // Placed at -100 so the 200-wide terrain covers -100 to 100 on x and z, centred on the
        // home base at the origin.
        GameObject ground = Make("Terrain", "Untagged", new Vector3(-100, 0, -100), null);
        Terrain terrain = ground.AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { heightmapResolution = 513, size = new Vector3(200, 60, 200) };
        ground.AddComponent<RandomTerrain>();

        GameObject home = Make("HomeBase", "Untagged", Vector3.zero, null);
        home.AddComponent<HomeBase>().GameTerrain = terrain;

        TileSystem tiles = Make("TileSystem", "Untagged", Vector3.zero, null).AddComponent<TileSystem>();
        tiles.transform.localScale = new Vector3(20, 1, 20);
        tiles.GameTerrain = terrain;
        tiles.HomeBase = home;
        tiles.NoTreeRange = 10;
        tiles.SpawnFruits = true;
        tiles.GenerateWorld = true;
        // Each item is a prefab template; Fruit's TerrainItem tag is what Cell checks to leave
        // fruit out when SpawnFruits is off.
        tiles.Spawnables.Add(Item("Tree", "Untagged", 4, 0.8f));
        tiles.Spawnables.Add(Item("Rock", "Untagged", 3, 0.5f));
        tiles.Spawnables.Add(Item("Fruit", "TerrainItem", 2, 0.5f));

        Vector3 denPosition = new Vector3(30, 0, 30);
        SlimeDenCreature den = Make("SlimeDen", "SlimeDen", denPosition, null).AddComponent<SlimeDenCreature>();
        den.gameObject.AddComponent<SphereCollider>().radius = 2;
        den.stats = new float[] { 20, 0, 0, 0 };
        // The queen carries the PondSlimeSpawner, so its position at the den is what GetHomeDen
        // reports.
        den.Queen = Make("Queen", "Untagged", denPosition, null);
        den.Queen.AddComponent<PondSlimeSpawner>();
        shown.Add(den);
        // Offsets of 12 * i - 12 put the three wild slimes at x 18, 30 and 42, z 42, under the
        // queen; the parent setter keeps those world positions.
        for (int i = 0; i < 3; i++)
            Slime<SlimeAiCController>("WildSlime" + (i + 1), "Slime", EntityType.Slime, denPosition + new Vector3(12 * i - 12, 0, 12), den.Queen.transform, new float[] { 4, 1, 1, 1 });
        // A robot glides: its speed never falls to 0.
        Slime<RobotAiCController>("Robot", "Robot", EntityType.Robot, new Vector3(-30, 0, 30), null, new float[] { 8, 1, 2, 1 }).GetComponent<PlayersMovement>().amplitude = 1.2f;

        for (int i = 0; i < 4; i++)
        {
            // Players stand 3 apart at x -4.5, -1.5, 1.5 and 4.5, tagged Player so CameraManager
            // finds them; i from 0 to 3 is cast to PlayerNum.
            GamePadCController pad = Slime<GamePadCController>("Player" + (i + 1), "Player", EntityType.Player, new Vector3(3 * i - 4.5f, 0, 0), null, new float[] { 10, 1, 2, 1 });
            pad.playerNumber = (PlayerNum)i;
            GameObject view = Make("Camera" + (i + 1), "Untagged", pad.transform.position, null);
            pad.MyCamera = view.AddComponent<Camera>();
            view.AddComponent<SmoothFollow>().target = pad.transform;
        }
        Make("CameraManager", "Untagged", Vector3.zero, null).AddComponent<CameraManager>();

        MultiFollowCamera shared = Make("SharedCamera", "Untagged", new Vector3(0, 20, -20), null).AddComponent<MultiFollowCamera>();
        shared.gameObject.AddComponent<Camera>();
        shared.WatchArea = Make("WatchArea", "Untagged", Vector3.zero, null).AddComponent<SphereCollider>();

        shown.Add(Make("Spectator", "Untagged", new Vector3(0, 10, -10), null).AddComponent<TestPlayerInput>());
    }

    static GameObject Make(string name, string tag, Vector3 position, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // Position is set before any parent, and the parent setter keeps world position, so the
        // position passed in is always the world one.
        go.transform.position = position;
        if (parent != null)
            go.transform.parent = parent;
        return go;
    }

    // A blank placeholder for a terrain item's prefab.
    static GameObject Item(string name, string tag, float maxOffset, float spawnChance)
    {
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.tag = tag;
        TerrainItem item = prefab.AddComponent<TerrainItem>();
        item.MaxXOffset = item.MaxZOffset = maxOffset;
        item.SpawnChance = spawnChance;
        return prefab;
    }

    // A slime as the prefabs build one: body, model with its animator, sounds, attack and fuze boxes, fuzing controller.
    static T Slime<T>(string name, string tag, EntityType type, Vector3 position, Transform parent, float[] stats) where T : CharacterController, new()
    {
        GameObject go = Make(name, tag, position, parent);
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        PlayersMovement creature = go.AddComponent<PlayersMovement>();
        creature.myType = type;
        creature.stats = stats;
        T controller = go.AddComponent<T>();

        // The model child holds the animator, so FuzingController reaches it with
        // GetComponentInChildren, and clip events go to the model's SlimeAnimatorEvents.
        GameObject model = Make("Model", "Untagged", position, go.transform);
        animators.Add(model.AddComponent<Animator>());
        // Spawn is queued at build time, so SetSpawnedBool comes at once and Spawned half a second
        // later.
        Play(animators.Last(), "Spawn");
        model.AddComponent<AudioSource>();
        SlimeAnimatorEvents animatorEvents = model.AddComponent<SlimeAnimatorEvents>();
        animatorEvents.clips = new[] { new AudioClip { name = "Fusion" }, new AudioClip { name = "Slide" }, new AudioClip { name = "Splat" } };
        animatorEvents.attackBox = Make("AttackBox", "Untagged", position + Vector3.forward, model.transform);
        SphereCollider attackBox = animatorEvents.attackBox.AddComponent<SphereCollider>();
        attackBox.radius = 1;
        attackBox.isTrigger = true;
        animatorEvents.attackBox.AddComponent<SlimeAttackController>();
        animatorEvents.fuzeBox = Make("FuzeBox", "Untagged", position, model.transform);
        Make("FuzingController", "Untagged", position, go.transform).AddComponent<FuzingController>();
        shown.Add(creature);
        return controller;
    }

    static void Print(float now)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0:F0}s scene {1}", now, SceneManager.activeScene));
        foreach (Component c in shown.Where(c => c != null))
        {
            Creature creature = c as Creature;
            if (creature == null)
                Console.WriteLine("  " + c.name + " " + c.transform.position);
            else
                Console.WriteLine("  " + c.name + " " + c.transform.position + " " + State(creature) + " Health " + creature.GetStat(StatType.Health));
        }
    }

    static string State(Creature creature)
    {
        // A robot's State is read as RobotAiCController's own member; a creature with no
        // controller is read as a SlimeDenCreature.
        if (creature.myController is RobotAiCController robot)
            return robot.State.ToString();
        return creature.myController != null ? creature.myController.State.ToString() : ((SlimeDenCreature)creature).State.ToString();
    }

    public static void Main()
    {
        var input = new List<(float at, string name, string value)>();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Lines with other than three words are skipped; a bad time still throws in
            // float.Parse.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3)
                input.Add((float.Parse(words[0], CultureInfo.InvariantCulture), words[1], words[2]));
        }
        // OrderBy is stable, so inputs with equal times keep their file order for the single
        // cursor below.
        input = input.OrderBy(i => i.at).ToList();
        // The run ends 3 seconds after the last input, or at 3 seconds when there is none.
        float end = input.Select(i => i.at).DefaultIfEmpty(0).Max() + 3;

        Setup();
        Stopwatch clock = Stopwatch.StartNew();
        float last = 0, printAt = 0;
        for (int next = 0; EngineLoop.running;)
        {
            // The sleep paces the loop at about 66 frames a second at most; deltaTime is the
            // measured wall-clock gap, not a fixed 15 ms.
            Thread.Sleep(15);
            float now = (float)clock.Elapsed.TotalSeconds;
            // Every input due by the wall clock is applied before this frame, so a line at 1.5 s
            // lands on the first frame at or after 1.5 s.
            for (; next < input.Count && input[next].at <= now; next++)
                Apply(input[next].name, input[next].value);
            if (now > end)
                Application.Quit();
            Step(now - last);
            last = now;
            // printAt advances by 1, so reports come near each whole second; after a long stall,
            // one report per step follows until it catches up.
            if (now >= printAt)
            {
                Print(now);
                printAt += 1;
            }
        }
    }

    /// <summary>
    /// A click goes to the menu; a name that parses as a KeyCode sets a key, pressed for any value
    /// but 0; anything else sets an axis to the parsed number. Enum.TryParse also accepts digits,
    /// so a name such as 3 is taken as a KeyCode value.
    /// </summary>
    static void Apply(string name, string value)
    {
        KeyCode key;
        if (name == "click")
        {
            if (menu != null)
                menu.gameObject.SendMessage(value);
        }
        else if (Enum.TryParse(name, out key))
            Input.Set(key, value != "0");
        else
            Input.Set(name, float.Parse(value, CultureInfo.InvariantCulture));
    }
}
