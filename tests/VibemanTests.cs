using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>The vibration device through the player, with its stand-in stubs/Vibeman/vibeman on a pty.</summary>
public class VibemanTests
{
    [Fact]
    public void SearchFindsNoneWithoutTheStandInThenFindsItAndAPickOnTheBoardSendsTheChosenModesCommand()
    {
        const string V = "OptionManager/General/Vibeman/";
        using (var p = new Play())
        {
            Assert.Contains(V + "Version: \"None\"", p.Run("click LicenceCanvas/Panel/Yes\nwait 30\nclick D2_Canvas/OptionButton\nscreen\n"));
            using (var device = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Play.Repo, "stubs", "Vibeman", "vibeman") + "\" \"" + p.Dir + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var port = device.StandardOutput.ReadLine().Split(' ')[3];
                string o;
                try
                {
                    // The spinner is looked at while the search runs: where it stops can be a whole turn.
                    // F searches again while the first search still probes the port.
                    o = p.Run("key F\nclick D2_Canvas/OptionButton\nscreen\nclick OptionManager/Close\nwait 60\nclick D2_Canvas/OptionButton\nchoose " + V + "Mode 1\nclick " + V + "TimeUp\n" +
                        "screen\nclick OptionManager/Close\nclick D2_Canvas/Board\nwait 15\nhover BoardCanvas/Button\nwait 4\n");
                }
                finally
                {
                    Process.Start("kill", device.Id.ToString()).WaitForExit();
                    device.WaitForExit();
                }
                Assert.Contains(V + "Device: sprite=b2_sprite", o);
                Assert.Contains(V + "Port/Label: \"" + port + "\"", o);
                Assert.Contains(V + "Mode/Label: \"β2 + スイッチ機器(任意時間)\"", o);
                Assert.Contains(V + "Time: \"300ms\"", o);
                Assert.Matches(V + "Spinner: .* turned -?[1-9]", o);
                // The second search waits for the first, so each picks the one port (index 0).
                Assert.DoesNotContain("\nnumber 1\n", o);
                Assert.Equal(new[] { "areyouvibeman", "areyouvibeman", "8:2:300" }, File.ReadAllLines(p.File("vibeman.log")));
            }
            // As β1 it is found without the β2 query, and each Space press sends the mode's command once.
            using (var device = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Play.Repo, "stubs", "Vibeman", "vibeman") + "\" \"" + p.Dir + "\" b1")
                { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                device.StandardOutput.ReadLine();
                string o;
                try
                {
                    o = p.Run("wait 5\nclick D2_Canvas/OptionButton\nscreen\nclick OptionManager/Close\nkey Space\nwait 0.1\nkey Space\nwait 0.1\nkey Space\nwait 0.1\n");
                }
                finally
                {
                    Process.Start("kill", device.Id.ToString()).WaitForExit();
                    device.WaitForExit();
                }
                Assert.Contains(V + "Device: sprite=b1_sprite", o);
                Assert.DoesNotContain("\nwrite\n", o);
                Assert.Equal(new[] { "areyouvibeman", "areyouvibeman", "8:2:300", "9", "9", "9" }, File.ReadAllLines(p.File("vibeman.log")));
            }
        }
    }
}
