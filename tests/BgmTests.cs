/*
 * Checks that an mp3 placed in the BGM resources folder is replaced, after the player has run, by
 * a wav at 44.1 kHz, 16-bit mono with the same length and the same tone. The test makes the mp3
 * and measures its length with the external ffmpeg and ffprobe tools through Tool, then reads the
 * wav back with NAudio.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using NAudio.Wave;
using Xunit;

/// <summary>BGM per scene: the user's mp3s become wavs at the player's start (NAudio through the msacm32 stand-in).</summary>
public class BgmTests
{
    [Fact]
    public void Mp3InTheBgmFolderBecomesAWavOfTheSameLengthAt44kHz16BitMono()
    {
        using (var p = new Play())
        {
            var mp3 = p.File("YOUR_RESOURCES/BGM/tone.mp3");
            Tool("ffmpeg", "-v error -f lavfi -i sine=frequency=440:duration=1.7 -ac 2 -ar 48000 -c:a libmp3lame -b:a 96k \"" + mp3 + "\"");
            // ffprobe prints the duration as a bare number, so invariant culture keeps the decimal
            // point parsing on any machine locale.
            var seconds = double.Parse(Tool("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + mp3 + "\""), CultureInfo.InvariantCulture);
            var o = p.Run("wait 1\n");
            Assert.DoesNotContain("msacm32", o, StringComparison.OrdinalIgnoreCase);
            Assert.False(File.Exists(mp3));
            using (var wav = new WaveFileReader(p.File("YOUR_RESOURCES/BGM/tone.wav")))
            {
                Assert.Equal(new WaveFormat(44100, 16, 1), wav.WaveFormat);
                // The 0.05 s tolerance is set around the mp3's measured length, not around the 1.7
                // s that was asked of ffmpeg.
                Assert.InRange(wav.TotalTime.TotalSeconds, seconds - 0.05, seconds + 0.05);
                // The tone itself: 440 Hz, counted in rises from below -500 to above 500.
                var b = new byte[wav.Length];
                wav.Read(b, 0, b.Length);
                int rises = 0, s;
                bool low = false;
                // Each 16-bit mono sample takes two bytes. A rise needs a dip below -500 first, so
                // noise near zero is not counted. 440 Hz over 1.7 s gives about 748 rises, and 748
                // / 1.7 is 440.
                for (int i = 0; i < b.Length; i += 2)
                    if ((s = BitConverter.ToInt16(b, i)) < -500) low = true;
                    else if (s > 500 && low) { rises++; low = false; }
                Assert.InRange(rises / 1.7, 430, 450);
            }
        }
    }

    static string Tool(string exe, string args)
    {
        // Standard output is read to the end before WaitForExit, so a full pipe cannot stall the
        // child process. A nonzero exit code fails the test.
        using (var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true }))
        {
            var s = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return s.Trim();
        }
    }
}
