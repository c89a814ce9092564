// Plain stand-in for the Unity engine (UnityEngine.dll), not Unity's code: the frame loop that the host drives in
// game time (Engine), messages found by name, coroutines and their yield instructions, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int level;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal object wait;
        internal double resumeAt;
        internal int steppedFrame = -1;
        internal bool done;
        List<Coroutine> waiters;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner) { this.routine = routine; this.owner = owner; }

        // Runs the routine to its next yield; a nested coroutine that has finished resumes its waiters at once.
        internal void Step()
        {
            while (!done)
            {
                steppedFrame = Engine.frame;
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (done) return;
                if (!more)
                {
                    done = true;
                    if (waiters != null) foreach (var w in waiters) if (!w.done) w.Step();
                    return;
                }
                wait = routine.Current;
                if (wait is Coroutine child)
                {
                    if (child.done) continue;
                    (child.waiters ?? (child.waiters = new List<Coroutine>())).Add(this);
                }
                else if (wait is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
                return;
            }
        }
    }

    public static class Engine
    {
        internal const float Step = 0.02f;
        internal static readonly Thread mainThread = Thread.CurrentThread;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<int, string> layers = new Dictionary<int, string>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static int sceneCount, frame;
        static Action<int> build;
        internal static bool building, inFixed;
        static List<GameObject> built = new List<GameObject>();
        internal static double time, levelLoadTime;
        internal static float deltaTime, unscaledDeltaTime;
        static float fixedAccumulator;

        public static void SetLayer(int layer, string name) => layers[layer] = name;
        public static void SetScenes(int count, Action<int> build) { sceneCount = count; Engine.build = build; }
        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.IsPrefab).ToArray();

        public static void MakePrefab(GameObject prefab)
        {
            prefab.prefab = true;
            foreach (var mb in prefab.GetComponentsInChildren<MonoBehaviour>(true)) { StopCoroutines(mb); mb.live = false; }
        }

        // The player's first scene gets no OnLevelWasLoaded; a scene loaded later does.
        public static void LoadScene(int index) => LoadScene(index, false);

        internal static void LoadScene(int index, bool levelWasLoaded)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.prefab && !go.dontDestroy) DestroyNow(go);
            Application.loadedLevel = index;
            levelLoadTime = time;
            built = new List<GameObject>();
            building = true;
            try { build?.Invoke(index); }
            finally { building = false; }
            foreach (var go in built) WakeObject(go);
            built.Clear();
            if (levelWasLoaded) foreach (var mb in behaviours.ToArray()) if (Runnable(mb)) Send(mb, "OnLevelWasLoaded", index);
        }

        // Sends OnApplicationQuit to every active behaviour, as Unity does when the player quits.
        public static void Quit()
        {
            // Behaviours and objects stay as they are afterwards, while Unity goes on to send
            // OnDisable and OnDestroy as it tears the scene down.
            foreach (var mb in behaviours.ToArray()) if (Runnable(mb)) Send(mb, "OnApplicationQuit");
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / Step - 1e-4); i < n; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Input.BeginFrame();
            unscaledDeltaTime = Step;
            deltaTime = Step * Time.timeScale;
            time += deltaTime;
            RunStarts();
            fixedAccumulator += deltaTime;
            while (fixedAccumulator >= Step - 1e-5f)
            {
                fixedAccumulator -= Step;
                inFixed = true;
                foreach (var mb in behaviours.ToArray())
                {
                    if (Runnable(mb) && !mb.started) Start(mb);
                    if (Runnable(mb)) Send(mb, "FixedUpdate");
                }
                Physics2D.CheckTriggers();
                Resume(c => c.wait is WaitForFixedUpdate);
                inFixed = false;
            }
            RunStarts();
            // Only FixedUpdate and Update are sent each frame here; a LateUpdate or OnGUI method
            // is never called, while Unity calls LateUpdate after every Update pass.
            foreach (var mb in behaviours.ToArray()) if (Runnable(mb) && mb.started) Send(mb, "Update");
            Resume(c => c.steppedFrame != frame && Ready(c));
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            coroutines.RemoveAll(c => c.done);
            if (loads.Count > 0)
            {
                var op = loads[0];
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    loads.RemoveAt(0);
                    LoadScene(op.level, true);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case Coroutine _: case WaitForFixedUpdate _: case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return time >= c.resumeAt - 1e-6;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && due(c)) c.Step();
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray()) if (Runnable(mb) && !mb.started) Start(mb);
        }

        static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            Send(mb, "Start");
        }

        internal static bool IsLive(GameObject go) => !go.destroyed && !go.IsPrefab && go.activeInHierarchy;
        static bool Runnable(MonoBehaviour mb) => mb.live && !mb.destroyed && !mb.go.IsPrefab;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building) built.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is BoxCollider2D box) colliders.Add(box);
        }

        // Awake (once), then OnEnable when enabled, while the object stays live.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.live && !mb.destroyed && IsLive(mb.go)) { mb.live = true; Send(mb, "OnEnable"); }
        }

        internal static void WakeObject(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && IsLive(go)) Wake(mb);
        }

        internal static void Activate(GameObject go)
        {
            WakeObject(go);
            foreach (var t in go.transform.children.ToArray())
                if (IsLive(t.gameObject)) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        // Stops the behaviour's coroutines and sends OnDisable if it was enabled.
        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled && mb.awoken && !mb.live && !building && !mb.destroyed && IsLive(mb.go)) { mb.live = true; Send(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        internal static void DestroyNow(Object o)
        {
            // A Transform passed here is left as it is, while Unity refuses to destroy a Transform
            // and logs an error.
            if (!o) return;
            if (o is GameObject go)
            {
                if (IsLive(go)) Deactivate(go);
                go.transform.parentT?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                Unregister(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in go.components) Unregister(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Unregister(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
            if (c is BoxCollider2D box) colliders.Remove(box);
        }

        // Sends a message to every active behaviour on a live object.
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (!IsLive(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && Runnable(mb)) Send(mb, message, arg);
        }

        // Finds the method by name on the behaviour's class or its bases (private ones included), with no parameter
        // or one; an exception it throws is logged and the frame goes on; an IEnumerator result runs as a coroutine.
        static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var type = mb.GetType();
            if (!messages.TryGetValue(type, out var byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
            if (!byName.TryGetValue(message, out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                byName[message] = method;
            }
            if (method == null) return;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { arg };
                if (method.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
