/*
 * Simulates three unit-length pendulums released from different angles and measures their periods,
 * with a switch between the small-angle equation θ'' = -(g/ℓ)θ and the full θ'' = -(g/ℓ)sin θ.
 * Start, also called by NL_ResetButton, reads start angles (default 20°, 30°, 40°), resets
 * counters and time, forces nonlinear mode and leaves the run paused. While NL_StopButton.stopFlg
 * is false, Update steps all three by semi-implicit Euler, redraws spheres and strings, and times
 * each upward zero crossing of the angle to show the latest period; pendulum 3's crossing count
 * also drives the recording status text.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;

public class NL_MotionController : MonoBehaviour
{
    public float theta01_deg;
    public float theta02_deg;
    public float theta03_deg;
    public float thetaDot01_deg;
    public float thetaDot02_deg;
    public float thetaDot03_deg;

    public GameObject textTime;
    public GameObject textT1;
    public GameObject textT2;
    public GameObject textT3;

    public GameObject textLinApprox;
    public GameObject textRec;
    public GameObject tmp;

    int maxCount; //線形・非線形の近似結果を共に記録する回数（例えばmaxCount=10なら、今スタートを押すとメソッド自動起動から周期が10連続で記録され、止まる）

    float time; //経過時間

    float dt;//時間の刻み幅

    float theta1;//振り子の偏角
    float theta2;//振り子の偏角
    float theta3;//振り子の偏角

    float thetaDot1;//振り子の偏角の角速度
    float thetaDot2;//振り子の偏角の角速度
    float thetaDot3;//振り子の偏角の角速度
    float prevTheta;
    float prevThetaDot;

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

    Text dispTime;

    Text period1;
    Text period2;
    Text period3;

    Text linearApprox;
    Text record;
    Text tmpTxt;

    int count1;//振り子1の周期数のカウント
    int count2;//振り子2の周期数のカウント
    int count3;//振り子3の周期数のカウント

    StreamWriter sw;

    string filePath;
    LineRenderer string1;//紐のオブジェクトを取ってくるときに使う
    LineRenderer string2;//紐のオブジェクトを取ってくるときに使う
    LineRenderer string3;//紐のオブジェクトを取ってくるときに使う

    bool stopFlg;
    bool resetFlg;
    bool linearFlg;
    public GameObject nl_stopButton;//ここのスクリプトで外部からオン・オフできない。
    public GameObject linearApproxButton;
    public InputField inputField1;
    public InputField inputField2;
    public InputField inputField3;
    public InputField inputField4;

    float initVal1;
    float initVal2;
    float initVal3;

    GameObject sp1;
    GameObject sp2;
    GameObject sp3;
    int frameRate;

    string currentDirectoryPath;

    /// <summary>
    /// Public so NL_ResetButton can call it again; each call rebuilds all state from the inputs and
    /// restarts at t = 0.
    /// </summary>
    public void Start()
    {
        inputField1 = inputField1.GetComponent<InputField>();
        inputField2 = inputField2.GetComponent<InputField>();
        inputField3 = inputField3.GetComponent<InputField>();
        inputField4 = inputField4.GetComponent<InputField>();

        //姿勢の初期設定
        initVal1 = 20.0f;
        initVal2 = 30.0f;
        initVal3 = 40.0f;

        // Pauses first, so the simulation waits for NL_StartButton after both the first load and a
        // reset.
        nl_stopButton.GetComponent<NL_StopButton>().OnClick();//シミュレーションを止めるボタン

        // Whatever this toggle yields, linearFlg is set to false further down, so every run starts
        // in nonlinear mode.
        linearApproxButton.GetComponent<LinearApproxButton>().OnClick();//線形近似か真の式かを選ぶスイッチ

        // resetFlg is false only on the very first call, so this message appears only when Start
        // runs again through the reset button.
        if (resetFlg == true)
        {
            Debug.Log("記録を破棄しました。");
        }

        count1=0;
        count2=0;
        count3=0;
        // With maxCount = 10, pendulum 3's crossings 2 to 11 are logged as records 1 to 10, and
        // crossing 12 logs the end and posts the finished message.
        maxCount = 10;//どのくらいの回数振り子が回ったら記録を止めるか

        resetFlg = true;
        Application.targetFrameRate = 60;

        time= 0.0f; //経過時間の初期化
        
        // Must follow the targetFrameRate assignment; dt = 1/60 ≈ 0.016667 s is fixed, not
        // measured frame time.
        dt = 1.0f/Application.targetFrameRate; //時間幅を刻む

        length = 1.0f; //振り子の長さ

        gravityAcc = 9.8f; //重力加速度

        // With ℓ = 1, coeff = 9.8 s⁻², and the small-angle period is 2π√(ℓ/g) ≈ 2.007 s.
        coeff = gravityAcc/length; //gは定数なため1度だけ計算する。

        dispTime = textTime.GetComponent<Text>();//画面に経過時間を表示する。この前に表示するための文字列を生成し，その文字列に経過時間を入れる。

        linearApprox = textLinApprox.GetComponent<Text>();
        linearApproxButton.GetComponent<LinearApproxButton>().linearFlg = false;
        // Update replaces this text with the mode label on every frame.
        linearApprox.text = currentDirectoryPath;

        record = textRec.GetComponent<Text>();
        // Cleared so a reset removes an earlier finished message.
        record.text = "";

        period1 = textT1.GetComponent<Text>();//画面に周期を表示する。この前に表示するための文字列を生成し，その文字列に周期を入れる。

        period2 = textT2.GetComponent<Text>();//画面に周期を表示する。この前に表示するための文字列を生成し，その文字列に周期を入れる。

        period3 = textT3.GetComponent<Text>();//画面に周期を表示する。この前に表示するための文字列を生成し，その文字列に周期を入れる。

        // Periods show 0 until the first crossing, and prevTimeN = 0 makes the first period
        // measured from release.
        prevTime1 = 0.0f;//初期化
        prevTime2 = 0.0f;//初期化
        prevTime3 = 0.0f;//初期化
        // A crossing needs the previous angle strictly below 0, so starting these at 0 means the
        // first frame can never count as one.
        prevTheta1 = 0.0f;//初期化
        prevTheta2 = 0.0f;//初期化
        prevTheta3 = 0.0f;//初期化
        T1 = 0.0f;//初期化
        T2 = 0.0f;//初期化
        T3 = 0.0f;//初期化

        // Empty text, or text that is not a number, falls back to the default angle.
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

        // Defaults convert to about 0.34907, 0.52360 and 0.69813 rad for 20°, 30° and 40°.
        theta1 = theta01_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる
        theta2 = theta02_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる
        theta3 = theta03_deg /180.0f*Mathf.PI; //初期値からラジアンに変換して変数に入れる


        // Inspector values in degrees per second; 0 means release from rest.
        thetaDot1 = thetaDot01_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot2 = thetaDot02_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)
        thetaDot3 = thetaDot03_deg/180.0f*Mathf.PI; //角速度の初期値をいれる(度数からラジアンに変換済み)


        sp1 = GameObject.Find("Sphere1");//ゲームオブジェクト内にあるSphere1という名前の付いたオブジェクトを取ってくる
        sp2 = GameObject.Find("Sphere2");//ゲームオブジェクト内にあるSphere2という名前の付いたオブジェクトを取ってくる
        sp3 = GameObject.Find("Sphere3");//ゲームオブジェクト内にあるSphere3という名前の付いたオブジェクトを取ってくる
        //sp1の位置情報をthetaの情報を使って初期化する。
        sp1.transform.position = new Vector3(Mathf.Sin(theta1), 1.0f-Mathf.Cos(theta1),0.0f);

        //sp2の位置情報をthetaの情報を使って初期化する。
        sp2.transform.position = new Vector3(Mathf.Sin(theta2), 1.0f-Mathf.Cos(theta2),0.0f);

        //sp3の位置情報をthetaの情報を使って初期化する。
        sp3.transform.position = new Vector3(Mathf.Sin(theta3), 1.0f-Mathf.Cos(theta3),0.0f);

        string1 = sp1.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        string2 = sp2.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        string3 = sp3.GetComponent<LineRenderer>();//紐のコンポーネントを取ってくる
        //紐の位置情報を設定
        string1.SetPosition(0,sp1.transform.position);//紐stringの始点を球体sphere両の座標に合わせる
        // Index 1 is the fixed pivot (0, 1, 0), one length above the lowest sphere position.
        string1.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの始点を球体sphere両の座標に合わせる
        string2.SetPosition(0,sp2.transform.position);//紐stringの始点を球体sphere二の座標に合わせる
        string2.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの始点を球体sphere二の座標に合わせる
        string3.SetPosition(0,sp3.transform.position);//紐stringの始点を球体sphere三の座標に合わせる
        string3.SetPosition(1,new Vector3(0.0f, 1.0f, 0.0f));//紐stringの始点を球体sphere三の座標に合わせる
    }

    private void Update() {
        // Re-read every frame, so switching modes mid-run changes the equation from the next step
        // without resetting angles or time.
        linearFlg = linearApproxButton.GetComponent<LinearApproxButton>().linearFlg; 
        if(linearFlg)
        {
            linearApprox.text = "線形近似ON";
        }else{
            linearApprox.text = "線形近似OFF（非線形）";
        }

    //1. 球体の位置を更新する・・・1フレームごとにループ文を動かして動きを表現する。
        //　鉛直下向きからのこの動きを偏角θを用いてsinやcosを使って表現する
        if(!nl_stopButton.GetComponent<NL_StopButton>().stopFlg)
        {
            // Once pendulum 3 has ended the recording, its finished message stays.
            if(count3<=maxCount+1)
            {
                // On the frame the recording ends, the finished text is written after this line
                // and replaces it.
                record.text = "周期を記録中";
            }

            tmpThetaDot1 = thetaDot1;
            tmpThetaDot2 = thetaDot2;
            tmpThetaDot3 = thetaDot3;

            if(linearFlg) //もしリニアグチの穴ボタンを押して線形近似モードになっているなら
            {
            // Linear mode: small-angle restoring term -coeff·θ; each angle update uses the
            // velocity just computed.
            thetaDot1 = thetaDot1 + (-coeff*theta1)*dt;//角速度の計算
             theta1 = theta1+thetaDot1*dt;//角度の計算
             thetaDot2 = thetaDot2 + (-coeff*theta2)*dt;//角速度の計算
             theta2 = theta2+thetaDot2*dt;//角度の計算
             thetaDot3 = thetaDot3 + (-coeff*theta3)*dt;//角速度の計算
             theta3 = theta3+thetaDot3*dt;//角度の計算

            }else{//もし線形近似モードになっていないのなら
            // Nonlinear mode: the true restoring term -coeff·sin θ. At 40° sin(0.69813) ≈ 0.6428
            // against the linear 0.6981, about 8% weaker, so the period comes out longer than in
            // linear mode.
            thetaDot1 = thetaDot1 + (-coeff*Mathf.Sin(theta1))*dt;//角速度の計算//係数g/ℓをかける。dt:時間キザミ
             theta1 = theta1+thetaDot1*dt;//角度の計算
             thetaDot2 = thetaDot2 + (-coeff*Mathf.Sin(theta2))*dt;//角速度の計算//係数g/ℓをかける。dt:時間キザミ
             theta2 = theta2+thetaDot2*dt;//角度の計算
             thetaDot3 = thetaDot3 + (-coeff*Mathf.Sin(theta3))*dt;//角速度の計算//係数g/ℓをかける。dt:時間キザミ
             theta3 = theta3+thetaDot3*dt;//角度の計算
            }

            // x = sin θ, y = 1 − cos θ places each sphere one unit from the pivot.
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
            // N3 rounds to three decimals, so the first frame shows t = 0.017 [s].
            dispTime.text = "t = " + time.ToString("N3") + " [s]";//表示させたい文章に小数点以下３桁のように丸める関数を掛けて表示させる。

    //3.　周期を記録し，表示する・・・1フレームごとに確認し，偏角が前回0を通ってから(時刻差分)今回0を通るまでの時間が1周期となるため，記録・程度。
            //周期は二つ取得できるが，初動においてカックンカックンすることが予想されるため，最初に取得された周期を初期の周期と定める。よって，カウント２までは記録しない。
            if(theta1>0.00 && prevTheta1<0.00)//偏角が負から正へ0を通過したなら
            {
                // Crossings are found at frame resolution, so periods are accurate only to about
                // dt ≈ 0.0167 s. Released at rest from a positive angle, a pendulum first crosses
                // upward after about three quarters of a swing, so the first T1 in linear mode is
                // roughly 0.75 · 2.007 ≈ 1.5 s rather than a full period.
                T1 = time-prevTime1;//周期を記録←　周期＝経過時間ー前回偏角が0︎だったときの時刻
                prevTime1=time;//タイムの前回記録を更新する。周期の計算が甘く，影響すれば，prevTimeを計算式に使ってるから・・・
                // Both branches increment; they differ only in the console log, written while
                // count1 is 1 to maxCount, which is crossings 2 to 11 when maxCount = 10.
                if(count1>0 && count1<maxCount+1)//もし振り子１の周期数のカウントが0より大きくかつ記録上限数以下であったなら//増えている
                { 
                    Debug.Log("１の記録回数："+count1.ToString());//記録回数をカウントする(コンソールにカウントを出力させる。print関数同様、writelineがC#の出力方法のよう)。

                    count1++;//振り子１の周期数のカウントを＋１増やす
                }else{//でなければ
                    count1++;//振り子１の周期数のカウントを＋１増やす
                }
            }
            if(theta2>0.00 && prevTheta2<0.00)//偏角が負から正へ0を通過したなら
            {
                T2 = time-prevTime2;//周期を記録←　周期＝経過時間ー前回偏角が0︎だったときの時刻
                prevTime2=time;//タイムの前回記録を更新する。周期の計算が甘く，影響すれば，prevTimeを計算式に使ってるから・・・
                if(count2>0 && count2<maxCount+1)//もし振り子２の周期数のカウントが0より大きくかつ記録上限数以下であったなら
                {
                    Debug.Log("２の記録回数："+count2.ToString());//記録回数をカウントする(コンソールにカウントを出力させる。print関数同様、writelineがC#の出力方法のよう)。

                    count2++;//振り子２の周期数のカウントを＋１増やす
                }else{//でなければ
                    count2++;//振り子２の周期数のカウントを＋１増やす
                }
            }
            if(theta3>0.00 && prevTheta3<0.00)//偏角が負から正へ0を通過したなら
            {
                T3 = time-prevTime3;//周期を記録←　周期＝経過時間ー前回偏角が0︎だったときの時刻
                prevTime3=time;//タイムの前回記録を更新する。周期の計算が甘く，影響すれば，prevTimeを計算式に使ってるから・・・
                
                // Only pendulum 3 ends the recording: when count3 equals maxCount + 1 the next
                // crossing posts the finished message, and later crossings just keep counting with
                // no output.
                if(count3>0 && count3<maxCount+1)//もし振り子３の周期数のカウントが0より大きくかつ記録上限数以下であったなら
                {
                    Debug.Log("３の記録回数："+count3.ToString());//記録回数をカウントする(コンソールにカウントを出力させる。print関数同様、writelineがC#の出力方法のよう)。

                    count3++;//振り子３の周期数のカウントを＋１増やす
                }else if(count3==maxCount+1){
                    Debug.Log("記録を終了しました。");
                    record.text = "周期の記録を終了しました。";

                    count3++;//振り子３の周期数のカウントを＋１増やす

                }else{//でなければ//増やすだけ
                    count3++;//振り子３の周期数のカウントを＋１増やす
                }
            }
                
            // Rewritten every frame but changed only at a crossing, so each label shows the most
            // recent measured period.
            period1.text = "T1 = " + T1.ToString("N5") + " [s]";//表示させたい文章に小数点以下５桁のように丸める関数を掛けて表示させる。
            period2.text = "T2 = " + T2.ToString("N5") + " [s]";//表示させたい文章に小数点以下５桁のように丸める関数を掛けて表示させる。
            period3.text = "T3 = " + T3.ToString("N5") + " [s]";//表示させたい文章に小数点以下５桁のように丸める関数を掛けて表示させる。

            // Stored after the crossing checks, so the next frame compares against this frame's
            // angle.
            prevTheta1 = theta1;//1つ前のthetaを記録する。
            prevTheta2 = theta2;//1つ前のthetaを記録する。
            prevTheta3 = theta3;//1つ前のthetaを記録する。
        }
    }
}
