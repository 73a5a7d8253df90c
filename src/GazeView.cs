/*
 * Samples the mouse position once per physics step after each session start, and on a stop request
 * turns the samples into a CSV log and a background image job. FixedUpdate appends time, x and y
 * to three parallel lists until GazeViewStop raises stop_flag. It then freezes sampling and runs
 * CreateHeatMap, which copies the points, writes the CSV and starts a worker thread that calls
 * Calc_Class three times. When the worker sets heatmap_flag, FixedUpdate loads two PNGs named
 * after playDate into the canvases once. Start, also reached through Game_RePlay or Reset_Data,
 * clears this state for a new session.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using System.Threading;
using HeatMap_Calc;

public class GazeView : MonoBehaviour {
    /// <summary>
    /// Relative to Application.dataPath; DelayMethod builds the same folder path by hand, so the
    /// two must change together.
    /// </summary>
    private const string app_path = "/../YOUR_RECORD";
    /// <summary>
    /// Static so other code can request a restart; FixedUpdate runs Start and clears this flag on
    /// its next step.
    /// </summary>
    public static bool Reset_Data;
    /// <summary>
    /// Screen-pixel samples, one per FixedUpdate while recording, index-aligned with Eyepos_y and
    /// GameTime; Start replaces them with new lists.
    /// </summary>
    public static List<float> Eyepos_x;
    public static List<float> Eyepos_y;
    private float timer;
    private string filename;
    private string fileDate;
    private int time;

    private bool read_flag;

    private Thread thread;

    private List<float> GameTime = new List<float>();

    private int count;
    /// <summary>
    /// Sample count at the moment sampling stopped; EyeLog writes exactly this many rows.
    /// </summary>
    private int countend;

    /// <summary>
    /// 0 means sampling is on; Start sets 0 despite this initial 1, and the first FixedUpdate after
    /// a stop request sets it back to 1.
    /// </summary>
    private int countstop=1;

    public GameObject image_canvas;
    public GameObject line_canvas;

    private string playDate;
    private string playTime;

    public static int stagenum;

    private int see;

    private Text HeatmapText;

    private bool thisstage_flag;

    private bool debugBool;
    private bool once = false;

    private Sprite image_bak;
    private Sprite line_bak;

    private Texture2D heatmapImage;
    private Texture2D lineImage;

    [SerializeField]
    private GameObject clearpanel;
    [SerializeField]
    private GameObject close_button;
    [SerializeField]
    private GameObject replay_button;

    public bool createPrimitive = false;

    private string panelNum;

    public Camera camera;

    private Vector3[] positionArray;

    private int[,] pos_calc;

    private int[] resolution;

    private int datacount;

    private bool stop_flag = false;

    /// <summary>
    /// Handoff from the worker thread: 1 once all three Calc calls have returned, reset to 0 by
    /// Start.
    /// </summary>
    private int heatmap_flag = 0;

    [SerializeField]
    private GameObject basepanel;

    private int process = 0;

    private IEnumerator CreateHeatMap(){
        Debug.Log("CreateHeatmap");
        // Sampling is already frozen when this runs, so this count equals countend and the lists
        // stop growing while they are copied.
        datacount = Eyepos_x.Count;

        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];

        resolution[0] = Screen.width;
        resolution[1] = Screen.height;

        // Must follow the resolution and datacount assignments above, because the CSV header is
        // built from them.
        EyeLog();
       
        for (int i = 0; i < Eyepos_x.Count; i++)
        {
            // Truncated to whole pixels for the worker, e.g. 512.7 becomes 512; the CSV keeps the
            // float values.
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }

        thread = new Thread(new ThreadStart(ThreadWork));

        thread.Start();
        
        yield return null;
    }

    private void ThreadWork(){
        Debug.Log("ThreadWork");
        Calc_Class heatWork = new Calc_Class();

        // The three calls differ only in which boolean flag is true; each gets the same points,
        // screen size, count, playDate and the same 30 that EyeLog puts in the CSV header.
        heatWork.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, "");
        heatWork.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, "");
        heatWork.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, "");

        heatmap_flag = 1;
    }

    public static Texture2D ReadPng(string path)
    {
        Debug.Log("readpng");
        // pngファイルを読み込む
        byte[] bytes = ReadPngFile(path);

        // Width and height are read big-endian from bytes 16 to 23, where PNG stores them after
        // the 8-byte signature and the IHDR length and type; e.g. 00 00 07 80 gives 1920.
        int pos = 16; // 16バイトから開始
 
        int width = 0;
        for (int i = 0; i < 4; i++)
            width = width * 256 + bytes[pos++];
     
        int height = 0;
        for (int i = 0; i < 4; i++)
            height = height * 256 + bytes[pos++];
 
        // テクスチャを生成する
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bytes);
     
        return texture;
    }


    // pngファイルを開く
    private static byte[] ReadPngFile(string path)
    {
        Debug.Log("readpngfile");
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);
 
        bin.Close();
 
        return values;
    }

    private static Texture ReadTexture(string path, int width, int height)
    {
        Debug.Log("readtexture");
        byte[] data = ReadPngFile(path);
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(data);

        return texture;
    }

    private void Awake() {
        Reset_Data = false;
    }

    private void Start()
    {
        // A worker still drawing the last session's images finishes first, so it neither sets the
        // new session's heatmap_flag nor writes under its playDate.
        if (thread != null) thread.Join();
        // Names the CSV and both PNGs, so the name changes only once per second of start time.
        playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        playTime = DateTime.Now.ToString("");

        debugBool = false;

        image_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        heatmap_flag = 0;
        count = 0;
        timer = 0;
        countstop = 0;
        GameTime.Clear();
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();

        read_flag = false;

        once = false;

        process = 0;

        stop_flag = false;
    }

    public void Game_RePlay() {
        if(close_button.activeSelf){
            close_button.SetActive(false);
            replay_button.SetActive(false);
        }
        basepanel.SetActive(false);
        image_canvas.SetActive(false);
        line_canvas.SetActive(false);

        Awake();
        Start();
    }

    private IEnumerator DelayMethod(float delay){
        yield return new WaitForSeconds(delay);
        // The last session's textures are released before this session's are loaded.
        Destroy(heatmapImage);
        Destroy(lineImage);
        heatmapImage = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_HM.png");
        lineImage = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_Line.png");
        
        image_canvas.SetActive(true);
        line_canvas.SetActive(true);

        Sprite spr_heatmap = Sprite.Create(heatmapImage, new Rect(0, 0, heatmapImage.width, heatmapImage.height), Vector2.zero);
        Sprite spr_line = Sprite.Create(lineImage, new Rect(0, 0, lineImage.width, lineImage.height), Vector2.zero);

        image_canvas.GetComponent<Image>().sprite = spr_heatmap;
        line_canvas.GetComponent<Image>().sprite = spr_line;
    }

    public int GazeViewStop(){
        // The first call raises stop_flag and shows the base panel; later calls change nothing and
        // return 1 until Start resets process.
        if(process == 0){
            stop_flag = true;
            basepanel.SetActive(true);
            process++;
        }
        return process;
        
    }

    private void Update()
    {
        
    }

    public void GazeViewOpen_Close(bool open){
        if(open){
            clearpanel.SetActive(true);

            close_button.SetActive(false);
            replay_button.SetActive(false);
        }else{
            clearpanel.SetActive(false);
            
            close_button.SetActive(true);
            replay_button.SetActive(true);
        }
    }

    IEnumerator CreateHeatMapThenRead(){
        yield return StartCoroutine(CreateHeatMap());
        read_flag = true;
    }

    void FixedUpdate()
    {
        if (countstop == 0)
        {
            timer += Time.deltaTime;
            GameTime.Add(timer);
            Eyepos_x.Add(Input.mousePosition.x);
            Eyepos_y.Add(Input.mousePosition.y);
            count++;
        }
        if (stop_flag)
        {
            // Runs on the first step after the stop request; freezing sampling here fixes countend
            // before CreateHeatMap copies the lists.
            if (countstop == 0)
            {
                countstop = 1;
                Debug.Log("countstop");
                countend = count;
                StartCoroutine(CreateHeatMapThenRead());
            }

            
            
            if(heatmap_flag == 1){
                //ここで待たないと、読めない?みたい
                if(read_flag && !once){
                    once = true;
                    StartCoroutine(DelayMethod(0));
                }
            }
        }

        if (Reset_Data) {
            Start();
            Reset_Data = false;
        }
    }


    void OnGUI()
    {
        if(read_flag){
            
        }
    }

    void EyeLog()
    {
        Debug.Log("EyeLog");
        string dirPath = Application.dataPath + app_path;
        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }

        System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");

        // Opened in append mode, so a session started in the same second as the last one adds to
        // the same file.
        StreamWriter sw = new StreamWriter(dirPath + "/" + playDate + ".csv", true, enc);
        // Header row of width, height, sample count and 30, e.g. "1920,1080,500,30", then rows
        // such as "0.020,512.5,300".
        sw.WriteLine(resolution[0].ToString() + "," + resolution[1].ToString() + "," + datacount.ToString() + "," + 30);

        // One row per recorded sample, as the header's count says.
        for (int i = 0; i < countend; i++)
        {
            sw.Write(GameTime[i].ToString("f3"));
            sw.Write(",");
            sw.Write(Eyepos_x[i]);
            sw.Write(",");
            sw.Write(Eyepos_y[i]);
            sw.WriteLine("");
        }
        sw.Flush();
        sw.Close();

    }
}
