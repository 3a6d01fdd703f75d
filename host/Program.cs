// The start: plays the Unity player's part. It builds the prefabs, gives the engine the scene
// builders, loads the first scene, runs frames, and turns typed commands into input, printing what
// the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class GameHost
{
    /// <summary>
    /// Set by Boot, so the prefabs and the scene builder are registered only once, however often
    /// Load is called.
    /// </summary>
    static bool booted;
    /// <summary>
    /// Counts how many entries of Engine.errors have already been printed; AppendErrors moves it
    /// forward.
    /// </summary>
    static int errorsShown;

    /// <summary>
    /// Printed in the unknown-command error as the list of accepted verbs.
    /// </summary>
    public const string Verbs =
        "load SCENE | click NAME | enter NAME | press NAME | release NAME | axis NAME VALUE | mouse X Y | " +
        "mousebutton N down|up | touch X Y PHASE | touch none | wait SECONDS | show | quit";

    // Builds the prefabs and gives the engine the scene builders (once).
    public static void Boot()
    {
        if (booted) return;
        booted = true;
        Prefabs.Register();
        SceneManager.RegisterBuilder(name =>
        {
            // Each scene name goes to MenuScenes.Build first; StageScenes.Build is tried only when
            // that returns false.
            if (!MenuScenes.Build(name))
            {
                StageScenes.Build(name);
            }
        });
    }

    // Loads the scene and runs one frame, so its objects have started.
    public static void Load(string scene)
    {
        Boot();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    // Runs one command line; returns what it prints (with the errors caught since the last command).
    public static string Exec(string commandLine)
    {
        var output = new StringBuilder();
        // A null separator splits on any whitespace, and empty entries are dropped, so a blank
        // line yields no words.
        string[] words = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # run nothing, but any new engine errors are still
        // printed below.
        if (words.Length > 0 && !words[0].StartsWith("#"))
        {
            try
            {
                Run(words, output);
            }
            catch (Exception e)
            {
                // A failing command, such as one with a missing argument or an unparsable number,
                // becomes one error line instead of ending the read loop in Main.
                output.AppendLine("error: " + e.Message);
            }
        }
        AppendErrors(output);
        return output.ToString();
    }

    static void Run(string[] words, StringBuilder output)
    {
        // Everything after the verb is rejoined with single spaces, so names with spaces work; it
        // is null when the line is only the verb.
        string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
        switch (words[0])
        {
            case "load":
                // load, wait, show and quit return before the final frame step: Load already
                // steps, wait runs its own time, and show must not advance the game.
                Load(arg);
                return;
            case "click":
                output.Append(Click(arg));
                break;
            case "enter":
                Enter(arg);
                break;
            case "press":
            case "release":
                Press(arg, words[0] == "press");
                break;
            case "axis":
                // words[1] and words[2] are read directly; if either is missing the call throws,
                // and Exec reports it as an error line.
                Input.SetAxis(words[1], Number(words[2]));
                break;
            case "mouse":
                Input.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0f));
                break;
            case "mousebutton":
                Input.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                break;
            case "touch":
                Touch(words);
                break;
            case "wait":
                Engine.Run(Number(arg));
                return;
            case "show":
                output.Append(Show());
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                throw new ArgumentException("unknown command: " + words[0] + " (verbs: " + Verbs + ")");
        }
        // One frame, so the command's effect shows.
        Engine.Step();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Clicks the active button (or toggle) named NAME, or at the path ending in NAME: a Button
    // through Press (its onClick), anything else through its pointer-click handlers.
    static string Click(string name)
    {
        Selectable found = null;
        bool named = false;
        foreach (var go in ActiveObjects())
        {
            if (!Matches(go, name)) continue;
            named = true;
            var selectable = go.GetComponent<Selectable>();
            // Among the matching objects, the first Selectable is kept, but a later one replaces
            // it if the kept one is not interactable and the new one is; so with two objects named
            // Back where the first is disabled, the second is clicked.
            if (selectable != null && (found == null || (!found.interactable && selectable.interactable)))
            {
                found = selectable;
            }
        }
        // named separates two errors: no object matched at all, or objects matched but none had a
        // Selectable.
        if (!named) throw new ArgumentException("no active object " + name);
        if (found == null) throw new ArgumentException(name + " has no Button");
        // A disabled or non-interactable control is reported in the output instead of throwing.
        if (!found.interactable || !found.enabled) return name + " is not interactable\n";
        // A pointer press selects what it hits, as in the player.
        found.Select();
        var button = found as Button;
        if (button != null)
        {
            button.Press();
            return "";
        }
        // Selectables other than Button get a fresh PointerEventData for the current event system,
        // sent to each pointer-click handler on the object.
        var data = new PointerEventData(EventSystem.current);
        foreach (var handler in found.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(data);
        }
        return "";
    }

    // Sends pointer enter to the active object named NAME.
    static void Enter(string name)
    {
        // Unlike Click, this looks the object up with GameObject.Find rather than Matches, and
        // needs no Selectable.
        var target = GameObject.Find(name);
        if (target == null) throw new ArgumentException("no active object " + name);
        var data = new PointerEventData(EventSystem.current);
        foreach (var handler in target.GetComponents<IPointerEnterHandler>())
        {
            handler.OnPointerEnter(data);
        }
    }

    static void Press(string name, bool down)
    {
        KeyCode key;
        // Enum.TryParse is case-sensitive here, so Space sets the key while space sets a virtual
        // button named space.
        if (Enum.TryParse(name, out key))
        {
            Input.SetKey(key, down);
        }
        else
        {
            Input.SetButton(name, down);
        }
    }

    // touch X Y [began|moved|stationary|ended] sets one touch; "touch none" lifts every touch.
    static void Touch(string[] words)
    {
        // Any line with fewer than three words counts as none, so a bare touch also lifts
        // everything.
        if (words.Length < 3)
        {
            Input.SetTouches();
            return;
        }
        var touch = new UnityEngine.Touch();
        touch.position = new Vector2(Number(words[1]), Number(words[2]));
        // The phase name is parsed ignoring case and defaults to Began; an unknown phase throws.
        touch.phase = words.Length > 3 ? (TouchPhase)Enum.Parse(typeof(TouchPhase), words[3], true) : TouchPhase.Began;
        Input.SetTouches(touch);
    }

    static bool Matches(GameObject go, string name)
    {
        if (go.name == name) return true;
        // A name without a slash only matches exactly; a name with slashes is compared against the
        // full path built up from the root.
        if (name.IndexOf('/') < 0) return false;
        string path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        // A suffix must start at a path boundary: for Canvas/Menu/Play, Menu/Play matches but
        // enu/Play does not.
        return path == name || path.EndsWith("/" + name);
    }

    // What the screen shows: the active scene (" (window)" when not full screen), each active Text and
    // Slider in hierarchy order, the selection; what the speakers play: the music and each other sound
    // source's volume, by object.
    public static string Show()
    {
        var output = new StringBuilder();
        output.AppendLine("scene: " + SceneManager.GetActiveScene().name + (Screen.fullScreen ? "" : " (window)"));
        foreach (var go in ActiveObjects())
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                // Newlines are shown as a literal \n and carriage returns are dropped, so each
                // Text stays on one output line.
                output.AppendLine("  " + go.name + ": " + (text.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            }
            var slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled) output.AppendLine("  " + go.name + ": " + Volume(slider.value));
        }
        var system = EventSystem.current;
        var selected = system != null ? system.currentSelectedGameObject : null;
        output.AppendLine("selected: " + (selected != null ? selected.name : "none"));
        var effects = new List<string>();
        foreach (var go in ActiveObjects())
        {
            var volumes = new List<string>();
            foreach (var source in go.GetComponents<AudioSource>())
            {
                // Only a looping source on an object with GameSound counts as music, and only
                // while it plays; every other source lists its volume whether it is playing or
                // not.
                if (source.loop && go.GetComponent<GameSound>() != null)
                {
                    if (source.isPlaying) output.AppendLine("music: " + source.clip.name + " at " + Volume(source.volume));
                }
                else volumes.Add(Volume(source.volume));
            }
            if (volumes.Count > 0) effects.Add(go.name + " " + string.Join(" ", volumes));
        }
        if (effects.Count > 0) output.AppendLine("effects: " + string.Join(", ", effects));
        // The world: each kind of sprite or particle, counted, with its place when alone.
        var world = new SortedDictionary<string, List<Vector3>>();
        foreach (var go in ActiveObjects())
        {
            if (go.GetComponent<Renderer>() == null && go.GetComponent<ParticleSystem>() == null) continue;
            if (!world.ContainsKey(go.name)) world[go.name] = new List<Vector3>();
            world[go.name].Add(go.transform.position);
        }
        var camera = Camera.main;
        // The camera line appears only when some renderer or particle object is listed and a main
        // camera exists; the cursor part appears only while the cursor is visible, with arrow
        // meaning no cursor texture is set.
        if (world.Count > 0 && camera != null) output.AppendLine("world: camera" + At(camera.transform.position) + " size " + camera.orthographicSize.ToString("0.#", CultureInfo.InvariantCulture)
            + (Cursor.visible ? ", cursor " + (Cursor.texture != null ? Cursor.texture.name : "arrow") : ""));
        foreach (var kind in world)
        {
            output.AppendLine("  " + kind.Key + (kind.Value.Count > 1 ? " x" + kind.Value.Count : At(kind.Value[0])));
        }
        return output.ToString();
    }

    static string Volume(float value)
    {
        // At most two decimals and no trailing zeros: 0.256 gives 0.26, and 1 gives 1.
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string At(Vector3 p)
    {
        // Only x and y, with one decimal: (3.14, -2, 0) gives at (3.1, -2).
        return string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", p.x, p.y);
    }

    // Every active object, roots in creation order, each followed by its children.
    static List<GameObject> ActiveObjects()
    {
        var list = new List<GameObject>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null) Walk(t, list);
        }
        return list;
    }

    static void Walk(Transform t, List<GameObject> list)
    {
        // Stopping on activeSelf hides an inactive object's whole subtree, so the list holds only
        // objects that are active all the way down from their root.
        if (!t.gameObject.activeSelf) return;
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), list);
        }
    }

    static void AppendErrors(StringBuilder output)
    {
        var errors = Engine.errors;
        // If the engine's error list has shrunk below the printed count, counting restarts from
        // zero so new errors are not skipped.
        if (errors.Count < errorsShown) errorsShown = 0;
        for (; errorsShown < errors.Count; errorsShown++)
        {
            output.AppendLine("error: " + Describe(errors[errorsShown]));
        }
    }

    static string Describe(Exception e)
    {
        string where = "";
        if (e.StackTrace != null)
        {
            // Only the first stack-trace line is kept, to show where the exception was thrown.
            string first = e.StackTrace.Split('\n')[0].Trim();
            where = " (" + first + ")";
        }
        return e.GetType().Name + ": " + e.Message + where;
    }

    public static void Main(string[] args)
    {
        // The scene comes from the first argument, or title by default; one second of running
        // comes before the startup errors are printed.
        Load(args.Length > 0 ? args[0] : "title");
        Engine.Run(1f);
        var start = new StringBuilder();
        AppendErrors(start);
        Console.Write(start.ToString());
        string line;
        // Commands are read until quit is requested or input ends, and each command's output is
        // printed at once.
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Exec(line));
        }
    }
}
