using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>The scene table: one entry per scene name that the code loads. Entries are data: objects, components, values.</summary>
    public static partial class Scenes
    {
        static readonly List<string> order = new List<string>();
        public static string First => order.FirstOrDefault();

        public static void Fill()
        {
            Player.Scenes.Clear();
            order.Clear();
        }

        /// <summary>Adds a scene to the table; its objects are wired by the generic rule once the entry has made them.</summary>
        static void Add(string name, Action entry)
        {
            order.Add(name);
            Player.Scenes[name] = () => WireNew(entry);
        }

        static void WireNew(Action entry)
        {
            var before = new HashSet<MonoBehaviour>(Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None));
            entry();
            foreach (var c in Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None))
                if (!before.Contains(c)) Wiring.Wire(c);
        }

        /// <summary>Starts a scene of the table, or a scene that holds just the named project component.</summary>
        public static bool Start(string name, Action setUp = null)
        {
            if (name == null) return false;
            if (Player.Scenes.ContainsKey(name))
            {
                var entry = Player.Scenes[name];
                if (setUp != null) Player.Scenes[name] = () => { entry(); setUp(); };
                Player.LoadScene(name);
                Player.Scenes[name] = entry;
                return true;
            }
            var type = ComponentType(name);
            if (type == null) return false;
            Player.Scenes[name] = () => { WireNew(() => { Basics(); new GameObject(type.Name).AddComponent(type); }); setUp?.Invoke(); };
            Player.LoadScene(name);
            return true;
        }

        public static Type ComponentType(string name) =>
            new[] { "Game", "Physics" }.SelectMany(a => System.Reflection.Assembly.Load(a).GetTypes())
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);

        /// <summary>What every scene has: a camera tagged MainCamera and, where the stand-in has one, an EventSystem.</summary>
        static void Basics()
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            AddIfPresent(cam, "UnityEngine.Camera");
            AddIfPresent(new GameObject("EventSystem"), "UnityEngine.EventSystems.EventSystem");
        }

        static void AddIfPresent(GameObject go, string typeName)
        {
            var t = typeof(GameObject).Assembly.GetType(typeName);
            if (t != null) go.AddComponent(t);
        }
    }
}
