// Stand-in for the Unity engine's player loop: frames, lifecycle calls by reflection (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, Instantiate, Destroy and scene
// loading. A host (example/) builds the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool building;
        static string pendingScene;

        /// <summary>Builds the scene of that name; set by the host.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Called by Application.Quit; set by the host.</summary>
        public static Action onQuit;

        public static IEnumerable<GameObject> sceneObjects
        {
            get
            {
                foreach (var go in objects.ToArray())
                {
                    if (go.inScene) yield return go;
                }
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Removes every object and coroutine and resets time and input (a new program start).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            building = false;
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
        }

        /// <summary>Marks a built object as a prefab: it stays out of the scene until instantiated.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.isAsset = true;
            return obj;
        }

        public static void LoadScene(string name)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.isDestroyed && !go.keepOnLoad) DestroyNow(go);
            }
            Application.loadedLevelName = name;
            building = true;
            try
            {
                sceneBuilder(name);
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.ToArray())
            {
                if (go.inScene && go.activeInHierarchy) AwakenObject(go);
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            var behaviours = new List<Behaviour>();
            foreach (var go in objects.ToArray())
            {
                if (!go.inScene || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.awoken) behaviours.Add(b);
                }
            }
            foreach (var b in behaviours)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start and Update are called each step: a behaviour's LateUpdate or FixedUpdate
            // is never called here, while Unity calls both every frame (FixedUpdate on its own
            // fixed timestep).
            foreach (var b in behaviours)
            {
                if (b.started && Live(b)) Call(b, "Update");
            }
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co)) continue;
                if (!Live(co.owner, false)) { Finish(co); continue; }
                if (co.Ready()) co.Advance();
            }
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].Value <= Time.timeAsDouble + 1e-6)
                {
                    var obj = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool Live(Behaviour b, bool needEnabled = true)
        {
            return !b.isDestroyed && b.go.inScene && b.go.activeInHierarchy && (!needEnabled || b.enabled);
        }

        internal static void Awaken(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.isDestroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        static void AwakenObject(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.isDestroyed && go.activeInHierarchy) Awaken(b);
            }
        }

        internal static void SetHierarchyActive(GameObject go, bool active)
        {
            if (building || !go.inScene) return;
            if (!go.activeSelfValue) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.isDestroyed) continue;
                if (active)
                {
                    if (!b.awoken) Awaken(b);
                    else if (b.enabled) Call(b, "OnEnable");
                }
                else
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour m) StopCoroutines(m);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                SetHierarchyActive(child.gameObject, active);
            }
        }

        /// <summary>Calls a parameterless method of that name, of any visibility, as Unity's messages do.</summary>
        public static bool Call(Component target, string method)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return false;
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                // Only methods with no parameters are found, so a message or animation event aimed
                // at a method with one parameter is not delivered here, while Unity can pass such
                // a method one argument.
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[key] = m;
            return m;
        }

        #region Instantiate
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            if (!building && copy.activeInHierarchy) AwakenTree(copy);
            return (T)map[original];
        }

        static void AwakenTree(GameObject go)
        {
            if (!go.activeSelfValue) return;
            AwakenObject(go);
            foreach (var child in go.transform.children.ToArray()) AwakenTree(child.gameObject);
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied here even when marked NonSerialized, whereas
                    // Unity's Instantiate leaves such a field at the value the new object's
                    // constructor gives it.
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = value.GetType();
            // A delegate is handed to the copy as it is, so a clone keeps the original's Action
            // fields; Unity does not serialize delegates, so its clones do not carry them over.
            if (type.IsValueType || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            // Any other reference type, such as a Dictionary, is shared between original and clone
            // here; Unity does not serialize such types, so a Unity clone does not share them.
            return value;
        }
        #endregion

        #region Destroy
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c, go.inScene && go.activeInHierarchy);
                go.isDestroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses and
                // logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.go.inScene && c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (active && b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour m) StopCoroutines(m);
            c.isDestroyed = true;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var state = new CoroutineState { owner = owner, handle = new Coroutine() };
            state.stack.Push(routine);
            coroutines.Add(state);
            state.Advance();
            return state.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == owner || ReferenceEquals(co.owner, owner)) Finish(co);
            }
        }

        static void Finish(CoroutineState co)
        {
            co.handle.done = true;
            coroutines.Remove(co);
        }

        class CoroutineState
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            object wait;
            double resumeTime;

            public bool Ready()
            {
                if (wait is WaitForSeconds) return Time.timeAsDouble + 1e-6 >= resumeTime;
                if (wait is CustomYieldInstruction custom) return !custom.keepWaiting;
                if (wait is AsyncOperation op) return op.isDone;
                if (wait is Coroutine other) return other.done;
                return true;
            }

            public void Advance()
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(this);
                        return;
                    }
                    if (!more)
                    {
                        stack.Pop();
                        continue;
                    }
                    wait = top.Current;
                    if (wait is IEnumerator nested && !(wait is CustomYieldInstruction))
                    {
                        stack.Push(nested);
                        continue;
                    }
                    if (wait is WaitForSeconds w) resumeTime = Time.timeAsDouble + w.seconds;
                    return;
                }
                Finish(this);
            }
        }
        #endregion
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
