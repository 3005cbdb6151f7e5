// Stand-in for the Unity 3.x player loop: scene registry and loading, the fixed-step frame loop,
// messages sent by reflection, coroutines, Invoke, Destroy and Instantiate. The host (player/)
// registers the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal int yieldedFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>
        /// Game time moves by exactly this much each Tick, however long a frame really takes,
        /// unlike Unity's measured deltaTime.
        /// </summary>
        public const float Step = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int deferring;
        static int pendingLevel = -1, pendingFrame;
        /// <summary>Frames a background (async) scene load takes.</summary>
        public const int AsyncLoadFrames = 30;
        static AsyncOperation pendingOperation;

        /// <summary>Exceptions the scripts threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static int Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int LoadedLevel { get; private set; }
        public static string LoadedLevelName { get { return scenes[LoadedLevel].Key; } }

        /// <summary>Forgets every object, scene and timer: a fresh player.</summary>
        public static void Reset()
        {
            objects.Clear(); pending.Clear(); coroutines.Clear(); timers.Clear(); scenes.Clear(); Errors.Clear();
            deferring = 0; pendingLevel = -1; pendingOperation = null; Frame = 0; QuitRequested = false; LoadedLevel = 0;
            Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset(); Resources.Reset();
        }

        public static void AddScene(string name, Action setup) { scenes.Add(new KeyValuePair<string, Action>(name, setup)); }

        public static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        /// <summary>Objects built in here are prefabs: outside any scene, no messages reach them.</summary>
        public static T Prefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? ((Component)(object)root).gameObject;
            foreach (Transform t in go.transform.Subtree()) { t.gameObject.isPrefab = true; pending.Remove(t.gameObject); }
            return root;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isPrefab).ToArray(); }

        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }

        internal static void Register(GameObject go) { objects.Add(go); Refresh(go); }

        /// <summary>Sends Awake, OnEnable and OnDisable as the object's liveness changes; deferred
        /// while a scene or a clone is being built, so that Awake sees the fields it was given.</summary>
        internal static void Refresh(GameObject go)
        {
            if (deferring > 0) { if (!pending.Contains(go)) pending.Add(go); return; }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (go.live && !b.awoken) { b.awoken = true; Send(b, "Awake", null); }
                bool enabledLive = go.live && b.enabled && !b.destroyed;
                if (enabledLive && !b.onEnableSent) { b.onEnableSent = true; Send(b, "OnEnable", null); }
                else if (!enabledLive && b.onEnableSent) { b.onEnableSent = false; Send(b, "OnDisable", null); }
            }
            if (!go.live) coroutines.RemoveAll(co => co.owner.gameObject == go);
        }

        static void Deferred(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring > 0) return;
            while (pending.Count > 0)
            {
                GameObject go = pending[0];
                pending.RemoveAt(0);
                Refresh(go);
            }
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            methods[key] = found;
            return found;
        }

        internal static object Call(Component target, string name, object value)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) { Debug.LogError("Method " + name + " not found on " + target.GetType().Name); return null; }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>Sends a message if the script has it; one returning IEnumerator runs as a coroutine.</summary>
        internal static bool Send(Component target, string name, object value)
        {
            if (Method(target.GetType(), name) == null) return false;
            IEnumerator routine = Call(target, name, value) as IEnumerator;
            if (routine != null) StartCoroutine((MonoBehaviour)target, routine);
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool enabledOnly)
        {
            return SceneObjects().Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && b.awoken && (!enabledOnly || b.enabled)).ToArray();
        }

        /// <summary>Sends a message to every live script (OnApplicationPause, OnApplicationQuit...).</summary>
        public static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour b in Behaviours(false)) if (b.gameObject.live && !b.destroyed) Send(b, name, value);
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                WaitForSeconds wait = current as WaitForSeconds;
                co.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
                co.waitFor = current is Coroutine || current is AsyncOperation ? current : null;
                co.yieldedFrame = Frame;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor is Coroutine other) return other.done;
            if (co.waitFor is AsyncOperation op) return op.isDone;
            return Frame > co.yieldedFrame && Time.time >= co.resumeAt;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            timers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => { if (owner) Call(owner, name, null); }));
        }

        // ---- creation and destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            // Destruction here waits for the timer pass of a Tick. An object destroyed from
            // LateUpdate or OnGUI, even with no delay, is still present during the next frame's
            // Start and Update, while Unity finishes such destruction before the frame is
            // rendered.
            timers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => DestroyNow(obj)));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null) { DestroyComponent((Component)obj); return; }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Transform t in go.transform.Subtree().ToArray())
            {
                foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.onEnableSent) { b.onEnableSent = false; Send(b, "OnDisable", null); }
            if (b != null && b.awoken) Send(b, "OnDestroy", null);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            coroutines.RemoveAll(co => co.owner == c);
        }

        /// <summary>Instantiate: clones the object's tree with its components, copying the serialized
        /// fields and pointing references inside the tree at the clones.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Deferred(() =>
            {
                copy = CloneTree(source.transform, null, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            });
            return map[original];
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.gameObject.name);
            go.tag = source.gameObject.tag; go.layer = source.gameObject.layer; go.active = source.gameObject.active;
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (Component c in source.gameObject.components)
                if (!(c is Transform)) { Component clone = (Component)Activator.CreateInstance(c.GetType(), true); clone.gameObject = go; go.components.Add(clone); map[c] = clone; }
            if (parent != null) { go.transform.parent = parent; }
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (Transform child in source.children) CloneTree(child, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Namespace == "UnityEngine";
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (engineType || Serialized(f))) f.SetValue(target, CopyValue(f.GetValue(source), map, engineType));
            if (source is Behaviour b) ((Behaviour)target).enabled = b.enabled;
        }

        /// <summary>As Unity's serialization leaves a script: serialized arrays and lists empty, serialized
        /// plain classes made, never null.</summary>
        internal static void Deserialized(object target, int depth)
        {
            if (depth > 4 || target.GetType().Namespace == "UnityEngine") return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Serialized(f) || f.GetValue(target) != null) continue;
                    Type type = f.FieldType;
                    if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                    else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type != typeof(string) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(type);
                        Deserialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow)
        {
            if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : value; }
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, shallow), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map, shallow));
                return copy;
            }
            if (shallow || !value.GetType().IsSerializable) return value;
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map);
            return clone;
        }

        // ---- scenes and frames ----

        internal static void RequestLoad(int index, AsyncOperation operation)
        {
            pendingLevel = index;
            pendingOperation = operation;
            pendingFrame = Frame + (operation != null ? AsyncLoadFrames : 0);
        }

        /// <summary>Loads a scene now: destroys what DontDestroyOnLoad does not keep, runs the setup,
        /// then sends OnLevelWasLoaded to the kept objects.</summary>
        public static void LoadLevel(int index)
        {
            List<GameObject> kept = Roots().Where(g => g.keepOnLoad).ToList();
            foreach (GameObject go in Roots().Where(g => !g.keepOnLoad).ToArray()) DestroyNow(go);
            objects.RemoveAll(g => g.isPrefab && !g.transform.root.gameObject.keepOnLoad);
            LoadedLevel = index;
            Debug.Log("Loading level " + index + " (" + scenes[index].Key + ")");
            Deferred(scenes[index].Value);
            foreach (GameObject go in kept.SelectMany(g => g.transform.Subtree().Select(t => t.gameObject)).ToArray())
                if (go.live)
                    foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Send(b, "OnLevelWasLoaded", index);
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours(true))
                if (!b.started && b.enabled && b.gameObject.live) { b.started = true; Send(b, "Start", null); }
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Tick()
        {
            Frame++;
            Time.Advance(Step);
            // As in Unity, a new behaviour starts before the physics step sends it triggers,
            // and one made by a trigger starts before the Updates.
            StartNew();
            Physics.Simulate();
            StartNew();
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.started && b.enabled && b.gameObject.live) Send(b, "Update", null);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.live) { coroutines.Remove(co); continue; }
                if (!Ready(co)) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
            foreach (KeyValuePair<float, Action> timer in timers.ToArray())
                if (Time.time >= timer.Key) { timers.Remove(timer); timer.Value(); }
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.started && b.enabled && b.gameObject.live) Send(b, "LateUpdate", null);
            GUI.BeginFrame();
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.enabled && b.gameObject.live) Send(b, "OnGUI", null);
            GUI.EndFrame();
            Camera.CheckVisibility();
            Input.EndFrame();
            if (pendingLevel >= 0 && Frame >= pendingFrame)
            {
                int level = pendingLevel; AsyncOperation operation = pendingOperation;
                pendingLevel = -1; pendingOperation = null;
                LoadLevel(level);
                if (operation != null) operation.isDone = true;
            }
        }
    }
}
