/*
 * Drives the game from text: Main loads a scene, hands each line read from standard input to
 * Commands.Run until input ends or Quitting is set, then unloads every object. Run splits a line
 * into words and turns each verb into input-system state, a UI component found by object name, a
 * number of fixed frames, or a printout of the scene. Quitting is shared state: the engine's
 * quitting event and the quit command both set it, and it stops the read loop and any running
 * wait.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads a scene (0 when none is given), then plays the commands read from standard
/// input, one a line, at 60 frames a second of game time.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // An argument that is not an integer throws FormatException here, before any command runs;
        // with no argument, scene 0 (the main menu) loads.
        Commands.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Commands.Quitting && (line = Console.ReadLine()) != null) Commands.Run(line);
        // Runs OnDisable on every live behaviour before the program ends.
        Engine.Unload();
    }
}

/// <summary>
/// The typed commands, turned into device input, UI clicks and frames.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1 / 60f;
    public static bool Quitting { get; private set; }

    /// <summary>
    /// The static constructor runs on the first access to Commands, so the scene builders are
    /// registered before Start's SceneManager.Load needs them.
    /// </summary>
    static Commands()
    {
        Scenes.Register();
        Application.quitting += () => Quitting = true;
    }

    // A new start of the program: nothing pressed, the scene loaded afresh.
    public static void Start(int scene)
    {
        Quitting = false;
        InputSystem.Reset();
        SceneManager.Load(scene);
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse, so "wait  0.5" is two words; a blank line gives no words and
        // hits the null case.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers parse in the invariant culture, so 0.5 reads the same under any locale. A
        // missing word throws IndexOutOfRangeException and a malformed one FormatException, and
        // both are caught below.
        float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: return;
                case "press": case "release": Input(w[1], w[0] == "press" ? 1 : 0, 0); break;
                case "move": Input(w[1], Number(2), Number(3)); break;
                case "wait":
                    // The wait is rounded to whole frames: wait 0.5 gives 0.5 / (1/60) = 30
                    // frames, and wait 0.001 gives 0. A quit raised during a frame ends the loop
                    // early.
                    for (int i = (int)MathF.Round(Number(1) / FrameTime); i > 0 && !Quitting; i--) Engine.Frame(FrameTime);
                    break;
                // click tolerates a missing button through ?., while slide, toggle and select
                // throw NullReferenceException. That exception ends in "cannot do", after Find has
                // already printed its own message.
                case "click": Find<Button>(w[1])?.onClick.Invoke(); break;
                case "slide": Find<Slider>(w[1]).value = Number(2); break;
                case "toggle": Toggle toggle = Find<Toggle>(w[1]); toggle.isOn = !toggle.isOn; break;
                case "select": EventSystem.current.SetSelectedGameObject(Find<Selectable>(w[1]).gameObject); break;
                case "show": Show(); break;
                case "quit": Quitting = true; break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            Console.WriteLine("cannot do: " + line);
        }
    }

    private static void Input(string path, float x, float y)
    {
        if (!InputSystem.Set(path, x, y)) Console.WriteLine("unknown control: " + path);
    }

    private static T Find<T>(string name) where T : Component
    {
        // Searches active objects only, in creation order, so the first match by name wins. An
        // object of that name without a T is passed over, and an inactive one cannot be found.
        T found = Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (found == null) Console.WriteLine("no " + typeof(T).Name + " named " + name);
        return found;
    }

    // Every active object with its place, and the public state of its components.
    private static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex} time {Time.time:F2} fullScreen {Screen.fullScreen} " +
            $"vSyncCount {QualitySettings.vSyncCount} cursor {(Cursor.visible ? "visible" : "hidden")} {Cursor.lockState}");
        foreach (UnityEngine.Object asset in Scenes.Assets) Console.WriteLine("asset " + asset);
        foreach (GameObject o in Engine.Objects)
        {
            Console.WriteLine($"{o.name} layer {o.layer} position {o.transform.position} rotation {o.transform.rotation}");
            foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                // Keeps public instance fields and non-indexed properties, leaving out members
                // declared by Behaviour, Component and Object, such as enabled and name.
                var state = c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.DeclaringType != typeof(Behaviour) && m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object)
                        && (m is PropertyInfo p && p.GetIndexParameters().Length == 0 || m is FieldInfo))
                    .Select(m => (m.Name, Value: m is PropertyInfo p ? p.GetValue(c) : ((FieldInfo)m).GetValue(c)))
                    .Where(v => !(v.Value?.GetType().Namespace ?? "").EndsWith("Events"))
                    .Select(v => v.Name + "=" + Format(v.Value));
                Console.WriteLine($"  {c.GetType().Name} {string.Join(" ", state)}");
            }
        }
    }

    /// <summary>
    /// Strings are matched before IEnumerable so they print whole and not as characters; other
    /// collections print as [a,b], each element formatted the same way.
    /// </summary>
    private static string Format(object value) => value switch
    {
        null => "null",
        string s => s,
        IEnumerable list => "[" + string.Join(",", list.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
