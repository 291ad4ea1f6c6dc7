/*
 * Animates three spheres falling side by side under gravity plus a drag force proportional to
 * velocity, integrating each by hand instead of with the physics engine. Start first runs Setup,
 * which fixes the frame rate and builds the camera view and the spheres, then sets the step size
 * and places all three at height y0. Update then advances each sphere's velocity and displacement
 * one fixed step per frame. Only the masses m1 to m3 differ, so the spheres separate according to
 * b/m.
 */
using Unity.VisualScripting;
using UnityEngine;

public class MC_FallingObject : MonoBehaviour
{
    GameObject sphere1;
    GameObject sphere2;
    GameObject sphere3;

    Rigidbody rb1;
    Rigidbody rb2;
    Rigidbody rb3;

    Material mat1;
    Material mat2;
    Material mat3;


    Camera cam;


    /// <summary>
    /// y0 is the shared start height; y1 to y3 are each sphere's displacement from it, negative
    /// while falling, starting at the field default 0.
    /// </summary>
    float y0;
    float y1;
    float y2;
    float y3;

    float v1;
    float v2;
    float v3;

    float g;

    float dt;

    /// <summary>
    /// Set in the Inspector. Each mass must be nonzero because Update divides b by it; with b = 0
    /// all three spheres fall identically.
    /// </summary>
    public float b;
    public float m1;
    public float m2;
    public float m3;

    private void Start() {//ゲーム開始時に一度だけ呼ばれる
        Setup();//↓に定義してある関数

        g = 9.8f;//重力加速度
         // Depends on Setup having already set targetFrameRate to 60, giving dt ≈ 0.016667 s;
         // Unity's default targetFrameRate of -1 would give dt = -1. The step is fixed, so
         // simulated time runs slower whenever real frames take longer than 1/60 s.
         dt=1.0f/Application.targetFrameRate;//一つ前のフレームから今のフレームの処理時間

        // All three start at rest at y = 28, just inside the top of the 30-unit half-height
        // orthographic view set in Setup.
        y0 = 28.0f;
        v1 = 0.0f;
        v2 = 0.0f;
        v3 = 0.0f;
        sphere1.transform.position = new Vector3(-10.0f, y0, 0.0f);
        sphere2.transform.position = new Vector3(0.0f, y0, 0.0f);
        sphere3.transform.position = new Vector3(10.0f, y0, 0.0f);
    }

    //アニメーションの本体部分//描画を更新するため、ループ文に入ってる。
    //↓の関数に書いておくと、自動で毎回呼び出される。
    private void Update() {
        //速度＝v。vをもとめるには a=速度/時刻。a=dv/dt
        v1 = v1+(-g-b/m1*v1)*dt;//加速度重力加速度ｇと空気抵抗の加速度b/m1＊v1を足す・・・ｖ１＋（－ｇ）＊dt=ｖ１　ここに－ｂ/ｍ１＊ｖ１が加わることで考慮した数式に近づく。
        // The position step uses the velocity just updated from dv/dt = -g - (b/m)v. From rest,
        // one frame gives v1 = -9.8/60 ≈ -0.1633 and y1 ≈ -0.1633/60 ≈ -0.00272. Drag grows with
        // speed until it cancels g at v = -g·m/b, so a heavier sphere reaches a faster terminal
        // speed.
        y1 = y1+v1*dt;

        v2 = v2+(-g-b/m2*v2)*dt;
        y2 = y2+v2*dt;

        v3 = v3+(-g-b/m3*v3)*dt;
        y3 = y3+v3*dt;

        // Displacements are added to y0; the x positions -10, 0 and 10 keep the spheres apart.
        sphere1.transform.position = new Vector3(-10.0f, y0+y1, 0.0f);
        sphere2.transform.position = new Vector3(0.0f, y0+y2, 0.0f);
        sphere3.transform.position = new Vector3(10.0f, y0+y3, 0.0f);
    }


    //Set up関数  カメラの位置を調整
    private void Setup(){//アニメーションの初期状態を設定
        //フレームレートを１秒に６０に設定
        Application.targetFrameRate = 60;

        //Main Cameraオブジェクトのカメラコンポーネントを取得   略：cam＝カメラ
        //カメラの投影法　正射影の場合はTUrE   略：orthographic＝オルソグラフィック　正投影法
        //カメラの大きさを３０に設定
        cam = Camera.main;//Camera componentを取得
        // Without perspective the spheres keep equal apparent size; orthographicSize 30 shows 30
        // units above and below the camera centre.
        cam.orthographic = true; //projection型を平行投影に
        cam.orthographicSize = 30.0f;//orthographic sizeを設定

        //3D objectの球を３つ宣言
        sphere1 = GameObject.CreatePrimitive(PrimitiveType.Sphere); //3次元オブジェクトを作れるソフト
        sphere2 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere3 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
//大きさを変えないと先端の球だけが現れるよ。
        //Scaleを３に設定
        sphere1.transform.localScale = new Vector3(3.0f ,3.0f ,3.0f );//size
        sphere2.transform.localScale = new Vector3(3.0f ,3.0f ,3.0f );//size
        sphere3.transform.localScale = new Vector3(3.0f ,3.0f ,3.0f );//size


        //それぞれのsphereにRigidbodyとRendererを追加
        //rigidbody=物理演算を扱うコンポーネント
        //renderer=3Dオブジェクトをレンダリング（描画と言い換えられる・・ソフトの座標から出力機器の座標へ）
        sphere1.AddComponent<Rigidbody>();//物理法則を扱うパラメータを罰ドラしオブジェクトに設定
        sphere2.AddComponent<Rigidbody>();
        sphere3.AddComponent<Rigidbody>();
        sphere1.AddComponent<Renderer>();//RendererはAddComponentしなくても自動で付与される・・が、
        sphere2.AddComponent<Renderer>();
        sphere3.AddComponent<Renderer>();



        //rigidbodyを取得
        rb1 = sphere1.GetComponent<Rigidbody>();
        rb2 = sphere2.GetComponent<Rigidbody>();
        rb3 = sphere3.GetComponent<Rigidbody>();


        //物理演算=true
        //true or false を入ってる変数：略　useGravity=自然に下に落ちる力ｗ
        rb1.useGravity = false;//下にandedな力も受けない？
        rb2.useGravity = false;
        rb3.useGravity = false;
        // Kinematic bodies without gravity are not moved by the physics engine, so only the
        // transform writes in Update move the spheres.
        rb1.isKinematic = true;
        rb2.isKinematic = true;
        rb3.isKinematic = true;


        //Rendererを取得  マテリアル(内部データ)
        //色を設定
        mat1 = sphere1.GetComponent<Renderer>().material;//Rendererコンポーネントのmaterialを取得する。
        mat2 = sphere2.GetComponent<Renderer>().material;//読み込む
        mat3 = sphere3.GetComponent<Renderer>().material;//アセットを読み込む

        // RGBA values in 0–1: sphere1 green, sphere2 yellow, sphere3 red, all opaque; each change
        // goes to that sphere's own material instance from .material.
        mat1.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);//colorデータ型　＝　ｒｇｂａ（ａはαブレンディングｗそれぞれの透明度　拡散光・反射光・吸収光（最大１）
        mat2.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        mat3.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    }
}
