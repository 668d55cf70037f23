/*
 * Reads typed commands, one a line, and turns each into a held axis, a one-frame press, a UI click
 * or a physics contact, then advances the engine in fixed 0.02-second frames. Start sets the
 * screen and begins the engine with the scene list, handing it Build as the callback that adds the
 * objects of each loaded scene. Build also raises the shared loaded flag, which makes Step run one
 * more frame so a new scene gets its first frame before the next command. Find, Click and Touch
 * look up objects by name or tag in the engine's object list, so they only reach what the current
 * scene and any kept objects hold. Show and Describe print what is visible.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start. It does the engine's part: builds each scene's objects in code, fills their
/// serialized fields as the scene files would, runs the frames and takes the player's input as
/// typed commands, one a line.
/// </summary>
public static class Example
{
    /// <summary>
    /// Frame length in real seconds; wait turns its seconds into a count of these frames, so wait 1
    /// runs 50 frames.
    /// </summary>
    public const float FrameSeconds = 0.02f;
    /// <summary>
    /// Ground, both platforms and the ground mask use this layer: the mask handed to
    /// Ovladanie_charakteru is 1 &lt;&lt; 8 = 256, so BoxCast counts only colliders on it.
    /// </summary>
    const int GroundLayer = 8;
    const string Usage = "commands: left, right, stop, jump, key R, key LeftShift, wait S, click NAME [N], touch TAG, leave TAG, show\n";
    /// <summary>
    /// Array order is build order, and Build picks the builder by index: 0 boot, 1 menu, 2 to 6
    /// levels, 7 settings; End, at 8, gets no objects.
    /// </summary>
    static readonly string[] scenes = { "Boot", "Menu", "Tutorial", "Level1", "Level2", "Level3", "Level4", "Settings", "End" };
    static bool loaded;

    // A level's items, and the label and count that ItemCollector shows for them: tutorial first.
    static readonly string[] items = { "Recipe", "egg", "milk", "flour", "apple" };
    static readonly string[] labels = { "scroll_text", "egg_text", "milk_text", "flour_text", "apple_text" };
    /// <summary>
    /// Indexed by build index minus 2, so Level1 (build index 3) gets four egg objects and an
    /// egg_text label starting at "0/4".
    /// </summary>
    static readonly int[] counts = { 1, 4, 2, 3, 4 };

    // The object that a button, toggle or dropdown stands on: hidden, it can't be clicked.
    static readonly Dictionary<string, string> controls = new Dictionary<string, string>
    {
        { "Level_1", "level1" }, { "Level_2", "level2" }, { "Level_3", "level3" }, { "Level_4", "level4" }, { "End", "cake" },
        { "ChangeFulscreenMode", "fullscreen" }, { "ToggleMusic", "music" }, { "SetResolution", "resolutions_dropdown" }
    };

    public static void Main()
    {
        // Start already runs the first frames, so the first command meets whatever scene those
        // frames loaded.
        Start();
        string line;
        // The quit flag is tested before each read, so a Quit click ends the loop once that
        // command's frames are done.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line));
        }
    }

    /// <summary>Sets up the display and loads scene 0.</summary>
    public static void Start()
    {
        // The two modes the display offers; the second, 1920 x 1080, is made the current one.
        Screen.resolutions = new Resolution[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };
        Screen.currentResolution = Screen.resolutions[1];
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        // Begin resets the engine's static state and loads scene 0 at once, calling Build; Step
        // then runs that scene's first frame.
        Engine.Begin(scenes, Build);
        Step();
    }

    /// <summary>Runs one command and the frames after it; returns what it prints.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped so repeated spaces give no empty words; a blank line leaves
        // command empty and falls through to Usage without running any frame.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : null;
        string output = "";
        // Every accepted command runs at least one frame; only wait asks for more.
        float seconds = FrameSeconds;
        // Stays 0 for "click NAME" with no number; a third word that is not an integer sends the
        // command to Usage instead.
        int option = 0;
        // The axis value is held until another of these commands changes it, unlike jump and key,
        // whose presses the engine clears after one frame.
        if (command == "left" || command == "right" || command == "stop")
            Input.axes["Horizontal"] = command == "left" ? -1f : command == "right" ? 1f : 0f;
        else if (command == "jump")
            Input.pressed.Add("Jump");
        else if (command == "key" && Enum.IsDefined(typeof(KeyCode), arg ?? ""))
            Input.pressed.Add(arg);
        else if (command == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            seconds = Math.Max(seconds, FrameSeconds);
        else if (command == "click" && arg != null && (words.Length == 2 || int.TryParse(words[2], out option)))
            output = Click(arg, option);
        else if ((command == "touch" || command == "leave") && arg != null)
            output = Touch(arg, command == "touch");
        else if (command == "show")
            output = Show();
        else
            return Usage;
        // Rounds to whole frames: wait 0.9 gives 45 frames, wait 1.1 gives 55, and a wait under
        // 0.02 was raised to one frame; a quit stops the loop early.
        for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && !Application.quitRequested; i--)
        {
            Step();
        }
        return output;
    }

    /// <summary>The first object of the scene with that name or tag, shown or hidden.</summary>
    public static GameObject Find(string nameOrTag)
    {
        // Objects are checked in creation order, hidden ones included, by name or tag, so "touch
        // egg" reaches the first remaining object tagged egg.
        foreach (GameObject go in Engine.objects)
        {
            if (go.name == nameOrTag || go.CompareTag(nameOrTag)) return go;
        }
        return null;
    }

    /// <summary>Runs a frame; a scene that it loads runs its first frame too, before any input.</summary>
    static void Step()
    {
        // Build sets loaded when a frame ends by loading a scene, so the loop runs again for the
        // new scene; a frame that loads nothing ends it.
        do
        {
            loaded = false;
            Engine.RunFrame(FrameSeconds);
            // The death clip's event: after a frame in which PlayerLife triggered "smrt", Die runs.
            GameObject player = Find("Charakter");
            // Remove is true only while the trigger is set, so Die runs once per trigger and the
            // trigger is used up here.
            if (player != null && player.GetComponent<Animator>().triggers.Remove("smrt")) player.SendMessage("Die", null);
        }
        while (loaded);
    }

    static string Click(string name, int option)
    {
        string controlName;
        // Only names in controls get the visibility check; others, such as Tutorial or Quit, go
        // straight to the page script.
        GameObject control = controls.TryGetValue(name, out controlName) ? Find(controlName) : null;
        if (control != null && !control.activeInHierarchy) return name + " is hidden and can't be clicked\n";
        // The page script is on MainMenu in the menu scene or on Settings in the settings scene;
        // in any other scene every click fails.
        GameObject page = Find("MainMenu") ?? Find("Settings");
        MonoBehaviour script = page == null ? null : page.GetComponent<MonoBehaviour>();
        // Only public instance methods that the script's own type declares can be clicked, matched
        // case-sensitively.
        MethodInfo method = script == null ? null : script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (method == null) return "no " + name + " to click here\n";
        Toggle toggle = control == null ? null : control.GetComponent<Toggle>();
        // The control's state changes before the handler runs, so the handler reads the new isOn
        // or value.
        if (toggle != null) toggle.isOn = !toggle.isOn;
        Dropdown dropdown = control == null ? null : control.GetComponent<Dropdown>();
        if (dropdown != null) dropdown.value = option;
        // A handler with a parameter receives option as an int; one without parameters gets
        // nothing.
        method.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { option });
        return "";
    }

    /// <summary>Reports the contact to both sides as the engine's physics would.</summary>
    static string Touch(string nameOrTag, bool enter)
    {
        GameObject player = Find("Charakter");
        GameObject other = Find(nameOrTag);
        Collider2D theirs = other == null ? null : other.GetComponent<Collider2D>();
        // A contact needs an enabled collider on an active object, so a vanished
        // DisappearingPlatform reports nothing to touch.
        if (player == null || theirs == null || !theirs.enabled || !other.activeInHierarchy) return "nothing to touch: " + nameOrTag + "\n";
        Collider2D mine = player.GetComponent<Collider2D>();
        // If either side is a trigger, both get trigger messages carrying the other's collider;
        // otherwise both get collision messages whose Collision2D names the other object.
        bool trigger = mine.isTrigger || theirs.isTrigger;
        string message = "On" + (trigger ? "Trigger" : "Collision") + (enter ? "Enter2D" : "Exit2D");
        // Entering puts the player on the other object's position, so touch DisappearingPlatform
        // places it at (14, 3); leaving does not move it.
        if (enter) player.transform.position = other.transform.position;
        other.SendMessage(message, trigger ? (object)mine : new Collision2D { gameObject = player });
        player.SendMessage(message, trigger ? (object)theirs : new Collision2D { gameObject = other });
        return "";
    }

    static string Show()
    {
        Resolution screen = Screen.currentResolution;
        StringBuilder shown = new StringBuilder(SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale
            + ", screen " + Screen.fullScreenMode + " " + screen.width + " x " + screen.height + "\n");
        foreach (GameObject go in Engine.objects)
        {
            // Only active objects are listed; positions print with two decimals.
            if (go.activeInHierarchy) shown.Append("  " + go.name + " " + go.transform.position + Describe(go) + "\n");
        }
        return shown.ToString();
    }

    static string Describe(GameObject go)
    {
        string shown = "";
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null) shown += renderer.enabled ? " shown" : " hidden";
        Text text = go.GetComponent<Text>();
        if (text != null) shown += " text \"" + text.text + "\"" + (text.enabled ? "" : " hidden");
        Image image = go.GetComponent<Image>();
        if (image != null) shown += " sprite " + (image.sprite == null ? "none" : image.sprite.name);
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) shown += toggle.isOn ? " on" : " off";
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) shown += " [" + string.Join(", ", dropdown.options.ConvertAll(o => o.text)) + "] choice " + dropdown.value;
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) shown += audio.isPlaying ? " playing" : " silent";
        Animator animator = go.GetComponent<Animator>();
        int stav;
        if (animator != null && animator.integers.TryGetValue("stav", out stav)) shown += " stav " + stav;
        return shown;
    }

    static void Build(Scene scene)
    {
        // Tells Step to run one more frame for this new scene.
        loaded = true;
        if (scene.buildIndex == 0)
        {
            new GameObject("Boot").AddComponent<Boot>();
            GameObject music = new GameObject("Music");
            music.AddComponent<AudioSource>();
            music.AddComponent<BGM>();
        }
        else if (scene.buildIndex == 1) BuildMenu();
        else if (scene.buildIndex <= 6) BuildLevel(scene.buildIndex - 2);
        else if (scene.buildIndex == 7) BuildSettings();
    }

    static void BuildMenu()
    {
        // Each public field MainMenu declares gets an object named after the field, which Find and
        // Click rely on.
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        foreach (FieldInfo field in typeof(MainMenu).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            GameObject go = new GameObject(field.Name);
            // GameObject fields get a bare object and Text fields a Text; every other field gets a
            // SpriteRenderer.
            if (field.FieldType == typeof(GameObject)) field.SetValue(menu, go);
            else if (field.FieldType == typeof(Text)) field.SetValue(menu, go.AddComponent<Text>());
            else field.SetValue(menu, go.AddComponent<SpriteRenderer>());
        }
    }

    static void BuildSettings()
    {
        Settings settings = new GameObject("Settings").AddComponent<Settings>();
        // Object names match the controls map, so Click finds the control a handler stands on.
        Set(settings, "fullscreen", new GameObject("fullscreen").AddComponent<Toggle>());
        Set(settings, "music", new GameObject("music").AddComponent<Toggle>());
        Set(settings, "resolutions_dropdown", new GameObject("resolutions_dropdown").AddComponent<Dropdown>());
    }

    static void BuildLevel(int level)
    {
        // A solid 60 x 1 box centred at the origin spans x from -30 to 30 on the ground layer.
        GameObject ground = Part("Ground", 0f, 0f, false, "Untagged");
        ground.layer = GroundLayer;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
        // The player starts at (0, 1) with a solid collider; its behaviours get messages in the
        // order they are added here.
        GameObject player = Part("Charakter", 0f, 1f, false, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        Set(player.AddComponent<Ovladanie_charakteru>(), "ground", (LayerMask)(1 << GroundLayer));
        GameObject hearts = new GameObject("Hearts");
        hearts.AddComponent<Image>();
        PlayerLife life = player.AddComponent<PlayerLife>();
        Set(life, "checkpoints", new GameObject[] { Part("Checkpoint", 10f, 1f, false, "checkpoint") });
        Set(life, "hearts", hearts.AddComponent<Hearts>());
        ItemCollector collector = player.AddComponent<ItemCollector>();
        Text label = new GameObject(labels[level]).AddComponent<Text>();
        label.text = "0/" + counts[level];
        // Only the label field for this level is filled; the collector's other label fields stay
        // unset.
        Set(collector, labels[level], label);
        player.AddComponent<Finish>().item_collector = collector;

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 1.5f, -10f);
        Set(camera.AddComponent<Ovladanie_kamery>(), "player", player.transform);
        // Items sit one unit apart from x = 2, named "egg 1" to "egg 4" in Level1 and tagged with
        // the item's name.
        for (int i = 0; i < counts[level]; i++)
        {
            Part(items[level] + " " + (i + 1), 2f + i, 1f, true, items[level]);
        }
        Part("Finish", 20f, 1f, true, "Finish");
        // Trap is made before Arrow, so "touch traps" reaches the trap at x = 8.
        Part("Trap", 8f, 1f, false, "traps");

        // A trigger that starts on its first waypoint, (-4, 3), and has (-8, 3) as the second; it
        // is on the ground layer.
        GameObject platform = Part("Platform", -4f, 3f, true, "Untagged");
        platform.layer = GroundLayer;
        platform.AddComponent<SpriteRenderer>();
        Set(platform.AddComponent<WaypointFollower>(), "waypoints", new GameObject[] { At("Platform point 1", -4f, 3f), At("Platform point 2", -8f, 3f) });
        platform.AddComponent<StayOnPlatform>();
        GameObject arrow = Part("Arrow", 30f, 2f, false, "traps");
        Set(arrow.AddComponent<ArrowsSpawn>(), "waypoints", new GameObject[] { At("Arrow point 0", 30f, 2f), At("Arrow point 1", 25f, 2f) });
        // A solid box on the ground layer at (14, 3).
        GameObject vanishing = Part("DisappearingPlatform", 14f, 3f, false, "Untagged");
        vanishing.layer = GroundLayer;
        vanishing.AddComponent<SpriteRenderer>();
        vanishing.AddComponent<DisappearingPlatform>();

        GameObject clock = new GameObject("Clock");
        clock.AddComponent<Image>();
        clock.AddComponent<Timer_SlowMotion>();
        // Countdown is a child of Clock, so it moves with the clock and is inactive whenever Clock
        // is.
        new GameObject("Countdown").AddComponent<Text>().transform.SetParent(clock.transform);
    }

    static GameObject At(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Places an object, tags it and gives it a 1 x 1 box collider, solid or trigger as asked.
    /// </summary>
    static GameObject Part(string name, float x, float y, bool trigger, string tag)
    {
        GameObject go = At(name, x, y);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>Fills a serialized field, private ones too, as the engine does from the scene file.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type lacks, and SetValue on it then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
