// The host's part: starts the game at the Loader scene (or the scene named first) and runs the
// frame loop in simulated time for the seconds named second (60 when not given).
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using UnityHost;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "Loader";
            float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 60f;
            WindowsState.Directory = Host.PersistentDataPath;
            Scenes.Register();
            Host.Start(scene);
            Host.Run(seconds);
            string title = Path.Combine(WindowsState.Directory, "window_title.txt");
            if (File.Exists(title)) Console.WriteLine("[window title] " + File.ReadAllText(title));
            Console.WriteLine(Host.QuitRequested ? "[quit]" : "[stopped] after " + seconds + " s in " + Host.ActiveScene);
            return 0;
        }
    }
}
