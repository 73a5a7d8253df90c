/*
 * Shows a licence prompt at start unless a file in the streaming assets folder already begins with
 * the line OK, and records the answer in that file. Awake registers both button handlers, then
 * reads only the file's first line: a missing file or any other first line enables LicenceCanvas.
 * Accepting overwrites the file with OK followed by the time, user and machine names and system
 * details, then hides the canvas and plays selectSE. Declining overwrites it with No and calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;            // StreamWriter

using System;

public class LicenceAcseptManager : MonoBehaviour
{
    // licenceを記録するファイル
    const string LicenceAcceptName = "LicenceAccept";
    static string LicencePath = Application.streamingAssetsPath + "\\LicenceAccept.txt";

    [SerializeField] private Canvas LicenceCanvas;
    [SerializeField] private Button Y_Btn;
    [SerializeField] private Button N_Btn;
    [SerializeField] private AudioSource selectSE;

    private void Awake()
    {
        Y_Btn.onClick.AddListener(() =>
        {
            // LicenceAccept.txtを開く場所と名前
            StreamWriter sw = new StreamWriter(LicencePath, false);

            // 書き込む文章
            sw.WriteLine("OK");
            // Local time, written as month/day/year with a 24-hour clock.
            sw.WriteLine("Date:" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            sw.WriteLine("UserName:" + Environment.UserName);
            sw.WriteLine("Host:" + Environment.MachineName);
            sw.WriteLine("OS:" + SystemInfo.operatingSystem);
            sw.WriteLine("CPU:" + SystemInfo.processorType);
            sw.WriteLine("GPU:" + SystemInfo.graphicsDeviceName);
            sw.WriteLine("GPU_API:" + SystemInfo.graphicsDeviceType);
            sw.WriteLine("Memory:" + SystemInfo.systemMemorySize + "MB");
           

            sw.Close();

            LicenceCanvas.enabled = false;
            selectSE.Play();
        });
        N_Btn.onClick.AddListener(() =>
        {
            // LicenceAccept.txtを開く場所と名前
            StreamWriter sw = new StreamWriter(LicencePath, false);

            // 書き込む文章
            sw.WriteLine("No");

            sw.Close();
            Application.Quit();
            selectSE.Play();
        });

        if (File.Exists(LicencePath))
        {
            string firstLine;
            using (StreamReader sr = new StreamReader(LicencePath))
            {
                firstLine = sr.ReadLine();
            }

            // The match is exact and case-sensitive, and an empty file yields a null first line,
            // which also shows the prompt.
            if (firstLine != "OK")
            {
                LicenceCanvas.enabled = true;
            }
            else
            {
                LicenceCanvas.enabled = false;
            }
        }
        else
        {
            LicenceCanvas.enabled = true;
        }
    }
}
