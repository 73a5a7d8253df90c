using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Part C's jobs through the player: concentration and karuta, alone and against the computer.</summary>
public class JobsCTests
{
    /// <summary>Licence Yes, a title sub-list and its mode (count chosen), then the start button after loading.</summary>
    static string Start(string list, string mode, int count = 0)
    {
        return "click LicenceCanvas/Panel/Yes\nwait 1\nclick D2_Canvas/" + list + "\nchoose D2_Canvas/" + mode + "/Count " + count +
            "\nclick D2_Canvas/" + mode + "\nwait 10\nclick CountDown_Canvas/CountDownPanel/WaitPanelRejectButton\nwait 7\n";
    }

    /// <summary>Dwells on two cards, looks away while they are judged (for seconds), and looks at the screen.</summary>
    static string Pair(int a, int b, int judged = 15)
    {
        return "hover BoardCanvas/ConcentrationButton" + a + "\nwait 5\nhover BoardCanvas/ConcentrationButton" + b +
            "\nwait 3.5\nhover BoardCanvas/Background\nwait " + judged + "\nscreen\n";
    }

    [Fact]
    public void ConcentrationAloneTakesEveryPairCountsTimeWritesTheRecordAndOpensTheResults()
    {
        using (var p = new Play())
        {
            // The pictures are kept in a sub-folder: the cards and the results show None.png.
            var sample = p.File("YOUR_RESOURCES/Sample");
            Directory.CreateDirectory(sample + "/Sub");
            foreach (var f in Directory.GetFiles(sample)) File.Move(f, sample + "/Sub/" + Path.GetFileName(f));
            // Four cards: one of these six pairings holds both pairs, so the game always ends. The first card, turned
            // by a dwell on its word, takes a key press while it waits for the second.
            var pairs = Pair(0, 1) + Pair(2, 3) + Pair(0, 2) + Pair(1, 3) + Pair(0, 3) + Pair(1, 2);
            // Then a replay from the results, and at that game's end a replay pressed while the heat map's pause is on.
            // The answer peek (A) is shown and hidden in each game.
            var o = p.Run(Start("Shinkei", "Shinkei_OnlyYou") + "key A\nkey A\nhover BoardCanvas/ConcentrationButton0/ButtonText\nwait 5\nkey Space\nwait 2\n" +
                pairs + "wait 5\nclick GazeView/BasePanel/Close\nwait 1\nscreen\n" +
                "click Canvas_4/CLEARPanel/RePlay\nwait 10\nclick CountDown_Canvas/CountDownPanel/WaitPanelRejectButton\nwait 7\nkey A\nwait 0.1\nscreen\nkey A\n" + pairs +
                "wait 5\nclick GazeView/Pause\nwait 1\nclick GazeView/BasePanel/RePlay\nwait 10\nscreen\n");
            var pressed = p.After("key Space");
            Assert.DoesNotContain("一致", pressed.Substring(0, pressed.IndexOf("> hover")));
            Assert.Contains("ConcentrationButton0/ButtonImage: sprite=", o);
            Assert.DoesNotContain("/ButtonImage: #", o);
            Assert.Contains("Content_ex_child/Panel0/Picture: sprite=None", p.After("click GazeView/BasePanel/Close"));
            Assert.DoesNotContain("/Picture: sprite= ", p.After("click GazeView/BasePanel/Close"));
            Assert.DoesNotContain("DirectoryNotFoundException", o);
            Assert.Contains("ConcentrationButton3/ButtonText", o);
            Assert.DoesNotContain("ConcentrationButton4", o);
            Assert.Contains("AudioSource OpenJtalk: Play", o);
            Assert.Contains("ConcentrationUI_Canvas/Score: \"SCORE : 2\"", o);
            Assert.Matches("ConcentrationUI_Canvas/Time: \"[1-9]", o);
            Assert.Contains("Canvas_4/CLEARPanel/Score_Text: \"とくてん : 2\"", p.After("click GazeView/BasePanel/Close"));
            var rows = File.ReadAllLines(p.File("YOUR_RECORD/saveData.csv"));
            Assert.Equal("日時,枚数,タイム,Miss", rows[0].TrimStart('\uFEFF'));
            Assert.Matches(@",4,\d+[.,]\d\ds,\d$", rows[1]);
            var peek = p.After("wait 0.1");
            Assert.Contains("ConcentrationButton3/ButtonText", peek.Substring(0, peek.IndexOf("> key A")));
            Assert.DoesNotContain("/ButtonHide", peek.Substring(0, peek.IndexOf("> key A")));
            var paused = p.After("click GazeView/BasePanel/RePlay");
            Assert.Contains("CountDown_Canvas/CountDownPanel/WaitPanelRejectButton:", paused);
            Assert.Contains("GazeView/Pause: sprite=pause", paused);
        }
    }

    [Fact]
    public void ConcentrationAgainstTheComputerPassesTheTurnAndTheComputersHandFlips()
    {
        using (var p = new Play())
        {
            // 24 cards: a blind pair is a miss (the turn passes) but for 1 in 23; two tries.
            // The screens fall in the turn banner and the hand's move after either try.
            // The first try's second card is clicked and left under the gaze while the computer plays.
            var o = p.Run(Start("Shinkei", "Shinkei_CPU", 6) + "hover BoardCanvas/ConcentrationButton0\nwait 5\nhover BoardCanvas/ConcentrationButton1\n" +
                "click BoardCanvas/ConcentrationButton1\nwait 9\nscreen\nwait 6\nscreen\nhover BoardCanvas/ConcentrationButton2\nwait 5\nscreen\n" +
                "hover BoardCanvas/ConcentrationButton3\nwait 3.5\nhover BoardCanvas/Background\nwait 12\nscreen\nwait 6\nscreen\n");
            var left = o.Substring(o.IndexOf("> click BoardCanvas/ConcentrationButton1"));
            Assert.DoesNotContain("ConcentrationButton1/ButtonHide: #EEEC96FF", left.Substring(0, left.IndexOf("> hover BoardCanvas/ConcentrationButton2")));
            Assert.Contains("ConcentrationButton23/ButtonText", o);
            Assert.Contains("ConcentrationUI_Canvas/TurnChange/Text: \"相手の番です。\"", o);
            Assert.Matches(@"ConcentrationUI_Canvas/CPU_Hands: #FFFFFFFF at \((?!0,-300\))", o);
            Assert.Contains("ConcentrationUI_Canvas/COMScore: \"COM SCORE : ", o);
            Assert.Contains("ConcentrationUI_Canvas/Score: \"SCORE : ", o);
        }
    }

    [Fact]
    public void KarutaAloneReadsAndShowsTheWordRepeatsItTakesItsCardCountsMissesAndOpensTheResults()
    {
        using (var p = new Play())
        {
            // The pictures' names hold more than their words (りんご_イラスト.png): the results show None.png.
            foreach (var f in Directory.GetFiles(p.File("YOUR_RESOURCES/Sample"))) File.Move(f, f.Replace(".png", "_イラスト.png"));
            var first = p.Do(Start("Karuta", "Karuta_OnlyYou") + "wait 3\nscreen\nwait 10");
            var word = Regex.Match(first, "OpenJtalk: Play (\\S+)").Groups[1].Value;
            var wrong = Regex.Matches(first, "^BoardCanvas/KarutaButton(\\d)/ButtonText: \"(.*)\"", RegexOptions.Multiline).Cast<Match>()
                .First(m => m.Groups[2].Value != word).Groups[1].Value;
            // A switch press picks a wrong card under the gaze at once; once its miss is shown, a dwell picks it again.
            // Then four cards, tried in turn until each question's card is taken.
            var picks = string.Concat(Enumerable.Range(0, 28).Select(i => "hover BoardCanvas/KarutaButton" + i % 4 + "\nwait 8\n"));
            var o = p.Run("click KarutaUI_Canvas/RePeatButton\nhover BoardCanvas/KarutaButton" + wrong + "\nswitch\nwait 8\n" + picks +
                "wait 10\nclick GazeView/BasePanel/Close\nwait 1\nscreen\n");
            var held = p.After("switch");
            held = held.Substring(0, held.IndexOf("> hover"));
            Assert.StartsWith("> switch\n-------------Push_KarutaButton", held);
            Assert.Equal(2, Regex.Matches(held, "Push_KarutaButton").Count);
            Assert.Contains("KarutaUI_Canvas/WordTextLinkPanel_Karuta/SelectedWord: \"" + word + "\"", p.After("wait 3"));
            Assert.StartsWith("> click KarutaUI_Canvas/RePeatButton\nAudioSource OpenJtalk: Play " + word + " ", p.After("click KarutaUI_Canvas/RePeatButton"));
            Assert.Contains("KarutaUI_Canvas/GetPanel_Me/KarutaButton", o);
            var results = p.After("click GazeView/BasePanel/Close");
            Assert.Contains("Canvas_4/CLEARPanel/Score_Text: \"とくてん : 4\"", results);
            int misses = Regex.Matches(o, "Play おてつき!").Count;
            Assert.Contains("Canvas_4/CLEARPanel/Miss_Text: \"お手つき :" + misses + "\"", results);
            Assert.Contains("Content_ex_child/Panel0/Picture: sprite=None", results);
            Assert.DoesNotContain("/Picture: sprite= ", results);
        }
    }

    [Fact]
    public void KarutaAgainstTheComputerTheHandMovesToTheCardsAndTakesThem()
    {
        using (var p = new Play())
        {
            var o = p.Run(Start("Karuta", "Karuta_CPU") + string.Concat(Enumerable.Repeat("wait 15\nscreen\n", 14)));
            Assert.Matches(@"KarutaUI_Canvas/COM_Hand: #FFFFFFFF at \((?!0,-300\))", o);
            Assert.Contains("KarutaUI_Canvas/GetPanel_COM/KarutaButton", o);
            Assert.DoesNotContain("KarutaUI_Canvas/GetPanel_Me/KarutaButton", o);
        }
    }
}
