using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

/// <summary>Runs the player as a user would: in a fresh copy of the game folder, on a command script.</summary>
public sealed class Play : IDisposable
{
    public static readonly string Repo = FindRepo();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
    public string Output { get; private set; }
    /// <summary>Set: the player runs under xvfb-run on an X screen of this size ("480x270"), which desktop captures read.</summary>
    public string Xvfb;

    public Play()
    {
        Copy(Path.Combine(Repo, "app"), Dir);
    }

    /// <summary>Runs the commands (one a line) and returns what the player printed. With `next`: once the player has
    /// taken every command sent, `next` gets the output so far and gives more commands, or null to end.</summary>
    public string Run(string commands, int seconds = 120, Func<string, string> next = null)
    {
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "player", "bin", "Player.exe") + "\"")
        {
            WorkingDirectory = Dir, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        // Mono's config with System.Drawing's file-name calls mapped (stubs/gdiplus), unless the test brings its own.
        if (!psi.EnvironmentVariables.ContainsKey("MONO_CONFIG")) psi.EnvironmentVariables["MONO_CONFIG"] = Path.Combine(Repo, "player", "bin", "mono.config");
        if (Xvfb != null) { psi.Arguments = "-a -s \"-screen 0 " + Xvfb + "x24\" mono " + psi.Arguments; psi.FileName = "xvfb-run"; }
        using (var p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var seen = new System.Text.StringBuilder();
            var output = Task.Run(() => { for (string l; (l = p.StandardOutput.ReadLine()) != null;) lock (seen) seen.Append(l).Append('\n'); });
            var input = new StreamWriter(p.StandardInput.BaseStream, new System.Text.UTF8Encoding(false));
            input.Write(commands.Replace("\r", ""));
            int sent = Commands(commands);
            for (string more; next != null && (more = next(Taken(seen, sent, output))) != null; sent += Commands(more)) { input.Write(more + "\n"); input.Flush(); }
            input.Close();
            output.Wait();
            Output = seen.ToString();
            if (!p.WaitForExit(seconds * 1000)) { p.Kill(); throw new TimeoutException(Output); }
            Output += err.Result;
        }
        return Output;
    }

    public string File(string relative) { return Path.Combine(Dir, relative); }

    static int Commands(string lines) { return lines.Split('\n').Count(l => l.Trim().Length > 0 && !l.Trim().StartsWith("#")); }

    /// <summary>The output once the player has echoed (begun) the given number of commands, or has ended.</summary>
    static string Taken(System.Text.StringBuilder seen, int commands, Task output)
    {
        for (;; System.Threading.Thread.Sleep(20))
            lock (seen)
                if (output.IsCompleted || Regex.Matches(seen.ToString(), "^> ", RegexOptions.Multiline).Count >= commands) return seen.ToString();
    }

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

    public void Dispose() { try { Directory.Delete(Dir, true); } catch (IOException) { } }
}
