// The example host: plays Unity's part. It builds each scene in code (Scenes), starts at Splash,
// runs frames of 1/30 s and takes typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main builds one Host, Start resets the engine and loads the first scene, and Run hands each
/// input line to Execute; commands advance the engine only in whole frames through Frames, and the
/// quit flag ends both the frame loop and the reading loop.
/// </summary>
public class Host
{
    /// <summary>
    /// Every Engine.Step gets exactly this time; Wait counts seconds in these frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Set only by the Engine.onQuit callback that Start installs, and cleared again by Start.
    /// </summary>
    bool quit;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var host = new Host();
        host.Start();
        host.Run(Console.In);
    }

    /// <summary>Starts the program: a clean engine and the Splash scene.</summary>
    public void Start(string scene = "Splash")
    {
        Engine.Reset();
        // The builder and the quit hook are set after Reset and before LoadScene, so the first
        // scene already loads with them in place.
        Engine.sceneBuilder = Scenes.Build;
        Engine.onQuit = () => quit = true;
        quit = false;
        Engine.LoadScene(scene);
    }

    public bool hasQuit { get { return quit; } }

    public void Run(TextReader input)
    {
        string line;
        // Stops at end of input or once quit is set; the command that caused the quit still
        // finishes, but no further line is read.
        while (!quit && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public void Frames(int count)
    {
        // Checking quit on each frame means a quit during a long wait skips its remaining frames.
        for (int i = 0; i < count && !quit; i++) Engine.Step(FrameTime);
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest whole frame and never goes below one: wait 0.5 gives 15 frames,
        // while wait 0.01 rounds to 0 and still steps 1.
        Frames(Mathf.Max(1, (int)Math.Round(seconds / FrameTime)));
    }

    public void Execute(string line)
    {
        // At most two parts, the command and the untouched rest, so "set GameLevel spawnX 4" gives
        // "set" and "GameLevel spawnX 4".
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are ignored, with no echo and no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1] : "";
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // A tap takes two frames, down for one and up for the next, so the game sees the key
            // held and then released.
            case "key": Input.SetKey(Key(arg), true); Frames(1); Input.SetKey(Key(arg), false); Frames(1); break;
            case "hold": Input.SetKey(Key(arg), true); Frames(1); break;
            case "release": Input.SetKey(Key(arg), false); Frames(1); break;
            case "click": Click(arg); break;
            case "pointer": Pointer(arg); Frames(1); break;
            // press and unpress hold the left mouse button across other commands, so a drag is
            // press, then pointer moves, then unpress.
            case "press": Input.SetKey(KeyCode.Mouse0, true); Frames(1); break;
            case "unpress": Input.SetKey(KeyCode.Mouse0, false); Frames(1); break;
            case "scroll": Input.mouseScrollDelta = new Vector2(0, float.Parse(arg, CultureInfo.InvariantCulture)); Frames(1); break;
            case "show": Show(); break;
            case "scene": Engine.LoadScene(arg); Frames(1); break;
            case "set": Set(arg); break;
            case "menu": Menu(arg); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static KeyCode Key(string name)
    {
        // Case-insensitive, so "leftarrow" gives KeyCode.LeftArrow; a name that is not a KeyCode
        // makes Enum.Parse throw.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static void Pointer(string arg)
    {
        var xy = arg.Split(' ');
        Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    /// <summary>The text an object shows, without line breaks, from its own or its children's text.</summary>
    public static string ShownText(GameObject go)
    {
        // TextMesh objects are tried before TextMeshPro ones, and the first non-empty text wins,
        // whether it sits on the object itself or on a child.
        foreach (var t in go.GetComponentsInChildren<TextMesh>()) if (t.text != "") return t.text.Replace("\n", "");
        foreach (var t in go.GetComponentsInChildren<TMPro.TextMeshPro>()) if (t.text != "") return t.text.Replace("\n", "");
        return "";
    }

    public static ColliderButton FindButton(string name)
    {
        // Returns the first match in scene order. An object inactive in the hierarchy, a disabled
        // ColliderButton, or a missing or disabled collider rules a button out, so the key tip
        // buttons that GameUIObjects builds with disabled colliders cannot be found until those
        // colliders are enabled. A button matches by its object name or by its shown text.
        return Engine.sceneObjects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<ColliderButton>())
            .FirstOrDefault(b => b && b.enabled && b.buttonCollider && b.buttonCollider.enabled
                && (b.name == name || ShownText(b.gameObject) == name));
    }

    void Click(string name)
    {
        var button = FindButton(name);
        if (!button)
        {
            Console.WriteLine("no active button: " + name);
            return;
        }
        // The click lands at the centre of the collider's bounds and then takes two frames, like a
        // key tap.
        Input.mousePosition = button.buttonCollider.bounds.center;
        Input.SetKey(KeyCode.Mouse0, true);
        Frames(1);
        Input.SetKey(KeyCode.Mouse0, false);
        Frames(1);
    }

    /// <summary>The renderer's stand-in: each active object that would be drawn.</summary>
    public static void Show()
    {
        // An active object can print several lines, one for each kind of visible component, and
        // positions are rounded to whole units.
        foreach (var go in Engine.sceneObjects)
        {
            if (!go.activeInHierarchy) continue;
            var p = go.transform.position;
            string at = go.name + " (" + p.x.ToString("0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0", CultureInfo.InvariantCulture) + ")";
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite && sprite.enabled) Console.WriteLine("[show] " + at + " sprite " + (sprite.sprite ? sprite.sprite.name : "-") + " " + sprite.color + " size " + sprite.size.x.ToString("0", CultureInfo.InvariantCulture) + "x" + sprite.size.y.ToString("0", CultureInfo.InvariantCulture));
            var text = go.GetComponent<TextMesh>();
            // Line breaks print as a backslash and n, so each entry stays on one line; a TextMesh
            // is listed whenever its text is non-empty, while a TextMeshPro must also be enabled.
            if (text && text.text != "") Console.WriteLine("[show] " + at + " text \"" + text.text.Replace("\n", "\\n") + "\" " + text.color);
            var tmp = go.GetComponent<TMPro.TextMeshPro>();
            if (tmp && tmp.enabled && tmp.text != "") Console.WriteLine("[show] " + at + " text \"" + tmp.text.Replace("\n", "\\n") + "\" " + tmp.color);
            var animator = go.GetComponent<Animator>();
            if (animator && animator.enabled && animator.currentState != null) Console.WriteLine("[show] " + at + " animation " + animator.currentState + " at " + animator.stateTime.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
            if (skeleton && skeleton.enabled && skeleton.AnimationName != null) Console.WriteLine("[show] " + at + " animation " + skeleton.AnimationName);
        }
    }

    static Component FindComponent(string typeName)
    {
        foreach (var go in Engine.sceneObjects)
        {
            // Searches every scene object and its children, inactive ones included, and returns
            // the first component whose class name matches exactly; when nothing matches, it
            // prints a message and returns null.
            foreach (var c in go.GetComponentsInChildren<Component>(true))
            {
                if (c.GetType().Name == typeName) return c;
            }
        }
        Console.WriteLine("no component: " + typeName);
        return null;
    }

    /// <summary>The inspector: sets a field or property of the scene's component of that type.</summary>
    static void Set(string arg)
    {
        // Splits into type, member and value, and the value keeps any spaces it contains.
        var words = arg.Split(new[] { ' ' }, 3);
        var target = FindComponent(words[0]);
        if (target == null) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Public and non-public instance members both count; when a field and a property share the
        // name, the field is the one set.
        var field = target.GetType().GetField(words[1], flags);
        var property = target.GetType().GetProperty(words[1], flags);
        if (field == null && property == null) { Console.WriteLine("no field: " + words[1]); return; }
        var type = field != null ? field.FieldType : property.PropertyType;
        // Enums parse by member name; other types go through Convert.ChangeType with the invariant
        // culture, so "0.5" reads as a half in any locale.
        object value = type.IsEnum ? Enum.Parse(type, words[2]) : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture);
        if (field != null) field.SetValue(target, value);
        else property.SetValue(target, value);
    }

    /// <summary>The context menu: calls the method marked [ContextMenu(ITEM)].</summary>
    static void Menu(string arg)
    {
        var words = arg.Split(new[] { ' ' }, 2);
        var target = FindComponent(words[0]);
        if (target == null) return;
        // Walks up the base classes, each with DeclaredOnly, so a menu method declared privately
        // on a base class is found as well; only the first method whose item matches exactly runs.
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var item = m.GetCustomAttribute<UnityEngine.ContextMenu>();
                if (item != null && item.menuItem == words[1])
                {
                    try
                    {
                        // The method is called with no arguments, and a non-null return value is
                        // printed after the item name.
                        var result = m.Invoke(target, null);
                        if (result != null) Console.WriteLine(words[1] + ": " + result);
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception thrown inside the method is logged unwrapped, and the host
                        // keeps running.
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
        Console.WriteLine("no menu item: " + arg);
    }
}
