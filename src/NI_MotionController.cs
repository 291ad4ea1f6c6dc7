/*
 * Runs three simple pendulums side by side, all on the small-angle equation θ'' = -(g/ℓ)θ but
 * solved three ways: pendulum 1 by explicit Euler, pendulum 2 by semi-implicit Euler, pendulum 3
 * by the closed-form cosine solution. Start, which NI_ResetButton also calls, reads start angles
 * from the input fields, places spheres and strings, records each pendulum's starting energy and
 * leaves the run paused. While NI_StopButton.stopFlg is false, Update advances all three one fixed
 * step per frame and shows each pendulum's current energy divided by its starting energy on a
 * slider, so drift away from 1 exposes each method's error.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;

public class NI_MotionController : MonoBehaviour
{
    /// <summary>
    /// Start overwrites the theta0x_deg angles from the input fields; only the thetaDot0x_deg
    /// values, in degrees per second, come from the Inspector.
    /// </summary>
    public float theta01_deg;
    public float theta02_deg;
    public float theta03_deg;
    public float thetaDot01_deg;
    public float thetaDot02_deg;
    public float thetaDot03_deg;

    public GameObject text;

    public Slider slider1;
    public Slider slider2;
    public Slider slider3;

    float time;
    float dt;//時間の刻み幅
    float mass;

    float theta1;//振り子の偏角
    float theta2;//振り子の偏角
    float theta3;//振り子の偏角

    /// <summary>
    /// Start angles in radians; theta03 is reused every frame as the amplitude of pendulum 3's
    /// cosine solution.
    /// </summary>
    float theta01;
    float theta02;
    float theta03;
    float thetaDot1;//振り子の偏角の角速度
    float thetaDot2;//振り子の偏角の角速度
    float thetaDot3;//振り子の偏角の角速度
    float prevTheta;
    float prevThetaDot;

    float thetaDot01;
    float thetaDot02;
    float thetaDot03;
    float length;//振り子の長さ
    float gravityAcc;//重力加速度
    float coeff;//係数g/ℓ

    float tmpThetaDot1;
    float tmpThetaDot2;
    float tmpThetaDot3;

    float prevTime1;//前回偏角が0になった時刻の保存用
    float prevTime2;//前回偏角が0になった時刻の保存用
    float prevTime3;//前回偏角が0になった時刻の保存用

    float T1;//周期を計算する
    float T2;//周期を計算する
    float T3;//周期を計算する

    float prevTheta1;
    float prevTheta2;
    float prevTheta3;

    float prevThetaDot1;

    Text dispTime;

    Text period1;
    Text period2;
    Text period3;

    int count1;//振り子1の周期数のカウント
    int count2;//振り子2の周期数のカウント
    int count3;//振り子3の周期数のカウント
    int maxCount;
    StreamWriter sw1;
    StreamWriter sw2;
    StreamWriter sw3;

    string filePath;

    float y01;
    float y02;
    float y03;
    /// <summary>
    /// Each pendulum's energy at the start, used as the divisor of its slider ratio.
    /// </summary>
    float energy01;
    float energy02;
    float energy03;

    float energy1;
    float energy2;
    float energy3;

    /// <summary>
    /// Natural angular frequency √(g/ℓ) = √9.8 ≈ 3.1305 rad/s, giving a small-angle period 2π/ω ≈
    /// 2.007 s.
    /// </summary>
    float omega;

    bool startFlg;
    bool stopFlg;
    bool resetFlg;
    public GameObject ni_stopButton;//ここのスクリプトで外部からオン・オフできない。
        public InputField inputField1;
    public InputField inputField2;
    public InputField inputField3;
    LineRenderer string1;//紐のオブジェクトを取ってくるときに使う
    LineRenderer string2;//紐のオブジェクトを取ってくるときに使う
    LineRenderer string3;//紐のオブジェクトを取ってくるときに使う
    float initVal1;
    float initVal2;
    float initVal3;
    float frameRate;
    float pprevTheta3;

    GameObject sp1;
    GameObject sp2;
    GameObject sp3;
    Rigidbody rb;

    /// <summary>
    /// Public so NI_ResetButton can call it again; each call rereads the inputs and overwrites
    /// time, angles, velocities, positions and reference energies, restarting the run from t = 0.
    /// </summary>
    public void Start()
    {
        inputField1 = inputField1.GetComponent<InputField>();
        inputField2 = inputField2.GetComponent<InputField>();
        inputField3 = inputField3.GetComponent<InputField>();

        initVal1 = 10.0f;
        initVal2 = 10.0f;
        initVal3 = 10.0f;

        // Sets the stop flag first, so a fresh or reset run stays frozen until NI_StartButton
        // clears it.
        ni_stopButton.GetComponent<NI_StopButton>().OnClick();//シミュレーションを止めるボタン

            Debug.Log("記録を開始します。");

        Application.targetFrameRate = 60;
        time= 0.0f; //経過時間の初期化
        // Must follow the targetFrameRate assignment: dt = 1/60 ≈ 0.016667 s, a fixed step, so
        // each rendered frame advances simulated time by exactly dt however long the frame really
        // took.
        dt = 1.0f/Application.targetFrameRate; //時間幅を刻む

        mass = 1.0f;
        length = 1.0f; //振り子の長さ
        gravityAcc = 9.8f; //重力加速度
        coeff = gravityAcc/length; //gは定数なため1度だけ計算する。
        omega = Mathf.Sqrt(coeff);

        dispTime = text.GetComponent<Text>();//画面に経過時間を表示する。この前に表示するための文字列を生成し，その文字列に経過時間を入れる。

//以下、インプットフィールド編。初期値設定を外部から変更可能に

        if(float.TryParse(inputField1.text, out float parsed1))//もし入力値が数として読めるのなら
        {
          theta01_deg = parsed1;//入力された値を入れる
        }else{//入力値がからか数でないのなら
          theta01_deg = initVal1;//初期値のコードで設定してある姿勢の値を入れる
        }

        if(float.TryParse(inputField2.text, out float parsed2))//もし入力値が数として読めるのなら
        {
          theta02_deg = parsed2;//入力された値を入れる
        }else{//入力値がからか数でないのなら
          theta02_deg = initVal2;//初期値のコードで設定してある姿勢の値を入れる
        }

        if(float.TryParse(inputField3.text, out float parsed3))//もし入力値が数として読めるのなら
        {
          theta03_deg = parsed3;//入力された値を入れる
        }else{//入力値がからか数でないのなら
          theta03_deg = initVal3;//初期値のコードで設定してある姿勢の値を入れる
        }
//以上、インプットフィールド編。

        theta01 = theta01_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる
        theta02 = theta02_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる
        theta03 = theta03_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる

        theta1 = theta01;
        theta2 = theta02;
        theta3 = theta03;
        prevTheta3 = theta03;
        pprevTheta3 = theta03;

        thetaDot01 = thetaDot01_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot02 = thetaDot02_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot03 = thetaDot03_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)

        thetaDot1 = thetaDot01; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot2 = thetaDot02; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot3 = thetaDot03; //角速度の初期値をいれる(度数からラジアンに変換済み)

        sp1 = GameObject.Find("Sphere1");//ゲームオブジェクト内にあるSphere1という名前の付いたオブジェクトを取ってくる
        sp2 = GameObject.Find("Sphere2");//ゲームオブジェクト内にあるSphere2という名前の付いたオブジェクトを取ってくる
        sp3 = GameObject.Find("Sphere3");//ゲームオブジェクト内にあるSphere3という名前の付いたオブジェクトを取ってくる
        //sp1の位置情報をthetaの情報を使って初期化する。
        sp1.transform.position = new Vector3(Mathf.Sin(theta1), 1.0f-Mathf.Cos(theta1),0.0f);

        //sp2の位置情報をthetaの情報を使って初期化する。
        sp2.transform.position = new Vector3(Mathf.Sin(theta2), 1.0f-Mathf.Cos(theta2),0.0f);

        //sp3の位置情報をthetaの情報を使って初期化する。
        sp3.transform.position = new Vector3(Mathf.Sin(theta3), 1.0f-Mathf.Cos(theta3),0.0f);
        
        // The ratios start at exactly 1, matching the state before any step.
        slider1.value = 1.0f;
        slider2.value = 1.0f;
        slider3.value = 1.0f;

        rb = sp1.GetComponent<Rigidbody>();
        // Must run after the spheres are placed. With ℓ = 1 and the pivot at y = 1, y = 1 − cos θ0
        // is the height above the lowest point; 10° gives y ≈ 0.015192.
        y01 = sp1.transform.position.y;
        y02 = sp2.transform.position.y;
        y03 = sp3.transform.position.y;
        // Reference energy m·g·y, for 10° about 1·9.8·0.015192 ≈ 0.14888. It is potential energy
        // only, so it equals the starting total only for zero initial angular velocity, and the
        // ratios need a nonzero start angle because it is their divisor.
        energy01 = mass*gravityAcc*y01;
        energy02 = mass*gravityAcc*y02;
        energy03 = mass*gravityAcc*y03;

        string1 = sp1.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        string2 = sp2.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        string3 = sp3.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        //紐の位置情報を設定
        string1.SetPosition(0,sp1.transform.position);//紐stringの始点を球体sphere両の座標に合わせる
        // Index 1 is the fixed pivot (0, 1, 0), one length above the lowest sphere position, so
        // the line from sphere to pivot draws the string.
        string1.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere一の上で固定された点に・・・・・これがよくわからない・・だが動かないように
        string2.SetPosition(0,sp2.transform.position);//紐の始点を球体sphere二(取ってきた球体sphere2、解釈は変数宣言を見て)の座標に合わせる
        string2.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere二の上で固定された点に・・・・・これがよくわからない・・だが動かないように
        string3.SetPosition(0,sp3.transform.position);//紐の始点を球体sphere三(取ってきた球体sphere3、解釈は変数宣言を見て)の座標に合わせる
        string3.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere三の上で固定された点に・・・・・これがよくわからない・・だが動かないように

    }

    /// <summary>
    /// Nothing changes while the stop flag is set, so pausing keeps time and every angle exactly
    /// where it was.
    /// </summary>
    private void Update() {
//1. 球体の位置を更新する・・・1フレームごとにループ文を動かして動きを表現する。
    //　鉛直下向きからのこの動きを偏角θを用いてsinやcosを使って表現する
        if(!ni_stopButton.GetComponent<NI_StopButton>().stopFlg)
        {
            // Pendulum 1, explicit Euler: the angle advances with the angular velocity from before
            // this step, saved here. For the linear oscillator this multiplies the energy by about
            // 1 + (g/ℓ)dt² ≈ 1.0027 per frame, roughly 18% per simulated second, so slider1 creeps
            // upward.
            prevThetaDot1 = thetaDot1;
            thetaDot1 = thetaDot1 + (-coeff*theta1)*dt;//角速度の計算//係数g/ℓをかける。dt:時間キザミ
            theta1 = theta1+prevThetaDot1*dt;//角度の計算
            // Pendulum 2, semi-implicit Euler: the angle uses the velocity just updated, so its
            // energy oscillates slightly around the start value instead of growing.
            thetaDot2 = thetaDot2 + (-coeff*theta2)*dt;//角速度の計算//係数g/ℓをかける。dt:時間キザミ
            theta2 = theta2+thetaDot2*dt;//角度の計算
            // Pendulum 3, θ03·cos(ωt) and its derivative, the solution for release from rest at
            // θ03; time is read before this frame's increment, so the first step reproduces θ03
            // exactly.
            thetaDot3 = -omega*theta03*Mathf.Sin(omega*time);//角速度の計算（解析解）
            theta3 = theta03*Mathf.Cos(omega*time);//角度の計算

            // Same mapping as in Start: x = sin θ, y = 1 − cos θ, a unit-length pendulum hanging
            // from (0, 1, 0).
            sp1.transform.position = new Vector3(Mathf.Sin(theta1), 1.0f-Mathf.Cos(theta1),0.0f);
            sp2.transform.position = new Vector3(Mathf.Sin(theta2), 1.0f-Mathf.Cos(theta2),0.0f);
            sp3.transform.position = new Vector3(Mathf.Sin(theta3), 1.0f-Mathf.Cos(theta3),0.0f);

            string1.SetPosition(0,sp1.transform.position);//紐の始点を球体sphere一(取ってきた球体sphere1、解釈は変数宣言を見て)の座標に合わせる
            string1.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere一の上で固定された点に・・・・・これがよくわからない・・だが動かないように
            string2.SetPosition(0,sp2.transform.position);//紐の始点を球体sphere二(取ってきた球体sphere2、解釈は変数宣言を見て)の座標に合わせる
            string2.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere二の上で固定された点に・・・・・これがよくわからない・・だが動かないように
            string3.SetPosition(0,sp3.transform.position);//紐の始点を球体sphere三(取ってきた球体sphere3、解釈は変数宣言を見て)の座標に合わせる
            string3.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの位置を球体sphere三の上で固定された点に・・・・・これがよくわからない・・だが動かないように

    //2. 描画する・・・1フレームごとに経過時間を見せる
            time +=dt; //経過時間
            // N5 rounds to five decimals, so the first frame shows t = 0.01667 [s].
            dispTime.text = "t = " + time.ToString("N5") + " [s]";//表示させたい文章に小数点以下５桁のように丸める関数を掛けて表示させる。

    //3.　エネルギーを記録し，表示する・・・力学的エネルギーが大きく変化する部分を調べるため
            energy1 = 0.5f*mass*length*length*thetaDot1*thetaDot1 + mass*gravityAcc*length*(1.0f-Mathf.Cos(theta1));
            energy2 = 0.5f*mass*length*length*thetaDot2*thetaDot2 + mass*gravityAcc*length*(1.0f-Mathf.Cos(theta2));
            energy3 = 0.5f*mass*length*length*thetaDot3*thetaDot3 + mass*gravityAcc*length*(1.0f-Mathf.Cos(theta3));

            // A value of 1 means the method has kept the starting energy; above 1 it has gained
            // energy, below 1 it has lost some.
            slider1.value = energy1/energy01;
            slider2.value = energy2/energy02;
            slider3.value = energy3/energy03;
        
        }
    }
}
