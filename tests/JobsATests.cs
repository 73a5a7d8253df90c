/*
 * Drives the player with newline-separated scripts of clicks, slides, choices, keys, mouse moves,
 * waits and screen dumps, then asserts on the printed output and on the files saved under SaveGame
 * and YOUR_RESOURCES. Open accepts the licence and opens the options screen. Several tests run a
 * second script on the same Play that begins again at the licence screen, which shows that the
 * choices made in the first script were kept. Between cuts the output to the span of one step.
 */
using System;
using System.IO;
using Xunit;

/// <summary>Part A's jobs through the player: the options screen, its settings (kept after a restart),
/// the mute cycle, the gaze trace, the gaze marker and the gaze-mouse smoothing.</summary>
public class JobsATests
{
    /// <summary>
    /// Every script starts here, so the options screen is open before its own steps.
    /// </summary>
    const string Open = "click LicenceCanvas/Panel/Yes\nwait 1\nclick D2_Canvas/OptionButton\n";
    /// <summary>
    /// Prefix of every control path on the options screen as the screen dump prints it.
    /// </summary>
    const string O = "OptionManager/";
    /// <summary>
    /// Suffix the screen dump prints for a selected option. It is appended to a path to assert that
    /// the option is the chosen one.
    /// </summary>
    const string On = ": #F1B914FF";

    /// <summary>What the player printed from one command's first echo to the next echo of another.</summary>
    static string Between(Play p, string from, string to)
    {
        // If the from command was never echoed, IndexOf gives -1 and Math.Max makes the search
        // start at 0, so the whole output is used. Only the first echo of from counts, even when
        // the command runs more than once.
        var s = p.Output.Substring(Math.Max(0, p.Output.IndexOf("> " + from + "\n", StringComparison.Ordinal)));
        int i = s.IndexOf("> " + to + "\n", StringComparison.Ordinal);
        // When no later echo of to is found, everything from the from echo to the end is returned.
        return i < 0 ? s : s.Substring(0, i);
    }

    [Fact]
    public void OptionsOpenShowTheChosenTabAndClose()
    {
        using (var p = new Play())
        {
            // After switching to tab 2, the General colour button lies under the Audio panel. Its
            // click is expected to be reported as blocked instead of acting.
            p.Run(Open + "click OptionManager/Tabs/Tab2\nscreen\nclick OptionManager/General/Color/C0\nclick OptionManager/Close\nwait 0.1\nscreen\n");
            var open = Between(p, "click OptionManager/Tabs/Tab2", "click OptionManager/General/Color/C0");
            Assert.Contains(O + "Tabs/Tab2: #000000FF", open);
            Assert.Contains(O + "Audio/BGM/Slider", open);
            Assert.DoesNotContain(O + "Cards", open);
            Assert.DoesNotContain("D2_Canvas/OptionButton", open);
            Assert.Contains("blocked: OptionManager/General/Color/C0 (covered by OptionManager/Audio)", p.Output);
            // No line of the dump after the close may start with the options path, so the whole
            // screen is gone and not only hidden behind the title.
            Assert.DoesNotContain("\n" + O, p.After("wait 0.1"));
            Assert.Contains("D2_Canvas/OptionButton", p.After("wait 0.1"));
        }
    }

    [Fact]
    public void PanelColourPictureAndWordChoicesAreShownAndKept()
    {
        using (var p = new Play())
        {
            // The first script only makes choices. The second one, started again from the licence,
            // shows what was kept.
            p.Run(Open + "click OptionManager/General/Color/C1\nclick OptionManager/General/Picture/Off\nclick OptionManager/General/Word/Off\n");
            var s = p.Run(Open + "screen\n");
            Assert.Contains(O + "General/Color/C1" + On, s);
            // A colour that is not chosen is drawn white, not in the selection colour.
            Assert.Contains(O + "General/Color/C0: #FFFFFFFF", s);
            Assert.Contains(O + "General/Picture/Off" + On, s);
            Assert.Contains(O + "General/Word/Off" + On, s);
            Assert.Equal("true", File.ReadAllText(p.File("SaveGame/panelimageflag.json")));
        }
    }

    [Fact]
    public void DwellTimeSliderAndKeysImageColourAndNotUse()
    {
        using (var p = new Play())
        {
            // The slider is set to 25 and UpArrow then raises it to 26, as the value=26 assertion
            // shows. The dwell text is the value divided by ten, so 26 reads as 2.6 s.
            p.Run(Open + "slide OptionManager/General/Dwell/Time 25\nclick OptionManager/General/Dwell/NotUse\nclick OptionManager/General/Dwell/Image2\nclick OptionManager/General/Dwell/Color1\nkey UpArrow\nscreen\n");
            var s = p.After("screen");
            Assert.Contains("\"注視時間 : 2.6 s\"", s);
            Assert.Contains(O + "General/Dwell/TimeText: \"2.6 s\"", s);
            Assert.Contains(O + "General/Dwell/NotUse" + On, s);
            // The chosen dwell colour ends up in dwellcolor.json, and the chosen picture Image2 is
            // stored as the bare number 2.
            Assert.Contains("0.6588", File.ReadAllText(p.File("SaveGame/dwellcolor.json")));
            Assert.Equal("2", File.ReadAllText(p.File("SaveGame/dwellimage.json")));
            Assert.Contains(O + "General/Dwell/Time: #FFFFFFFF value=26", p.Run(Open + "screen\n"));
        }
    }

    [Fact]
    public void VolumesMutesMuteCycleAndVoiceSpeed()
    {
        using (var p = new Play())
        {
            // The Voice slider goes to 80, SE is muted and the speed goes to 150. Then the mute
            // button and key B step the mute sprite from 1 to 2.
            p.Run(Open + "click OptionManager/Tabs/Tab2\nslide OptionManager/Audio/Voice/Slider 80\nclick OptionManager/Audio/SE/Mute\nslide OptionManager/Audio/Speed/Slider 150\nclick OptionManager/Close\nclick D2_Canvas/MuteButton\nwait 0.1\nscreen\nkey B\nwait 0.1\nscreen\n");
            Assert.Contains("D2_Canvas/MuteButton: sprite=muteState_Sprite1", p.After("click D2_Canvas/MuteButton"));
            Assert.Contains("D2_Canvas/MuteButton: sprite=muteState_Sprite2", p.After("key B"));
            var s = p.Run(Open + "click OptionManager/Tabs/Tab2\nscreen\n");
            // BGM was never touched and is expected to read 50. The muted SE channel shows the
            // v_images0 icon.
            Assert.Contains(O + "Audio/BGM/Value: \"50\"", s);
            Assert.Contains(O + "Audio/SE/Icon: sprite=v_images0", s);
            Assert.Contains(O + "Audio/Voice/Value: \"80\"", s);
            Assert.Contains(O + "Audio/Speed/Value: \"150\"", s);
        }
    }

    [Fact]
    public void ScreenWidthPanelLengthAndScrollWayAreKept()
    {
        using (var p = new Play())
        {
            // Panel length goes up one step, scrolling is set to Step and the width to 1600. The
            // second script checks the 1600 layout first and then switches to 800.
            p.Run(Open + "click OptionManager/General/Width/PanelLength/Up\nclick OptionManager/General/Width/ScrollWay/Step\nclick OptionManager/General/Width/W1600\n");
            p.Run(Open + "screen\nclick OptionManager/General/Width/W800\nscreen\n");
            var wide = Between(p, "screen", "click OptionManager/General/Width/W800");
            Assert.Contains(O + "General/Width/W1600" + On, wide);
            // At width 1600 the move-canvas Left control is shown and the panel-length controls
            // are hidden. At 800 this is the other way round.
            Assert.Contains("MoveCanvasUI/Left", wide);
            Assert.DoesNotContain(O + "General/Width/PanelLength", wide);
            var s = p.After("click OptionManager/General/Width/W800");
            // The panel-length slider is at 9 after one Up in the first script.
            Assert.Contains(O + "General/Width/PanelLength/Slider: #FFFFFFFF value=9", s);
            Assert.Contains(O + "General/Width/ScrollWay/Step" + On, s);
            Assert.DoesNotContain("MoveCanvasUI/Left", s);
        }
    }

    [Fact]
    public void CardSettingsAndTheBestTimeFromTheRecord()
    {
        using (var p = new Play())
        {
            Directory.CreateDirectory(p.File("YOUR_RECORD"));
            // The record holds a header and three rows: two with 4 cards (12.34 s and 9.50 s) and
            // one with 6 cards (20.00 s).
            File.WriteAllText(p.File("YOUR_RECORD/saveData.csv"), "日時,枚数,タイム,Miss\n01/02 10:00,4,12.34s,1\n01/03 11:00,4,9.50s,0\n01/04 12:00,6,20.00s,2\n");
            p.Run(Open + "click OptionManager/Tabs/Tab1\nwait 0.1\nscreen\nchoose OptionManager/Cards/Record/Count 1\nclick OptionManager/Cards/Grid/XUp\nclick OptionManager/Cards/Karuta/TextOn\nclick OptionManager/Cards/Karuta/RepeatUp\nslide OptionManager/Cards/Karuta/Wait 70\nscreen\nclick OptionManager/Close\nclick D2_Canvas/Shinkei\nchoose D2_Canvas/Shinkei_CPU/Strong 2\nscreen\n");
            // With the default count, the best 4-card time is 9.50 s from 01/03, the lower of the
            // two 4-card rows.
            Assert.Contains("\"9.50 s   (01/03 11:00)\"", Between(p, "wait 0.1", "choose OptionManager/Cards/Record/Count 1"));
            // After the count choice at index 1, the only 6-card row gives 20.00 s. XUp, TextOn,
            // RepeatUp and the Wait slider at 70 show up in the same dump.
            var s = Between(p, "slide OptionManager/Cards/Karuta/Wait 70", "click OptionManager/Close");
            Assert.Contains("\"20.00 s   (01/04 12:00)\"", s);
            Assert.Contains(O + "Cards/Grid/XText: \"3\"", s);
            // Strength index 2 shows the COM3 icon. After the second script it reads COM3 (Lv.3).
            Assert.Contains("D2_Canvas/Shinkei_CPU/Strong/Icon: sprite=COM3", p.After("choose D2_Canvas/Shinkei_CPU/Strong 2"));
            s = p.Run(Open + "click OptionManager/Tabs/Tab1\nscreen\nclick OptionManager/Close\nclick D2_Canvas/Shinkei\nscreen\n");
            Assert.Contains(O + "Cards/Karuta/TextOn" + On, s);
            Assert.Contains(O + "Cards/Karuta/Repeat: \"4\"", s);
            // The karuta wait slider at 70 reads 7.0s, so this value is also divided by ten for
            // display.
            Assert.Contains(O + "Cards/Karuta/WaitText: \"7.0s\"", s);
            Assert.Contains("\"COM3 (Lv.3)\"", p.After("click D2_Canvas/Shinkei"));
        }
    }

    [Fact]
    public void APictureFolderUntickedStaysUnticked()
    {
        using (var p = new Play())
        {
            p.Run(Open + "click OptionManager/General/Pictures/FolderRow/Toggle\nscreen\n");
            // Takes the folder row's label text from the dump, between its opening quote and the
            // next quote. That text names the save file for the folder.
            var row = p.After("screen").Split(new[] { "FolderRow/Label: \"" }, StringSplitOptions.None)[1].Split('"')[0];
            Assert.Equal("false", File.ReadAllText(p.File("SaveGame/" + row + ".json")));
            // In the second script the toggle still reads [off], right above the same folder's
            // label.
            Assert.Contains("FolderRow/Toggle: #FFFFFFFF [off]\n" + O + "General/Pictures/FolderRow/Label: \"" + row, p.Run(Open + "screen\n"));
        }
    }

    [Fact]
    public void GazeTraceFollowsThePointerInItsColourAndFadesAndStaysOnAfterARestart()
    {
        using (var p = new Play())
        {
            // The trace is enabled, TimeDown shows 2s and colour index 4 is chosen. The mouse then
            // moves from (100,100) to (200,100), and a trace point is expected at the midpoint
            // (150,100) in #00FF00FF.
            p.Run(Open + "click OptionManager/Tabs/Tab3\nslide OptionManager/Gaze/Trace/Enable 1\nclick OptionManager/Gaze/Trace/TimeDown\nchoose OptionManager/Gaze/Trace/Color 4\nwait 1\nmouse 100 100\nwait 0.1\nmouse 200 100\nwait 0.1\nscreen\nwait 3\nscreen\n");
            var s = Between(p, "mouse 200 100", "wait 3");
            Assert.Contains(O + "Gaze/Trace/TimeText: \"2s\"", s);
            Assert.Contains(O + "Gaze/Trace/Color/Label: \"Green\"", s);
            Assert.Contains(": #00FF00FF at (150,100)", s);
            // Three seconds later, which is longer than the 2 s trace time, the point at (150,100)
            // is gone.
            Assert.DoesNotContain("at (150,100)", p.After("wait 3"));
            // The colour choice is stored as its index, 4, in GeneralSetting.xml and not as the
            // colour name.
            Assert.Contains("<GazeTraceColor>4</GazeTraceColor>", File.ReadAllText(p.File("YOUR_RESOURCES/Settings/GeneralSetting.xml")));
            p.Run(Open + "click OptionManager/Tabs/Tab3\nscreen\nkey G\nwait 0.1\nscreen\n");
            // The second script finds the trace still ON. Key G turns it OFF.
            Assert.Contains(O + "Gaze/Trace/Enable/Text: \"ON\"", Between(p, "click OptionManager/Tabs/Tab3", "key G"));
            Assert.Contains(O + "Gaze/Trace/Enable/Text: \"OFF\"", p.After("key G"));
        }
    }

    [Fact]
    public void GazeMarkerFollowsTheGazeSizesAndTogglesWithZ()
    {
        using (var p = new Play())
        {
            // The track file gives two gaze positions, one pair per line. The GAZEMOUSE_TRACK
            // variable points the player at that file, so the marker must stand on one of the two
            // positions.
            File.WriteAllText(p.File("track.txt"), "100 100\n300 200\n");
            p.Env["GAZEMOUSE_TRACK"] = "track.txt";
            p.Run(Open + "click OptionManager/Tabs/Tab3\nslide OptionManager/Gaze/Marker/Enable 1\nclick OptionManager/Gaze/Marker/Icon1\nwait 3\nscreen\nkey Z\nscreen\n");
            Assert.Matches(@"GazeDisplay/Icon: sprite=circle_Icon1 #FFFFFFFF at \((100,100|300,200)\)", Between(p, "wait 3", "key Z"));
            // Key Z removes the marker from the screen dump entirely.
            Assert.DoesNotContain("GazeDisplay/Icon", p.After("key Z"));
            Assert.Equal("1", File.ReadAllText(p.File("SaveGame/GazeView_Sprite_Num.json")));
        }
    }

    [Fact]
    public void GazeMouseSmoothingIsSentConfirmedSteppedAndKept()
    {
        using (var p = new Play())
        {
            // The panel's Up is pressed before any value was typed. Then 12 is typed and, after
            // two seconds, shown as the confirmed value.
            p.Run(Open + "click OptionManager/Tabs/Tab3\nclick OptionManager/Gaze/Mouse/Open\nwait 2\nclick OptionManager/Gaze/Mouse/Panel/Up\nscreen\ntype OptionManager/Gaze/Mouse/Panel/Input 12\nwait 2\nscreen\n");
            // Up before any number was saved steps from 0.
            Assert.Contains(O + "Gaze/Mouse/Panel/Value: \"1\"", Between(p, "click OptionManager/Gaze/Mouse/Panel/Up", "type OptionManager/Gaze/Mouse/Panel/Input 12"));
            Assert.Contains(O + "Gaze/Mouse/Panel/Value: \"現在値 : 12\"", p.After("wait 2"));
            // The smoothing value is saved as a JSON string, with quotes, and not as a number.
            Assert.Equal("\"12\"", File.ReadAllText(p.File("SaveGame/SMOOTHINGVALUE.json")));
            // In the second script the saved 12 is shown first. Up, Up, Down step it to 13, and
            // then text without digits is typed.
            p.Run(Open + "click OptionManager/Tabs/Tab3\nclick OptionManager/Gaze/Mouse/Open\nwait 2\nscreen\nclick OptionManager/Gaze/Mouse/Panel/Up\nclick OptionManager/Gaze/Mouse/Panel/Up\nclick OptionManager/Gaze/Mouse/Panel/Down\nwait 2\nscreen\ntype OptionManager/Gaze/Mouse/Panel/Input abc\nwait 1\nscreen\n");
            Assert.Contains(O + "Gaze/Mouse/Panel/Value: \"現在値 : 12\"", Between(p, "wait 2", "click OptionManager/Gaze/Mouse/Panel/Up"));
            Assert.Contains(O + "Gaze/Mouse/Panel/Value: \"13\"", p.After("wait 2"));
            // A field without digits sends the saved value, which is confirmed.
            Assert.Contains(O + "Gaze/Mouse/Panel/Value: \"現在値 : 13\"", p.After("type OptionManager/Gaze/Mouse/Panel/Input abc"));
        }
    }
}
