using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the player as a user would: in a fresh copy of the game folder, on a command script.</summary>
public sealed class Play : IDisposable
{
    public static readonly string Repo = FindRepo();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
    public string Output { get; private set; }

    public Play()
    {
        Copy(Path.Combine(Repo, "app"), Dir);
    }

    /// <summary>Runs the commands (one a line) and returns what the player printed.</summary>
    public string Run(string commands, int seconds = 120)
    {
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "player", "bin", "Player.exe") + "\"")
        {
            WorkingDirectory = Dir, UseShellExecute = false,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8,
        };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var input = new StreamWriter(p.StandardInput.BaseStream, new System.Text.UTF8Encoding(false));
            input.Write(commands.Replace("\r", ""));
            input.Close();
            Output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(seconds * 1000)) { p.Kill(); throw new TimeoutException(Output); }
            Output += err.Result;
        }
        return Output;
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

    public void Dispose() { try { Directory.Delete(Dir, true); } catch (IOException) { } }
}
