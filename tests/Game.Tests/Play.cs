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

        public static void Fresh()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Player.Reset(DataPath);
            Scenes.Fill();
        }

        /// <summary>Starts a scene of the table or a one-component scene; setUp runs as the scene's saved values would, before anything wakes.</summary>
        public static void Start(string sceneOrComponent, Action setUp = null)
        {
            Fresh();
            if (!Scenes.Start(sceneOrComponent, setUp)) throw new ArgumentException("no scene " + sceneOrComponent);
            Player.Step();
        }

        public static T Find<T>() where T : Object => Object.FindFirstObjectByType<T>();
        public static GameObject Go(string name) => GameObject.Find(name);

        public static object Get(object target, string field) => Wiring.Field(target, field).GetValue(target);
        public static void Set(object target, string field, object value) => Wiring.Set(target, field, value);
    }
}
