/*
 * Drives the player with scripted commands (accept the licence, click, press keys, wait) and
 * checks its text output for a played AudioSource and its length in seconds. The first test polls
 * until the helper program's sound plays, then reads the text file it was given; the second starts
 * the web voice server and points the player at its host before running.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The other speech routes through the player: the voice helper program (stubs/VoiceManager) and the web
/// voice (stubs/WebVoice). The syllable sounds are in JobsDTests.</summary>
public class SpeechTests
{
    const string Yes = "click LicenceCanvas/Panel/Yes\nwait 1\n";

    static float Played(string output, string what)
    {
        // Captures the seconds, e.g. "AudioSource X (0.52s)" yields 0.52; a missing match fails
        // with the whole output shown.
        var m = Regex.Match(output, "AudioSource " + what + @" \(([0-9.]+)s\)");
        Assert.True(m.Success, output);
        // Invariant culture makes "0.52" parse the same whatever the machine's locale.
        return float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void TheHelperProgramStartsWithTheSceneAndVoicePlayMakesAndPlaysTheWordsWav()
    {
        using (var p = new Play())
        {
            var o = p.Do(Yes + "click SpeechLibTest/Button\n");
            // Polls up to 300 waits of 0.1 s (about 30 s), appending output until the play line
            // appears.
            for (int n = 0; n < 300 && !o.Contains("SpeechLibTest: Play"); n++) o += p.Do("wait 0.1");
            Assert.True(Played(o, "SpeechLibTest: Play 0") > 0.3);
            Assert.Equal("りんご", File.ReadAllText(p.File("VoiceManager/sample.txt")).Trim());
        }
    }

    [Fact]
    public void KeyDPlaysTheWebVoicesWavOfItsSentence()
    {
        using (var p = new Play())
        using (var server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Play.Repo, "stubs", "WebVoice", "webvoice") + "\" 0")
            { UseShellExecute = false, RedirectStandardOutput = true }))
        {
            // The host is the fourth space-separated word of the server's first output line.
            p.Env["UNITY_WEB_HOST"] = server.StandardOutput.ReadLine().Split(' ')[3];
            // The server is killed even if the run throws.
            try { p.Run(Yes + "key D\nwait 1\n"); }
            finally { server.Kill(); }
            Assert.True(Played(p.After("key D"), "WordVoice: Play tts") > 1);
            Assert.Equal("webvoice: /v1/tts speaker=haruka text=こんにちは、なぞさんです", server.StandardOutput.ReadLine());
        }
    }
}
