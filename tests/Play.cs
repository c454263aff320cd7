using System;
using System.IO;
using Player;

/// <summary>
/// Drives the player with commands, as a user would, and returns what it printed.
/// </summary>
static class Play
{
    /// <summary>Starts the game afresh, then runs the commands.</summary>
    public static string Run(params string[] commands) => Capture(() =>
    {
        Program.Start();
        Send(commands);
    });

    /// <summary>Runs the commands in the game already started.</summary>
    public static string Then(params string[] commands) => Capture(() => Send(commands));

    static void Send(string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    public static string Capture(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(previous); }
        return output.ToString();
    }
}
