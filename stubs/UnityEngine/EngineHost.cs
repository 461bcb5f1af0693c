// Stand-in for the engine's player loop. The host (example/ and the tests) registers a builder per
// scene build index, loads scenes, runs frames of a fixed step and clicks buttons as the event
// system would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30;

        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int suppress;
        private static int frame;
        private static int? pendingLoad;
        private static AsyncOperation pendingOperation;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float wakeTime;
            public bool endOfFrame;
            public bool stopped;
        }

        public static int ActiveScene { get; private set; } = -1;

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToArray(); }
        }

        internal static bool Suppressed
        {
            get { return suppress > 0; }
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void UsePrefsFile(string path)
        {
            PlayerPrefs.UseFile(path);
        }

        public static void Seed(int seed)
        {
            Random.source = new System.Random(seed);
        }

        /// <summary>Destroys every object, kept ones too, and forgets scenes, time, keys and saved values.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
                DestroyObject(root);
            scenes.Clear();
            behaviours.Clear();
            startQueue.Clear();
            routines.Clear();
            pendingLoad = null;
            pendingOperation = null;
            ActiveScene = -1;
            frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.pressed.Clear();
            PlayerPrefs.UseFile(null);
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void Load(int buildIndex)
        {
            pendingOperation = null;
            LoadNow(buildIndex);
        }

        /// <summary>An object outside every scene, as a prefab asset is: never found, never run, only copied.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static bool Clickable(Button button)
        {
            return button && button.enabled && button.interactable && button.gameObject.activeInHierarchy;
        }

        public static bool Click(Button button)
        {
            // Unlike the real event system, a click here does not check whether other UI covers
            // the button or whether a raycast could reach it; it needs only the checks in
            // Clickable.
            if (!Clickable(button))
                return false;
            Guard(() => button.onClick.Invoke(), "Button " + button.name);
            return true;
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / FrameTime); i++)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            // deltaTime is always FrameTime scaled by timeScale, so 1/30 s at scale 1, whereas
            // Unity measures the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            while (startQueue.Count > 0)
            {
                var mb = startQueue[0];
                startQueue.RemoveAt(0);
                if (mb && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (var mb in behaviours.ToArray())
                if (Running(mb))
                    Send(mb, "Update");
            StepRoutines(false);
            if (pendingOperation != null)
                pendingOperation.progress = Math.Min(0.9f, pendingOperation.progress + 0.1f);
            foreach (var mb in behaviours.ToArray())
                if (Running(mb))
                    Send(mb, "LateUpdate");
            StepRoutines(true);
            Input.pressed.Clear();
            behaviours.RemoveAll(mb => !mb);
            if (pendingLoad.HasValue && (pendingOperation == null
                || pendingOperation.allowSceneActivation && pendingOperation.progress >= 0.9f))
                LoadNow(pendingLoad.Value);
        }

        private static bool Running(MonoBehaviour mb)
        {
            return mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void RequestLoad(int buildIndex, AsyncOperation operation)
        {
            pendingLoad = buildIndex;
            pendingOperation = operation;
        }

        private static void LoadNow(int buildIndex)
        {
            var operation = pendingOperation;
            pendingLoad = null;
            pendingOperation = null;
            Action build;
            if (!scenes.TryGetValue(buildIndex, out build))
            {
                Debug.LogError("Scene " + buildIndex + " is not in the build");
                return;
            }
            foreach (var root in roots.ToArray())
                if (!root.keepOnLoad)
                    DestroyObject(root);
            startQueue.RemoveAll(mb => !mb);
            ActiveScene = buildIndex;
            if (operation != null)
                operation.progress = 1;
            var before = new HashSet<GameObject>(roots);
            suppress++;
            try
            {
                build();
            }
            finally
            {
                suppress--;
            }
            foreach (var root in roots.ToArray())
                if (!before.Contains(root) && root.activeInHierarchy)
                    Activate(root);
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            return roots.ToArray().SelectMany(Walk);
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeSelf)
                return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Walk(c.gameObject)));
        }

        /// <summary>Awake and OnEnable for an object that became active, parent before children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                if (mb)
                    Awaken(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                    Activate(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Send(mb, "Awake");
            }
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy)
                Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                Awaken(mb);
                return;
            }
            Send(mb, "OnEnable");
            if (!mb.started && !startQueue.Contains(mb))
                startQueue.Add(mb);
        }

        /// <summary>Coroutines stop when their object leaves the active hierarchy.</summary>
        internal static void StopInactiveRoutines()
        {
            foreach (var r in routines.ToArray())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    Stop(r);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (!go)
                return;
            var parent = go.transform.parent;
            if (parent != null)
                parent.children.Remove(go.transform);
            else
                roots.Remove(go);
            // No OnDisable or OnDestroy message is sent here, unlike Unity.
            MarkDestroyed(go);
            StopInactiveRoutines();
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
                c.destroyed = true;
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            suppress++;
            try
            {
                copy = Copy(original, map, null);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map);
                copy.name = original.name + "(Clone)";
                copy.transform.position = original.transform.position;
                copy.transform.eulerAngles = original.transform.eulerAngles;
            }
            finally
            {
                suppress--;
            }
            if (copy.activeInHierarchy)
                Activate(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.SetActive(original.activeSelf);
            map[original] = go;
            var from = original.transform;
            if (from is RectTransform rect)
                go.AddComponent<RectTransform>().rect = rect.rect;
            map[from] = go.transform;
            go.transform.localPosition = from.localPosition;
            go.transform.localEulerAngles = from.localEulerAngles;
            go.transform.localScale = from.localScale;
            foreach (var c in original.components)
                if (!(c is Transform))
                    map[c] = go.AddComponent(c.GetType());
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (var child in from.children)
                Copy(child.gameObject, map, go.transform);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    Object mapped;
                    if (value is Object o && map.TryGetValue(o, out mapped))
                        value = mapped;
                    // Every field is copied as it stands, including private fields not marked for
                    // serialization, so lists and arrays end up shared by the original and the
                    // copy. Unity instead clones serialized fields and leaves the rest at their
                    // defaults.
                    field.SetValue(to, value);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        private static void StepRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.stopped || r.endOfFrame != endOfFrame)
                    continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    Stop(r);
                else if (endOfFrame || r.frame < frame && Time.time >= r.wakeTime)
                    Step(r);
            }
        }

        private static void Step(Routine r)
        {
            var more = false;
            Guard(() => more = r.body.MoveNext(), r.owner.GetType().Name + " coroutine");
            if (!more)
            {
                Stop(r);
                return;
            }
            var current = r.body.Current;
            var wait = current as WaitForSeconds;
            r.frame = frame;
            r.endOfFrame = current is WaitForEndOfFrame;
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, a nested coroutine
            // or an AsyncOperation included, only resumes the routine on the next frame. Unity
            // would wait for that work to finish.
            r.wakeTime = wait == null ? float.NegativeInfinity : Time.time + wait.seconds;
        }

        private static void Stop(Routine r)
        {
            r.stopped = true;
            routines.Remove(r);
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            var key = (mb.GetType(), message);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (var type = mb.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method != null)
                Guard(() => method.Invoke(mb, null), mb.GetType().Name + "." + message);
        }

        /// <summary>Like the engine, an exception in a script is logged and the game goes on.</summary>
        private static void Guard(Action action, string where)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(cause.GetType().Name + ": " + cause.Message + " (" + where + ")");
            }
        }
    }
}
