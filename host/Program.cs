using System;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part. Starts the backend's stand-in with the users of backend.json (its tokens and devices
    /// kept beside the preferences), fills the scene table, starts the first scene (or a named scene, or a scene that holds
    /// one component, or for a deep link the desktop viewer, which reads it from the command line), then runs one frame
    /// per typed command and prints what the scripts log and the texts they change.
    /// </summary>
    public static class Program
    {
        public const float Frame = 1f / 60f;

        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "standin-game");
            Player.Reset(data);
            using var backend = new Backend();
            backend.Load(Path.Combine(AppContext.BaseDirectory, "backend.json"));
            backend.Keep(Path.Combine(data, "backend-state.json"));
            Scenes.Backend = backend.Url;
            Player.TextChanged += (go, text) => Console.WriteLine(Commands.PathOf(go) + ": " + text);
            Scenes.Fill();
            string start = args.Length == 0 ? Scenes.First : args[0].StartsWith(Scenes.DeepLink) ? "AddressableSceneManager3DViewer" : args[0];
            if (!Scenes.Start(start))
            {
                Console.Error.WriteLine("No scene or component named " + start + ". Scenes: " + string.Join(", ", Player.Scenes.Keys));
                return 2;
            }
            Player.Step(Frame);
            string line;
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (!Commands.Run(line.Trim())) break;
            }
            return 0;
        }
    }
}
