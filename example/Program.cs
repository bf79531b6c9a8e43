// The host's part: starts the scene, runs its frames and feeds presses read from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // -1 when no --level flag is given; otherwise the next argument must be a difficulty
        // number, or int.Parse throws (or the index runs past the end of args).
        int level = Array.IndexOf(args, "--level");
        if (Array.IndexOf(args, "--android") >= 0)
            Application.platform = RuntimePlatform.Android;
        // Builds a fresh scene and sets its GameConfig from the flags before any frame runs, then
        // runs one second of frames (60) so Awake, Start and the new game's first updates have
        // happened before the screen is printed.
        Func<Scene> load = () =>
        {
            Scene scene = new Scene();
            scene.config.manageSettings = Array.IndexOf(args, "--manage") >= 0;
            if (level >= 0)
                scene.config.levelOfDifficulty = (GameConfig.Difficulties)int.Parse(args[level + 1]);
            scene.config.relaxMode = Array.IndexOf(args, "--relax") >= 0;
            scene.config.enableShowHint = Array.IndexOf(args, "--no-hints") < 0;
            scene.config.leaveMarkersOnColoredCell = Array.IndexOf(args, "--markers") >= 0;
            Scene.Run(1);
            return scene;
        };
        Scene current = load();
        Console.Write(current.Screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "press")
            {
                // A press lasts only one frame, since Engine.Frame clears it at the end, so one
                // 1/60 s frame follows at once.
                Engine.Press(new Vector2(Parse(words[1]), Parse(words[2])));
                Engine.Frame(1 / 60f);
            }
            else if (words[0] == "wait")
                Scene.Run(Parse(words[1]));
            else if (words[0] == "reload")
            {
                // Objects and coroutines are cleared before load builds again, or the old scene's
                // components would keep running each frame; statics such as GUISettingss carry
                // over.
                Engine.Reload();
                current = load();
            }
            else
                Console.WriteLine("commands: press X Y, wait S, reload");
            Console.Write(current.Screen());
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    static float Parse(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
