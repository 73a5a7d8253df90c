using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Part B's jobs through the player: the 50-sound board and its text line, the switch feedback sound.</summary>
public class JobsBTests
{
    const string Board = "click LicenceCanvas/Panel/Yes\nclick D2_Canvas/Board\nwait 15\n";
    const string Line = "TitleManager/canvas_isdn/TextLine/Text: ";

    static string[] Lines(string output)
    {
        return Regex.Matches(output, Regex.Escape(Line) + "\"(.*?)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void DwellOrClickOnKeysSpeaksAndTypesEditKeysAndLineButtonsEdit()
    {
        using (var p = new Play())
        {
            // Speak before any edit, and clear with the cursor at the start of the line.
            var o = p.Run(Board + "click TitleManager/canvas_isdn/Speak\nhover BoardCanvas/Button\nwait 4\nhover BoardCanvas/Button_I\nwait 4\nhover BoardCanvas/Background\nscreen\n" +
                "click TitleManager/canvas_isdn/Left\nscreen\nclick BoardCanvas/Button_I\nwait 1\nclick TitleManager/canvas_isdn/Right\nscreen\n" +
                "click TitleManager/canvas_isdn/Speak\nclick TitleManager/canvas_isdn/Left\nclick TitleManager/canvas_isdn/Reset\nwait 1\nscreen\nclick TitleManager/canvas_isdn/Speak\n" +
                // Back to the title with the line empty, and the board again: its empty line speaks.
                "key T\nwait 1\nclick D2_Canvas/Board\nwait 15\nclick TitleManager/canvas_isdn/Speak\nscreen\n");
            Assert.Matches("OpenJtalk: Play あ.*\n(.*\n)*.*OpenJtalk: Play そくおん", o);
            Assert.Equal(new[] { "あっ■", "あ■っ", "っ■", "■", "■" }, Lines(o));
            var spoken = Regex.Matches(o, "> click TitleManager/canvas_isdn/Speak\nAudioSource OpenJtalk: Play (.*) \\(").Cast<Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "", "っ", "", "" }, spoken);
            // Every key of the board shows its picture.
            Assert.Equal(143, Regex.Matches(o.Split(new[] { "> screen\n" }, System.StringSplitOptions.None)[1], "^BoardCanvas/Button/Image: sprite=", RegexOptions.Multiline).Count);
        }
    }

    [Fact]
    public void SwitchOnAHoveredKeyPlaysTheFeedbackSoundThenPicksIt()
    {
        using (var p = new Play())
        {
            // The pictures are kept in a sub-folder: every key still shows a picture, None.png.
            var sample = p.File("YOUR_RESOURCES/Sample");
            Directory.CreateDirectory(sample + "/Sub");
            foreach (var f in Directory.GetFiles(sample)) File.Move(f, sample + "/Sub/" + Path.GetFileName(f));
            var o = p.Run(Board + "hover BoardCanvas/Button\nswitch\nwait 1\nscreen\n");
            Assert.Contains("AudioSource FeedBack_SE: PlayOneShot feedback", p.After("switch"));
            Assert.Equal(new[] { "あ■" }, Lines(o));
            Assert.Equal(143, Regex.Matches(o, "^BoardCanvas/Button/Image: sprite=", RegexOptions.Multiline).Count);
        }
    }

    [Fact]
    public void NoPictureStandsOnTwoKeysAtOnce()
    {
        using (var p = new Play())
        {
            // Words under a one- and a two-kana initial (じゃがいも under じ and じゃ) are two words by the
            // code's rule and may stand twice; every other picture must stand on one key only.
            foreach (var f in Directory.GetFiles(p.File("YOUR_RESOURCES/Sample")).Where(f => "ゃゅょ".Contains(Path.GetFileName(f)[1])))
                File.Delete(f);
            var paths = Regex.Matches(p.Run(Board), @"^path(.*)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.True(paths.Count > 40);
            Assert.Equal(paths.Count, paths.Distinct().Count());
        }
    }
}
