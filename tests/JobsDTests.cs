/*
 * Covers the word list built from the picture files, the title's sub-lists and its error, the
 * loading, countdown and game music, shiritori chaining, the results pages, the voice choice and
 * the syllable sounds. Tests drive the player through Do, one step at a time with its output
 * returned, or through Run with a whole script, and then read the screen dumps. Keys lists the
 * board's key captions in screen order, and Answer uses that order to pick keys by index until the
 * shiritori answer is right. Several tests change the Sample picture folder first, so the word
 * list is built from known names.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Part D's jobs through the player: word data, title, loading and countdown, shiritori, results,
/// voices and the syllable sounds.</summary>
public class JobsDTests
{
    /// <summary>
    /// Accepts the licence and waits a second, so the title is shown before the test's own steps.
    /// </summary>
    const string Yes = "click LicenceCanvas/Panel/Yes\nwait 1\n";

    /// <summary>Picks keys showing the next kana (hover, click, leave, as the person does) until one is right.</summary>
    static string Answer(Play l)
    {
        // The next kana is read once, from the line that starts with つぎ. The key list is read
        // again after each try, so a board that was dealt again is followed.
        var s = l.Do("screen");
        var key = Regex.Match(s, "つぎ : (.)").Groups[1].Value;
        string o = "";
        // Stops after four tries, or as soon as the se0 sound appears, which the shiritori test
        // ties to a right answer.
        for (int n = 0; n < 4 && !o.Contains("se0"); n++)
        {
            var texts = Keys(s);
            int i = texts.IndexOf(key), last = texts.Count - 1;
            // Hovers the key that shows the kana, then clicks and leaves the last key, the same
            // way the person does it. IndexOf gives the position of the first key with that
            // caption.
            o += l.Do("hover BoardCanvas/Button#" + i + "\nclick BoardCanvas/Button#" + last + "\nleave BoardCanvas/Button#" + last + "\nwait 1");
            s = l.Do("screen");
        }
        // Returns the output of every try followed by the last screen dump, so callers can check
        // both the sounds and the screen.
        return o + s;
    }

    [Fact]
    public void PicturesInTheFolderBecomeWords()
    {
        using (var p = new Play())
        {
            // A picture named with an upper-case extension, and one whose word starts on a kana that is no initial.
            File.Copy(p.File("YOUR_RESOURCES/Sample/りんご.png"), p.File("YOUR_RESOURCES/Sample/ばけつ.PNG"));
            File.Copy(p.File("YOUR_RESOURCES/Sample/りんご.png"), p.File("YOUR_RESOURCES/Sample/ゔぁいおりん.png"));
            var o = p.Run(Yes + "wait 1\nscreen\n");
            Assert.Contains("profile_path::.\\YOUR_RESOURCES\\Sample", o);
            Assert.Contains("Loadりんご:Sample", o);
            Assert.Contains("Loadばけつ:Sample", o);
            // The word count must be between 100 and 199: the regex needs a 1 and then two more
            // digits.
            Assert.Matches("Dic.Values.Count1[0-9][0-9]", o);
            Assert.Matches("Shiritori_Canvas/Panel/NextWord: \"つぎ : .\"", p.After("screen"));
        }
        using (var p = new Play())
        {
            // Five pictures, all of あ: the first shiritori deal, made at the start, still fills the board.
            foreach (var f in Directory.GetFiles(p.File("YOUR_RESOURCES/Sample")).Where(f => !Path.GetFileName(f).StartsWith("あ"))) File.Delete(f);
            File.Copy(p.File("YOUR_RESOURCES/Sample/あめ.png"), p.File("YOUR_RESOURCES/Sample/あお.png"));
            File.Copy(p.File("YOUR_RESOURCES/Sample/あめ.png"), p.File("YOUR_RESOURCES/Sample/あし.png"));
            p.Run(Yes + "wait 1\nscreen\n", 60);
            Assert.Matches("Shiritori_Canvas/Panel/NextWord: \"つぎ : .\"", p.After("screen"));
        }
    }

    [Fact]
    public void TitleOpensTheSubListsGoesBackAndShowsTheErrorForAModeTheSettingsRuleOut()
    {
        using (var p = new Play())
        {
            // Opens the Karuta sub-list and goes back, then turns pictures off in the options and
            // tries Shiritori, which that setting rules out.
            p.Run(Yes + "click D2_Canvas/Karuta\nscreen\nclick D2_Canvas/Back\nscreen\n" +
                "click D2_Canvas/OptionButton\nclick OptionManager/General/Picture/Off\nclick OptionManager/Close\nclick D2_Canvas/Shiritori\nscreen\nwait 3.1\nscreen\n");
            var sub = p.After("click D2_Canvas/Karuta");
            Assert.Contains("D2_Canvas/Karuta_CPU/Text: \"コンピュータと\"", sub);
            Assert.DoesNotContain("D2_Canvas/Shiritori:", sub.Substring(0, sub.IndexOf("> click D2_Canvas/Back")));
            Assert.Contains("D2_Canvas/Shiritori:", p.After("click D2_Canvas/Back"));
            Assert.DoesNotContain("D2_Canvas/Karuta_CPU", p.After("click D2_Canvas/Back"));
            Assert.Contains("D2_Canvas/Error/Text: \"しりとりは画像なしには非対応です。\"", p.After("click D2_Canvas/Shiritori"));
            // The error is gone 3.1 seconds later.
            Assert.DoesNotContain("D2_Canvas/Error", p.After("wait 3.1"));
        }
    }

    [Fact]
    public void LoadingBarThenCountdownThenGameMusicAndCardModesWaitForStart()
    {
        using (var p = new Play())
        {
            // The waits add up: 3 s into loading the bar shows a two-digit percentage, 12 s later
            // the countdown shows a digit from 1 to 4 with its sound, and 6 s after that the
            // shiritori music plays.
            p.Run(Yes + "click D2_Canvas/Shiritori\nwait 3\nscreen\nwait 12\nscreen\nwait 6\nscreen\n");
            Assert.Matches("Loading_Canvas/Slider/Text: \"[1-9][0-9] %\"", p.After("wait 3"));
            Assert.DoesNotContain("D2_Canvas", p.After("wait 3"));
            Assert.Contains("PlayOneShot countdown", p.After("wait 12"));
            Assert.Matches("CountDownText: \"[1-4]\"", p.After("wait 12"));
            Assert.DoesNotContain("Loading_Canvas", p.After("wait 12"));
            Assert.Contains("Play shiritori_bgm", p.After("wait 6"));
            Assert.DoesNotContain("CountDownText", p.After("wait 6"));
            // Karuta does not count down by itself. It waits on the start button, and the
            // countdown and the karuta music follow only its click.
            p.Run(Yes + "click D2_Canvas/Karuta\nclick D2_Canvas/Karuta_OnlyYou\nwait 5\nscreen\nclick CountDown_Canvas/CountDownPanel/WaitPanelRejectButton\nwait 6\n");
            Assert.Contains("WaitPanelRejectButton/Text: \"スタート\"", p.After("wait 5"));
            // Only the text before the first click echo counts, so the start click's own countdown
            // sound is left out.
            Assert.DoesNotContain("PlayOneShot countdown", p.After("wait 5").Split(new[] { "> click" }, 2, System.StringSplitOptions.None)[0]);
            Assert.Contains("PlayOneShot countdown", p.After("click CountDown_Canvas/CountDownPanel/WaitPanelRejectButton"));
            Assert.Contains("Play karuta_bgm", p.After("wait 6"));
        }
    }

    static System.Collections.Generic.List<string> Keys(string screen)
    {
        // Multiline anchoring matches only lines that start with the key-caption path. List index
        // i is the key the scripts reach as Button#i.
        return Regex.Matches(screen, "^BoardCanvas/Button/Text: \"(.*)\"", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    }

    [Fact]
    public void ShiritoriChainsOnTheNextKanaMissesOthersAndTheRandomLayoutReDeals()
    {
        using (var l = new Play())
        {
            // A word that starts and ends on one kana (もも) keeps the next kana, as the second run shows: none here.
            foreach (var f in Directory.GetFiles(l.File("YOUR_RESOURCES/Sample/")))
                if (Path.GetFileNameWithoutExtension(f).First() == Path.GetFileNameWithoutExtension(f).Last()) File.Delete(f);
            // Turns the random layout on. The 22 s wait covers the 3 + 12 + 6 s of loading,
            // countdown and music that the loading test measures.
            var s = l.Do(Yes + "click D2_Canvas/OptionButton\nclick OptionManager/General/RandomS/On\nclick OptionManager/Close\nwait 1\nclick D2_Canvas/Shiritori\nwait 22\nscreen");
            Assert.Contains("SCORE : 0 /20", s);
            var next = Regex.Match(s, "つぎ : (.)").Groups[1].Value;
            var first = Keys(s);
            // The first key whose caption differs from the next kana is the wrong pick. The last
            // key is clicked and left, the same way Answer does it.
            int wrong = first.FindIndex(t => t != next), last = first.Count - 1;
            var miss = l.Do("hover BoardCanvas/Button#" + wrong + "\nclick BoardCanvas/Button#" + last + "\nleave BoardCanvas/Button#" + last + "\nwait 1\nscreen");
            Assert.Contains("PlayOneShot se1", miss);
            Assert.Contains("間違い", miss);
            Assert.Contains("SCORE : 0 /20", miss);
            string o = "";
            // Repeats Answer up to five times until the score reaches 1.
            for (int i = 0; i < 5 && !o.Contains("SCORE : 1 /20"); i++) o = Answer(l);
            Assert.Contains("PlayOneShot se0", o);
            Assert.Contains("正解", o);
            Assert.Contains("SCORE : 1 /20", o);
            Assert.DoesNotContain("つぎ : " + next + "\"", o);
            // With the random layout the keys after the right answer are not in the order of the
            // first deal.
            Assert.NotEqual(first, Keys(o));
        }
        using (var l = new Play())
        {
            // Each picture's word starts and ends on the same kana (ああ, いい...): a right answer keeps the next kana and scores.
            var sample = l.File("YOUR_RESOURCES/Sample/");
            // Every Sample picture is replaced by copies of the same image, named with a doubled
            // kana. Each word then starts and ends on one kana.
            var picture = File.ReadAllBytes(sample + "りんご.png");
            foreach (var f in Directory.GetFiles(sample)) File.Delete(f);
            foreach (var k in "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわ") File.WriteAllBytes(sample + k + k + ".png", picture);
            var next = Regex.Match(l.Do(Yes + "click D2_Canvas/Shiritori\nwait 22\nscreen"), "つぎ : (.)").Groups[1].Value;
            string o = "";
            for (int i = 0; i < 5 && !o.Contains("SCORE : 1 /20"); i++) o = Answer(l);
            Assert.Contains("正解", o);
            Assert.Contains("SCORE : 1 /20", o);
            // A right answer leaves the next kana where it was, because each word ends on the kana
            // it starts with.
            Assert.Contains("つぎ : " + next + "\"", o);
        }
    }

    [Fact]
    public void ResultsShowScoreAndWordsThatSpeakOnDwellPageReplayAndGoBackToTheTitle()
    {
        using (var l = new Play())
        {
            l.Do(Yes + "click D2_Canvas/Shiritori\nwait 22");
            // Answers up to 40 times until the results screen's Close button appears.
            for (int i = 0; i < 40 && !l.Do("screen").Contains("GazeView/BasePanel/Close"); i++) Answer(l);
            var r = l.Do("wait 2\nclick GazeView/BasePanel/Close\nwait 1\nscreen");
            Assert.Contains("Play clear_bgm", r);
            // The score must be in the 20s, and the word list must have at least 20 entries.
            Assert.Matches("Score_Text: \"とくてん : 2[0-9]\"", r);
            Assert.Matches("Miss_Text: \"まちがい :[0-9]+\"", r);
            var word = Regex.Matches(r, "Content_child/Word: \"(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.True(word.Count >= 20);
            // Hovering entry #1 speaks word[1], the second word in the dump's order.
            Assert.Contains("Play " + word[1] + " ", l.Do("hover Canvas_4/CLEARPanel/WordPanel_Extream/Content_ex/Content_child#1\nwait 3.5"));
            // The page total shown equals the number of word entries.
            Assert.Contains("Page: \"単語 一覧( 1 / " + word.Count + " ) >> ", r);
            Assert.Contains("Page: \"単語 一覧( 2 / " + word.Count + " ) >> ", l.Do("hover Canvas_4/CLEARPanel/Right\nwait 3.5\nscreen"));
            // The hover is left before Replay is clicked. The new game starts at score 0 and the
            // results panel is gone.
            var again = l.Do("leave Canvas_4/CLEARPanel/Right\nclick Canvas_4/CLEARPanel/RePlay\nwait 1\nscreen");
            Assert.Contains("SCORE : 0 /20", again);
            Assert.DoesNotContain("Canvas_4/CLEARPanel:", again);
            for (int i = 0; i < 40 && !l.Do("screen").Contains("GazeView/BasePanel/Close"); i++) Answer(l);
            var second = l.Do("wait 2\nclick GazeView/BasePanel/Close\nwait 1\nscreen");
            // The second game's results count only its own words, not those of the first game.
            Assert.Contains("Page: \"単語 一覧( 1 / " + Regex.Matches(second, "Content_child/Word: ").Count + " ) >> ", second);
            var title = l.Do("click Canvas_4/CLEARPanel/Title\nwait 2\nscreen");
            Assert.Contains("D2_Canvas/Shiritori:", title.Substring(title.IndexOf("> click Canvas_4/CLEARPanel/Title")));
        }
    }

    [Fact]
    public void VoiceListChangesTheVoiceTestPlaysAndTheDebugBoxSpeaks()
    {
        using (var p = new Play())
        {
            // Label captures the dropdown's caption. Test is a click on the test button, added to
            // the end of a script.
            const string Label = "VoiceSelect/Dropdown/Label: \"(.*)\"", Test = "\nclick OptionManager/Audio/VoiceSelect/Test";
            var first = p.Do(Yes + "click D2_Canvas/OptionButton\nclick OptionManager/Tabs/Tab2\nscreen" + Test);
            // The test click writes talk.wav. Its bytes are kept to compare with the file after
            // the voice has changed.
            var wav = File.ReadAllBytes(p.File("VoiceEngine/OpenJTalk/talk.wav"));
            var second = p.Do("choose OptionManager/Audio/VoiceSelect/Dropdown 0\nscreen" + Test);
            var before = Regex.Match(first, Label).Groups[1].Value;
            var after = Regex.Match(second, Label).Groups[1].Value;
            // The ordering puts 男性 last, so the check holds whichever voice was selected first, as
            // long as the two captions are the two different voices.
            Assert.Equal(new[] { "女性", "男性" }, new[] { before, after }.OrderBy(x => x == "男性").ToArray());
            Assert.Contains("AudioSource OpenJtalk: Play 視線入力訓練ソフト、アイモット", first);
            Assert.Contains("AudioSource OpenJtalk: Play 視線入力訓練ソフト、アイモット", second);
            Assert.NotEqual(wav, File.ReadAllBytes(p.File("VoiceEngine/OpenJTalk/talk.wav")));
            // The typed ■ is not spoken: only こんにちは is played.
            p.Run("click OptionManager/Close\ntype VoiceDebugCanvas/Input こんにちは■\nclick VoiceDebugCanvas/Button\n");
            Assert.Contains("AudioSource OpenJtalk: Play こんにちは (", p.After("click VoiceDebugCanvas/Button"));
        }
    }

    [Fact]
    public void KeyAPlaysTheSyllableSoundsInTurn()
    {
        using (var p = new Play())
        {
            // Two presses of A play あ and then い, one syllable per press in turn.
            p.Run(Yes + "wait 1\nkey A\nkey A\n");
            Assert.Contains("AudioSource CharactorSoundCreater: PlayOneShot あ", p.Output);
            Assert.Contains("PlayOneShot い", p.After("key A"));
        }
    }
}
