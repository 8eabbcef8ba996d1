/*
 * Starts the player DLL with dotnet, pointing `--data` at a temporary folder owned by the Session,
 * and types commands on its input. Tests then check what it printed, or read the files and prefs
 * it left in that folder. `PlayWith` and `Play` run the player to its end and return stdout
 * followed by stderr. `Start` keeps one process alive, so `Live.Do` can exchange commands and
 * output in turns. Every run of one Session shares its `Data` folder, so a later run sees what an
 * earlier run saved. The static helpers cut a printed transcript into the part that belongs to one
 * command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Runs the player as a new user would: a process with its options, commands typed on its input.
public sealed class Session
{
    /// <summary>
    /// A new folder name for each Session (a Guid in "N" form, with no hyphens), passed to every
    /// run of this instance. Nothing here creates the folder except `Write`.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public string PlayWith(string options, params string[] commands)
    {
        // The DLL path and data folder are quoted so that spaces in them survive. The options are
        // appended raw after them.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" --data \"" + Data + "\" " + options)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        using var process = Process.Start(start);
        // Both streams start reading before any command is written, so a full output pipe cannot
        // stall the player while input is still being fed.
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        foreach (var c in commands) process.StandardInput.WriteLine(c);
        // Closing the input marks the end of the commands. The player then has 60000 ms to exit,
        // or the test fails.
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(60000), "the player did not end");
        // Stdout comes first and stderr after it, not interleaved, so `NoError` also sees stderr
        // text.
        return output.Result + errors.Result;
    }

    /// <summary>
    /// The same as `PlayWith` with no extra options.
    /// </summary>
    public string Play(params string[] commands) { return PlayWith("", commands); }

    // A player kept running, for play that reads the screen before it answers.
    public Live Start(string options = "")
    {
        // Stderr is not redirected here, so a live player's errors never appear in what `Do`
        // returns.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" --data \"" + Data + "\" " + options)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        // The Live takes ownership of the process and ends it in `Dispose`.
        return new Live(Process.Start(start));
    }

    public sealed class Live : IDisposable
    {
        readonly Process process;
        public Live(Process process) { this.process = process; }

        // Runs the commands and returns what they printed; "wait 0" marks the end.
        public string Do(params string[] commands)
        {
            // The player is expected to echo each command as "> " plus the command. The appended
            // "wait 0" becomes a sentinel, so each call reads exactly up to its own echo and the
            // next call starts clean.
            foreach (var c in commands.Append("wait 0")) process.StandardInput.WriteLine(c);
            // Flushing is needed before the blocking reads below, or the commands could sit in the
            // buffer while the reader waits.
            process.StandardInput.Flush();
            // `ReadLine` drops "\r", so lines come back without it. Reading also ends early if the
            // player closes its output.
            var lines = new List<string>();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "> wait 0") lines.Add(line);
            // The trailing "\n" lets `After` and `Until` find "> command\n" even for the last
            // command.
            return string.Join("\n", lines) + "\n";
        }

        public void Dispose()
        {
            // Closing the input lets the player end on its own. The 60-second wait is not checked
            // here, and the process is disposed either way.
            process.StandardInput.Close();
            process.WaitForExit(60000);
            process.Dispose();
        }
    }

    /// <summary>
    /// Paths are relative to this Session's data folder.
    /// </summary>
    public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(Data, name)); }
    /// <summary>
    /// Creates the folder first, since a test may write before the player has ever run.
    /// </summary>
    public void Write(string name, string text) { Directory.CreateDirectory(Data); System.IO.File.WriteAllText(Path.Combine(Data, name), text); }

    public Dictionary<string, string> Prefs()
    {
        // Each line has the form "type Key=value". The text up to the first space is dropped, and
        // the rest splits only at the first '='. Example: "int LanguageSelection=1" gives
        // "LanguageSelection" → "1". A repeated key makes `ToDictionary` throw.
        return System.IO.File.ReadAllLines(Path.Combine(Data, "PlayerPrefs.txt"))
            .Select(l => l.Substring(l.IndexOf(' ') + 1).Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
    }

    /// <summary>
    /// Writes the lines in the same "type Key=value" form that `Prefs` reads, each ending in a
    /// newline.
    /// </summary>
    public void SetPrefs(params string[] lines) { Write("PlayerPrefs.txt", string.Join("\n", lines) + "\n"); }

    // The value printed by a "get" command for that member (the last one printed).
    public static string Value(string output, string member)
    {
        // `Last` throws if no line starts with "member = ", and it picks the final `get` when the
        // member was read more than once.
        var line = output.Split('\n').Last(l => l.StartsWith(member + " = "));
        // The +3 skips " = ", and `TrimEnd` drops a "\r" left by raw process output. Example: "X =
        // True" with member "X" gives "True".
        return line.Substring(member.Length + 3).TrimEnd('\r');
    }

    // The part of the output after the command typed.
    public static string After(string output, string command)
    {
        // `LastIndexOf` picks the final run of a repeated command.
        int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
        Assert.True(at >= 0, "no command " + command);
        // The +3 covers the "> " before the command and the "\n" after it. Example: with "wait 2"
        // the cut starts 9 characters past the '>'.
        return output.Substring(at + command.Length + 3);
    }

    // What the last run of that command printed.
    public static string Of(string output, string command) { return After(output, command).Split("\n> ")[0].TrimEnd(); }

    /// <summary>
    /// Unlike `After`, this searches for the first run of the command and returns everything before
    /// it. If the command was never typed, the whole output is returned.
    /// </summary>
    public static string Until(string output, string command)
    {
        int at = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
        return at < 0 ? output : output.Substring(0, at);
    }

    /// <summary>
    /// Fails on "error:" anywhere in the text, including the stderr appended by `PlayWith`.
    /// </summary>
    public static void NoError(string output) { Assert.DoesNotContain("error:", output); }
}
