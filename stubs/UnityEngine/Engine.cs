// Stand-in for the Unity engine's player loop: the life cycle, frames, Time, Invoke, coroutines, scene loads and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedUpdate;
        static float frameDelta;

        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Time.time keeps the frame's time even while FixedUpdate runs here, whereas Unity returns
        /// Time.fixedTime when it is read inside FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            frameDelta = step * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = frameDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
            inFixedUpdate = false;
        }
    }

    /// <summary>
    /// What the engine does around the game's scripts, driven by the player and the tests.
    /// </summary>
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static bool building;

        public static string ActiveSceneName { get; private set; } = "";

        /// <summary>
        /// Exceptions thrown by the scripts, logged and survived as the engine does.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();

        internal static event Action Resetting;

        #region Player API
        public static void RegisterScene(string sceneName, Action builder) => builders[sceneName] = builder;

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            go.building = false;
            return go;
        }

        /// <summary>
        /// Unloads every object (with OnDisable and OnDestroy) and clears time, timers and the stand-ins' state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            pendingOperation = null;
            building = false;
            ActiveSceneName = "";
            Errors.Clear();
            Time.Reset();
            Resetting?.Invoke();
        }

        public static void LoadSceneNow(string sceneName)
        {
            RequestLoad(sceneName);
            LoadPending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame; input (a tap) is handled at the start of its Update, as the event system does.
        /// </summary>
        public static void Step(Action input = null)
        {
            // Each frame lasts exactly FrameTime of unscaled time, so deltaTime is 0.02 times
            // timeScale, whereas in Unity the frame length follows the real clock.
            Time.Advance(FrameTime);
            foreach (Behaviour b in Running())
            {
                Begin(b);
            }
            // One FixedUpdate and one physics step run per frame whenever timeScale is above zero,
            // whatever timeScale or fixedDeltaTime is. Unity instead runs as many fixed steps as
            // the scaled time calls for, so at timeScale 0.5, with 0.02 s frames, it would run one
            // every other frame.
            if (Time.timeScale > 0f)
            {
                Time.inFixedUpdate = true;
                Phase("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedUpdate = false;
            }
            input?.Invoke();
            Phase("Update");
            RunInvokes();
            RunCoroutines();
            Phase("LateUpdate");
            GUI.BeginFrame();
            Phase("OnGUI");
            Input.EndFrame();
            if (pendingScene != null)
            {
                LoadPending();
            }
            RunDestroys();
        }

        public static void Quit()
        {
            foreach (Behaviour b in LiveObjects().SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                Call(b, "OnApplicationQuit");
            }
        }
        #endregion

        #region Objects and life cycle
        internal static void Register(GameObject go)
        {
            go.building = building;
            objects.Add(go);
        }

        internal static List<GameObject> LiveObjects() => objects.Where(o => o.Live).ToList();

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject go in LiveObjects())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                {
                    if (!b.destroyed && b.enabled && b.onEnableCalled && go.activeInHierarchy)
                    {
                        yield return b;
                    }
                }
            }
        }

        static void Begin(Behaviour b)
        {
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Phase(string method)
        {
            foreach (Behaviour b in Running())
            {
                Begin(b);
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, method);
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (!go.Live)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
            {
                Activate(go);
            }
            else if (wasActive && !now)
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    return;
                }
                Awaken(b);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Awaken(Behaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                Disable(b);
                if (b is MonoBehaviour m)
                {
                    StopCoroutines(m);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnableChanged(Behaviour b)
        {
            if (b.enabled)
            {
                Awaken(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
            {
                destroys.Add((obj, Time.time + t));
            }
        }

        static void RunDestroys()
        {
            foreach (var entry in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.Live && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }
        #endregion

        #region Scenes
        internal static AsyncOperation RequestLoad(string sceneName)
        {
            pendingScene = sceneName;
            pendingOperation = new AsyncOperation { progress = 0.9f };
            return pendingOperation;
        }

        static void LoadPending()
        {
            string sceneName = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.isAsset && !o.dontDestroy).ToList())
            {
                DestroyNow(go);
            }
            ActiveSceneName = sceneName;
            int first = objects.Count;
            building = true;
            try
            {
                if (builders.TryGetValue(sceneName, out Action builder))
                {
                    builder();
                }
                else
                {
                    Console.WriteLine("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
                }
            }
            finally
            {
                building = false;
            }
            List<GameObject> created = objects.Skip(first).ToList();
            foreach (GameObject go in created)
            {
                go.building = false;
            }
            foreach (GameObject go in created.Where(o => o.transform.parent == null && o.activeSelf && o.Live))
            {
                Activate(go);
            }
            operation.progress = 1f;
            operation.isDone = true;
        }
        #endregion

        #region Invoke and coroutines
        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == owner && i.Method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.OrderBy(i => i.Due).ToList())
            {
                if (entry.Owner.destroyed)
                {
                    invokes.Remove(entry);
                }
                else if (entry.Due <= Time.time && invokes.Remove(entry))
                {
                    Call(entry.Owner, entry.Method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner))
            {
                co.done = true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(co.owner, "coroutine", e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = top.Current;
                co.resumeFrame = Time.frameCount + 1;
                if (top.Current is WaitForSeconds wait)
                {
                    co.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time >= co.resumeTime;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    // Any other yielded value waits only for the next frame's coroutine pass after
                    // Update. In Unity, WaitForFixedUpdate resumes after FixedUpdate and
                    // WaitForEndOfFrame at the end of the current frame.
                    return Time.frameCount >= co.resumeFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && !co.owner.destroyed && Ready(co))
                {
                    Advance(co);
                }
                if (co.done || co.owner.destroyed)
                {
                    coroutines.Remove(co);
                }
            }
        }
        #endregion

        #region Calls by name
        /// <summary>
        /// Calls a method by name, private ones too, as the engine and SendMessage do; false when there is none.
        /// </summary>
        internal static bool Call(Behaviour target, string method, object arg = null)
        {
            MethodInfo info = Find(target.GetType(), method);
            if (info == null)
            {
                return false;
            }
            try
            {
                object result = info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour m)
                {
                    StartCoroutine(m, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(target, method, e.InnerException ?? e);
            }
            return true;
        }

        static MethodInfo Find(Type type, string method)
        {
            if (methods.TryGetValue((type, method), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
            }
            methods[(type, method)] = found;
            return found;
        }

        static void Report(Behaviour target, string method, Exception e)
        {
            string line = e.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.Message;
            Errors.Add(line + Environment.NewLine + e.StackTrace);
            Console.WriteLine(line);
        }
        #endregion
    }
}
