using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

/// <summary>Runs the player as a user would: in a fresh copy of the game folder, on a command script.</summary>
public sealed class Play : IDisposable
{
    public static readonly string Repo = FindRepo();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
    public string Output { get; private set; }
    /// <summary>Set: the player runs under xvfb-run on an X screen of this size ("480x270"), which desktop captures read.</summary>
    public string Xvfb;
    /// <summary>Extra environment variables for the player (UNITY_WEB_HOST, say).</summary>
    public readonly System.Collections.Generic.Dictionary<string, string> Env = new System.Collections.Generic.Dictionary<string, string>();

    public Play()
    {
        Copy(Path.Combine(Repo, "app"), Dir);
    }

    Process proc;
    StreamWriter input;
    readonly System.Collections.Concurrent.BlockingCollection<string> lines = new System.Collections.Concurrent.BlockingCollection<string>();
    readonly System.Text.StringBuilder all = new System.Text.StringBuilder();
    DateTime deadline;
    bool ended;

    /// <summary>Runs the commands (one a line) to the end of the input and returns all the player printed.</summary>
    public string Run(string commands, int seconds = 300)
    {
        Do(commands, seconds);
        try { input.Close(); } catch (IOException) { }
        Read(null);
        if (!proc.WaitForExit(1000)) Kill();
        proc = null;
        return Output;
    }

    /// <summary>Runs the commands on the player (started if need be), which goes on running, and returns what
    /// they printed: for a test that answers what is on screen.</summary>
    public string Do(string commands, int seconds = 300)
    {
        if (proc == null) Start(seconds);
        try { input.Write(commands.Replace("\r", "") + "\nmark\n"); input.Flush(); }
        catch (IOException) { } // the player has ended: what it printed tells why
        return Read("? unknown command: mark");
    }

    string Read(string until)
    {
        var chunk = new System.Text.StringBuilder();
        for (string l; !ended;)
        {
            var left = deadline - DateTime.Now;
            if (left < TimeSpan.Zero || !lines.TryTake(out l, left)) { Kill(); throw new TimeoutException(all.ToString()); }
            if (l == null) ended = true;
            if (l == null || l == until) break;
            chunk.Append(l).Append('\n');
            all.Append(l).Append('\n');
        }
        Output = all.ToString();
        return chunk.ToString();
    }

    void Start(int seconds)
    {
        deadline = DateTime.Now.AddSeconds(seconds);
        all.Clear();
        ended = false;
        while (lines.TryTake(out _)) { }
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "player", "bin", "Player.exe") + "\"")
        {
            WorkingDirectory = Dir, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        // Mono's config with System.Drawing's file-name calls mapped (stubs/gdiplus) and SerialPort's set_signal.
        psi.EnvironmentVariables["MONO_CONFIG"] = Path.Combine(Repo, "player", "bin", "mono.config");
        foreach (var e in Env) psi.EnvironmentVariables[e.Key] = e.Value;
        if (Xvfb != null) { psi.Arguments = "-a -s \"-screen 0 " + Xvfb + "x24\" mono " + psi.Arguments; psi.FileName = "xvfb-run"; }
        proc = Process.Start(psi);
        var p = proc;
        var err = p.StandardError.ReadToEndAsync();
        Task.Run(() => { for (string l; (l = p.StandardOutput.ReadLine()) != null;) lines.Add(l); lines.Add(err.Result.TrimEnd('\n')); lines.Add(null); });
        input = new StreamWriter(p.StandardInput.BaseStream, new System.Text.UTF8Encoding(false));
    }

    /// <summary>Ends the player, and under xvfb-run its X server and mono too.</summary>
    void Kill()
    {
        Process.Start("pkill", "-KILL -P " + proc.Id).WaitForExit();
        try { proc.Kill(); } catch (InvalidOperationException) { }
    }

    public string File(string relative) { return Path.Combine(Dir, relative); }

    /// <summary>The player's output after the given command's echo ("> command").</summary>
    public string After(string command)
    {
        int i = Output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
        return i < 0 ? "" : Output.Substring(i);
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) System.IO.File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    static string FindRepo()
    {
        var d = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(d, "app")) || !Directory.Exists(Path.Combine(d, "player"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
        return d;
    }

    public void Dispose()
    {
        if (proc != null) { try { input.Close(); } catch (IOException) { } if (!proc.WaitForExit(20000)) Kill(); }
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
