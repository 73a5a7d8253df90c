using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the voice engine open_jtalk.exe in VoiceEngine/OpenJTalk/ and loads the WAV it writes.
/// Each voice is a folder under VoiceEngine/OpenJTalk/voice/ holding one .htsvoice file.
/// </summary>
public static class OpenJTalkHandler
{
    private static string voice;

    /// <summary>
    /// Makes the voice folder of this name the voice for the next Talk.
    /// </summary>
    public static void VoiceChange(string voice_name)
    {
        voice = voice_name;
    }

    /// <summary>
    /// Synthesizes text at the given speed (1.0 is normal) and waits for the engine, so the clip
    /// is ready when this returns. Returns null when the engine fails.
    /// </summary>
    public static AudioClip Synthesize(string text, float speed)
    {
        string path = Path.GetFullPath(Application.dataPath + "/../VoiceEngine/OpenJTalk/");

        // Until a voice is picked in the list, the list's default is used; when the list has not
        // started yet either, the first voice folder.
        string name = voice;
        if (name == null)
        {
            name = VoiceList.select_voice;
        }
        if (name == null)
        {
            string[] dirs = Directory.GetDirectories(path + "voice");
            Array.Sort(dirs);
            name = Path.GetFileName(dirs[0]);
        }

        string dir = path + "voice/" + name;
        string[] voice_files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.htsvoice") : new string[0];
        if (voice_files.Length == 0)
        {
            UnityEngine.Debug.LogError("No .htsvoice in " + dir);
            return null;
        }
        Array.Sort(voice_files);

        // The text and the WAV are work files beside the engine, overwritten by every Talk.
        string txt = path + "talk.txt";
        string wav = path + "talk.wav";
        File.WriteAllText(txt, text, new UTF8Encoding(false));
        File.Delete(wav);

        using (Process process = new Process())
        {
            process.StartInfo.FileName = path + "open_jtalk.exe";
            process.StartInfo.Arguments = "-x \"" + path + "dic\" -m \"" + voice_files[0] + "\" -r "
                + speed.ToString("F2", CultureInfo.InvariantCulture) + " -ow \"" + wav + "\" \"" + txt + "\"";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            process.WaitForExit();
            if (process.ExitCode != 0 || !File.Exists(wav))
            {
                UnityEngine.Debug.LogError("open_jtalk failed (" + process.ExitCode + "): " + text);
                return null;
            }
        }

        WWW www = new WWW(wav);
        AudioClip clip = www.GetAudioClip(false, false, AudioType.WAV);
        clip.name = text;
        return clip;
    }
}
