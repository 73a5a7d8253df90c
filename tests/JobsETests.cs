using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Part E's jobs through the player: layout editor, camera edge panels, scan mode, free move.</summary>
public class JobsETests
{
    const string Yes = "click LicenceCanvas/Panel/Yes\nwait 1\n";
    const string G = "OptionManager/General/Layout/Kana/Grid46/";

    static string[] Screens(string output) { return output.Split(new[] { "> screen\n" }, System.StringSplitOptions.None); }

    [Fact]
    public void LayoutEditorHidesKeysColumnsAndRowsRestoresAllAndMirrorsForTheOtherHand()
    {
        using (var p = new Play())
        {
            var s = Screens(p.Run(Yes + "click D2_Canvas/OptionButton\nclick " + G + "Keys/Key\nclick " + G + "Columns/Column\nscreen\n"
                + "click " + G + "Rows/Row\nscreen\nclick " + G + "Restore\nscreen\n"
                + "click OptionManager/General/Layout/Kana/Grid50/Columns/Column_S\nclick OptionManager/General/Hand/Left\nwait 0.1\nscreen\n"));
            Assert.Contains(G + "Keys/Key: #FFFFFF33 at (-3,3)", s[1]);
            Assert.Contains(G + "Keys/Key: #FFFFFFFF at (209,-20)", s[1]);
            Assert.Contains(G + "Keys/Key: #FFFFFF33 at (209,-20)", s[2]);
            Assert.DoesNotContain(G + "Keys/Key: #FFFFFF33", s[3]);
            Assert.Contains(G + "Keys/Key/Text: \"あ\" #FFFFFFFF at (0,-20)", s[4]);
            Assert.Equal("[0,1,2,3,4]", File.ReadAllText(p.File("SaveGame/layouts.json")));
        }
    }

    [Fact]
    public void EdgePanelsSlideTheViewByDwellOrSwitchBasePositionsHideAPanelAndLookAroundGlides()
    {
        using (var p = new Play())
        {
            var o = p.Run(Yes + "click D2_Canvas/OptionButton\nclick OptionManager/General/Layout/FourMove/B0\nclick OptionManager/Close\n"
                + "click D2_Canvas/Board\nwait 20\nscreen\nhover FreeMoveCanvas/Left\nwait 3.5\nleave FreeMoveCanvas/Left\nscreen\n"
                // Look around on the side page: right, then left past its centre.
                + "click FreeMoveCanvas/LookAround\nmouse 1800 540\nwait 1.2\nscreen\nmouse 100 540\nwait 1.2\nscreen\nclick FreeMoveCanvas/LookAround\n"
                // The press falls on a frame of two fixed steps.
                + "hover FreeMoveCanvas/Right\nwait 0.02\nswitch\nwait 1\nscreen\n"
                // Look around a moment on the lower page, then start again from the title: the upper page is a page up.
                + "hover FreeMoveCanvas/Under\nswitch\nwait 1\nleave FreeMoveCanvas/Under\nclick FreeMoveCanvas/LookAround\nwait 0.1\nclick FreeMoveCanvas/LookAround\n"
                + "key T\nwait 1\nclick D2_Canvas/Board\nwait 20\nhover FreeMoveCanvas/Top\nswitch\nwait 1\nleave FreeMoveCanvas/Top\nscreen\n"
                // Look up from the upper page, then a glance down-left cut short; back down, to the left page, and look around there again.
                + "mouse 960 100\nclick FreeMoveCanvas/LookAround\nwait 0.1\nmouse 960 1000\nwait 1.2\nscreen\nmouse 100 100\nwait 0.1\nclick FreeMoveCanvas/LookAround\n"
                + "hover FreeMoveCanvas/Under\nswitch\nwait 1\nhover FreeMoveCanvas/Left\nswitch\nwait 1\nleave FreeMoveCanvas/Left\n"
                + "mouse 960 540\nclick FreeMoveCanvas/LookAround\nwait 0.1\nscreen\n");
            var s = Screens(o);
            Assert.Equal("\"0,1,1,1,1\"", File.ReadAllText(p.File("SaveGame/freemovebar.json")));
            Assert.DoesNotContain("FreeMoveCanvas/Right:", s[1]);
            Assert.Contains("FreeMoveCanvas/Right/Text: \"→\\n　50音\\n　→\"", s[2]);
            Assert.Contains("FreeMoveCanvas/Right:", s[2]);
            Assert.Contains("view: Main Camera at (-18.50,0.00)", s[2]);
            Assert.Contains("view: Main Camera at (-17.50,0.00)", s[3]);
            Assert.Contains("view: Main Camera at (-19.50,0.00)", s[4]);
            Assert.Contains("FreeMoveCanvas/Left/Text: \"←\\n　拗音\\n　←\"", s[5]);
            Assert.DoesNotContain("FreeMoveCanvas/Right:", s[5]);
            Assert.Contains("view: Main Camera at (0.00,10.40)", s[6]);
            Assert.Contains("FreeMoveCanvas/Under/Text: \"↓　50音　↓\"", s[6]);
            Assert.Contains("view: Main Camera at (0.00,10.50)", s[7]);
            Assert.Contains("view: Main Camera at (-18.50,0.00)", s[8]);
        }
    }

    [Fact]
    public void ScanModeLightsRowsThenKeysAndASwitchPressPicksTheLitKey()
    {
        using (var p = new Play())
        {
            var s = Screens(p.Run(Yes + "click D2_Canvas/OptionButton\nclick OptionManager/General/Dwell/Image3\nclick OptionManager/Close\n"
                + "click D2_Canvas/Board\nwait 20\nscreen\n"
                // The gaze passes over every key of the main page and leaves it: the keys go on scanning.
                + string.Concat(Enumerable.Range(0, 46).Select(i => "hover BoardCanvas/Button#" + i + "\n")) + "hover BoardCanvas/Background\n"
                + "switch\nwait 1\nswitch\nscreen\nwait 1.5\nscreen\n"
                // A press resumes the scan; the next comes before the first row is lit again.
                + "switch\nwait 0.8\nswitch\nwait 2\nscreen\n"));
            Assert.True(Regex.Matches(s[1], "BoardCanvas/Button: .*#FFF700FF").Count >= 3);
            var lit = Regex.Matches(s[2], "BoardCanvas/Button: .*#FFF700FF.*\n.*/Text: \"(.+)\"");
            Assert.Single(lit);
            Assert.Contains("TextLine/Text: \"" + lit[0].Groups[1].Value + "■\"", s[3]);
            Assert.True(Regex.Matches(s[4], "BoardCanvas/Button: .*#FFF700FF").Count >= 3);
        }
    }

    [Fact]
    public void Width1600ShowsTheFreeMoveBarWhoseEdgeGlidesTheViewToItsLimit()
    {
        using (var p = new Play())
        {
            var s = Screens(p.Run(Yes + "click D2_Canvas/OptionButton\nclick OptionManager/General/Width/W1600\nscreen\nclick OptionManager/Close\n"
                + "click D2_Canvas/Board\nwait 20\nhover MoveCanvasUI/Right\nmouse 1900 540\nwait 14\nscreen\n"
                // Step by switch alone, with no dwell: the press falls on a frame of two fixed steps.
                + "key T\nwait 1\nclick D2_Canvas/OptionButton\nclick OptionManager/General/Width/W800\nclick OptionManager/General/Width/ScrollWay/Step\n"
                + "click OptionManager/General/Width/W1600\nclick OptionManager/General/Dwell/NotUse\nclick OptionManager/Close\n"
                + "click D2_Canvas/Board\nwait 20\nhover MoveCanvasUI/Left\nswitch\nwait 1\nscreen\n"));
            Assert.Contains("OptionManager/General/Width/TitleMovePanel/Right:", s[1]);
            Assert.Contains("MoveCanvasUI/Right/Arrow:", s[1]);
            Assert.Contains("MoveCanvasUI/Left/Arrow:", s[2]);
            Assert.DoesNotContain("MoveCanvasUI/Right/Arrow:", s[2]);
            Assert.DoesNotContain("FreeMoveCanvas", s[2]);
            // One step of 8 to the left (the step eases to within a few hundredths).
            Assert.Matches(@"view: Main Camera at \(-(7\.9\d|8\.00),0\.00\)", s[3]);
        }
    }
}
