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
            AddApp();
            AddChapters();
            AddChapter8();
            AddChapter10();
            AddPart2Chapter1();
            AddVectors();
            AddControls();
            AddCameras();
            AddLines();
            AddMotion();
            AddPanels();
            AddVideo();
            AddLessons();
            AddBiology();
            AddElectricity();
            AddChemistry();
        }

        static partial void AddChapter8();
        static partial void AddChapter10();
        static partial void AddPart2Chapter1();
        static partial void AddVectors();
        static partial void AddCameras();
        static partial void AddLines();
        static partial void AddMotion();
        static partial void AddPanels();
        static partial void AddVideo();
        static partial void AddLessons();
        static partial void AddBiology();
        static partial void AddElectricity();
        static partial void AddChemistry();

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
            Player.Scenes[name] = () => { WireNew(() => Holder(type, Basics()).AddComponent(type)); setUp?.Invoke(); };
            Player.LoadScene(name);
            return true;
        }

        public static Type ComponentType(string name) =>
            new[] { "Game", "Physics" }.SelectMany(a => System.Reflection.Assembly.Load(a).GetTypes())
                .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);

        /// <summary>What every scene has: a camera tagged MainCamera, an EventSystem and a screen-space Canvas.</summary>
        static Transform Basics()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        }

        /// <summary>A UI object (with a RectTransform) under the parent, with the components.</summary>
        static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>The object that holds a one-component scene's script: on the canvas when the script is UI.</summary>
        static GameObject Holder(Type type, Transform canvas) => Wiring.IsUi(type) ? Ui(type.Name, canvas) : new GameObject(type.Name);
    }
}
