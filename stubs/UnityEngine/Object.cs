// Stand-in of Unity's UnityEngine.Object, GameObject, Component and Behaviour, for running this project without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id;
        internal bool destroyed;
        string ownName;

        public virtual string name { get => ownName; set => ownName = value; }
        /// <summary>
        /// The id is handed out on the first call, counting up from 1, so ids follow the order of
        /// first use; Unity gives an instance its id when the instance is created.
        /// </summary>
        public int GetInstanceID() => id == 0 ? id = ++nextId : id;
        /// <summary>
        /// This gives the short type name, as in "Cube (GameObject)", where Unity writes the full
        /// name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override int GetHashCode() => GetInstanceID();
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj) => World.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => World.KeepOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)World.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)World.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => World.Clone(original, null, false, null, null);

        public static T FindObjectOfType<T>() where T : Object => World.Find<T>(false).FirstOrDefault();
        public static T FindFirstObjectByType<T>() where T : Object => World.Find<T>(false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => World.Find<T>(false).ToArray();
        /// <summary>
        /// The sort mode is ignored here, so InstanceID gives no ordering; Unity sorts the result
        /// by instance id for that mode.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsInactive inactive, FindObjectsSortMode sortMode) where T : Object => World.Find<T>(inactive == FindObjectsInactive.Include).ToArray();
    }

    public enum FindObjectsSortMode { None, InstanceID }
    public enum FindObjectsInactive { Exclude, Include }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal int sceneHandle;

        /// <summary>
        /// Any string can be stored here, while Unity throws when a tag that is not defined is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            World.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// An object not kept on load reports the active scene here, not the scene it belongs to as
        /// in Unity.
        /// </summary>
        public SceneManagement.Scene scene => new SceneManagement.Scene(keepOnLoad ? "DontDestroyOnLoad" : SceneManagement.SceneManager.GetActiveScene().name);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = World.ActiveTree(this);
            activeSelfFlag = value;
            World.ActivityChanged(before);
        }

        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined gives false here, where
        /// Unity logs an error.
        /// </summary>
        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => World.AddComponent(this, type);

        /// <summary>A primitive named after its type, with its mesh and a renderer with the default material. The stand-in has
        /// no capsule collider to give a cylinder, so it gets no collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer));
            go.GetComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            return go;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && o == null); }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => transform.GetComponentInParent<T>(includeInactive);

        public static GameObject Find(string name) => World.Named(name).FirstOrDefault(g => g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal virtual void Attach(GameObject owner) => gameObject = owner;

        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.FindInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.FindInChildren<T>(includeInactive).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) World.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject != null && gameObject.activeInHierarchy;
    }
}
