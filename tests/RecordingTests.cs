/*
 * Plays one board game with video recording on, under a virtual X screen so the recorder has a
 * desktop to capture, and checks the video it leaves. The test steps the player with Do, polling
 * in 0.1 s waits, then inspects the MP4 with ffprobe and ffmpeg through Tool.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Job 30, video recording, through the player under Xvfb (the desktop the recorder captures).</summary>
public class RecordingTests
{
    [Fact]
    public void RecordingOnAGameEndsWithItsVideoWithSoundAndItsStillAndEscTEWaitWhileTheVideoIsMade()
    {
        using (var p = new Play { Xvfb = "480x270" })
        {
            var rec = p.File("YOUR_RECORD");
            // The board game, with a spoken key, ended by the record-stop button; then frames pass until the video is
            // being made (the keys go in then) and until the frame folder is gone.
            var o = p.Do("click LicenceCanvas/Panel/Yes\nclick D2_Canvas/OptionButton\nclick OptionManager/Tabs/Tab2\nclick OptionManager/Audio/Record\n" +
                "click OptionManager/Close\nclick D2_Canvas/Board\nwait 10\nhover BoardCanvas/Button\nswitch\nwait 1.5\nclick KeyCanvas/RecordStopButton\n");
            // Polls at most 600 times, 60 s of game time, until the Converter line shows the video
            // is being made; o gathers every step's output.
            for (int i = 0; i < 600 && !o.Contains("\nConverter\n"); i++) o += p.Do("wait 0.1");
            // Escape, T and E go in while the video is being made; the asserts below require no
            // click sound after them and the game screen still there afterwards.
            p.Do("screen\nkey Escape\nkey T\nkey E\nwait 0.1");
            // Waits, again at most 600 steps, until the frame folder is removed.
            for (int i = 0; i < 600 && Directory.GetDirectories(rec).Any(); i++) p.Do("wait 0.1");
            p.Run("wait 0.5\nscreen");
            Assert.Contains("AudioSource OpenJtalk: Play あ", p.Output);
            Assert.Contains("AudioCreateAndMakeMovie/Canvas/Panel/Timeout: \"Timeout Countdown: ", p.Output);
            Assert.DoesNotContain("PlayOneShot click", p.After("key Escape"));
            Assert.Contains("GazeView/Pause", p.After("wait 0.5"));
            Assert.DoesNotContain("AudioCreateAndMakeMovie/Canvas", p.After("wait 0.5"));
            var mp4 = Directory.GetFiles(rec, "*.mp4").Single();
            Assert.True(File.Exists(Path.ChangeExtension(mp4, ".png")));
            Assert.Empty(Directory.GetDirectories(rec));
            var streams = Tool("ffprobe", "-v error -show_entries stream=codec_type,nb_frames -of csv=p=0 \"" + mp4 + "\"");
            // ffprobe prints one codec,frame-count line per stream; the video stream must hold
            // more than 30 frames.
            Assert.True(int.Parse(Regex.Match(streams, "video,([0-9]+)").Groups[1].Value) > 30, streams);
            Assert.Contains("audio,", streams);
            var volume = Tool("ffmpeg", "-hide_banner -nostats -i \"" + mp4 + "\" -vn -af volumedetect -f null -");
            // The volumedetect peak must exceed -30 dB, so the sound track is not silent.
            Assert.True(float.Parse(Regex.Match(volume, "max_volume: (-?[0-9.]+) dB").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > -30, volume);
        }
    }

    static string Tool(string exe, string args)
    {
        using (var t = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
        {
            // ffmpeg writes its volumedetect report to standard error, so both streams are
            // returned together.
            var o = t.StandardOutput.ReadToEnd() + t.StandardError.ReadToEnd();
            t.WaitForExit();
            return o;
        }
    }
}
