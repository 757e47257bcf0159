// Stand-in for Unity's player loop: object lifecycle (Awake, OnEnable, Start, Update, OnGUI,
// OnDisable, OnDestroy), coroutines, deferred Destroy, Instantiate's copying, scene loading and
// DontDestroyOnLoad. The host drives it through UnityEngine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
        }

        internal static SceneData activeScene = new SceneData { name = string.Empty };
        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int frame;

        internal static void SetScene(GameObject go, SceneData scene, bool prefab)
        {
            go.scene = scene;
            go.isPrefab = prefab;
            if (go.transform.parent == null && scene != null && !roots.Contains(go))
            {
                roots.Add(go);
            }
            if (go.transform.parent != null || scene == null)
            {
                roots.Remove(go);
            }
            foreach (Transform child in go.transform.children)
            {
                SetScene(child.gameObject, scene, prefab);
            }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var result = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                AddTree(root, result);
            }
            return result;
        }

        private static void AddTree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.children)
            {
                AddTree(child.gameObject, result);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return AllObjects().Where(g => g.activeInHierarchy);
        }

        /// <summary>
        /// Brings the lifecycle of go's tree in line with its active state: Awake and OnEnable
        /// when it becomes active in the hierarchy, OnDisable when it stops being active.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            bool changed = go.live != go.activeInHierarchy;
            go.live = go.activeInHierarchy;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.live && !behaviour.awake)
                {
                    // Also a component added to a live object wakes at once.
                    behaviour.awake = true;
                    behaviours.Add(behaviour);
                    Invoke(behaviour, "Awake", null);
                    if (behaviour.enabled && go.live)
                    {
                        Invoke(behaviour, "OnEnable", null);
                    }
                }
                else if (changed && behaviour.awake)
                {
                    if (!go.live)
                    {
                        StopCoroutines(behaviour);
                    }
                    if (behaviour.enabled)
                    {
                        Invoke(behaviour, go.live ? "OnEnable" : "OnDisable", null);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>
        /// Calls a message by name, private ones too, as Unity does; an exception is logged and the
        /// call ends. A returned IEnumerator runs as a coroutine. Returns whether a method was found.
        /// </summary>
        internal static bool Invoke(MonoBehaviour behaviour, string name, object value)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                object result = method.Invoke(behaviour, args);
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner))
            {
                c.done = true;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waiting = current;
                c.frame = frame;
                c.time = Time.time;
                return;
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waiting)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds w:
                    // Time.time does not change within a frame, so a wait of 0 or less yielded
                    // during Start or Update resumes in this frame's own coroutine pass, whereas
                    // Unity resumes it no earlier than the next frame.
                    return !endOfFrame && Time.time >= c.time + w.seconds;
                case CustomYieldInstruction y:
                    return !endOfFrame && !y.keepWaiting;
                case Coroutine other:
                    return !endOfFrame && other.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame && frame > c.frame;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed)
                {
                    c.done = true;
                }
                if (!c.done && Ready(c, endOfFrame))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Frame(float deltaTime)
        {
            frame++;
            Time.time += deltaTime;
            // Real time advances by the same deltaTime as game time, not by the wall clock as in
            // Unity, so WaitForSecondsRealtime waits for game frames.
            Time.realtimeSinceStartup += deltaTime;
            SendToRunning("Start", started: false);
            SendToRunning("Update", started: true);
            RunCoroutines(false);
            Animated.TickAll(deltaTime);
            GUI.NewPass();
            // OnGUI goes out once a frame, where Unity sends it once per GUI event, at least twice
            // a frame; this loop sends no FixedUpdate or LateUpdate at all.
            SendToRunning("OnGUI", started: true);
            RunCoroutines(true);
            EndOfFrame();
        }

        /// <summary>
        /// Sends a message to every enabled behaviour of a live object that has (or, for Start,
        /// has not yet) started.
        /// </summary>
        private static void SendToRunning(string message, bool started)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started == started && !b.destroyed && b.enabled && b.gameObject.live)
                {
                    b.started = true;
                    Invoke(b, message, null);
                }
            }
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            // A load completes at the end of the frame in which it was requested, with progress
            // staying 0 until then, and a load whose activation is held back also blocks every
            // load queued behind it; Unity takes several frames and reports progress up to 0.9
            // while activation waits.
            while (loads.Count > 0 && loads[0].allowSceneActivation)
            {
                AsyncOperation op = loads[0];
                loads.RemoveAt(0);
                LoadNow(op);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    DestroyComponent(behaviour);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.destroyed = true;
                go.live = false;
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
                if (behaviour.awake && !behaviour.destroyed)
                {
                    if (behaviour.enabled && behaviour.gameObject.live)
                    {
                        Invoke(behaviour, "OnDisable", null);
                    }
                    Invoke(behaviour, "OnDestroy", null);
                }
                behaviours.Remove(behaviour);
            }
            component.destroyed = true;
        }

        internal static void DontDestroyOnLoad(GameObject go)
        {
            // Unity accepts only root objects here and warns for any other object; this stub
            // climbs to the root and keeps its whole tree.
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            SetScene(go, dontDestroyScene, false);
        }

        internal static AsyncOperation RequestLoad(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            loads.Add(op);
            Host.requestedScenes.Add(sceneName);
            return op;
        }

        private static void LoadNow(AsyncOperation op)
        {
            string key = Host.sceneBuilders.Keys.FirstOrDefault(k => string.Equals(k, op.sceneName, StringComparison.OrdinalIgnoreCase));
            foreach (GameObject root in roots.Where(r => r.scene != dontDestroyScene).ToList())
            {
                DestroyNow(root);
            }
            activeScene = new SceneData { name = key ?? op.sceneName };
            if (key != null)
            {
                Host.sceneBuilders[key]();
            }
            else
            {
                Debug.LogWarning("Scene '" + op.sceneName + "' has no builder in the host: it is empty.");
            }
            op.isDone = true;
            op.progress = 1;
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.transform.SetParent(parent, false);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            roots.Remove(copy);
            copy.scene = null;
            copy.tag = source.tag;
            copy._activeSelf = source._activeSelf;
            map[source] = copy;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            // Only these five transform values carry over; any other transform setting of the copy
            // keeps the new object's default, whereas Unity copies the whole transform.
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.pivot = from.pivot;
            to.anchorMin = from.anchorMin;
            map[from] = to;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                if (component is Behaviour b)
                {
                    ((Behaviour)clone).enabled = b.enabled;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                to.children.Add(childCopy.transform);
                childCopy.transform._parent = to;
            }
            return copy;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && !f.IsInitOnly && Copyable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// Unity's rule, for Instantiate and JsonUtility alike: public or [SerializeField] instance
        /// fields, not [NonSerialized], no delegates.
        /// </summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        private static bool Copyable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || (t.IsArray && t.GetArrayRank() > 1) || t.IsInterface)
            {
                return false;
            }
            if (t.IsArray)
            {
                return Copyable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Copyable(t.GetGenericArguments()[0]);
            }
            // Any struct counts, and containers nest to any depth, such as an array of arrays or a
            // List of Lists; Unity serializes neither nested containers nor custom structs without
            // [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            Type stop = from is Component ? typeof(Component) : typeof(object);
            foreach (FieldInfo f in SerializedFields(from.GetType(), stop))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// Copies a serialized value; a reference into the copied hierarchy points at the copy.
        /// </summary>
        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field stays null in the copy; Unity's serializer gives a null field of a
                // serializable class type a fresh default instance instead.
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CloneValue(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                return value;
            }
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        internal static void Reset()
        {
            foreach (GameObject root in roots.ToList())
            {
                DestroyNow(root);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loads.Clear();
            activeScene = new SceneData { name = string.Empty };
            frame = 0;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int frame;
        internal float time;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>
    /// Host-only members (not Unity's): what Unity's editor and player would do outside the
    /// scripts. The example (the host) and the tests call them.
    /// </summary>
    public static partial class Host
    {
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<string> requestedScenes = new List<string>();

        /// <summary>Host: names the builder that makes a scene when it is loaded.</summary>
        public static void Scene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
        }

        /// <summary>Host: the scene names loaded with LoadSceneAsync, in order.</summary>
        public static IReadOnlyList<string> RequestedScenes => requestedScenes;

        /// <summary>
        /// Host: loads a scene at once, as the player does with the first scene; from then on an
        /// unhandled exception that ends the program leaves a crash report.
        /// </summary>
        public static void LoadFirstScene(string name)
        {
            CrashReport.Watch();
            Engine.RequestLoad(name);
            Engine.EndOfFrame();
        }

        /// <summary>Host: runs one frame of the player loop.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Engine.Frame(deltaTime);
        }

        /// <summary>Host: lets the game run for the given game time, 30 frames a second.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 30));
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(1f / 30f);
            }
        }

        /// <summary>Host: makes go a prefab, an asset out of every scene, never found or updated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
                go.transform._parent = null;
            }
            Engine.SetScene(go, null, true);
            Engine.roots.Remove(go);
            return go;
        }

        /// <summary>Host: the active objects of every loaded scene, in hierarchy order.</summary>
        public static IEnumerable<GameObject> ActiveObjects => Engine.LiveObjects();

        /// <summary>Host: destroys every object and clears the engine's state between runs.</summary>
        public static void Reset()
        {
            Engine.Reset();
            requestedScenes.Clear();
            PinnedReachability = null;
        }
    }
}
