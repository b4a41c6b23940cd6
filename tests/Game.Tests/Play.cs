using System;
using System.Globalization;
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Starts a job's scene the way the host does, in a fresh world with fresh preferences.</summary>
    public static class Play
    {
        public static string DataPath { get; private set; }
        /// <summary>The backend's stand-in, one for all tests; each test makes its own users.</summary>
        public static readonly Backend Server = Started();
        static readonly System.Random random = new System.Random();

        /// <summary>The backend with the host's settings: its users and its chapters.</summary>
        static Backend Started()
        {
            var backend = new Backend();
            backend.Load(Path.Combine(AppContext.BaseDirectory, "backend.json"));
            return backend;
        }

        public static void Fresh()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Player.Reset(DataPath);
            Scenes.Backend = Server.Url;
            Scenes.Fill();
        }

        /// <summary>Starts the app again at a scene, with the preferences the last run left.</summary>
        public static void Restart(string scene, bool online = true)
        {
            Player.Reset(DataPath);
            Player.Online = online;
            Scenes.Fill();
            Scenes.Start(scene);
            Player.Step();
        }

        /// <summary>A new user of the backend, with an 11-digit phone number as the name.</summary>
        public static string NewUser(string password = "secret")
        {
            string name = "017" + random.Next(10000000, 99999999);
            Server.AddUser(name, password);
            return name;
        }

        /// <summary>Starts the app as a new user and logs in on the login screen it leads to.</summary>
        public static void LogIn(string user, string password = "secret", string scene = "LoadingScene")
        {
            Start(scene);
            LogInAgain(user, password);
        }

        /// <summary>Logs a new user in and opens the chapter from the physics chapter list, as the user would.</summary>
        public static void OpenChapter(string chapter = "PhysHscPart1Ch8")
        {
            LogIn(NewUser());
            Scenes.Start("PhysicsScene");
            Player.Step();
            User.Click(chapter);
            Player.Run(5f);
        }

        public static void LogInAgain(string user, string password = "secret")
        {
            User.Type("username", user);
            User.Type("password", password);
            User.Click("loginButton");
            Player.Run(0.1f);
        }

        /// <summary>Starts a scene of the table or a one-component scene; setUp runs as the scene's saved values would, before anything wakes.</summary>
        public static void Start(string sceneOrComponent, Action setUp = null)
        {
            Fresh();
            if (!Scenes.Start(sceneOrComponent, setUp)) throw new ArgumentException("no scene " + sceneOrComponent);
            Player.Step();
        }

        /// <summary>The name of the scene now loaded.</summary>
        public static string Active => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        public static T Find<T>() where T : Object => Object.FindFirstObjectByType<T>();
        public static GameObject Go(string name) => GameObject.Find(name);

        public static object Get(object target, string field) => Wiring.Field(target, field).GetValue(target);
        public static void Set(object target, string field, object value) => Wiring.Set(target, field, value);
    }
}
