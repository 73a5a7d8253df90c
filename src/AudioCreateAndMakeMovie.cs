/*
 * Records a session to an MP4. While a session runs, it writes the audio passing through this
 * object's filter to a 16-bit stereo WAV and saves a full-desktop PNG about thirty times a second.
 * StartManager opens the WAV with a blank 44-byte header and starts the capture coroutine, and
 * OnAudioFilterRead queues each converted sample block as a chained write. EndManager waits for
 * those writes, fills in the header and closes the file, then WaitCallback stops capture and waits
 * for every PNG callback. Only then are the frames counted, one frame copied out, ffmpeg run
 * behind a countdown overlay, and the frame folder deleted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UIElements;
using Screen = UnityEngine.Screen;
using Image = System.Drawing.Image;
using Graphics = System.Drawing.Graphics;
using Color = UnityEngine.Color;
using UnityEngine.Events;
using System.Drawing.Imaging;
using System.Threading.Tasks;

public class AudioCreateAndMakeMovie : MonoBehaviour
{
    /// <summary>
    /// Set only between RecAudio_Start and RecAudio_Stop; OnAudioFilterRead, which Unity calls on
    /// the audio thread, reads it to decide whether to queue a block.
    /// </summary>
    private bool m_isRecording = false;
    /// <summary>
    /// Opened by startWriting and closed by writeHeader, so each recording opens it once and
    /// finalizes it once.
    /// </summary>
    private FileStream m_stream;
    private static GameObject ALtoWav;
    [SerializeField]private GameObject _canvas;
    [SerializeField]private TextMeshProUGUI recoading_tmp;
    [SerializeField]private TextMeshProUGUI timeout_tmp;
    /// <summary>
    /// Sample rate used for the header's byte-rate field and matched by the -ar 44100 option passed
    /// to ffmpeg.
    /// </summary>
    private int m_outputRate = 44100;
    /// <summary>
    /// Bytes reserved at the start of the WAV for the RIFF header that writeHeader fills in after
    /// the samples.
    /// </summary>
    private readonly int m_headerSize = 44;
    private string date;
    private Vector2 res;
    private IEnumerator screenshot_corutine;
    /// <summary>
    /// StartScreenShot waits 1/30 ≈ 0.033 s between requests, but a WaitForSeconds cannot resume
    /// more often than once per rendered frame.
    /// </summary>
    private const float fps = 30;
    /// <summary>
    /// Set by CountScreenShotData to the number of PNG frames; Weltalix_Converter divides it by the
    /// session time to get the frame rate.
    /// </summary>
    private int countphoto = 0;

    /// <summary>
    /// StartManager does nothing while this is false, so it must be set beforehand; Awake clears
    /// both flags.
    /// </summary>
    public static bool use_recording_flag = false;
    /// <summary>
    /// True while the ffmpeg encode is running and its overlay is shown.
    /// </summary>
    public static bool CreateRecord_Flag = false;

    private float[] wave = new float[1024];
    
    private Color yellow = Color.yellow;
    private Color white = Color.white;
    
    /// <summary>
    /// audio_async_num counts blocks queued and audio_async_end counts blocks written; waits
    /// compares the two.
    /// </summary>
    private int audio_async_num = 0;
    private int audio_async_end = 0;
    // The last block's write; each new block's write is chained after it.
    private Task audio_write = Task.CompletedTask;
    /// <summary>
    /// Number of capture requests issued; WaitCallback compares it with callback_num, which each
    /// saved PNG increments.
    /// </summary>
    private int frame_num = 0;
    
    int callback_num = 0;
    private Camera _camera;
    private const int SRCCOPY = 13369376;
    private const int CAPTUREBLT = 1073741824;

    public static class PNC 
    {
        public static string PathNameConverter(string tg){
            return  ($"{""}{tg}{""}");
        }
    }
    #region PInvokeスクリーンショット用の変数
    /*
     スクリーンショットを撮るときに必要になる関数の定義なのだが、結構ごちゃごちゃしているので今後使用するのであれば参考にしてもらえれば良いかなと思います。
     */
    //hwndで指定したウィンドウのデバイスコンテキストを取得する
    [DllImport("user32.dll")]
    static extern IntPtr GetDC(IntPtr hwnd);
    //デバイスコンテキストから描画を行い
    [DllImport("gdi32.dll")]
    static extern int BitBlt(IntPtr hDestDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);
    //ウィンドウのデバイスコンテキストを開放する
    [DllImport("user32.dll")]
    static extern IntPtr ReleaseDC(IntPtr hwnd, IntPtr hdc);
    
    // ウィンドウのデバイスコンテキストを取得する
    [DllImport("user32.dll")]
    static extern IntPtr GetWindowDC(IntPtr hwnd);

    //スクリーンショットの切り取り設定のために、クリックしたときのウィンドウの情報を取得する
    [DllImport("user32.dll")]
    static extern IntPtr GetForegroundWindow();
    
    //アクティブになったウィンドウの大きさを取得する
    [DllImport("user32.dll", EntryPoint="GetWindowRect")]
    private static extern int GetWindowRect(IntPtr hwnd, ref RECT_1 lpRect);
    
    //動作中のデスクトップウィンドウの識別子を取得する
    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetDesktopWindow();

    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    private static extern IntPtr GetWindowRect(IntPtr hWnd, ref Rect_2 rect);

    private struct RECT_1
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
    
    [StructLayout(LayoutKind.Sequential)]
    private struct Rect_2
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
    #endregion
    
    /// <summary>
    /// Runs on every instance, including duplicates that Start then destroys, so both static flags
    /// are cleared whenever one loads.
    /// </summary>
    void Awake(){
        use_recording_flag = false;
        CreateRecord_Flag = false;
    }

    // Start is called before the first frame update
    void Start(){
        // The static ALtoWav holds the first instance, which survives scene loads; any later copy
        // destroys itself.
        if(ALtoWav == null){
            ALtoWav = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
        }else{
            Destroy(this.gameObject);
        }
    }
    public void StartManager(string day_string,int res_x,int res_y)
    {
        
        // These counters are cleared even when recording is off, so WaitCallback compares only
        // this session's requests and callbacks.
        frame_num = callback_num = 0;
        countphoto = 0;
        if (use_recording_flag){
           res = new Vector2(res_x,res_y);
           Debug.Log(res_x.ToString()+":"+res_y.ToString());
           date = day_string;
            Debug.Log($"date : {date}");
            // The folders must exist before the WAV stream and the PNG saves create files in them.
            imagePathCheck();
            RecAudio_Start();
            screenshot_corutine = StartScreenShot();
            StartCoroutine(screenshot_corutine);
        }
    }
    
    public void EndManager()
    {
        // Stops only when recording was both enabled and actually started, so a second call does
        // nothing once m_isRecording is false.
        if (use_recording_flag && m_isRecording){
            RecAudio_Stop();
        }
    }

    private void OnApplicationQuit()
    {
        if (m_isRecording)
        {
            EndManager();
        }
    }

    public void RecAudio_Start()
    {
        Debug.Log("rec::" + Time.time.ToString());
        if (!m_isRecording)
        {
            // Relative to the current directory: .\YOUR_RECORD\<date>\recTest.wav, the same file
            // Weltalix_Converter passes to ffmpeg.
            String name = @".\YOUR_RECORD\" + date + @"\" + "recTest" + ".wav";
            audio_async_num = 0;
            audio_async_end = 0;
            Debug.Log("rec started", this);
            m_isRecording = true;
            startWriting(PNC.PathNameConverter(name));
        }
    }

    public void RecAudio_Stop()
    {
        // Clearing the flag first stops OnAudioFilterRead from queuing more writes; the pending
        // ones finish before the header is written and the stream closed, on quit too.
        m_isRecording = false;
        audio_write.Wait();
        // writeHeader also closes the stream and starts WaitCallback, which ends capture and
        // begins the encode.
        writeHeader();
        Debug.Log("rec stop", this);
    }

    /// <summary>
    /// Polling form of the audio wait: it checks at each end of frame until every queued block is
    /// counted as written, then finalizes the header.
    /// </summary>
    IEnumerator waits()
    {
        for (;;) {
            if (audio_async_end >= audio_async_num)
            {
                writeHeader();
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
                Debug.Log("Wait"+(audio_async_num - audio_async_end).ToString());
            }
        }
    }
    /// <summary>
    /// Unity passes each buffer of interleaved samples here on the audio thread; buffers arriving
    /// after the flag clears are dropped.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (!m_isRecording)
        {
            return;
        }
        convertAndWrite_async(data);
    }

    void startWriting(string name)
    {
        // FileMode.Create truncates any existing file of the same name.
        m_stream = new FileStream(name, FileMode.Create);
        byte emptyByte = new byte();

        // Writes 44 zero bytes so that samples start at offset 44 and writeHeader can overwrite
        // the header in place.
        for (int i = 0; i < m_headerSize; i++)
        { 
            m_stream.WriteByte(emptyByte);
        }
    }

    void convertAndWrite(float[] dataSource)
    {
        // Synchronous variant that converts and writes on the calling thread; the finally
        // increments audio_async_end even when the stream cannot be written, so the two counters
        // stay paired.
        audio_async_num+=1;
        Int16[] intData = new Int16[dataSource.Length];
        //bytesData array is twice the size of
        //dataSource array because a float converted in Int16 is 2 bytes.

        Byte[] bytesData = new Byte[dataSource.Length * 2];

        int maxValue = 32767;
        
        
        for (int i = 0; i < dataSource.Length; i++)
        {
            // Scales -1..1 floats to 16-bit PCM: 0.5 × 32767 = 16383.5, and the cast truncates it
            // to 16383. Samples beyond ±1 are not clamped before the cast.
            intData[i] = (Int16) (dataSource[i] * maxValue);
            Byte[] byteArr = new Byte[2];
            byteArr = BitConverter.GetBytes(intData[i]);
            // Each sample takes two bytes, in the machine's byte order, at offset i × 2.
            byteArr.CopyTo(bytesData, i * 2);
        }
        try
        {
            if (m_stream.CanWrite)
            {
                m_stream.Write(bytesData, 0, bytesData.Length);
            }
            else
            {
                Debug.Log("m_stream is Can not Writing");
                return;
            }
        }
        finally
        {
            audio_async_end+=1;
        }
    }
    async void convertAndWrite_async(float[] dataSource)
    {
        // Runs on the audio thread; the conversion happens here, while the file write is queued as
        // a task.
        audio_async_num += 1;
        Int16[] intData = new Int16[dataSource.Length];
        //bytesData array is twice the size of
        //dataSource array because a float converted in Int16 is 2 bytes.

        Byte[] bytesData = new Byte[dataSource.Length * 2];

        //set instantly maxValue to 32767.

        int maxValue = 32767;
        // Same scaling as convertAndWrite: each float becomes an Int16 and then two bytes.
        for (int i = 0; i < dataSource.Length; i++)
        {
            intData[i] = (Int16) (dataSource[i] * maxValue);
            Byte[] byteArr = new Byte[2];
            byteArr = BitConverter.GetBytes(intData[i]);
            byteArr.CopyTo(bytesData, i * 2);
        }
        // Each block is written after the one before it, so blocks reach the stream one at a time
        // and in order.
        FileStream stream = m_stream;
        // ContinueWith without options runs even if the previous write faulted, so one failed
        // block does not stop later ones; the local copy pins this write to the stream that was
        // open when the block arrived.
        audio_write = audio_write.ContinueWith(t => stream.Write(bytesData, 0, bytesData.Length));
        await audio_write;
        // Counted only after this block's write completes, so audio_async_end trails
        // audio_async_num while writes are pending.
        audio_async_end += 1;
    }
    void writeHeader()
    {
        // Rewinds over the placeholder bytes; overwriting them does not change Length, so both
        // size fields below come from the final data length.
        m_stream.Seek(0, SeekOrigin.Begin);

        byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        m_stream.Write(riff, 0, 4);
        // Example: one second of audio is 176400 data bytes, so Length is 176444 and this field is
        // 176436. GetBytes(long) yields eight bytes, and only the first four are written.
        byte[] chunkSize = BitConverter.GetBytes(m_stream.Length - 8);
        m_stream.Write(chunkSize, 0, 4);
        byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        m_stream.Write(wave, 0, 4);
        byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        m_stream.Write(fmt, 0, 4);
        // 16 is the size of the PCM fmt body that follows: 2 + 2 + 4 + 4 + 2 + 2 bytes.
        byte[] subChunk1 = BitConverter.GetBytes(16);
        m_stream.Write(subChunk1, 0, 4);
        UInt16 audioFormat = 1;

        // This value is the channel count, 2 for stereo; the format field written
        // below is 1, meaning PCM.
        UInt16 channelCount = 2;
        byte[] audioFormatBytes = BitConverter.GetBytes(audioFormat);
        m_stream.Write(audioFormatBytes, 0, 2);
        byte[] numChannels = BitConverter.GetBytes(channelCount);
        m_stream.Write(numChannels, 0, 2);
        byte[] sampleRate = BitConverter.GetBytes(this.m_outputRate);
        sampleRate = new byte[] { 68, 172, 0, 0 };
        m_stream.Write(sampleRate, 0, 4);
        // Bytes per second: 44100 × 2 channels × 2 bytes = 176400.
        byte[] byteRate = BitConverter.GetBytes(this.m_outputRate * 2 * 2);
        m_stream.Write(byteRate, 0, 4);
        // Bytes per sample frame: 2 channels × 2 bytes.
        UInt16 blockAlign = 4;
        byte[] blockAlignBytes = BitConverter.GetBytes(blockAlign);
        m_stream.Write(blockAlignBytes, 0, 2);
        byte[] bitPerSample = BitConverter.GetBytes((UInt16)16);
        m_stream.Write(bitPerSample, 0, 2);

        byte[] dataString = System.Text.Encoding.UTF8.GetBytes("data");
        m_stream.Write(dataString, 0, 4);
        // The data chunk size is everything after the 44-byte header, for example 176444 − 44 =
        // 176400.
        byte[] subChunk2 = BitConverter.GetBytes(m_stream.Length - m_headerSize);
        m_stream.Write(subChunk2, 0, 4);
        // After this, m_stream is closed and must not be written until startWriting opens a new
        // one.
        m_stream.Flush();
        m_stream.Close();
        m_stream.Dispose();
        // Logs each header field byte by byte.
        foreach (byte v in riff){
            Debug.Log($"RIFF : {v}");
        }
        foreach (byte v in chunkSize){
            Debug.Log($"chunksize : {v}");
        }
        foreach (byte v in wave){
            Debug.Log($"wave : {v}");
        }
        foreach (byte v in fmt){
            Debug.Log($"fmt : {v}");
        }
        foreach (byte v in subChunk1){
            Debug.Log($"subChunk1 : {v}");
        }
        foreach (byte v in audioFormatBytes){
            Debug.Log($"audioFormat : {v}");
        }
        foreach (byte v in numChannels){
            Debug.Log($"numChannels : {v}");
        }
        foreach (byte v in sampleRate){
            Debug.Log($"sampleRate : {v}");
        }
        foreach (byte v in byteRate){
            Debug.Log($"byteRate : {v}");
        }
        foreach (byte v in blockAlignBytes){
            Debug.Log($"blockAlign : {v}");
        }
        foreach (byte v in bitPerSample){
            Debug.Log($"bitPerSample : {v}");
        }
        foreach (byte v in dataString){
            Debug.Log($"dataString : {v}");
        }
        foreach (byte v in subChunk2){
            Debug.Log($"subChunk2 : {v}");
        }
        // Finalizing the audio is what triggers the video step: WaitCallback stops capture and
        // runs the encode once all frames are saved.
        StartCoroutine(WaitCallback());
    }
    
    // スクリーンショットを撮るコルーチン。
    IEnumerator StartScreenShot()
    {
        // _camera is used only by CaptureScreenShot_RenderTexture; this loop captures the whole
        // desktop.
        _camera = Camera.main;
        var fps_wait = 1/fps;
        // Frames are saved in the date folder beside recTest.wav.
        string path =  @".\YOUR_RECORD\" + date + @"\";
        while (true)
        {
            // Each capture gets the current frame_num as its frame index before the increment, so PNG
            // names run 00000, 00001, and so on.
            TakeScreenShotAsync(frame_num, path, CorutineCallback);
            System.Threading.Interlocked.Increment(ref frame_num);
            yield return new WaitForSeconds(fps_wait);
        }
    }

    /// <summary>
    /// Capture and PNG encoding run on a thread-pool thread. As an async void method, no caller
    /// waits on it, so completion is reported only through the callback.
    /// </summary>
    async void TakeScreenShotAsync(int num, string path, UnityAction<int> callback)
    {
        path = path + $"{num:00000}" + @".png";
        await Task.Run(() =>
        {
            Image img = CaptureDesktop();
            img.Save(path, ImageFormat.Png);
            // Spins until the saved file is visible before reporting it, so callback_num counts
            // only frames that exist on disk.
            do
            {
            } while (!File.Exists(path));
            // The callback runs on the worker thread, which is why CorutineCallback uses
            // Interlocked.
            callback(num);
            img.Dispose();
        }).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Main-thread variant: it captures and saves synchronously, then yields one frame at a time
    /// until the file exists before calling back.
    /// </summary>
    IEnumerator TakeScreenShot(int num, string path, UnityAction<int> callback)
    {
        path = path + $"{num:00000}" + @".png";
        CaptureDesktop().Save(path, ImageFormat.Png);
        while (true)
        {
            if (File.Exists(path)) break;
            yield return null;
        } 
        callback(num);
    }
    
    void CaptureScreenShot_RenderTexture(string filePath)
    {
        // Renders the camera once into an off-screen texture with a 24-bit depth buffer, then
        // restores the camera's previous target so normal rendering continues.
        var renderTexture = new RenderTexture(_camera.pixelWidth, _camera.pixelHeight, 24);
        var prevTargetTexture = _camera.targetTexture;
        _camera.targetTexture = renderTexture;
        _camera.Render();
        _camera.targetTexture = prevTargetTexture;

        // ReadPixels reads from the active render texture, so that texture must be set before the
        // read.
        RenderTexture.active = renderTexture;

        Texture2D screenShot = new Texture2D(_camera.pixelWidth, _camera.pixelHeight, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, screenShot.width, screenShot.height), 0, 0);
        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToPNG();

        Destroy(screenShot);
        
        System.IO.File.WriteAllBytes(filePath, bytes);
    }
    
    
    //指定したウィンドウをPNGにして保存する
    void CaptureScreenShot_CopyWindow(string filePath) {
        //アクティブになったウィンドウのデバイスコンテキストを取得
        IntPtr hWnd = GetForegroundWindow();
        // Copies the foreground window's pixels into a bitmap sized to its window rectangle, using
        // BitBlt between the two device contexts.
        IntPtr hdcSrc = GetWindowDC(hWnd);
       
        //アクティブになったウィンドウの大きさを取得
        RECT_1 winRect = new RECT_1();
        GetWindowRect(hWnd, ref winRect);

        //ウィンドウと同じ大きさのBitmapを作成
        Bitmap bmp = new Bitmap(winRect.right - winRect.left, winRect.bottom - winRect.top);
        Graphics gs = Graphics.FromImage(bmp);

        //Bitmapに画像をコピーする
        IntPtr hdc = gs.GetHdc();
        BitBlt(hdc, 0, 0, bmp.Width, bmp.Height, hdcSrc, 0, 0, SRCCOPY);
        gs.ReleaseHdc(hdc);

        //後かたずけ
        gs.Dispose();
        // The window DC from GetWindowDC is released here; the Graphics HDC was released before
        // Dispose.
        ReleaseDC(hWnd, hdcSrc);
    }
    #region スクショ関係
    /// <summary>
    /// 現在のデスクトップの画像を取得
    /// </summary>
    /// <returns>デスクトップのスクリーンショットのImageオブジェクト</returns>
    public static System.Drawing.Image CaptureDesktop()
    {
        return CaptureWindow(GetDesktopWindow());
    }
    
    /// <summary>
    /// 現在アクティブなウィンドウの画像を取得
    /// </summary>
    /// <returns>アクティブなウィンドウのスクリーンショットのImageオブジェクト</returns>
    public static System.Drawing.Bitmap CaptureActiveWindow()
    {
        return CaptureWindow(GetForegroundWindow());
    }
    public static System.Drawing.Bitmap CaptureWindow(IntPtr handle)
    {
        Rect_2 r = new Rect_2();
        // GetWindowRect fills screen coordinates, so bounds gives both the window's size and its
        // position on screen.
        GetWindowRect(handle, ref r);

        Rectangle bounds = new Rectangle(r.Left, r.Top, r.Right - r.Left, r.Bottom - r.Top);

        Bitmap result = new Bitmap(bounds.Width, bounds.Height);

        using (Graphics g = Graphics.FromImage(result))
        {
            // Copies that screen area to the bitmap's origin; the caller owns the returned bitmap
            // and disposes it, as TakeScreenShotAsync does.
            g.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
        }

        return result;
    }
    #endregion
    //これはスクリーンショットを制作したときの値を撮るために使用しています。
    //↑の説明の通りenumeratorで返している為、これがないと同期する前にファイルを投げてしまい、
    //転送ができるファイルが消えたりしておかしなことになるのでこの処理を入れています。
    private void CorutineCallback(int frame)
    {
        // Runs on thread-pool threads, hence the atomic increment.
        Interlocked.Increment(ref callback_num);
    }
    
    IEnumerator WaitCallback()
    {
        // Stopping capture first fixes frame_num, so frame_num - 1 is the last frame index that was requested.
        StopCoroutine(screenshot_corutine);
        
        for (;; )
        {
            Debug.Log(("collback_num:"+callback_num.ToString())+ (" num:" + (frame_num - 1).ToString()));
            // Waits until every requested frame has called back (they finish out of order) before
            // encoding begins.
            if (callback_num == frame_num )
            {
                // Frame counting and the frame copy finish before the converter starts; the
                // converter is async void and is not awaited.
                yield return CountScreenShotData();
                Weltalix_Converter();
                break;
            }
            else
            {
                yield return null;
            }
        }
    }
    
    IEnumerator CountScreenShotData()
    {
        DirectoryInfo di = new DirectoryInfo(@".\YOUR_RECORD\" + date);
        countphoto = 0;
        // The folder holds the PNGs plus recTest.wav, which is why one is subtracted below.
        foreach(FileInfo f in di.EnumerateFiles())
        {
            countphoto++;
        }
        // 1つ多く数えちゃっているのでカウントをマイナスしている。
        countphoto--;
        // Copies frame 00002; with fewer than three frames the source file does not exist and
        // File.Copy throws.
        CopyOneScreenShot(2);
        
        yield return null;
    }
    
    //次にフォルダ検知
    void imagePathCheck()
    {
        //上の二桁のフォルダチェック
        var path = @".\YOUR_RECORD\";
        // Both paths are relative to the current directory, the same root used for the WAV, the
        // PNGs and the MP4.
        if (System.IO.Directory.Exists(path))
        {
            Debug.Log( "The path exists" );
        }else{
            
            System.IO.Directory.CreateDirectory(path);  
            Debug.Log($"CreateFolder: {path}");
        }

        //下の数字が指している日時のフォルダがないかチェック
        path = @".\YOUR_RECORD\"+date+"\\";
        if (System.IO.Directory.Exists(path))
        {
            Debug.Log( "The path exists" );
        }else{
            
            System.IO.Directory.CreateDirectory(path);  
            Debug.Log($"CreateFolder: {path}");
        }
    }

    void ProcessErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
        MonoBehaviour.print("process_ErrorDataReceived");
    }

    void ProcessOutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        MonoBehaviour.print("ProcessOutputDataReceived");
    }

    /// <summary>
    /// Disposes the process that raised Exited.
    /// </summary>
    void ProcessExited(object sender, EventArgs e)
    {
        ((Process)sender).Dispose();
        MonoBehaviour.print("ProcessExited");
        Debug.Log("ProcessEnd");
        
    }

    public async void Weltalix_Converter()
    {
        var deletepath = @".\YOUR_RECORD\" + date;
        var path = @".\YOUR_RECORD\" + date + @"\";
        Debug.Log($"path" + path);
        string ffmpegExePath = Application.streamingAssetsPath + @"\ffmpeg\ffmpeg.exe";
        Debug.Log("Converter");
        Debug.Log($"Count_framerate" + countphoto.ToString());
        var total_time = 0f;
        // The frame rate makes the frames span the session: 900 frames over a gametime of 30 gives
        // 30.00, formatted to two decimals for both -framerate and -r.
        total_time = FindObjectOfType<_GazeView>().gametime;
        var framerate = countphoto / total_time;
        Debug.Log(total_time);
   
        var option_overwrite = " -y";
        var option_v = " -v error";
        var option_frame = " -framerate " + framerate.ToString("F2");
        var option_format = " -f mp4";
        var option_countpng = " -start_number 1";
        // %05d matches the 00000-style names that TakeScreenShotAsync writes.
        var option_pngpath = " -i \"" + path + "%05d.png\"";
        var option_wavepath = " -i \"" + path + "recTest.wav\"";
        var option_videocodec = " -vcodec libx264";
        var option_soundrate = " -ar 44100";
        var option_ppf = " -pix_fmt yuv420p";
        var option_fremeRate = " -r " + framerate.ToString("F2");
        // The MP4 is written beside the date folder, so deleting that folder afterwards keeps the
        // video.
        var option_output = " \"" + PNC.PathNameConverter(@".\YOUR_RECORD\" + date + @".mp4") + "\"";

        // The output size comes from the resolution passed to StartManager.
        var option_resolution = " " + $"-s {res.x.ToString()}x{res.y.ToString()}";

        // Argument order: overwrite, log level, input rate and start number, PNG input, WAV input,
        // then container, codec, audio rate, output rate, size, pixel format and output path.
        var option = option_overwrite + option_v + option_frame + option_countpng + option_pngpath + option_wavepath +
                     option_format + option_videocodec + option_soundrate +
                     option_fremeRate + option_resolution + option_ppf + option_output;
        

        // Create Process information.
        System.Diagnostics.ProcessStartInfo psInfo = new System.Diagnostics.ProcessStartInfo();
        psInfo.FileName = PNC.PathNameConverter(ffmpegExePath);
        psInfo.Arguments = option;
        psInfo.CreateNoWindow = true;
        psInfo.UseShellExecute = false;

        psInfo.RedirectStandardError = true;
        psInfo.RedirectStandardInput = true;
        psInfo.RedirectStandardOutput = true;

        string full_check = Directory.GetCurrentDirectory();
        
        _canvas.SetActive(true);
        CreateRecord_Flag = true;
        // In milliseconds; TimeOutCount gets 180000 / 1000 = 180 seconds for the on-screen
        // countdown.
        int timeout_value = 180000;
        
        IEnumerator cor = TimeOutCount(timeout_value/1000);
            StartCoroutine(cor);
        // Runs ffmpeg off the main thread so the countdown coroutine keeps animating while this
        // task blocks.
        await Task.Run(() =>
        {
            using (Process Process = new Process())
            using (CancellationTokenSource ctoken = new CancellationTokenSource())
            {
                Process.EnableRaisingEvents = true;
                Process.StartInfo = psInfo;
                Process.StartInfo.CreateNoWindow = true;
                Process.StartInfo.UseShellExecute = false;
                Process.StartInfo.RedirectStandardError = true;
                Process.StartInfo.RedirectStandardInput = true;
                Process.StartInfo.RedirectStandardOutput = true;
                // Both redirected streams are read line by line into the static handlers below.
                Process.ErrorDataReceived += ErroerDataRecived_2;
                Process.OutputDataReceived += DataRecived_2;
                Process.Exited += (o, e) =>
                {
                    print("P_end");
                    // Cancelling releases the WaitOne below; Exited fires only because
                    // EnableRaisingEvents is set.
                    ctoken.Cancel();
                };
                Process.Start();
                Process.BeginErrorReadLine();
                Process.BeginOutputReadLine();
                // Blocks this worker thread until the Exited handler cancels the token.
                ctoken.Token.WaitHandle.WaitOne();
            
                Process.WaitForExit(timeout_value);

                Debug.Log(deletepath);
                try
                {
                    // Removes the frame folder, holding the PNGs and the WAV, recursively; any
                    // failure is only logged.
                    System.IO.Directory.Delete(deletepath, true);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }
        });
        // After the await, the overlay is hidden and the flag cleared.
        StopCoroutine(cor);
        _canvas.SetActive(false);
        CreateRecord_Flag = false;

        // A second attempt, for when the delete inside the task failed or left the folder behind.
        if (System.IO.Directory.Exists(deletepath)){
            try
            {
                System.IO.Directory.Delete(deletepath, true);
            }
            catch(Exception Ex)
            {
                Debug.Log(Ex);
            }
        }
    }

    IEnumerator TimeOutCount(float timeout){
        // Per-channel curves run from white at 0 to yellow at 1; evaluated at time % 1, the label
        // fades from white to yellow once a second, so 2.5 s gives the midpoint.
        AnimationCurve ani_r = new AnimationCurve(new Keyframe(0, white.r),new Keyframe(1,yellow.r));
        AnimationCurve ani_g = new AnimationCurve(new Keyframe(0, white.g),new Keyframe(1,yellow.g));
        AnimationCurve ani_b = new AnimationCurve(new Keyframe(0, white.b),new Keyframe(1,yellow.b)); 
        float time =0f;
        
            for(;;){
            time+=Time.deltaTime;
            // Shows the whole seconds left, for example 180 − 12.4 = 167.6, shown as 168.
            timeout_tmp.text = "Timeout Countdown: "+(timeout - time).ToString("F0");
            recoading_tmp.color = new Color(ani_r.Evaluate(time%1),ani_g.Evaluate(time%1),ani_b.Evaluate(time%1),1);
            
            // Ends on its own at the timeout; Weltalix_Converter also stops it when the encode
            // returns.
            if(time>=timeout){
                break;
            }else{
                yield return null;
            }
        }
    }

    public void CopyOneScreenShot(int num)
    {
        // Example: num 2 copies .\YOUR_RECORD\<date>\00002.png to .\YOUR_RECORD\<date>.png,
        // overwriting any existing copy.
        var path = @".\YOUR_RECORD\" + date + @"\" + $"{num:00000}" + @".png";
        var path_copy = @".\YOUR_RECORD\" + date + @".png";
        File.Copy(path,path_copy,true);
    }
    /// <summary>
    /// Static writer for ffmpeg's output lines; nothing is written while it is null.
    /// </summary>
    private  static StreamWriter sw;


    /// <summary>
    /// Receives stderr and stdout lines on the process's reader threads; the null-conditional skips
    /// the write when sw is null.
    /// </summary>
    private static void ErroerDataRecived_2(object o, DataReceivedEventArgs e)
    {
        sw?.WriteLine(e.Data);
    }
    private static void DataRecived_2(object o, DataReceivedEventArgs e)
    {
        sw?.WriteLine(e.Data);
    }
}
