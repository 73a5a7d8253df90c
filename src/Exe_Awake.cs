/*
 * Starts one gaze helper, kept across scene reloads, and talks to it in lines. Smoothing values go
 * out on its standard input, and a background thread reads its answers from standard output. That
 * thread fills the static gaze coordinates and the last smoothing text, which other code reads
 * without a lock. Sending stops once the process is gone, and quitting closes its input, waits up
 * to one second and then kills it.
 */
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 視線マウス(GazeMouse.exe)を起動し、標準入出力の行でやり取りする。
/// 送る : "SMOOTHING 値"  受ける : "SMOOTHING 値"(反映された値) / "GAZE x y"(視線の画面座標)
/// </summary>
public class Exe_Awake : MonoBehaviour
{
    // 最新の視線座標(画面のピクセル)
    public static float Eyes_X;
    public static float Eyes_Y;

    /// <summary>
    /// 視線マウスが反映したと返してきたスムージング値
    /// </summary>
    public string Smoothing_Data
    {
        get { return smoothing_Data; }
    }

    // Static like the helper itself, so a scene reload keeps the one helper and its answers.
    private static Process gazemouse_process;
    private static string smoothing_Data;

    void Awake()
    {
        // A later Awake, such as after a scene reload, starts neither a second helper nor a second
        // reader.
        if (gazemouse_process != null)
        {
            return;
        }
        gazemouse_process = new Process();//exeを実行するプロセス
        gazemouse_process.StartInfo.FileName = Application.dataPath + "/../GazeMouse/GazeMouse.exe";
        // Redirecting standard input and output requires UseShellExecute to be off.
        gazemouse_process.StartInfo.UseShellExecute = false;
        gazemouse_process.StartInfo.CreateNoWindow = true;
        gazemouse_process.StartInfo.RedirectStandardInput = true;
        gazemouse_process.StartInfo.RedirectStandardOutput = true;
        try
        {
            gazemouse_process.Start();
        }
        catch (System.Exception e)
        {
            // Without the helper the game runs on without gaze.
            Debug.Log("GazeMouse: " + e.Message);
            // Cleared so that sending and quitting skip the helper, and a later Awake tries to
            // start it again.
            gazemouse_process = null;
            return;
        }

        Thread thread = new Thread(new ThreadStart(Read_Method));
        // A background thread that is blocked in ReadLine does not keep the application alive at
        // exit.
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// 視線マウスの出力を1行ずつ読む(別スレッド)
    /// </summary>
    private static void Read_Method()
    {
        System.IO.StreamReader reader = gazemouse_process.StandardOutput;
        string line;
        // ReadLine gives null once the helper closes its output, and that ends the thread.
        while ((line = reader.ReadLine()) != null)
        {
            string[] data = line.Split(' ');
            // "SMOOTHING 0.5" stores "0.5". The text is kept as sent, so "SMOOTHING " stores an
            // empty string.
            if (line.StartsWith("SMOOTHING "))
            {
                smoothing_Data = line.Substring("SMOOTHING ".Length);
            }
            else if (data[0] == "GAZE" && data.Length >= 3)
            {
                float x, y;
                // The invariant culture reads "12.5" on any locale. A line that fails to parse
                // keeps the previous coordinates.
                if (float.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(data[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    Eyes_X = x;
                    Eyes_Y = y;
                }
            }
        }
    }

    /// <summary>
    /// スムージング値(数字、空もある)を視線マウスへ送る
    /// </summary>
    public void Answer_GazeMouse_SmoothingValue(string value)
    {
        if (gazemouse_process == null || gazemouse_process.HasExited)
        {
            return;
        }
        gazemouse_process.StandardInput.WriteLine("SMOOTHING " + value);
    }

    /// <summary>
    /// 入力を閉じると視線マウスは終わる。終わらなければ止める。
    /// </summary>
    private void OnApplicationQuit()
    {
        if (gazemouse_process != null)
        {
            gazemouse_process.StandardInput.Close();
            if (!gazemouse_process.WaitForExit(1000))
            {
                gazemouse_process.Kill();
            }
            gazemouse_process = null;
        }
    }
}
