// The start's console: runs the game and reads the player's typed lines from standard input; the game's log goes to standard error.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads "--data &lt;folder&gt;" and "--account &lt;name&gt;" from the arguments, lets the host
/// build and start the game, then hands each typed line to GameHost.Command until the player quits,
/// input ends or the game itself asks to quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = null, account = null;
        // Each flag takes the argument after it; a flag given as the last argument has no value
        // and is skipped, and when a flag repeats, the later value wins.
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1]; else if (args[i] == "--account") account = args[i + 1];
        if (data == null)
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Without --data, saves go to a GameHost folder under the local application data
            // folder, or under the temp folder when that path comes back empty.
            data = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "GameHost");
        }
        EngineLoop.logToConsole = false;
        // Console logging is off, so the game's log reaches standard error only through this
        // handler; plain messages print bare, and the rest start with their type, e.g. "Warning:
        // ...".
        Application.logMessageReceived += (message, trace, type) => Console.Error.WriteLine(type == LogType.Log ? message : type + ": " + message);

        var host = new GameHost(data) { Account = account };
        host.Start();
        Console.WriteLine("ready (commands: click <path>, type <path> <text>, key <name>, frames <n>, show, quit)");
        string line;
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = host.Command(line);
            // Command returns null only for "quit"; an empty answer prints nothing.
            if (answer == null) break;
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        if (EngineLoop.quitRequested) Console.WriteLine("the game has quit");
        return 0;
    }
}
