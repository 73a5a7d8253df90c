/*
 * Drives the player through command scripts with Play and checks its printed screens and the files
 * it leaves in the game folder. Each Run ends the player, so a later Run starts a new one on the
 * same folder, which is how these tests see what is kept across a restart. Do keeps the player
 * going, so files can be read between scripts. After searches only the current player's output,
 * from the last echo of the given command.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Part F's jobs through the player: licence, heat map, BGM, keys, screenshot, credits, dissolve.</summary>
public class JobsFTests
{
    const string Yes = "click LicenceCanvas/Panel/Yes\n";

    [Fact]
    public void LicenceYesWritesOkAndUncoversTheGameNoWritesNoAndQuitsAndOkSkipsIt()
    {
        using (var p = new Play())
        {
            var txt = p.File("Game_Data/StreamingAssets/LicenceAccept.txt");
            var o = p.Run("click D2_Canvas/Board\nclick LicenceCanvas/Panel/No\nscreen\n");
            Assert.Contains("blocked: D2_Canvas/Board (covered by LicenceCanvas/Panel)", o);
            Assert.Equal("No", File.ReadAllText(txt).Trim());
            // Clicking No ends the player, so the screen command after it is never echoed.
            Assert.DoesNotContain("> screen", p.After("click LicenceCanvas/Panel/No"));
            // This Run starts a new player on the same folder; with No on file, the licence is
            // asked again.
            Assert.Contains("LicenceCanvas/Panel/Yes", p.Run("screen\n"));
            // A third player accepts; the fourth, started by the screen Run below, must open
            // without the licence once the file starts with OK.
            p.Run(Yes);
            Assert.StartsWith("OK", File.ReadAllText(txt));
            Assert.Contains("Memory:", File.ReadAllText(txt));
            Assert.DoesNotContain("LicenceCanvas", p.Run("screen\n"));
        }
    }

    [Fact]
    public void GazeIsLoggedAndThePauseButtonMakesAndShowsTheHeatMapAndLineLayers()
    {
        using (var p = new Play())
        {
            // Do leaves the player running, so the record files can be read before the older
            // recorder is tried below; the two mouse moves become gaze samples.
            p.Do(Yes + "wait 1\nclick D2_Canvas/Board\nwait 10\nmouse 300 300\nwait 1\nmouse 900 600\nwait 1\nclick GazeView/Pause\nwait 2\nscreen\nclick GazeView/HeatMapButton\nscreen\n");
            Assert.Contains("GazeView/HeatMap: sprite=", p.After("wait 2"));
            // The heat-map button toggles off the layer that the pause made visible.
            Assert.DoesNotContain("GazeView/HeatMap:", p.After("click GazeView/HeatMapButton"));
            var csv = Directory.GetFiles(p.File("YOUR_RECORD"), "*.csv").Single();
            var lines = File.ReadAllLines(csv);
            Assert.Equal("#Screen_X,Screen_Y,GazeDataCount", lines[4]);
            // The second mouse position, 900 by 600, must end one of the logged rows.
            Assert.Contains(lines, l => l.EndsWith(",900,600"));
            foreach (var s in new[] { "_HM.png", "_Line.png", "_SS_HM.png" }) Assert.True(File.Exists(csv.Replace(".csv", s)));
            // The older recorder: stopped, replayed at once (its images still being drawn) and stopped again shows the new images.
            p.Run("click GazeView/Pause\nclick OldGazeView/Stop\nwait 0.1\nclick OldGazeView/BasePanel/RePlay\nwait 1.5\nmouse 300 300\nwait 1\nclick OldGazeView/Stop\nwait 2\nscreen\n");
            // After finds the last echo of that command, the second Stop, so the checks cover what
            // followed the replay; the Substring keeps only the text before the screen command.
            var again = p.After("click OldGazeView/Stop");
            Assert.Contains("OldGazeView/Image: sprite=", again);
            Assert.DoesNotContain("Exception", again.Substring(0, again.IndexOf("> screen")));
        }
    }

    [Fact]
    public void AWavInTheBgmFolderIsChosenPreviewedKeptAndPlayedInItsGame()
    {
        using (var p = new Play())
        {
            // A minimal PCM WAV: one channel, 8000 samples a second at 16 bits, so 16000 bytes a
            // second. Its 16000 silent data bytes last one second, which the preview line prints
            // as 1.00s. The RIFF size, 36 + 16000, counts the 4-byte WAVE tag, the 24-byte fmt
            // chunk, the 8-byte data header and the data.
            using (var w = new BinaryWriter(File.Create(p.File("YOUR_RESOURCES/BGM/mysong.wav"))))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + 16000); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(16000); w.Write(new byte[16000]);
            }
            // Dropdown entry 1 picks the file just written; Stop ends the preview and the title
            // music plays again.
            var o = p.Run(Yes + "wait 1\nclick D2_Canvas/OptionButton\nchoose OptionManager/General/BGM/Scene1/Dropdown 1\nwait 0.5\nclick OptionManager/General/BGM/Stop\n");
            Assert.Contains("AudioSource BGM/Preview: Play mysong (1.00s)", o);
            Assert.Contains("AudioSource BGM/TitleBGM: Play title_bgm", p.After("click OptionManager/General/BGM/Stop"));
            // A new player reads the choice back: the dropdown label shows it and the board game
            // plays it.
            o = p.Run("wait 1\nclick D2_Canvas/OptionButton\nscreen\nclick OptionManager/Close\nclick D2_Canvas/Board\nwait 10\n");
            Assert.Contains("OptionManager/General/BGM/Scene1/Dropdown/Label: \"mysong\"", o);
            Assert.Contains("AudioSource BGM/GameBGM: Play mysong", p.After("click D2_Canvas/Board"));
        }
    }

    [Fact]
    public void KeysShowTheKeyHelpAndTheDwellTimeAndEQuits()
    {
        using (var p = new Play())
        {
            // Up shows the dwell-time panel at 3.1 s, gone two seconds later; E ends the player,
            // so the last screen command is never echoed.
            var o = p.Run(Yes + "wait 1\nkey P\nscreen\nkey P\nkey UpArrow\nscreen\nwait 2\nscreen\nkey E\nwait 1\nscreen\n");
            Assert.Contains("KeyCanvas/KeyConfig/Text", o);
            Assert.Contains("KeyCanvas/DwellTime_Panel/Text: \"注視時間 : 3.1 s\"", p.After("key UpArrow"));
            Assert.DoesNotContain("KeyCanvas/DwellTime_Panel", p.After("wait 2"));
            Assert.DoesNotContain("> screen", p.After("key E"));
        }
    }

    [Fact]
    public void CKeyWritesAScreenshotWithTheShutter()
    {
        using (var p = new Play())
        {
            // The black shutter overlay shows at 0.1 s and is gone by 0.6 s; exactly one PNG must
            // land in the screenshot folder.
            var o = p.Run(Yes + "key C\nwait 0.1\nscreen\nwait 0.5\nscreen\n");
            Assert.Contains("AudioSource Capture: PlayOneShot shutter", o);
            Assert.Contains("Capture/Shutter: #000000FF", p.After("wait 0.1"));
            Assert.DoesNotContain("Capture/Shutter", p.After("wait 0.5"));
            Assert.Single(Directory.GetFiles(p.File("YOUR_RECORD/ScreenShot"), "*.png"));
        }
    }

    [Fact]
    public void CreditsOpenOverAStillAndClose()
    {
        using (var p = new Play())
        {
            // Two screens: the first, 0.2 s after opening, shows the credit image; the second,
            // after Close, has no main image left.
            p.Run(Yes + "click D2_Canvas/CreditButton\nwait 0.2\nscreen\nclick CreditCanvas/Animation/Close\nscreen\n");
            Assert.Contains("CreditCanvas/Animation/CreditImage: sprite=credit", p.After("click D2_Canvas/CreditButton"));
            Assert.DoesNotContain("CreditCanvas/Animation/MainImage", p.After("click CreditCanvas/Animation/Close"));
        }
    }

    [Fact]
    public void DissolveDemoPlaysAndTakesItsValues()
    {
        using (var p = new Play())
        {
            var o = p.Run(Yes + "click DissolveDemo/Play\nslide DissolveDemo/SetEffectFactor 0.5\nslide DissolveDemo/SetWidth 0.2\nclick DissolveDemo/SplitByCharacter\nscreen\n");
            Assert.Contains("UIDissolve DissolveDemo/Text1: Play", o);
            Assert.Contains("DissolveDemo/SetEffectFactor: #FFFFFFFF value=0.5", o);
            Assert.Contains("DissolveDemo/SplitByCharacter: #FFFFFFFF [on]", o);
        }
    }
}
