/*
 * Speaks text through an external program. Start launches the program once, hidden and with
 * redirected input and output, and keeps it in a static field. Voice_Play writes the word to
 * sample.txt and sends "go" on the program's standard input, and Update then polls for the next
 * numbered WAV file. When that file appears, it is loaded after a short wait and played, and the
 * number moves on. On quit, the WAV folder is deleted and the program is killed.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class SpeechLibTest : MonoBehaviour
{
    public static Process cmdprocess;
    ProcessStartInfo samp;
    int number;
    bool Finalized;
    private static bool Check_wav;
    private static int wav_number;
    private AudioSource audiosource;


    void Awake()
    {
        // Creates the folder that the WAV files are read from; CreateDirectory does nothing if the
        // folder already exists.
        Directory.CreateDirectory(Application.dataPath + "\\..\\VoiceManager\\WAV");
        audiosource = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The static field means a later instance of this component reuses the running process
        // instead of launching another.
        if (cmdprocess == null)
        {
            cmdprocess = new Process();//exeを実行するプロセス
            cmdprocess.StartInfo.FileName = Application.dataPath + "\\..\\VoiceManager\\Voice_WindowsForm.exe";//exeのファイル名
            cmdprocess.EnableRaisingEvents = true;
            cmdprocess.StartInfo.UseShellExecute = false;//起動時にシェルを起動しない
            cmdprocess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            cmdprocess.StartInfo.RedirectStandardOutput = true;
            cmdprocess.StartInfo.RedirectStandardInput = true;
            cmdprocess.StartInfo.CreateNoWindow = true;  //CMDウインドウを表示しない
            cmdprocess.StartInfo.RedirectStandardInput = true;
            cmdprocess.Start();
        }
    }

    /// <summary>
    /// WAVによる処理
    /// </summary>
    /// <param name="word"></param>
    public static void Voice_Play(string word)
    {
        // 書き込みするテキストファイルを生成する
        StreamWriter sw = new StreamWriter(Application.dataPath + "/../VoiceManager/sample.txt", false, System.Text.Encoding.UTF8);

        sw.WriteLine(word);

        //忘れずに!
        sw.Close();

        //情報を入力(再生btnみたいなやつ
        cmdprocess.StandardInput.WriteLine("go");
        // Update looks for a WAV file only while this flag is set.
        Check_wav = true;
    }

    void Update()
    {

        if (Check_wav == true)
        {
            // Files are expected as 0.wav, 1.wav and so on. wav_number advances only after a file
            // has been played, so each request waits for the file numbered after the last one
            // played.
            string path = Application.dataPath + "/../VoiceManager/WAV/" + wav_number.ToString() + ".wav";
            if (File.Exists(path))
            {
                Check_wav = false;
                StartCoroutine(WAV_Download(path));
            }
        }




    }

    private IEnumerator WAV_Download(string path)
    {
        // Waits 0.3 s after the file appears, then loads it through WWW and plays it as a 2D
        // streamed clip.
        yield return new WaitForSeconds(0.3f);
        WWW www = new WWW(path);
        yield return www;
        audiosource.clip = www.GetAudioClip(false, true);
        audiosource.Play();
        wav_number++;

    }

    static IEnumerator test()
    {
        yield return null;
        //情報を入力(再生btnみたいなやつ
        cmdprocess.StandardInput.WriteLine("go");


    }

    private void OnApplicationQuit()
    {
        // Finalized keeps the folder deletion to one run.
        if (!Finalized)
        {
            if (System.IO.Directory.Exists(Application.dataPath + "\\..\\VoiceManager\\WAV"))
            {
                System.IO.Directory.Delete(Application.dataPath + "\\..\\VoiceManager\\WAV", true);
            }

            Finalized = true;
        }

        if (cmdprocess != null)
        {
            cmdprocess.CloseMainWindow();
            cmdprocess.Kill();
            cmdprocess.Dispose();

        }
    }


}
