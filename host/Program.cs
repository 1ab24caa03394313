/*
 * Drives the game from standard input in place of the editor and player. The static constructor
 * registers two scene builders with Engine, and their order sets the build indices. Main loads
 * index 0, then passes each input line to Run. Run turns a command into a key press, a direct call
 * on a behaviour found in the scene, or a wait, and then runs frames through Frames. Scene
 * builders run inside Engine.Build, so every field set below is in place before any Awake or
 * OnEnable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. It builds the main menu and the expedition in code, as their
/// scene files would set them, runs frames and hands on the typed commands as input.
/// </summary>
public static class Program
{
    /// <summary>
    /// The fixed frame step, in seconds.
    /// </summary>
    public const float Step = 0.02f;

    /// <summary>
    /// Commands that name a key. Each one holds that key down for a single frame, because Engine
    /// clears keysDown at the end of every frame.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "space", KeyCode.Space },
        { "r", KeyCode.R },
        { "t", KeyCode.T },
        { "m", KeyCode.M },
        { "f2", KeyCode.F2 },
        { "click", KeyCode.Mouse0 },
    };

    /// <summary>
    /// The order of these calls fixes the build indices: MainMenu is 0 and Expedition is 1. Start
    /// depends on MainMenu being 0.
    /// </summary>
    static Program()
    {
        // The builder runs again on every load of the scene, so each load gets fresh objects.
        Engine.AddScene("MainMenu", BuildMainMenu);
        Engine.AddScene("Expedition", BuildExpedition);
    }

    public static void Main()
    {
        Start();
        string line;
        // The loop stops once Application.Quit has set the flag, or when input ends and ReadLine
        // returns null.
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Loads the first scene in build order, the main menu.
    /// </summary>
    public static void Start()
    {
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Runs one typed command; in the expedition, then prints what the HUD shows.
    /// </summary>
    public static void Run(string line)
    {
        // With a count of 2, everything after the first space stays in the argument, e.g. "show
        // Slot 1" gives command "show" and argument "Slot 1". A blank line gives no words, so the
        // command is "" and the line is reported as unknown.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        // These are found before the command runs and are null when the current scene lacks them.
        // For example, menu is null in the expedition, so "play" is unknown there.
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        UIManager hud = Object.FindObjectOfType<UIManager>();
        UIOnHoverEvent card = Object.FindObjectOfType<UIOnHoverEvent>();
        if (keys.TryGetValue(command, out KeyCode key))
        {
            Frames(1, key);
        }
        else if (command == "play" && menu != null)
        {
            // If PlayGame asks for a scene load, the following frame performs it, and Frames then
            // gives the new scene its first frame.
            menu.PlayGame();
            Frames(1);
        }
        else if (command == "quit")
        {
            // Outside the menu, quitting is closing the game's window.
            if (menu != null)
            {
                menu.QuitGame();
            }
            else
            {
                Application.Quit();
            }
            // Quitting returns before PrintHud, so no HUD line follows it.
            return;
        }
        else if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Seconds become whole frames, e.g. "wait 0.5" gives 0.5 / 0.02 = 25 frames. A value
            // under half a step rounds to 0 frames, and a negative one runs none.
            Frames((int)MathF.Round(seconds / Step));
        }
        else if (command == "toggle" && hud != null && (argument == "1" || argument == "2"))
        {
            (argument == "1" ? hud.toggle1 : hud.toggle2).OnPointerClick(null);
            // One frame lets Start and Update react to the call before the HUD is read.
            Frames(1);
        }
        else if ((command == "hover" || command == "leave") && card != null)
        {
            if (command == "hover")
            {
                // The pointer event data is passed as null.
                card.OnPointerEnter(null);
            }
            else
            {
                card.OnPointerExit(null);
            }
            Frames(1);
        }
        else if (command == "show" && argument != "")
        {
            // Show runs no frame, so the printed HUD matches the previous command's.
            Show(argument);
        }
        else
        {
            Console.WriteLine("Unknown command here: " + line.Trim());
            // Unknown input prints no HUD line.
            return;
        }
        // Prints nothing outside the expedition, where there is no UIManager.
        PrintHud();
    }

    /// <summary>
    /// Runs count frames, the first with the key down. A scene that loads gets its first frame at
    /// once, so that what it shows is current.
    /// </summary>
    static void Frames(int count, params KeyCode[] down)
    {
        for (int i = 0; i < count; i++)
        {
            // Only the first iteration gets the keys. When a frame ends by loading a scene, one
            // extra keyless frame runs and is not counted, so "wait" across a load runs count + 1
            // frames.
            if (Engine.Frame(Step, i == 0 ? down : Array.Empty<KeyCode>()))
            {
                Engine.Frame(Step);
            }
        }
    }

    static void Show(string name)
    {
        // sceneObjects leaves out prefabs, so only instantiated copies are found, and a copy keeps
        // its source's name. Names repeat (for example "Sprite" under the hero and under road
        // tiles), so every match is printed.
        List<GameObject> found = Engine.sceneObjects.Where(o => o.name == name).ToList();
        if (found.Count == 0)
        {
            Console.WriteLine("No object named " + name + ".");
        }
        foreach (GameObject o in found)
        {
            Transform t = o.transform;
            Console.WriteLine(o.name + ": parent " + (t.parent == null ? "none" : t.parent.name) + ", position " + t.position + ", local position " + t.localPosition + ", local scale " + t.localScale);
        }
    }

    static void PrintHud()
    {
        UIManager hud = Object.FindObjectOfType<UIManager>();
        if (hud == null)
        {
            return;
        }
        // First throws if there is no DayBar. The expedition always builds one beside the
        // UIManager.
        ProgressBar day = Engine.sceneObjects.First(o => o.name == "DayBar").GetComponent<ProgressBar>();
        string toggle = hud.toggle1.isOn ? "1" : hud.toggle2.isOn ? "2" : "none";
        Console.WriteLine(FormattableString.Invariant($"HUD: {hud.gameState.text} | loops {hud.loopCount.text} | day {day.current}, fill {day.mask.fillAmount:F2} | speed toggle {toggle} on | hero at {Object.FindObjectOfType<PlayerPath>().transform.position}"));
    }

    static void BuildMainMenu()
    {
        Create("Main Menu").AddComponent<MainMenu>();
    }

    /// <summary>
    /// The expedition scene with the plainest values that work; art is a blank placeholder.
    /// </summary>
    static void BuildExpedition()
    {
        // The same two FloatValue instances are handed to several components, so a change to one
        // Value is seen by all of them.
        FloatValue gameScale = ScriptableObject.CreateInstance<FloatValue>();
        gameScale.Value = 1;
        FloatValue warpSpeed = ScriptableObject.CreateInstance<FloatValue>();
        warpSpeed.Value = 2;

        // The camera sits at z -10. With size 5 and a 16:9 aspect, its view spans about x ±8.89
        // and y ±5 around (0, 0).
        Camera camera = Create("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.aspect = 16f / 9f;
        camera.nearClipPlane = 0.3f;

        GameObject slimeSprite = Create("Slime Sprite");
        slimeSprite.AddComponent<SpriteRenderer>();
        CharacterData slime = ScriptableObject.CreateInstance<CharacterData>();
        slime.name = "Slime";
        // MakePrefab takes the sprite object out of the scene objects, so it serves only as a
        // template referenced by the data.
        slime.prefab = Engine.MakePrefab(slimeSprite);

        GameObject enemy = Create("Enemy");
        enemy.AddComponent<Enemy>().data = slime;
        enemy.AddComponent<UpdatePosition>();
        // The returned prefab is not needed here, because TileManager.testEnemy already holds it.
        Engine.MakePrefab(enemy);

        GameObject roadTile = Create("RoadTile");
        RoadData roadData = roadTile.AddComponent<RoadData>();
        Create("Sprite", roadTile.transform).AddComponent<Animation>();
        for (int i = 0; i < 3; i++)
        {
            // Slot local x values are -0.3, 0 and 0.3 for i = 0, 1, 2, all at y 0.25. Instantiate
            // remaps list items to the copies, so each copied tile's enemyPositions point at its
            // own slots.
            roadData.enemyPositions.Add(Create("Slot " + i, roadTile.transform, 0.3f * i - 0.3f, 0.25f).transform);
        }
        // This comes after the slots are added, because MakePrefab only recurses over the children
        // that exist when it is called.
        Engine.MakePrefab(roadTile);

        GameObject managers = Create("Managers");
        managers.AddComponent<TileManager>().testEnemy = enemy;
        managers.AddComponent<LoopManager>().warpSpeed = warpSpeed;
        GenerateRoad road = managers.AddComponent<GenerateRoad>();
        road.roadTile = roadTile;
        road.gameScale = gameScale;
        road.width = 16;
        road.height = 7;
        road.roadXOffset = 1;
        road.roadYOffset = 1;
        managers.AddComponent<ReloadExpedition>();

        GameObject hero = Create("Hero");
        hero.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        GameObject heroSprite = Create("Sprite", hero.transform);
        PlayerPath path = hero.AddComponent<PlayerPath>();
        path.playerSprite = heroSprite.AddComponent<SpriteRenderer>();
        path.moveAnim = heroSprite.AddComponent<Animation>();
        path.warpSpeedMultiplier = warpSpeed;
        Set(path, "playerSpeed", 2f);
        Set(path, "rollSpeed", 1f);
        PlayerStats stats = hero.AddComponent<PlayerStats>();
        stats.defense = new Stat();
        Set(stats.defense, "baseValue", 4);
        hero.AddComponent<SetScale>().gameScale = gameScale;

        GameObject canvas = Create("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.gameState = Create("GameState", canvas.transform).AddComponent<TextMeshProUGUI>();
        ui.loopCount = Create("LoopCount", canvas.transform).AddComponent<TextMeshProUGUI>();
        ProgressBar dayBar = Bar("DayBar", canvas.transform);
        ProgressBar bossBar = Bar("BossBar", canvas.transform);
        Set(ui, "dayBar", dayBar);
        Set(ui, "bossBar", bossBar);
        // Toggle1 starts on and Toggle2 starts off.
        ToggleAlternate normalSpeed = SpeedToggle("Toggle1", canvas.transform, true);
        ToggleAlternate timeWarp = SpeedToggle("Toggle2", canvas.transform, false);
        ui.toggle1 = normalSpeed.GetComponent<Toggle>();
        ui.toggle2 = timeWarp.GetComponent<Toggle>();
        Set(normalSpeed, "otherToggle", ui.toggle2);
        Set(timeWarp, "otherToggle", ui.toggle1);
        // A change on either toggle calls Alternate on the other, which wires the pair to each
        // other.
        ui.toggle1.onValueChanged.AddListener(on => timeWarp.Alternate());
        ui.toggle2.onValueChanged.AddListener(on => normalSpeed.Alternate());
        SetUIColors colors = canvas.AddComponent<SetUIColors>();
        colors.colorData = ScriptableObject.CreateInstance<ColorValue>();
        colors.colorData.Value = new Color(0.2f, 0.6f, 1);
        // Both bars' mask images get the shared colour.
        colors.someColor.Add(dayBar.mask);
        colors.someColor.Add(bossBar.mask);
        GameObject card = Create("Card", canvas.transform, 0, -100);
        Set(card.AddComponent<UIOnHoverEvent>(), "scaleMultiplier", 1.5f);
        card.AddComponent<LayoutElement>();

        GameObject inventory = Create("Inventory");
        inventory.AddComponent<Inventory>();
        inventory.AddComponent<InventoryUI>();

        // The Building starts off the whole-unit grid, at (0.3, 0.7).
        Create("Building", null, 0.3f, 0.7f).AddComponent<SnapToGrid>();
    }

    static ProgressBar Bar(string name, Transform parent)
    {
        // Each bar gets a maximum of 100, a Mask child and a Fill grandchild under the mask.
        ProgressBar bar = Create(name, parent).AddComponent<ProgressBar>();
        bar.maximum = 100;
        bar.mask = Create("Mask", bar.transform).AddComponent<Image>();
        bar.fill = Create("Fill", bar.mask.transform).AddComponent<Image>();
        return bar;
    }

    /// <summary>
    /// A speed toggle: a label, then its background image as the second child.
    /// </summary>
    static ToggleAlternate SpeedToggle(string name, Transform parent, bool on)
    {
        // The Toggle's state is set before the ToggleAlternate exists. Inside Engine.Build that
        // makes no difference, since Awake runs after the builder returns.
        GameObject toggle = Create(name, parent);
        toggle.AddComponent<Toggle>().isOn = on;
        Create("Label", toggle.transform).AddComponent<TextMeshProUGUI>();
        Create("Background", toggle.transform).AddComponent<Image>();
        ToggleAlternate alternate = toggle.AddComponent<ToggleAlternate>();
        Set(alternate, "defaultColor", new Color(1, 1, 1));
        Set(alternate, "highlightedColor", Color.yellow);
        return alternate;
    }

    static GameObject Create(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject created = new GameObject(name);
        // The parent is set first, so the coordinates below are local to it; for roots they are
        // world coordinates.
        created.transform.SetParent(parent);
        created.transform.localPosition = new Vector3(x, y, z);
        return created;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as a scene file does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // GetField with these flags does not find private fields declared in a base class. A
        // misspelt or missing name makes GetField return null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
