// Tests: one a job of ../shared/JOBS.md, each through the example's scenes, commands and frame loop, then the rules the jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests drive the one static Player and the shared GameObject.all, so each begins with
/// Player.Load and parallel test runs are switched off for the assembly.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Runs commands without printing the screen, which only Run does.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Player.Command(command);
        }
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static float Slider(string name) => GameObject.Find(name).GetComponent<Slider>().value;

    static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// First component of type T in creation order; First throws when the scene has none.
    /// </summary>
    static T Script<T>() => GameObject.all.Select(gameObject => gameObject.GetComponent<T>()).First(script => script != null);

    /// <summary>
    /// Runs the commands and returns what the scripts logged meanwhile.
    /// </summary>
    static string Logged(params string[] commands)
    {
        // Everything written to the console meanwhile is captured, the player's own messages
        // included; the old writer is restored in finally so a throwing command does not swallow
        // later output.
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(output);
        }
        return log.ToString();
    }

    /// <summary>
    /// Takes degrees, so Sin(30) is 0.5; the tests compare it with sphere x positions.
    /// </summary>
    static float Sin(float degrees) => MathF.Sin(degrees / 180f * MathF.PI);

    /// <summary>
    /// The number in a text such as "T1 = 2.03335 [s]".
    /// </summary>
    static float Number(string name) => float.Parse(Text(name).Split(' ')[2]);

    [Fact]
    public void MenuButtonsOpenTheScenesAndEndButtonsReturn()
    {
        Player.Load("MainMenu");
        Do("click NL_SceneTransition");
        Assert.Equal("Nonlinear", Player.scene);
        // Each end button returns to the menu, so the next transition click finds its button.
        Do("click NL_EndButton", "click NI_SceneTransition");
        Assert.Equal("NumericalIntegral", Player.scene);
        Do("click NI_EndButton", "click DP_SceneTransition");
        Assert.Equal("DoublePendulum2", Player.scene);
        Assert.NotNull(GameObject.Find("Sphere4"));
    }

    [Fact]
    public void AppEndButtonEndsTheProgram()
    {
        Player.Load("MainMenu");
        // The quit ends Run before the second line is read, so the scene stays MainMenu.
        Player.Run(new StringReader("click AppEndButton\nclick NL_SceneTransition\n"));
        Assert.True(Player.ended);
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void NonlinearRunStepsWithSinAndShowsTimeAndPeriods()
    {
        Player.Load("Nonlinear");
        Do("frames 10");
        // Before the start click, ten frames leave Sphere1 at the x for 20 degrees.
        Assert.Equal(Sin(20), Position("Sphere1").x, 5);
        Do("click NL_StartButton", "frames 400");
        // Each frame counts 1/60 s: 400 frames make 6.667 s.
        Assert.Equal("t = 6.667 [s]", Text("TimeText"));
        Assert.InRange(Number("T1Text"), 2.0f, 2.04f);
        Assert.InRange(Number("T3Text"), 2.06f, 2.09f);
        Assert.True(Number("T1Text") < Number("T2Text") && Number("T2Text") < Number("T3Text"));
        var sphere = Position("Sphere3");
        // x² + (1 − y)² = 1 to four places: the third sphere stays one unit from the point (0, 1).
        Assert.Equal(1, sphere.x * sphere.x + (1 - sphere.y) * (1 - sphere.y), 4);
        Do("click NL_StopButton", "frames 30");
        Assert.Equal("t = 6.667 [s]", Text("TimeText"));
        Assert.Equal(sphere, Position("Sphere3"));
    }

    [Fact]
    public void LinearApproxButtonSwitchesToThetaMidRun()
    {
        Player.Load("Nonlinear");
        Do("click NL_StartButton", "frames 400");
        Assert.Equal("線形近似OFF（非線形）", Text("LinearApproxText"));
        // The button flips the mode mid-run; in the second mode T1 and T3 are expected inside the
        // same narrow band.
        Do("click LinearApproxButton", "frames 300");
        Assert.Equal("線形近似ON", Text("LinearApproxText"));
        Assert.InRange(Number("T1Text"), 1.99f, 2.02f);
        Assert.InRange(Number("T3Text"), 1.99f, 2.02f);
        Do("click LinearApproxButton", "frames 1");
        Assert.Equal("線形近似OFF（非線形）", Text("LinearApproxText"));
    }

    [Fact]
    public void NonlinearRecordingLogsCrossingsAndEndsAfterMaxCountPeriods()
    {
        Player.Load("Nonlinear");
        Do("click NL_StartButton", "frames 1");
        Assert.Equal("周期を記録中", Text("RecordText"));
        var log = "";
        var frames = 1;
        // Advances one frame at a time, collecting each frame's log, until the record text
        // changes; the 3000-frame cap ends the loop if it never does.
        while (Text("RecordText") == "周期を記録中" && frames < 3000)
        {
            log += Logged("frames 1");
            frames++;
        }
        Assert.Equal("周期の記録を終了しました。", Text("RecordText"));
        Assert.Contains("３の記録回数：10", log);
        Assert.DoesNotContain("３の記録回数：11", log);
        // Carriage returns are removed so the check holds with either line ending; the newline
        // keeps a count of 10 from matching 1.
        Assert.Contains("１の記録回数：1\n", log.Replace("\r", ""));
        Assert.EndsWith("記録を終了しました。", log.Trim());
    }

    [Fact]
    public void NonlinearResetRestartsFromTypedAnglesStoppedInTheExactMode()
    {
        Player.Load("Nonlinear");
        Do("click NL_StartButton", "click LinearApproxButton", "frames 100");
        // "type InputField2" with no text empties that field before the reset.
        var log = Logged("type InputField1 10", "type InputField2", "click NL_ResetButton", "frames 5");
        Assert.Contains("記録を破棄しました。", log);
        Assert.Equal(Sin(10), Position("Sphere1").x, 5);
        Assert.Equal(Sin(30), Position("Sphere2").x, 5);
        Assert.Equal(Sin(40), Position("Sphere3").x, 5);
        Assert.Equal("線形近似OFF（非線形）", Text("LinearApproxText"));
        Assert.Equal("", Text("RecordText"));
    }

    [Fact]
    public void NonlinearResetOnTheNegativeSideCarriesNoPeriodOrCountOver()
    {
        Player.Load("Nonlinear");
        // 60 frames is one second; after reset and restart the periods must read zero, not carry
        // over.
        Do("click NL_StartButton", "frames 60", "click NL_ResetButton", "click NL_StartButton", "frames 1");
        Assert.Equal("T1 = 0.00000 [s]", Text("T1Text"));
        Assert.Equal("T2 = 0.00000 [s]", Text("T2Text"));
        Assert.Equal("T3 = 0.00000 [s]", Text("T3Text"));
        var log = Logged("frames 120");
        Assert.True(Number("T1Text") > 1);
        Assert.DoesNotContain("記録回数", log);
    }

    [Fact]
    public void NumericalIntegralComparesEulerSemiImplicitAndClosedFormByEnergy()
    {
        Player.Load("NumericalIntegral");
        Assert.Equal(Sin(10), Position("Sphere1").x, 5);
        Do("click NI_StartButton", "frames 600");
        // 600 frames at 1/60 s give t = 10 to three places.
        Assert.Equal(10, Number("TimeText"), 3);
        Assert.True(Slider("Slider1") > 1.5f);
        Assert.InRange(Slider("Slider2"), 0.95f, 1.05f);
        Assert.InRange(Slider("Slider3"), 0.99f, 1.01f);
        Assert.NotEqual(Position("Sphere1"), Position("Sphere2"));
        var time = Text("TimeText");
        Do("click NI_StopButton", "frames 10");
        Assert.Equal(time, Text("TimeText"));
    }

    [Fact]
    public void NumericalIntegralResetRestartsFromTypedAnglesOrTenDegrees()
    {
        Player.Load("NumericalIntegral");
        // InputField2 gets text that is not a number, and Sphere2 is expected back at 10 degrees.
        Do("click NI_StartButton", "frames 100", "type InputField1 20", "type InputField2 abc", "click NI_ResetButton", "frames 5");
        Assert.Equal(Sin(20), Position("Sphere1").x, 5);
        Assert.Equal(Sin(10), Position("Sphere2").x, 5);
        Assert.Equal(Sin(10), Position("Sphere3").x, 5);
        Assert.Equal(1, Slider("Slider1"));
        Do("click NI_StartButton", "frames 1");
        // One frame after the restart shows 1/60 s, so the reset set the time back to zero.
        Assert.Equal("t = 0.01667 [s]", Text("TimeText"));
    }

    [Fact]
    public void NumericalIntegralStartsWithTheAngularVelocitySetOnTheController()
    {
        Player.Load("NumericalIntegral");
        // Set directly, like an inspector value: 60 degrees per second over one 1/60 s frame turns
        // 10 degrees into 11.
        Script<NI_MotionController>().thetaDot01_deg = 60;
        Do("click NI_ResetButton", "click NI_StartButton", "frames 1");
        Assert.Equal(Sin(11), Position("Sphere1").x, 5);
    }

    [Fact]
    public void MethodTogglesTakeTheNameOfTheToggleThatIsOn()
    {
        Player.Load("NumericalIntegral");
        // Toggle1 goes off, then Toggle2 on; changing method mid-run is expected to stop it, so
        // after one frame and five more the time still reads 1/60 s.
        Do("click NI_StartButton", "frames 1", "toggle Toggle1", "toggle Toggle2", "frames 5");
        Assert.Equal("Toggle2", Script<ToggleGroup1>().calcMode);
        Assert.Equal("t = 0.01667 [s]", Text("TimeText"));

        Player.Load("DoublePendulum2");
        Do("click DP_StartButton", "toggle Toggle2", "frames 6");
        Assert.Equal("Toggle2", Script<ToggleGroup2>().calcMode);
        // Here the run keeps going: six frames of 1/60 s read 0.10 s.
        Assert.Equal("t = 0.10 [s]", Text("TimeText"));
        // Trace: Toggle1 started on and Toggle2 was flipped on; these flips turn both off, and the
        // mode is expected to stay Toggle2.
        Do("toggle Toggle1", "toggle Toggle2");
        Assert.Equal("Toggle2", Script<ToggleGroup2>().calcMode);
    }

    [Fact]
    public void DoublePendulumStepsEachByItsMethodAndFreezesAtTenTimesItsEnergy()
    {
        Player.Load("DoublePendulum2");
        // Method 1 chosen on Dropdown1; 1800 frames are 30 s, shown with two decimals.
        Do("pick Dropdown1 1", "click DP_StartButton", "frames 1800");
        Assert.Equal("t = 30.00 [s]", Text("TimeText"));
        Assert.True(Slider("Slider1") >= 10);
        Assert.InRange(Slider("Slider2"), 0.9f, 1.1f);
        // Slider1 at or above 10 is expected to freeze Sphere2 while Sphere4 keeps moving.
        var frozen = Position("Sphere2");
        var moving = Position("Sphere4");
        Do("frames 10");
        Assert.Equal(frozen, Position("Sphere2"));
        Assert.NotEqual(moving, Position("Sphere4"));

        Player.Load("DoublePendulum2");
        Do("pick Dropdown2 3", "click DP_StartButton", "frames 600");
        Assert.Equal(1, Slider("Slider2"), 3);
    }

    [Fact]
    public void DoublePendulumMethodsTakeTheirOwnFirstStep()
    {
        // Each method gets a freshly loaded scene, so no state leaks between the four runs.
        var firstSteps = Enumerable.Range(0, 4).Select(method =>
        {
            Player.Load("DoublePendulum2");
            Do("pick Dropdown2 " + method, "click DP_StartButton", "frames 1");
            return Position("Sphere4");
        }).ToList();
        Assert.Equal(4, firstSteps.Distinct().Count());
        // Method 1's first step leaves Sphere4 x at sin 30° + sin 40°, its starting value.
        Assert.Equal(Sin(30) + Sin(40), firstSteps[1].x, 5);
    }

    [Fact]
    public void DoublePendulumResetReadsTheFieldsAndLeavesTheRunStopped()
    {
        Player.Load("DoublePendulum2");
        Assert.Equal(Sin(10), Position("Sphere1").x, 5);
        Assert.Equal(Sin(30) + Sin(40), Position("Sphere4").x, 5);
        Do("click DP_StartButton", "frames 100", "type InputField1 50", "click DP_ResetButton", "frames 5");
        Assert.Equal(Sin(50), Position("Sphere1").x, 5);
        Assert.Equal(Sin(50) + Sin(20), Position("Sphere2").x, 5);
        Assert.Equal(Sin(30) + Sin(40), Position("Sphere4").x, 5);
        Assert.Equal(1, Slider("Slider1"));
        // The time still reads 1.67 s, the value after 100 frames, so the five frames after reset
        // did not advance it.
        Assert.Equal("t = 1.67 [s]", Text("TimeText"));
    }

    [Fact]
    public void DoublePendulumResetStartsMethodOneAsAFreshStartDoes()
    {
        Player.Load("DoublePendulum2");
        Do("pick Dropdown1 1", "click DP_StartButton", "frames 3");
        var fresh = Position("Sphere2");
        var energy = Slider("Slider1");
        // Frames long past the freeze, then reset and restart, must give the same position and
        // energy as the fresh run after three frames.
        Do("frames 1800", "click DP_ResetButton", "click DP_StartButton", "frames 3");
        Assert.Equal(fresh, Position("Sphere2"));
        Assert.Equal(energy, Slider("Slider1"));
    }

    [Fact]
    public void FallingSpheresFallUnderGravityAndDragEachByItsMass()
    {
        Player.Load("FallingObject");
        // CreatePrimitive names each primitive after its type, so the falling spheres are the
        // objects named Sphere.
        var spheres = GameObject.all.Where(gameObject => gameObject.name == "Sphere").ToList();
        Assert.Equal(new[] { -10f, 0f, 10f }, spheres.Select(sphere => sphere.transform.position.x));
        Assert.All(spheres, sphere => Assert.Equal(28, sphere.transform.position.y));
        Assert.True(Camera.main.orthographic);
        Assert.Equal(30, Camera.main.orthographicSize);
        var colors = spheres.Select(sphere => sphere.GetComponent<Renderer>().material.color).ToList();
        Assert.Equal(new Color(0, 1, 0, 1), colors[0]);
        Assert.Equal(new Color(1, 1, 0, 1), colors[1]);
        Assert.Equal(new Color(1, 0, 0, 1), colors[2]);
        Do("frames 600");
        var heights = spheres.Select(sphere => sphere.transform.position.y).ToList();
        // Expects the first sphere highest and the third lowest after 10 s.
        Assert.True(heights[0] > heights[1] && heights[1] > heights[2]);
        var before = heights[0];
        Do("frames 60");
        // 60 frames are one second; the first sphere is expected to drop about 9.8 in it, to one
        // decimal.
        Assert.Equal(-9.8f, spheres[0].transform.position.y - before, 1);
    }
}
