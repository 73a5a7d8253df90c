/*
 * Records the mouse position on every physics step as a gaze sample. On pause, it turns the
 * samples into a CSV log, heatmap images and a screenshot composite, shown on UI canvases. Start
 * stamps the session with playDate, resets the static sample lists and schedules a screenshot one
 * second in, and FixedUpdate appends time, x and y while countstop is 0. HeatMap_Pause freezes
 * time and calls HeatMapCrateing. Its CreateHeatMap_Async snapshots the samples and runs the log
 * write and the heatmap calculation as worker tasks; back on the main thread, DelayMethod loads
 * the PNGs and combines the heatmap with the screenshot. Game_RePlay reruns Awake and Start to
 * begin a new session.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

public class _GazeView : MonoBehaviour
{
    /// <summary>
    /// Relative to Application.dataPath. The log is written under this folder, and DelayMethod and
    /// ConbineSSAndHM_Method build the same folder path inline.
    /// </summary>
    const string app_path = "/../YOUR_RECORD";
    public static bool Reset_Data = false;

    /// <summary>
    /// Static, so other classes can see it. Start replaces both lists with new ones each session,
    /// and the worker tasks read them by index.
    /// </summary>
    public static List<float> Eyepos_x = new List<float>(); //同一フレーム内での注視座標x
    public static List<float> Eyepos_y = new List<float>(); //同一フレーム内での注視座標y

    float timer = 0f;               //スタートしてからの時間計測ための変数
    string filename = null;         //保存するファイル名
    string fileDate = null;         //どの日時のヒートマップか
    int time = 0;                   //検証の経過時間（秒）

    int count = 0;      //カウント
    int countend = 0;   //カウント停止時の最終値を格納
    int countstop = 0;  //0:注視位置を測る、 1:注視位置のカウントを止める

    [SerializeField]
    GameObject hm_canvas;    //動かしたいCanvas

    [SerializeField]
    GameObject line_canvas;    //動かしたいCanvas

    private string playDate;        //プレイ開始時刻
    public static int stagenum = 0;

    string playTime;

    public static List<string> PlayData = new List<string>();
    int see = 0;

    bool debugBool = false;
    int heatmap_flag = 0;//ヒートマップが完成しているかのフラグ。
    Task heatmap_task = Task.CompletedTask;    // The log and heatmap work of the last pause or game end.

    public bool createPrimitive = false;
    string panelNum;
    public Camera camera;

    public float gametime { get; private set; }                  //ゲームの実行開始から終了までのタイム　リセットされない

    /// <summary>
    /// Holds timer at each sample, index-aligned with Eyepos_x and Eyepos_y because FixedUpdate
    /// adds to all three together.
    /// </summary>
    List<float> GameTime = new List<float>();                   //そのときのゲーム内時刻を保持

    Vector3[] positionArray = new Vector3[4];

    [SerializeField]  // private変数をインスペクタで表示させる
    GameObject clearpanel;              //日時ごとにヒートマップの表示画面が重ならないようにするためのパネル

    [SerializeField]
    GameObject close_button;              //閉じるボタン用

    [SerializeField]
    GameObject replay_button;

    [SerializeField]
    GameObject basepanel;

    [SerializeField]
    GameObject heatmap_pause_button;    //ヒートマップ作成時の一時停止ボタン。ポーズのスプライトを配置

    /// <summary>
    /// Index 0 is shown while running and index 1 while paused, so at least two sprites are needed.
    /// </summary>
    [SerializeField]
    Sprite[] heatmap_pause_sprite;    //ボタンの切り替えようのスプライトを二つ格納

    bool pause;　//ヒートマップ作成時のゲームの一時停止の検査。

    AudioCreateAndMakeMovie ACAMM;

    KeyManager KM;

    private void Awake()
    {
        // Game_RePlay calls Awake again, so this clears pause on every replay as well as at load.
        pause = false;
        // The lookup needs an active GameObject named exactly "Main Camera".
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        ACAMM = FindObjectOfType<AudioCreateAndMakeMovie>();

        KM = FindObjectOfType<KeyManager>();
    }

    // Use this for initialization
    void Start()
    {
        // The last pause's log and heatmap work reads the date and lists, so it finishes before
        // they are replaced (WaitAny does not rethrow: a failure is reported where it is awaited).
        Task.WaitAny(heatmap_task);
        // A timestamp to the second. It names the CSV, the screenshot and the heatmap PNGs of this
        // session, so all of them share one stem.
        playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        playTime = DateTime.Now.ToString("");
        debugBool = false;

        // Sizes both overlay canvases to the current screen in pixels, the same resolution the
        // heatmap is calculated for.
        hm_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        heatmap_flag = 0;

        count = 0;    //カウントをゼロ
        timer = 0f;      //スタートした時からの時間計測だからゼロ
        countstop = 0;    //タイマー再生
        Eyepos_x = new List<float>(); //ヒートマップ用のX値＝Pos値が入る配列を生成
        Eyepos_y = new List<float>(); //ヒートマップ用のY値≡Pos値が入る配列を生成
        GameTime = new List<float>();
        //検証開始したスタートの日時
        ACAMM.StartManager(playDate, Screen.width, Screen.height);
        // KeyManager gets RecordStopButton only at GAMELEVEL 0 with recording enabled; every other
        // case hides the record button.
        if (TitleManager.GAMELEVEL == 0)
        {
            if (AudioCreateAndMakeMovie.use_recording_flag)
            {
                KM.RecordStopButton();
            }
            else
            {
                KM.RecordButtonActive(false);
            }
        }
        else
        {
            KM.RecordButtonActive(false);
        }

        gametime = 0f;

        // Starts the delayed screenshot that ConbineSSAndHM_Method later uses as its background.
        StartCoroutine(TakeScreenShot_Coroutine());

    }

    void FixedUpdate()
    {
        // Game time runs while sampling and also during the heatmap pause. It stops only when
        // countstop is 1 outside a pause.
        if (countstop != 1 || pause)
        {
            gametime += Time.deltaTime;
        }

        if (countstop == 0)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step. With the default 0.02 s step,
            // timer grows by 0.02 each call and 50 samples are stored per second.
            timer += Time.deltaTime;        //Updateが走るごとにタイマーが進む
            GameTime.Add(timer);     //取得したゲーム内時間を保存
            Eyepos_x.Add(Input.mousePosition.x); //マウスのスクリーン座標上での2次元座標を配列に入れる
            Eyepos_y.Add(Input.mousePosition.y); //マウスのスクリーン座標上での2次元座標を配列に入れる
            // Within this class, count equals the list lengths, since Start resets it together
            // with the lists.
            count++;                //カウントを増やす
        }
    }


    //再挑戦する。
    public void Game_RePlay()
    {
        // A replay during the heatmap pause resumes first, so time runs in the new session.
        if (pause)
        {
            HeatMap_Pause();
        }
        if (close_button.activeSelf)
        {
            close_button.SetActive(false);
            replay_button.SetActive(false);
        }

        basepanel.SetActive(false);
        hm_canvas.SetActive(false);
        line_canvas.SetActive(false);
        // Reruns initialisation: Awake re-finds references and clears pause, and Start waits for
        // the previous log and heatmap work, then opens a new session with a new playDate.
        Awake();
        Start();
    }

    /// <summary>
    /// ヒートマップ透過させたりするボタンと、一時停止させたりするボタンがついてるメソッド
    /// </summary>
    public void HeatMap_Pause()
    {
        if (!pause)
        {
            Debug.Log("TimeScale" + Time.timeScale.ToString());
            // A timeScale of 0 freezes scaled time, including the WaitForSeconds in
            // TakeScreenShot_Coroutine if the pause comes within the first second.
            Time.timeScale = 0;
            heatmap_pause_button.GetComponent<Image>().sprite = heatmap_pause_sprite[1];
            pause = true;
            // Stops sampling before HeatMapCrateing takes its snapshot, so FixedUpdate does not
            // grow the lists during the pause.
            countstop = 1;

            HeatMapCrateing();
        }
        else
        {
            // Restores normal speed. Sampling resumes into the same lists, so a later pause logs
            // and maps every sample since the session started.
            Time.timeScale = 1;
            heatmap_pause_button.GetComponent<Image>().sprite = heatmap_pause_sprite[0];
            pause = false;
            countstop = 0;
            HeatMap_UnPause();
        }
    }

    /// <summary>
    /// HeatMap_Pauseメソッド内で使用。
    /// </summary>
    public void HeatMap_UnPause()
    {
        countstop = 0;
        if (close_button.activeSelf)
        {
            close_button.SetActive(false);
            replay_button.SetActive(false);
        }

        // Hides the enlarged view and both overlay canvases, so play continues without the heatmap
        // on top.
        basepanel.SetActive(false);
        hm_canvas.SetActive(false);
        line_canvas.SetActive(false);

    }

    /// <summary>
    /// ヒートマップを、一時停止して確認するときの、ヒートマップを拡大させて表示するときに使う
    /// ヒートマップが拡大されている状態から、閉じる。
    /// basepanel.SetActive(false);で拡大用のパネルを消す。
    /// </summary>
    public void BasePanel_Close()
    {
        // Unlike HeatMap_UnPause, this hides only the enlarged panel and leaves the overlay
        // canvases and the pause as they are.
        if (close_button.activeSelf)
        {
            close_button.SetActive(false);
            replay_button.SetActive(false);
        }

        basepanel.SetActive(false);
    }



    /// <summary>
    /// After this call the clear panel and the two buttons are always in opposite states.
    /// </summary>
    public void GazeViewOpen_Close(bool open)
    {
        if (open)
        {
            clearpanel.SetActive(true);
            close_button.SetActive(false);
            replay_button.SetActive(false);
        }
        else
        {
            clearpanel.SetActive(false);
            close_button.SetActive(true);
            replay_button.SetActive(true);
        }
    }

    /// <summary>
    /// Flips the heatmap overlay's active state; LineCanvas_OnOff does the same for the line
    /// overlay.
    /// </summary>
    public void HeatCanvas_OnOff()
    {
        if (hm_canvas.activeSelf)
        {
            hm_canvas.SetActive(false);
        }
        else
        {
            hm_canvas.SetActive(true);
        }
    }


    public void LineCanvas_OnOff()
    {
        if (line_canvas.activeSelf)
        {
            line_canvas.SetActive(false);
        }
        else
        {
            line_canvas.SetActive(true);
        }
    }

    /// <summary>
    /// HeatMap作成に関わるメソッドをすべて呼び出す。
    /// </summary>
    public void HeatMapCrateing()
    {
        // The panel is shown at once, while the heatmap is still being calculated.
        basepanel.SetActive(true);
        CreateHeatMap_Async();
        // CreateHeatMap_Async sets countstop to 1 before its first await, so this condition holds
        // here and EndManager runs on every call.
        if(countstop == 1 || !pause)
        {
            ACAMM.EndManager();
        }
    }

    /// <summary>
    /// ヒートマップ作成
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateHeatMap()
    {
        // This is the main-thread coroutine form of CreateHeatMap_Async's work. Each step is a
        // nested coroutine started and waited on in turn, so the log, the calculation and the
        // image loading run one after another.
        countend = count; //count=(カウント)値を代入
        countstop = 1;    //ゲーム内変数が経過していかないようにする。

        yield return null;

        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];//x=0,y=1
        resolution[0] = Screen.width;
        resolution[1] = Screen.height; ;

        // EyeLog runs before pos_calc is filled because it reads the float lists directly, not
        // pos_calc.
        yield return StartCoroutine(EyeLog());

        for (i = 0; i < Eyepos_x.Count; i++)
        {
            // The cast truncates toward zero; for example, a mouse x of 123.7 becomes 123.
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }

        yield return StartCoroutine(HeatMap_Calc_Method());//覗きこみレポート用のヒートマップ計算処理

        // DelayMethod loads the PNGs named after playDate, so it comes after the calculation.
        yield return StartCoroutine(DelayMethod());
    }

    /// <summary>
    /// ヒートマップの計算が重すぎて、コードを走らせても計算が終わるまで生成されないのを回避するために、別のthreadで計算する
    /// </summary>
    async void CreateHeatMap_Async()
    {
        countend = count; //count=(カウント)値を代入
        countstop = 1;    //ゲーム内変数が経過していかないようにする。

        // Screen.width and Screen.height are read here on the main thread and passed to the
        // workers through resolution.
        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];//x=0,y=1
        resolution[0] = Screen.width;
        resolution[1] = Screen.height; ;

        // The path is built on the main thread and handed to the worker as a plain string.
        string recordPath = Application.dataPath + app_path;
        // The log write runs alongside the heatmap calculation and is awaited last.
        Task eyelog = Task.Run(() => {
            EyeLog_Async(recordPath);
            });

        // pos_calc is filled before the heatmap task starts because HeatMap_Calc_Method_Async
        // reads it. The log task does not use it and may already be running.
        for (i = 0; i < Eyepos_x.Count; i++)
        {
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }

        Task heatmap = Task.Run(() => {
            HeatMap_Calc_Method_Async();//覗きこみレポート用のヒートマップ計算処理
        });
        heatmap_task = Task.WhenAll(eyelog, heatmap);
        // Because this method is async void, HeatMapCrateing gets control back as soon as this
        // first await is reached, and exceptions from here on are not returned to it.
        await heatmap;

        // After the await, execution returns to the Unity main thread, where StartCoroutine may be
        // called. After a replay in the meantime heatmap_flag is 0: the new session has no heatmap yet.
        if (heatmap_flag == 1)
        {
            StartCoroutine(DelayMethod());
        }
        // A failed log write is reported here.
        await eyelog;
    }


    /// <summary>
    /// 注視点を記録。
    /// </summary>
    /// <returns></returns>
    IEnumerator EyeLog()
    {
        string path = Application.dataPath + app_path;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);   //指定のフォルダが無ければ作る
        }

        Encoding enc_utf8 = Encoding.GetEncoding("UTF-8");
        // The true argument opens the file in append mode, so each pause in one session adds a new
        // header and sample block to the same playDate.csv.
        StreamWriter fileSave = new StreamWriter(path + "/" + playDate + ".csv", true, enc_utf8);

        // playDate is added on every call, so a session paused twice appears twice in PlayData.
        PlayData.Add(playDate);//playdateをリストに追加。

        float distance = 0f;
        for (int i = 0; i < Eyepos_x.Count - 1; ++i)
        {
            // Each step's straight-line length is truncated to an integer before summing. A step
            // from (0,0) to (3,4) adds 5, while one from (0,0) to (1,1) adds 1 rather than 1.414.
            distance += (int)Mathf.Sqrt(Mathf.Pow(Eyepos_x[i + 1] - Eyepos_x[i], 2) + Mathf.Pow(Eyepos_y[i + 1] - Eyepos_y[i], 2));
        }
        fileSave.WriteLine("#Date,TotalDistance");
        fileSave.WriteLine(playDate + "," + distance.ToString());
        fileSave.WriteLine("#");
        fileSave.WriteLine("");
        fileSave.WriteLine("#Screen_X,Screen_Y,GazeDataCount");
        fileSave.WriteLine(resolution[0].ToString() + "," + resolution[1].ToString() + "," + datacount.ToString());
        fileSave.WriteLine("#GameTime,Gaze_X,Gaze_Y");
        // One row per sample counted, as the header's count says.
        for (int i = 0; i < countend; ++i)
        {
            // The "f3" format gives three decimals; for example, 1.23456 is written as 1.235.
            fileSave.Write(GameTime[i].ToString("f3"));
            fileSave.Write(",");
            fileSave.Write(Eyepos_x[i]);
            fileSave.Write(",");
            fileSave.Write(Eyepos_y[i]);
            fileSave.WriteLine("");
        }

        fileSave.Flush(); //バッファをクリア
        fileSave.Close();

        yield return null;
    }

    /// <summary>
    /// 注視点を記録。
    /// マルチスレッド化対応
    /// </summary>
    void EyeLog_Async(string path)
    {
        // Writes the same output as EyeLog but runs on a worker thread with the path passed in. It
        // still reads playDate, the static lists and countend from the fields.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);   //指定のフォルダが無ければ作る
        }

        Encoding enc_utf8 = Encoding.GetEncoding("UTF-8");
        StreamWriter fileSave = new StreamWriter(path + "/" + playDate + ".csv", true, enc_utf8);

        PlayData.Add(playDate);//playdateをリストに追加。

        float distance = 0f;
        // Only the samples counted at the pause: an unpause adds more while this runs.
        for (int i = 0; i < datacount - 1; ++i)
        {
            distance += (int)Mathf.Sqrt(Mathf.Pow(Eyepos_x[i + 1] - Eyepos_x[i], 2) + Mathf.Pow(Eyepos_y[i + 1] - Eyepos_y[i], 2));
        }
        fileSave.WriteLine("#Date,TotalDistance");
        fileSave.WriteLine(playDate + "," + distance.ToString());
        fileSave.WriteLine("#");
        fileSave.WriteLine("");
        fileSave.WriteLine("#Screen_X,Screen_Y,GazeDataCount");
        fileSave.WriteLine(resolution[0].ToString() + "," + resolution[1].ToString() + "," + datacount.ToString());
        fileSave.WriteLine("#GameTime,Gaze_X,Gaze_Y");
        // countend was taken at the pause, so the rows stop there even if sampling has resumed.
        for (int i = 0; i < countend; ++i)
        {
            fileSave.Write(GameTime[i].ToString("f3"));
            fileSave.Write(",");
            fileSave.Write(Eyepos_x[i]);
            fileSave.Write(",");
            fileSave.Write(Eyepos_y[i]);
            fileSave.WriteLine("");
        }

        fileSave.Flush(); //バッファをクリア
        fileSave.Close();

    }

    /// <summary>
    /// ヒートマップの画像作成
    /// </summary>
    /// <returns></returns>
    IEnumerator HeatMap_Calc_Method()
    {
        // Three passes over the same snapshot, each with exactly one of the three flags set. The
        // same 30 and playDate go to every pass.
        HeatMap_Calc.Calc_Class hmcc = new HeatMap_Calc.Calc_Class();
        //計算する」除外する値、何倍するか、上書きするか、日付
        hmcc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, "");
        hmcc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, "");
        hmcc.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, "");

        // Set after all three passes return, marking that the images for playDate can be loaded.
        heatmap_flag = 1;
        yield return null;
    }

    void HeatMap_Calc_Method_Async()
    {
        HeatMap_Calc.Calc_Class hmcc = new HeatMap_Calc.Calc_Class();
        //計算する」除外する値、何倍するか、上書きするか、日付
        hmcc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, "");
        hmcc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, "");
        hmcc.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, "");

        // CreateHeatMap_Async reads this after awaiting the task and starts DelayMethod only when
        // it is 1. Start resets it to 0 for a replay.
        heatmap_flag = 1;
    }

    IEnumerator DelayMethod()
    {
        // Both files are read from disk into new textures. A missing file makes ReadPngFile throw,
        // because it opens with FileMode.Open.
        Texture2D heatmapTex = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_HM.png");
        Texture2D lineTex = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_Line.png");

        // Each sprite covers its whole texture, with the pivot at the bottom-left corner.
        Sprite heatmapsprite = Sprite.Create(heatmapTex, new Rect(0, 0, heatmapTex.width, heatmapTex.height), Vector2.zero);
        Sprite linesprite = Sprite.Create(lineTex, new Rect(0, 0, lineTex.width, lineTex.height), Vector2.zero);

        hm_canvas.SetActive(true);
        line_canvas.SetActive(true);

        hm_canvas.GetComponent<Image>().sprite = heatmapsprite;
        line_canvas.GetComponent<Image>().sprite = linesprite;

        // Runs synchronously on the main thread, before the coroutine's single yield.
        ConbineSSAndHM_Method();

        yield return null;

    }

    /// <summary>
    /// PNG作成のバグ対策の試行錯誤の結果
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static Texture2D ReadPng(string path)
    {
        byte[] readBinary = ReadPngFile(path);

        // In a PNG, the 8-byte signature and the IHDR chunk's length and type fields take bytes 0
        // to 15, so width starts at byte 16 and height at byte 20.
        int pos = 16; // 16バイトから開始

        int width = 0;
        for (int i = 0; i < 4; i++)
        {
            // Builds the big-endian 4-byte value; for example, bytes 00 00 07 80 give 7×256+128 =
            // 1920.
            width = width * 256 + readBinary[pos++];
        }

        int height = 0;
        for (int i = 0; i < 4; i++)
        {
            height = height * 256 + readBinary[pos++];
        }

        // This size is only the initial one: LoadImage replaces both the size and the pixels from
        // the file data.
        Texture2D texture = new Texture2D(width, height);
        //LoadImage関数で上書き
        texture.LoadImage(readBinary);

        return texture;
    }

    private static byte[] ReadPngFile(string path)
    {
        // FileMode.Open throws if the file does not exist, and closing the BinaryReader also
        // closes fileStream.
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();

        return values;
    }

    /// <summary>
    /// スクリーンショットを取る。
    /// </summary>
    IEnumerator TakeScreenShot_Coroutine()
    {
        // WaitForSeconds counts scaled time, so the capture happens after one second of unpaused
        // play.
        yield return new WaitForSeconds(1f);
        // This path is relative to the process working directory, unlike the Application.dataPath
        // paths used elsewhere.
        string folderPath = ".\\YOUR_RECORD\\";

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
            // ConbineSSAndHM_Method opens this path as its background, so the screenshot must have
            // been requested before a heatmap is combined.
            gazeViewSceenShot_1Second = ".\\YOUR_RECORD\\" + playDate + ".png";

            // CaptureScreenshot writes the file at the end of the current frame, not before this
            // call returns.
            ScreenCapture.CaptureScreenshot(".\\YOUR_RECORD\\" + playDate + ".png");

    }

    /// <summary>
    /// The snapshot built in CreateHeatMap_Async or CreateHeatMap, holding one truncated (x, y) row
    /// per sample; the heatmap calculation reads it.
    /// </summary>
    int[,] pos_calc;
    int[] resolution;
    /// <summary>
    /// Field used as the index of the copy loops that fill pos_calc.
    /// </summary>
    int i;
    /// <summary>
    /// Sample count at snapshot time; it bounds the distance loop and is written as GazeDataCount.
    /// </summary>
    int datacount;

    const string gazeViewSceenShot_1SecondPath = ".\\YOUR_RECORD\\";
    const string conbineSSAndHMPath = ".\\YOUR_RECORD\\";
    string gazeViewSceenShot_1Second;

    /// <summary>
    ///ゲーム中に撮ったScreenShotの画像に、ヒートマップの透過PNGを重ねて、一枚のPNGとして保存する。
    /// </summary>
    private void ConbineSSAndHM_Method()
    {
        // Opens the screenshot as the base image and the playDate heatmap PNG as the overlay.
        System.Drawing.Bitmap screenshotBmp = new System.Drawing.Bitmap(gazeViewSceenShot_1Second);
        System.Drawing.Bitmap heatmapBmp = new System.Drawing.Bitmap(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_HM.png");


        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(screenshotBmp);

        Debug.Log("bmp1::" + screenshotBmp.Width.ToString() + ",," + screenshotBmp.Height.ToString());
        Debug.Log("bmp2::" + heatmapBmp.Width.ToString() + ",," + heatmapBmp.Height.ToString());
        // Draws the heatmap at the top-left corner at its own pixel size, blended onto the
        // screenshot by its alpha.
        g.DrawImage(heatmapBmp, 0, 0, heatmapBmp.Width, heatmapBmp.Height);
        g.Dispose();

        // Saves the combined image as playDate_SS_HM.png in the working-directory folder; the
        // Graphics object is disposed first so all drawing has finished.
        screenshotBmp.Save(conbineSSAndHMPath + playDate + "_SS_HM.png", System.Drawing.Imaging.ImageFormat.Png);
        screenshotBmp.Dispose();
        heatmapBmp.Dispose();
    }
}
