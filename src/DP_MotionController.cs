/*
 * Simulates two double pendulums side by side and shows, on a slider for each, how far its energy
 * drifts from its starting value under the numerical method picked for it. Start reads four
 * starting angles, converts them to radians, places the four spheres and the lines between them,
 * and records each pendulum's starting energy. Each frame while the stop button's stopFlg is
 * false, Update advances each pendulum one fixed step, redraws spheres and lines, adds dt to the
 * shown time and sets the sliders. Start is public, and a later call rebuilds all state from the
 * input fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DP_MotionController : MonoBehaviour
{

    public float theta01_deg, theta02_deg, theta03_deg, theta04_deg;
    /// <summary>
    /// Starting angular velocities in degrees per second, converted to radians in Start; a nonzero
    /// value gives a pendulum kinetic energy that the recorded starting energy does not include.
    /// </summary>
    public float thetaDot01_deg, thetaDot02_deg, thetaDot03_deg, thetaDot04_deg;
    public GameObject text;
    public Slider slider1, slider2;

    /// <summary>
    /// dt is a fixed step, not the measured frame time, so the simulated time runs at a different
    /// rate from real time whenever frames are slower or faster than 60 per second.
    /// </summary>
    float mass, time, dt;
    /// <summary>
    /// Angles in radians measured from straight down. theta2 and theta4 are the lower rods' angles
    /// from the vertical, not from the upper rods, which is why the lower bob's position adds
    /// sin(theta1) + sin(theta2).
    /// </summary>
    float theta1, theta2, theta3, theta4;
    float theta01, theta02, theta03, theta04;
    float thetaDot1, thetaDot2, thetaDot3, thetaDot4;
    /// <summary>
    /// Used only by method 1, which moves the angles with the velocity from before the step.
    /// </summary>
    float prevThetaDot1, prevThetaDot2, prevThetaDot3, prevThetaDot4;
    float thetaDot01, thetaDot02, thetaDot03, thetaDot04;
    /// <summary>
    /// Angle difference between upper and lower rod; the Runge-Kutta method rewrites it at each
    /// stage for that stage's angles.
    /// </summary>
    float theta12, theta34;
    /// <summary>
    /// coeff is g / length, the only place gravity and rod length enter the equations of motion.
    /// </summary>
    float length, gravityAcc, coeff;
    float tmpThetaDot1, tmpThetaDot2, tmpThetaDot3;
    float prevTime1, prevTime2, prevTime3;

    float T1, T2, T3;
    string filePath;
    float y01, y02, y03, y04;

    float omega; //振動数

    bool startFlg, stopFlg;
    bool resetFlg;
    public GameObject dp_stopButton;
    public Text dispTime;

    public Dropdown dropdown1, dropdown2;
    /// <summary>
    /// One line per sphere: the upper sphere's line runs to the pivot at (0, 2) and the lower
    /// sphere's line runs to its upper sphere.
    /// </summary>
    LineRenderer string1, string2, string3, string4;

    /// <summary>
    /// Set in Start and cleared by the first method 0 step, so the half-size velocity step happens
    /// once per Start for each pendulum.
    /// </summary>
    bool initial1, initial2;

    /// <summary>
    /// Energies for pendulum 1-2 and pendulum 3-4; the starting values are the divisors for the
    /// slider ratios and the base of the tenfold limit in Update.
    /// </summary>
    float initialEnergy12, initialEnergy34;
    float energy12, energy34;

    TrailRenderer tr2, tr4;

    public InputField inputField1, inputField2, inputField3, inputField4;
    float input1, input2, input3, input4;

    /// <summary>
    /// True only until the first Start finishes, so only the first run ignores the input fields.
    /// </summary>
    bool initialSetup = true;

    bool calcMode1, calcMode2;

    /// <summary>
    /// Runge-Kutta stage values. Each is already an increment over one step, multiplied by dt, not
    /// a rate, so the final update adds their weighted mean directly.
    /// </summary>
    float k1_theta1, k1_theta2, k2_theta1, k2_theta2, k3_theta1, k3_theta2, k4_theta1, k4_theta2;
    float k1_theta3, k1_theta4, k2_theta3, k2_theta4, k3_theta3, k3_theta4, k4_theta3, k4_theta4;
    float k1_thetaDot1, k1_thetaDot2, k2_thetaDot1, k2_thetaDot2, k3_thetaDot1, k3_thetaDot2, k4_thetaDot1, k4_thetaDot2;
    float k1_thetaDot3, k1_thetaDot4, k2_thetaDot3, k2_thetaDot4, k3_thetaDot3, k3_thetaDot4, k4_thetaDot3, k4_thetaDot4;

    GameObject sp1, sp2, sp3, sp4;

    // Start is called before the first frame update
    public void Start()
    {
        inputField1 = inputField1.GetComponent<InputField>();
        inputField2 = inputField2.GetComponent<InputField>();
        inputField3 = inputField3.GetComponent<InputField>();
        inputField4 = inputField4.GetComponent<InputField>();

        // The first run ignores the input fields and uses 10, 20, 30, 40 degrees. Later runs read
        // the fields, and an empty field, or text that is not a number, falls back to the same
        // default.
        if (initialSetup)
        {
            input1 = 10;
            input2 = 20;
            input3 = 30;
            input4 = 40;

            initialSetup = false;
        }
        else
        {
            if (!float.TryParse(inputField1.text, out float parsed1))
            {
                input1 = 10;
            }
            else
            {
                input1 = parsed1;
            }

            if (!float.TryParse(inputField2.text, out float parsed2))
            {
                input2 = 20;
            }
            else
            {
                input2 = parsed2;
            }

            if (!float.TryParse(inputField3.text, out float parsed3))
            {
                input3 = 30;
            }
            else
            {
                input3 = parsed3;
            }

            if (!float.TryParse(inputField4.text, out float parsed4))
            {
                input4 = 40;
            }
            else
            {
                input4 = parsed4;
            }
        }

        // Start calls the stop button's OnClick before rebuilding the state; Update moves the
        // pendulums only while that component's stopFlg is false.
        dp_stopButton.GetComponent<DP_StopButton>().OnClick();

        // GameObject.Find returns null when no active object has that name, and the GetComponent
        // call on it then throws, so the scene must hold active objects named Dropdown1 and
        // Dropdown2.
        dropdown1 = GameObject.Find("Dropdown1").GetComponent<Dropdown>();
        dropdown2 = GameObject.Find("Dropdown2").GetComponent<Dropdown>();

        Debug.Log("記録を開始します。");

        Application.targetFrameRate = 60;

        time = 0f;
        // With the target set to 60 frames per second, dt is 1/60 s, about 0.0167 s per step.
        dt = 1f / Application.targetFrameRate;
        mass = 1f;
        length = 1f;
        gravityAcc = 9.8f;
        // With g = 9.8 and length 1, coeff is 9.8 per second squared and omega is its square root,
        // about 3.13 per second.
        coeff = gravityAcc / length;

        omega = Mathf.Sqrt(coeff);

        dispTime = text.GetComponent<Text>();

        // Degrees to radians: the default 10 degrees gives 10 / 180 * pi, about 0.1745 rad.
        theta01 = input1 / 180f * Mathf.PI;
        theta02 = input2 / 180f * Mathf.PI;
        theta03 = input3 / 180f * Mathf.PI;
        theta04 = input4 / 180f * Mathf.PI;

        theta1 = theta01;
        theta2 = theta02;
        theta3 = theta03;
        theta4 = theta04;

        thetaDot01 = thetaDot01_deg / 180f * Mathf.PI;
        thetaDot02 = thetaDot02_deg / 180f * Mathf.PI;
        thetaDot03 = thetaDot03_deg / 180f * Mathf.PI;
        thetaDot04 = thetaDot04_deg / 180f * Mathf.PI;

        thetaDot1 = thetaDot01;
        thetaDot2 = thetaDot02;
        thetaDot3 = thetaDot03;
        thetaDot4 = thetaDot04;

        // Spheres are found by name; a missing one makes the position lines below throw.
        sp1 = GameObject.Find("Sphere1");
        sp2 = GameObject.Find("Sphere2");
        sp3 = GameObject.Find("Sphere3");
        sp4 = GameObject.Find("Sphere4");

        // The pivot is at (0, 2) and rods have unit length, which is written into the sin and cos
        // terms without the length field. For 10 and 20 degrees, sphere 1 sits at about (0.174,
        // 1.015) and sphere 2 at about (0.516, 0.076).
        sp1.transform.position = new Vector3(Mathf.Sin(theta1), 2 - Mathf.Cos(theta1), 0f);
        sp2.transform.position = new Vector3(Mathf.Sin(theta1) + Mathf.Sin(theta2), 2 - Mathf.Cos(theta1) - Mathf.Cos(theta2), 0f);
        sp3.transform.position = new Vector3(Mathf.Sin(theta3), 2 - Mathf.Cos(theta3), 0f);
        sp4.transform.position = new Vector3(Mathf.Sin(theta3) + Mathf.Sin(theta4), 2 - Mathf.Cos(theta3) - Mathf.Cos(theta4), 0f);

        // Both sliders show the energy ratio, which is exactly 1 at the start.
        slider1.value = 1f;
        slider2.value = 1f;

        y01 = sp1.transform.position.y;
        y02 = sp2.transform.position.y;
        y03 = sp3.transform.position.y;
        y04 = sp4.transform.position.y;

        // Starting energy is potential only, m g y with y taken from the sphere heights. For 10
        // and 20 degrees it is 9.8 * (1.015 + 0.076), about 10.69. Because the upper bob's height
        // is at least 1 and the lower's at least 0, the value is at least 9.8, so the slider
        // division has a positive divisor.
        initialEnergy12 = mass * gravityAcc * y01 + mass * gravityAcc * y02;
        initialEnergy34 = mass * gravityAcc * y03 + mass * gravityAcc * y04;
        energy12 = initialEnergy12;
        energy34 = initialEnergy34;

        string1 = sp1.GetComponent<LineRenderer>();
        string2 = sp2.GetComponent<LineRenderer>();
        string3 = sp3.GetComponent<LineRenderer>();
        string4 = sp4.GetComponent<LineRenderer>();

        // Lines are set here as well as in Update so the pendulums are drawn correctly before the
        // first step.
        string1.SetPosition(0, sp1.transform.position);
        string1.SetPosition(1, new Vector3(0, 2));
        string2.SetPosition(0, sp2.transform.position);
        string2.SetPosition(1, sp1.transform.position);
        string3.SetPosition(0, sp3.transform.position);
        string3.SetPosition(1, new Vector3(0, 2));
        string4.SetPosition(0, sp4.transform.position);
        string4.SetPosition(1, sp3.transform.position);

        tr2 = sp2.GetComponent<TrailRenderer>();
        tr4 = sp4.GetComponent<TrailRenderer>();

        // Clearing the trails keeps a restart from joining the new path to the old one.
        tr2.Clear();
        tr4.Clear();

        initial1 = true;
        initial2 = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The stop flag is read from the button's component each frame, so stopping freezes
        // motion, time, lines and sliders together.
        if (!dp_stopButton.GetComponent<DP_StopButton>().stopFlg)
        {
            // A pendulum stops moving once its energy reaches ten times its starting energy, about
            // 106.9 for 10 and 20 degrees. It is still redrawn, and time still advances.
            if (energy12 < 10f * initialEnergy12)
            {
                // Dropdown index selects the method: 0 leapfrog-style with a first half step, 1
                // forward Euler, 2 semi-implicit Euler, 3 classical fourth-order Runge-Kutta. Any
                // other index leaves this pendulum unchanged for the frame.
                switch (dropdown1.value)
                {
                    case 0:
                        // Method 0 puts velocities half a step ahead of the angles by giving the
                        // first step only half a velocity change; after that it does the same work
                        // as method 2.
                        theta12 = theta1 - theta2;

                        if (initial1)
                        {
                            // Angular accelerations of a double pendulum with equal bobs and equal
                            // rods; mass drops out. The denominator 2 - cos^2 lies between 1 and
                            // 2, so it is never zero. The thetaDot2 line reads thetaDot1 after its
                            // change on the line above, not its value at the start of the step.
                            thetaDot1 += 0.5f * dt * (coeff * (Mathf.Sin(theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1)) - (thetaDot1 * thetaDot1 * Mathf.Cos(theta12) + thetaDot2 * thetaDot2) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                            thetaDot2 += 0.5f * dt * (coeff * 2 * (Mathf.Sin(theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2)) + (2 * thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                            // Angles move with the velocities just changed, which is what keeps
                            // velocity half a step ahead of position.
                            theta1 += thetaDot1 * dt;
                            theta2 += thetaDot2 * dt;

                            // initial1 is set back to true only in Start, so if method 0 is first
                            // chosen mid-run, the half step happens at that frame.
                            initial1 = false;
                        }
                        else
                        {
                            // Full velocity step from the current angles, then a full angle step
                            // with the new velocity.
                            thetaDot1 += dt * (coeff * (Mathf.Sin(theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1)) - (thetaDot1 * thetaDot1 * Mathf.Cos(theta12) + thetaDot2 * thetaDot2) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                            thetaDot2 += dt * (coeff * 2 * (Mathf.Sin(theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2)) + (2 * thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                            theta1 += thetaDot1 * dt;
                            theta2 += thetaDot2 * dt;
                        }
                        break;

                    // Method 1: the velocity step uses the current state, but the angles move by
                    // the velocity saved before that step, which is forward Euler.
                    case 1:
                        theta12 = theta1 - theta2;

                        // Method 1 moves the angles with the velocity from before this step's
                        // kick. It is kept here, so after a reset or a switch from another method
                        // the first step also uses the current velocity.
                        prevThetaDot1 = thetaDot1;
                        prevThetaDot2 = thetaDot2;

                        thetaDot1 += dt * (coeff * (Mathf.Sin(theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1)) - (thetaDot1 * thetaDot1 * Mathf.Cos(theta12) + thetaDot2 * thetaDot2) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        thetaDot2 += dt * (coeff * 2 * (Mathf.Sin(theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2)) + (2 * thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        // Forward Euler tends to add energy on each swing, so under this method
                        // the slider tends to climb.
                        theta1 += prevThetaDot1 * dt;
                        theta2 += prevThetaDot2 * dt;
                        break;

                    // Method 2 changes velocity first and moves angles with the new velocity,
                    // which is semi-implicit Euler; unlike method 0 it has no half step at the
                    // start.
                    case 2:
                        theta12 = theta1 - theta2;

                        thetaDot1 += dt * (coeff * (Mathf.Sin(theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1)) - (thetaDot1 * thetaDot1 * Mathf.Cos(theta12) + thetaDot2 * thetaDot2) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        thetaDot2 += dt * (coeff * 2 * (Mathf.Sin(theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2)) + (2 * thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        theta1 += thetaDot1 * dt;
                        theta2 += thetaDot2 * dt;
                        break;

                    // Method 3 is classical fourth-order Runge-Kutta: four evaluations of the same
                    // accelerations at the start, two midpoints and the end of the step.
                    case 3:
                        theta12 = theta1 - theta2;

                        // Stage 1 uses the current angles and velocities.
                        k1_thetaDot1 = dt * (coeff * (Mathf.Sin(theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1)) - (thetaDot1 * thetaDot1 * Mathf.Cos(theta12) + thetaDot2 * thetaDot2) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        k1_thetaDot2 = dt * (coeff * 2 * (Mathf.Sin(theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2)) + (2 * thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        k1_theta1 = thetaDot1 * dt;
                        k1_theta2 = thetaDot2 * dt;

                        // The angle difference is recomputed for the midpoint angles because both
                        // accelerations depend on it; keeping the old value would mix states.
                        theta12 = (theta1 + 0.5f * k1_theta1) - (theta2 + 0.5f * k1_theta2);

                        // Stage 2 uses angles and velocities moved half of stage 1's increments.
                        k2_thetaDot1 = dt * (coeff * (Mathf.Sin(theta2 + 0.5f * k1_theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1 + 0.5f * k1_theta1)) - ((thetaDot1 + 0.5f * k1_thetaDot1) * (thetaDot1 + 0.5f * k1_thetaDot1) * Mathf.Cos(theta12) + (thetaDot2 + 0.5f * k1_thetaDot2) * (thetaDot2 + 0.5f * k1_thetaDot2)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        k2_thetaDot2 = dt * (coeff * 2 * (Mathf.Sin(theta1 + 0.5f * k1_theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2 + 0.5f * k1_theta2)) + (2 * (thetaDot1 + 0.5f * k1_thetaDot1) * (thetaDot1 + 0.5f * k1_thetaDot1) + (thetaDot2 + 0.5f * k1_thetaDot2) * (thetaDot2 + 0.5f * k1_thetaDot2) * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        k2_theta1 = (thetaDot1 + 0.5f * k1_thetaDot1) * dt;
                        k2_theta2 = (thetaDot2 + 0.5f * k1_thetaDot2) * dt;

                        theta12 = (theta1 + 0.5f * k2_theta1) - (theta2 + 0.5f * k2_theta2);

                        // Stage 3 repeats the midpoint evaluation with stage 2's increments.
                        k3_thetaDot1 = dt * (coeff * (Mathf.Sin(theta2 + 0.5f * k2_theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1 + 0.5f * k2_theta1)) - ((thetaDot1 + 0.5f * k2_thetaDot1) * (thetaDot1 + 0.5f * k2_thetaDot1) * Mathf.Cos(theta12) + (thetaDot2 + 0.5f * k2_thetaDot2) * (thetaDot2 + 0.5f * k2_thetaDot2)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        k3_thetaDot2 = dt * (coeff * 2 * (Mathf.Sin(theta1 + 0.5f * k2_theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2 + 0.5f * k2_theta2)) + (2 * (thetaDot1 + 0.5f * k2_thetaDot1) * (thetaDot1 + 0.5f * k2_thetaDot1) + (thetaDot2 + 0.5f * k2_thetaDot2) * (thetaDot2 + 0.5f * k2_thetaDot2) * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        k3_theta1 = (thetaDot1 + 0.5f * k2_thetaDot1) * dt;
                        k3_theta2 = (thetaDot2 + 0.5f * k2_thetaDot2) * dt;

                        // Stage 4 uses the full stage 3 increments, the estimated state at the end
                        // of the step.
                        theta12 = (theta1 + k3_theta1) - (theta2 + k3_theta2);

                        k4_thetaDot1 = dt * (coeff * (Mathf.Sin(theta2 + k3_theta2) * Mathf.Cos(theta12) - 2 * Mathf.Sin(theta1 + k3_theta1)) - ((thetaDot1 + k3_thetaDot1) * (thetaDot1 + k3_thetaDot1) * Mathf.Cos(theta12) + (thetaDot2 + k3_thetaDot2) * (thetaDot2 + k3_thetaDot2)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));
                        k4_thetaDot2 = dt * (coeff * 2 * (Mathf.Sin(theta1 + k3_theta1) * Mathf.Cos(theta12) - Mathf.Sin(theta2 + k3_theta2)) + (2 * (thetaDot1 + k3_thetaDot1) * (thetaDot1 + k3_thetaDot1) + (thetaDot2 + k3_thetaDot2) * (thetaDot2 + k3_thetaDot2) * Mathf.Cos(theta12)) * Mathf.Sin(theta12)) / (2 - Mathf.Cos(theta12) * Mathf.Cos(theta12));

                        k4_theta1 = (thetaDot1 + k3_thetaDot1) * dt;
                        k4_theta2 = (thetaDot2 + k3_thetaDot2) * dt;

                        // Weights 1, 2, 2, 1 over 6 combine the stages. Velocities are updated
                        // before angles here, but the angle increments were all computed from
                        // stage values, so this order does not change the result.
                        thetaDot1 += (k1_thetaDot1 + 2 * k2_thetaDot1 + 2 * k3_thetaDot1 + k4_thetaDot1) / 6;
                        thetaDot2 += (k1_thetaDot2 + 2 * k2_thetaDot2 + 2 * k3_thetaDot2 + k4_thetaDot2) / 6;

                        theta1 += (k1_theta1 + 2 * k2_theta1 + 2 * k3_theta1 + k4_theta1) / 6;
                        theta2 += (k1_theta2 + 2 * k2_theta2 + 2 * k3_theta2 + k4_theta2) / 6;
                        break;
                }
            }

            // Pendulum 3-4 repeats the same four methods with its own angles, flags, dropdown and
            // stage fields, so its motion does not depend on pendulum 1-2.
            if (energy34 < 10f * initialEnergy34)
            {
                switch (dropdown2.value)
                {
                    // Method 0 for this pendulum, with its own once-per-Start half step kept in
                    // initial2.
                    case 0:
                        theta34 = theta3 - theta4;

                        if (initial2)
                        {
                            thetaDot3 += 0.5f * dt * (coeff * (Mathf.Sin(theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3)) - (thetaDot3 * thetaDot3 * Mathf.Cos(theta34) + thetaDot4 * thetaDot4) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                            thetaDot4 += 0.5f * dt * (coeff * 2 * (Mathf.Sin(theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4)) + (2 * thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                            theta3 += thetaDot3 * dt;
                            theta4 += thetaDot4 * dt;

                            initial2 = false;
                        }
                        else
                        {
                            thetaDot3 += dt * (coeff * (Mathf.Sin(theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3)) - (thetaDot3 * thetaDot3 * Mathf.Cos(theta34) + thetaDot4 * thetaDot4) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                            thetaDot4 += dt * (coeff * 2 * (Mathf.Sin(theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4)) + (2 * thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                            theta3 += thetaDot3 * dt;
                            theta4 += thetaDot4 * dt;
                        }
                        break;

                    // Forward Euler for this pendulum: angles move by the velocities saved just
                    // above.
                    case 1:
                        theta34 = theta3 - theta4;

                        prevThetaDot3 = thetaDot3;
                        prevThetaDot4 = thetaDot4;

                        thetaDot3 += dt * (coeff * (Mathf.Sin(theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3)) - (thetaDot3 * thetaDot3 * Mathf.Cos(theta34) + thetaDot4 * thetaDot4) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        thetaDot4 += dt * (coeff * 2 * (Mathf.Sin(theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4)) + (2 * thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        theta3 += prevThetaDot3 * dt;
                        theta4 += prevThetaDot4 * dt;
                        break;

                    // Semi-implicit Euler for this pendulum.
                    case 2:
                        theta34 = theta3 - theta4;

                        thetaDot3 += dt * (coeff * (Mathf.Sin(theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3)) - (thetaDot3 * thetaDot3 * Mathf.Cos(theta34) + thetaDot4 * thetaDot4) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        thetaDot4 += dt * (coeff * 2 * (Mathf.Sin(theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4)) + (2 * thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        theta3 += thetaDot3 * dt;
                        theta4 += thetaDot4 * dt;
                        break;

                    // Runge-Kutta for this pendulum, with stages matching those of pendulum 1-2.
                    case 3:
                        theta34 = theta3 - theta4;

                        k1_thetaDot3 = dt * (coeff * (Mathf.Sin(theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3)) - (thetaDot3 * thetaDot3 * Mathf.Cos(theta34) + thetaDot4 * thetaDot4) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        k1_thetaDot4 = dt * (coeff * 2 * (Mathf.Sin(theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4)) + (2 * thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        k1_theta3 = thetaDot3 * dt;
                        k1_theta4 = thetaDot4 * dt;

                        theta34 = (theta3 + 0.5f * k1_theta3) - (theta4 + 0.5f * k1_theta4);

                        k2_thetaDot3 = dt * (coeff * (Mathf.Sin(theta4 + 0.5f * k1_theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3 + 0.5f * k1_theta3)) - ((thetaDot3 + 0.5f * k1_thetaDot3) * (thetaDot3 + 0.5f * k1_thetaDot3) * Mathf.Cos(theta34) + (thetaDot4 + 0.5f * k1_thetaDot4) * (thetaDot4 + 0.5f * k1_thetaDot4)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        k2_thetaDot4 = dt * (coeff * 2 * (Mathf.Sin(theta3 + 0.5f * k1_theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4 + 0.5f * k1_theta4)) + (2 * (thetaDot3 + 0.5f * k1_thetaDot3) * (thetaDot3 + 0.5f * k1_thetaDot3) + (thetaDot4 + 0.5f * k1_thetaDot4) * (thetaDot4 + 0.5f * k1_thetaDot4) * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        k2_theta3 = (thetaDot3 + 0.5f * k1_thetaDot3) * dt;
                        k2_theta4 = (thetaDot4 + 0.5f * k1_thetaDot4) * dt;

                        theta34 = (theta3 + 0.5f * k2_theta3) - (theta4 + 0.5f * k2_theta4);

                        k3_thetaDot3 = dt * (coeff * (Mathf.Sin(theta4 + 0.5f * k2_theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3 + 0.5f * k2_theta3)) - ((thetaDot3 + 0.5f * k2_thetaDot3) * (thetaDot3 + 0.5f * k2_thetaDot3) * Mathf.Cos(theta34) + (thetaDot4 + 0.5f * k2_thetaDot4) * (thetaDot4 + 0.5f * k2_thetaDot4)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        k3_thetaDot4 = dt * (coeff * 2 * (Mathf.Sin(theta3 + 0.5f * k2_theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4 + 0.5f * k2_theta4)) + (2 * (thetaDot3 + 0.5f * k2_thetaDot3) * (thetaDot3 + 0.5f * k2_thetaDot3) + (thetaDot4 + 0.5f * k2_thetaDot4) * (thetaDot4 + 0.5f * k2_thetaDot4) * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        k3_theta3 = (thetaDot3 + 0.5f * k2_thetaDot3) * dt;
                        k3_theta4 = (thetaDot4 + 0.5f * k2_thetaDot4) * dt;

                        theta34 = (theta3 + k3_theta3) - (theta4 + k3_theta4);

                        k4_thetaDot3 = dt * (coeff * (Mathf.Sin(theta4 + k3_theta4) * Mathf.Cos(theta34) - 2 * Mathf.Sin(theta3 + k3_theta3)) - ((thetaDot3 + k3_thetaDot3) * (thetaDot3 + k3_thetaDot3) * Mathf.Cos(theta34) + (thetaDot4 + k3_thetaDot4) * (thetaDot4 + k3_thetaDot4)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));
                        k4_thetaDot4 = dt * (coeff * 2 * (Mathf.Sin(theta3 + k3_theta3) * Mathf.Cos(theta34) - Mathf.Sin(theta4 + k3_theta4)) + (2 * (thetaDot3 + k3_thetaDot3) * (thetaDot3 + k3_thetaDot3) + (thetaDot4 + k3_thetaDot4) * (thetaDot4 + k3_thetaDot4) * Mathf.Cos(theta34)) * Mathf.Sin(theta34)) / (2 - Mathf.Cos(theta34) * Mathf.Cos(theta34));

                        k4_theta3 = (thetaDot3 + k3_thetaDot3) * dt;
                        k4_theta4 = (thetaDot4 + k3_thetaDot4) * dt;

                        thetaDot3 += (k1_thetaDot3 + 2 * k2_thetaDot3 + 2 * k3_thetaDot3 + k4_thetaDot3) / 6;
                        thetaDot4 += (k1_thetaDot4 + 2 * k2_thetaDot4 + 2 * k3_thetaDot4 + k4_thetaDot4) / 6;

                        theta3 += (k1_theta3 + 2 * k2_theta3 + 2 * k3_theta3 + k4_theta3) / 6;
                        theta4 += (k1_theta4 + 2 * k2_theta4 + 2 * k3_theta4 + k4_theta4) / 6;
                        break;
                }
            }

            // Positions are rebuilt from the angles each frame, so the angles grow without
            // wrapping and the sin and cos terms absorb any number of full turns.
            sp1.transform.position = new Vector3(Mathf.Sin(theta1), 2 - Mathf.Cos(theta1), 0f);
            sp2.transform.position = new Vector3(Mathf.Sin(theta1) + Mathf.Sin(theta2), 2 - Mathf.Cos(theta1) - Mathf.Cos(theta2), 0f);
            sp3.transform.position = new Vector3(Mathf.Sin(theta3), 2 - Mathf.Cos(theta3), 0f);
            sp4.transform.position = new Vector3(Mathf.Sin(theta3) + Mathf.Sin(theta4), 2 - Mathf.Cos(theta3) - Mathf.Cos(theta4), 0f);

            // Lines are reset after the spheres move, so each line follows this frame's positions.
            string1.SetPosition(0, sp1.transform.position);
            string1.SetPosition(1, new Vector3(0, 2));
            string2.SetPosition(0, sp2.transform.position);
            string2.SetPosition(1, sp1.transform.position);
            string3.SetPosition(0, sp3.transform.position);
            string3.SetPosition(1, new Vector3(0, 2));
            string4.SetPosition(0, sp4.transform.position);
            string4.SetPosition(1, sp3.transform.position);

            // Time advances by dt per frame, so 60 frames show t = 1.00 [s]; N2 formats to two
            // decimals.
            time += dt;
            dispTime.text = "t = " + time.ToString("N2") + " [s]";

            // Energy is measured from the same y = 0 level as in Start: each potential term uses
            // the bob's height 2 - cos(...). The lower bob moves with both rods, so its kinetic
            // term adds the upper bob's velocity and the cross term with cos(theta1 - theta2).
            energy12 = 0.5f * mass * length * length * thetaDot1 * thetaDot1 + mass * gravityAcc * length * (2 - Mathf.Cos(theta1)) + 0.5f * mass * length * length * (thetaDot1 * thetaDot1 + thetaDot2 * thetaDot2 + 2 * thetaDot1 * thetaDot2 * Mathf.Cos(theta1 - theta2)) + mass * gravityAcc * length * (2 - Mathf.Cos(theta1) - Mathf.Cos(theta2));
            // Same energy formula for pendulum 3-4, using its own angles and velocities.
            energy34 = 0.5f * mass * length * length * thetaDot3 * thetaDot3 + mass * gravityAcc * length * (2 - Mathf.Cos(theta3)) + 0.5f * mass * length * length * (thetaDot3 * thetaDot3 + thetaDot4 * thetaDot4 + 2 * thetaDot3 * thetaDot4 * Mathf.Cos(theta3 - theta4)) + mass * gravityAcc * length * (2 - Mathf.Cos(theta3) - Mathf.Cos(theta4));

            // Ratio of current to starting energy; at zero starting velocity it starts at 1 and
            // shows relative drift. With the tenfold limit, the ratio stops changing once it
            // reaches 10.
            slider1.value = energy12 / initialEnergy12;
            slider2.value = energy34 / initialEnergy34;
        }
    }
}
