// The example: plays Unity's part for the scripts in src/. It builds each scene's objects in code, wires the inspector fields, runs Start and the frames, and takes typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the scenes without Unity: scripts get Start once per load, Update per frame and OnClick per
/// click, all found by reflection and keyed on the static scene state below.
/// </summary>
public static class Player
{
    /// <summary>
    /// Scene names that Load and, through SceneManager.LoadScene, the scripts can open; each
    /// builder only creates objects and wires their fields, and Load runs Start afterwards.
    /// </summary>
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        ["MainMenu"] = MainMenu,
        ["Nonlinear"] = Nonlinear,
        ["NumericalIntegral"] = NumericalIntegral,
        ["DoublePendulum2"] = DoublePendulum2,
        ["FallingObject"] = FallingObject,
    };

    /// <summary>
    /// The group script each toggle reports to, as the inspector wires a toggle's event.
    /// </summary>
    static readonly Dictionary<Toggle, Component> toggleGroups = new Dictionary<Toggle, Component>();

    /// <summary>
    /// Reaches private as well as public instance members, so Start, Update and OnClick methods and
    /// private [SerializeField] fields can be called or set however they are declared.
    /// </summary>
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Name of the last scene Load accepted; stays null if the first Load gets an unknown name, and
    /// tests read it after clicks.
    /// </summary>
    public static string scene;
    /// <summary>
    /// Set by Application.Quit through the quitting handler and cleared by each successful Load, so
    /// a scene loaded after a quit can run again.
    /// </summary>
    public static bool ended;

    static Player()
    {
        // Registered before any use of Player, so a script's SceneManager.LoadScene goes through
        // Load; the quitting handler is added once for the whole process.
        SceneManager.loader = Load;
        Application.quitting += () => ended = true;
    }

    public static void Main(string[] args)
    {
        // An unknown argument prints a message and builds no objects, so Run then shows only the
        // header line.
        Load(args.Length > 0 ? args[0] : "MainMenu");
        Run(Console.In);
    }

    /// <summary>
    /// Reads commands, one a line, until quit, the end of input or Application.Quit, and prints the screen after each.
    /// </summary>
    public static void Run(TextReader input)
    {
        PrintScreen();
        string line;
        // ended is tested before the next line is read, so nothing after a quitting command is
        // consumed: for "click AppEndButton" then "click NL_SceneTransition" the second line never
        // runs and the scene stays MainMenu; quit is matched after trimming.
        while (!ended && (line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
            if (!ended)
            {
                PrintScreen();
            }
        }
    }

    /// <summary>
    /// Replaces the live objects by the named scene's and runs their Start; an unknown name changes nothing.
    /// </summary>
    public static void Load(string name)
    {
        // An unknown name returns before anything is cleared, so the current scene stays live.
        if (!scenes.TryGetValue(name, out var build))
        {
            Console.WriteLine("unknown scene: " + name);
            return;
        }
        // Emptied before building: otherwise the old scene's scripts would keep getting Update,
        // and Find, which returns the first match in creation order, would hit old objects of the
        // same name such as Sphere1.
        GameObject.all.Clear();
        toggleGroups.Clear();
        scene = name;
        ended = false;
        build();
        // Start runs only after the whole scene is built, so every wired field is set when any
        // Start reads it; Scripts takes a snapshot, so objects created inside a Start are not
        // started themselves, and components without Start, such as Transform, are skipped by
        // Call.
        foreach (var script in Scripts())
        {
            Call(script, "Start");
        }
    }

    public static void Command(string line)
    {
        // At most three pieces: the third keeps everything after the name, spaces included, so
        // "type InputField1 hello world" types "hello world"; a missing piece becomes empty, so
        // "type InputField2" clears that field.
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var verb = words.Length > 0 ? words[0] : "";
        var name = words.Length > 1 ? words[1] : "";
        var rest = words.Length > 2 ? words[2].Trim() : "";
        switch (verb)
        {
            case "click":
                var button = GameObject.Find(name);
                if (button == null)
                {
                    Console.WriteLine("no object named " + name);
                    break;
                }
                // Every component of the object gets OnClick; the list is copied so a handler that
                // adds a component to this object does not make the loop throw.
                foreach (var script in button.components.ToList())
                {
                    Call(script, "OnClick");
                }
                break;
            case "type":
                var inputField = Widget<InputField>(name);
                if (inputField != null)
                {
                    // Only the text changes, with no event; scripts see it when they next read the
                    // field.
                    inputField.text = rest;
                }
                break;
            case "pick":
                var dropdown = Widget<Dropdown>(name);
                // The value is stored without checking it against any option list; a non-number
                // leaves the dropdown as it was.
                if (dropdown != null && Number(rest, out var value))
                {
                    dropdown.value = value;
                }
                break;
            case "toggle":
                var toggle = Widget<Toggle>(name);
                if (toggle != null)
                {
                    // The group's OnClickToggle runs after the flip, so it sees the new state; a
                    // toggle not built by Toggles has no group and only flips.
                    toggle.isOn = !toggle.isOn;
                    if (toggleGroups.TryGetValue(toggle, out var group))
                    {
                        Call(group, "OnClickToggle");
                    }
                }
                break;
            case "frames":
                // Each frame takes a fresh snapshot of all components, so an object created during
                // one frame is updated from the next; zero or a negative count runs no frame.
                if (Number(name, out var count))
                {
                    for (var frame = 0; frame < count; frame++)
                    {
                        foreach (var script in Scripts())
                        {
                            Call(script, "Update");
                        }
                    }
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// The scene's name, each Text, Slider and Dropdown, and the position of each sphere.
    /// </summary>
    static void PrintScreen()
    {
        Console.WriteLine("--- " + scene);
        // Objects print in creation order and one object can give several lines; spheres are
        // chosen by name, so primitives named Sphere print as well.
        foreach (var gameObject in GameObject.all)
        {
            var text = gameObject.GetComponent<Text>();
            var slider = gameObject.GetComponent<Slider>();
            var dropdown = gameObject.GetComponent<Dropdown>();
            var position = gameObject.transform.position;
            if (text != null)
            {
                Console.WriteLine(gameObject.name + ": " + text.text);
            }
            if (slider != null)
            {
                Console.WriteLine(gameObject.name + ": " + slider.value.ToString("0.0000"));
            }
            if (dropdown != null)
            {
                Console.WriteLine(gameObject.name + ": " + dropdown.value);
            }
            if (gameObject.name.StartsWith("Sphere"))
            {
                Console.WriteLine(gameObject.name + ": (" + position.x.ToString("0.000") + ", " + position.y.ToString("0.000") + ", " + position.z.ToString("0.000") + ")");
            }
        }
    }

    static List<Component> Scripts()
    {
        // A copied list, so calls that create objects or load another scene while it is walked do
        // not alter the iteration.
        return GameObject.all.SelectMany(gameObject => gameObject.components).ToList();
    }

    /// <summary>
    /// Calls a script's method of that name if it has one, private ones too; an exception is printed as Unity's console would.
    /// </summary>
    static void Call(Component script, string method)
    {
        // Only parameterless overloads match; a private method declared only on a base class is
        // not found, because reflection does not return inherited private members.
        var found = script.GetType().GetMethod(method, AnyInstance, Type.EmptyTypes);
        try
        {
            found?.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            // Only exceptions thrown inside the method land here; the inner one is printed, as in
            // "NullReferenceException: ... (NL_MotionController.Update)", and the caller's loop
            // goes on with the next script.
            Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + script.GetType().Name + "." + method + ")");
        }
    }

    static T Widget<T>(string name) where T : Component
    {
        // Null when either the object or its component of type T is missing; the message is
        // printed here so callers only test for null.
        var widget = GameObject.Find(name)?.GetComponent<T>();
        if (widget == null)
        {
            Console.WriteLine("no " + typeof(T).Name + " named " + name);
        }
        return widget;
    }

    static bool Number(string word, out int value)
    {
        if (int.TryParse(word, out value))
        {
            return true;
        }
        Console.WriteLine("not a whole number: " + word);
        return false;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // Each call makes a new GameObject, which already holds its Transform, and adds T to it.
        return new GameObject(name).AddComponent<T>();
    }

    static void Spheres(int count)
    {
        // Named Sphere1 to SphereN, the names PrintScreen marks as spheres and the scenes look up.
        for (var i = 1; i <= count; i++)
        {
            Add<LineRenderer>("Sphere" + i);
        }
    }

    /// <summary>
    /// Two toggles, the first on, in the group's [SerializeField] list.
    /// </summary>
    static void Toggles(Component group)
    {
        var toggles = new List<Toggle> { Add<Toggle>("Toggle1"), Add<Toggle>("Toggle2") };
        toggles[0].isOn = true;
        // The group's type must declare an instance field named toggles that accepts a
        // List<Toggle>; the list replaces whatever the field held.
        group.GetType().GetField("toggles", AnyInstance).SetValue(group, toggles);
        foreach (var toggle in toggles)
        {
            toggleGroups[toggle] = group;
        }
    }

    static void MainMenu()
    {
        Add<NL_SceneTransition>("NL_SceneTransition");
        Add<NI_SceneTransition>("NI_SceneTransition");
        Add<DP_SceneTransition>("DP_SceneTransition");
        Add<AppEndButton>("AppEndButton");
    }

    static void Nonlinear()
    {
        Spheres(3);
        var controller = Add<NL_MotionController>("NL_MotionController");
        // These fields hold the text objects themselves, not their Text components.
        controller.textTime = Add<Text>("TimeText").gameObject;
        controller.textT1 = Add<Text>("T1Text").gameObject;
        controller.textT2 = Add<Text>("T2Text").gameObject;
        controller.textT3 = Add<Text>("T3Text").gameObject;
        controller.textLinApprox = Add<Text>("LinearApproxText").gameObject;
        controller.textRec = Add<Text>("RecordText").gameObject;
        controller.inputField1 = Add<InputField>("InputField1");
        controller.inputField2 = Add<InputField>("InputField2");
        controller.inputField3 = Add<InputField>("InputField3");
        controller.inputField4 = Add<InputField>("InputField4");
        controller.nl_stopButton = Add<NL_StopButton>("NL_StopButton").gameObject;
        controller.linearApproxButton = Add<LinearApproxButton>("LinearApproxButton").gameObject;
        // The start button gets the same stop-button object the controller holds.
        Add<NL_StartButton>("NL_StartButton").nl_stopButton = controller.nl_stopButton;
        Add<NL_ResetButton>("NL_ResetButton").nl_motionController = controller.gameObject;
        Add<NL_EndButton>("NL_EndButton");
    }

    static void NumericalIntegral()
    {
        Spheres(3);
        var controller = Add<NI_MotionController>("NI_MotionController");
        controller.text = Add<Text>("TimeText").gameObject;
        controller.slider1 = Add<Slider>("Slider1");
        controller.slider2 = Add<Slider>("Slider2");
        controller.slider3 = Add<Slider>("Slider3");
        controller.inputField1 = Add<InputField>("InputField1");
        controller.inputField2 = Add<InputField>("InputField2");
        controller.inputField3 = Add<InputField>("InputField3");
        controller.ni_stopButton = Add<NI_StopButton>("NI_StopButton").gameObject;
        Add<NI_StartButton>("NI_StartButton").ni_stopButton = controller.ni_stopButton;
        Add<NI_ResetButton>("NI_ResetButton").ni_motionController = controller.gameObject;
        Add<NI_EndButton>("NI_EndButton");
        var group = Add<ToggleGroup1>("ToggleGroup1");
        group.ni_stopButton = controller.ni_stopButton;
        Toggles(group);
    }

    static void DoublePendulum2()
    {
        Spheres(4);
        // Only the second and fourth spheres get a TrailRenderer.
        GameObject.Find("Sphere2").AddComponent<TrailRenderer>();
        GameObject.Find("Sphere4").AddComponent<TrailRenderer>();
        // The dropdowns are created but assigned to no field here.
        Add<Dropdown>("Dropdown1");
        Add<Dropdown>("Dropdown2");
        var controller = Add<DP_MotionController>("DP_MotionController");
        controller.text = Add<Text>("TimeText").gameObject;
        controller.slider1 = Add<Slider>("Slider1");
        controller.slider2 = Add<Slider>("Slider2");
        controller.inputField1 = Add<InputField>("InputField1");
        controller.inputField2 = Add<InputField>("InputField2");
        controller.inputField3 = Add<InputField>("InputField3");
        controller.inputField4 = Add<InputField>("InputField4");
        controller.dp_stopButton = Add<DP_StopButton>("DP_StopButton").gameObject;
        Add<DP_StartButton>("DP_StartButton").dp_stopButton = controller.dp_stopButton;
        Add<DP_ResetButton>("DP_ResetButton").dp_motionController = controller.gameObject;
        Toggles(Add<ToggleGroup2>("ToggleGroup2"));
    }

    static void FallingObject()
    {
        Add<Camera>("Main Camera");
        var falling = Add<MC_FallingObject>("MC_FallingObject");
        // Set before Start runs, as values entered in the inspector would be.
        falling.b = 1.0f;
        falling.m1 = 1.0f;
        falling.m2 = 2.0f;
        falling.m3 = 3.0f;
    }
}
