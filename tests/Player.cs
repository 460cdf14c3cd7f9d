// Plays the game as a player does: starts the start (host) in its own process with a fresh save folder, types the
// lines on its standard input and returns what it answered.
using System;
using System.Diagnostics;
using System.IO;

public static class Player
{
    // The game's log (its standard error) of the last play.
    public static string Log;

    public static string Play(string[] options, params string[] lines)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        string output = PlayIn(data, options, lines);
        try { Directory.Delete(data, true); } catch (IOException) { }
        return output;
    }

    // Plays with the save folder given (a test may prepare it in the game's own save format) and keeps it, so that a
    // second start finds what the first one saved.
    public static string PlayIn(string data, string[] options, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        foreach (string option in options) start.ArgumentList.Add(option);
        using Process host = Process.Start(start);
        var log = new System.Text.StringBuilder();
        host.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        host.BeginErrorReadLine();
        foreach (string line in lines) host.StandardInput.WriteLine(line);
        host.StandardInput.WriteLine("quit");
        string output = host.StandardOutput.ReadToEnd();
        if (!host.WaitForExit(120000)) host.Kill();
        host.WaitForExit();
        Log = log.ToString();
        return output;
    }

    public static string Play(params string[] lines) => Play(new string[0], lines);
}
