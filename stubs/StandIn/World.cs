// Stand-in of Unity's engine core: the one world of GameObjects, the script lifecycle, coroutines, Invoke and
// Instantiate, for running this project without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static List<GameObject> building;
        internal static event Action Resetting;

        internal static IEnumerable<GameObject> Objects() => objects.Where(g => !g.destroyed).ToList();
        internal static void Register(GameObject go) { objects.Add(go); building?.Add(go); }
        internal static int RootIndex(GameObject go) => objects.Where(g => g.transform.parent == null).ToList().IndexOf(go);

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed);

        internal static IEnumerable<T> Find<T>(bool includeInactive) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Objects().Where(g => includeInactive || g.activeInHierarchy).Cast<T>();
            return Objects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();
        }

        /// <summary>The objects named so, or whose path ends so (a/b/c), active or not.</summary>
        internal static IEnumerable<GameObject> Named(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            bool Matches(GameObject g)
            {
                var t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.gameObject.name != parts[i]) return false;
                return true;
            }
            return Objects().Where(Matches);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keepOnLoad = true;
        }

        // ---- components and the lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && !t.IsAssignableFrom(type) && go.GetComponent(t) == null) AddComponent(go, t);
            Component c;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                c = (Component)Activator.CreateInstance(type, true);
            else
            {
                // A script with no parameterless constructor is still added, its fields left at their defaults.
                c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                if (c is Behaviour b) b.enabledFlag = true;
            }
            if (c is Transform nt)
            {
                var old = go.transform;
                nt.CopyLocal(old);
                nt.parentTransform = old.parentTransform;
                if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = nt;
                foreach (var child in old.children) { child.parentTransform = nt; nt.children.Add(child); }
                go.components.Remove(old);
                old.destroyed = true;
                go.transform = nt;
                go.components.Insert(0, nt);
                c.Attach(go);
                return c;
            }
            c.Attach(go);
            go.components.Add(c);
            if (c is MonoBehaviour mb && go.activeInHierarchy && building == null) Wake(mb);
            return c;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, optional: true);
            }
            if (mb.enabledFlag && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable", null, optional: true);
            }
        }

        static void Sleep(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) foreach (var c in mb.coroutines.ToArray()) c.Stop();
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable", null, optional: true);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building != null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledFlag) Wake(mb); else Sleep(mb, false);
        }

        internal static List<(GameObject go, bool was)> ActiveTree(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            void Walk(Transform t) { list.Add((t.gameObject, t.gameObject.activeInHierarchy)); foreach (var c in t.children) Walk(c); }
            Walk(root.transform);
            return list;
        }

        internal static void ActivityChanged(List<(GameObject go, bool was)> tree)
        {
            if (building != null) return;
            foreach (var (go, was) in tree)
            {
                bool now = go.activeInHierarchy;
                if (now == was || go.destroyed) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (now) Wake(mb); else Sleep(mb, true);
            }
        }

        internal static void WakeBuilt(List<GameObject> built)
        {
            foreach (var go in built)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
        }

        internal static void RunStarts()
        {
            foreach (var mb in Behaviours().ToList())
                if (!mb.started && mb.enabledCalled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null, optional: true) is IEnumerator routine) mb.StartCoroutine(routine);
                }
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in Behaviours().ToList())
                if (mb.started && mb.enabledCalled && !mb.destroyed) Call(mb, message, null, optional: true);
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            return methods[(type, name + args)] = m;
        }

        internal static object Call(object target, string name, object[] args, bool optional = false)
        {
            var m = Method(target.GetType(), name, args?.Length ?? 0);
            if (m == null)
            {
                if (!optional) Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static string IteratorMethod(IEnumerator routine)
        {
            var n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            doomed.Add((obj, Time.time + delay));
        }

        internal static void DestroyDue()
        {
            foreach (var d in doomed.ToList())
                if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
        }

        /// <summary>
        /// A Transform passed here takes its whole GameObject down with it. Unity instead refuses
        /// to destroy a Transform component and logs an error, leaving the GameObject alone.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) { Call(obj, "OnDisable", null, true); Call(obj, "OnDestroy", null, true); }
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Sleep(mb, true);
                Invokes.Cancel(mb, null);
                if (mb.awoken) Call(mb, "OnDestroy", null, optional: true);
            }
            (c as IDestroyHook)?.OnDestroyed();
            c.destroyed = true;
        }

        internal static void Clear()
        {
            Resetting?.Invoke();
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            doomed.Clear();
            building = null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = null;
            Player.Build(() =>
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldSpace);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfFlag = source.activeSelfFlag;
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = c is Transform ? (c.GetType() == typeof(Transform) ? go.transform : AddComponent(go, c.GetType())) : go.GetComponent(c.GetType()) is Component existing && !map.ContainsValue(existing) ? existing : AddComponent(go, c.GetType());
                if (copy is Behaviour b && c is Behaviour cb) b.enabledFlag = cb.enabledFlag;
                map[c] = copy;
            }
            go.transform.CopyLocal(source.transform);
            if (go.transform.GetType() != typeof(Transform)) CopyFields(source.transform, go.transform, map);
            foreach (var child in source.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static bool StubType(Type t) => t.Assembly == typeof(World).Assembly;

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!StubType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!StubType(t) && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
        }

        /// <summary>
        /// This test accepts more than Unity's serializer does. It takes any type marked
        /// [Serializable], Dictionary&lt;,&gt; and HashSet&lt;&gt; among them, and any array or
        /// List&lt;&gt; whatever its element type, jagged and multidimensional arrays included.
        /// Instantiate therefore copies such fields to the clone, where Unity would leave them as
        /// the clone's constructor and field initializers set them.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType
            || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsSerializable || StubType(t);

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate _: return null;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (map.TryGetValue(value, out var done)) return done;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[value] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (!type.IsValueType && !type.IsSerializable && !StubType(type)) return value;
            var clone = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            if (!type.IsValueType) map[value] = clone;
            CopyFields(value, clone, map);
            return clone;
        }
    }

    /// <summary>A stand-in component that must drop outside state (a registry entry) when it is destroyed.</summary>
    internal interface IDestroyHook { void OnDestroyed(); }
}
