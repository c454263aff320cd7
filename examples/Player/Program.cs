using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Does what Unity does when it starts the game: builds the scenes, loads the first, runs the
    /// frames and hands the game its input, one command a line on standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
        }

        public static void Start()
        {
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(Scenes.First);
        }

        public static void Command(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "frames":
                        for (var i = int.Parse(argument); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                        break;
                    case "tilt":
                        var xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Input.acceleration = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                        break;
                    case "key": Engine.PressKey(Enum.Parse<KeyCode>(argument)); break;
                    case "click": Engine.Click(argument); break;
                    case "screen": Console.Write(Engine.Screen()); break;
                    case "gizmos": Console.WriteLine(Engine.DrawGizmos()); break;
                    case "load": Engine.LoadScene(argument); break;
                    case "": break;
                    default: Console.WriteLine("Commands: frames N, tilt X Y, key NAME, click LABEL, screen, gizmos, load NAME"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"Bad command '{line}': {e.Message}");
            }
        }
    }
}
