// Stand-in for the Unity engine: the player loop. Not Unity's code. It keeps the scene's objects, sends
// the messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDestroy...), runs coroutines and Invoke,
// pumps the main-thread SynchronizationContext and advances time in fixed frame steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static bool loading;
        static float fixedAccumulator;
        static string pendingScene;
        static Thread mainThread;
        public static readonly MainThreadContext Context = new MainThreadContext();
        /// <summary>Seconds of one frame.</summary>
        public static float FrameSeconds = 1f / 30f;
        /// <summary>Builds a scene by name; the player registers it.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Called each frame after the scripts ran (the audio output, the recorder).</summary>
        public static event Action EndOfFrame;
        public static bool QuitRequested;

        public static void Init()
        {
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Context);
            EndOfFrame += AudioOutput.Mix;
        }
        public static bool IsMainThread { get { return Thread.CurrentThread == mainThread; } }

        internal static void Register(GameObject go) { roots.Add(go); }
        internal static void Unroot(GameObject go) { roots.Remove(go); }
        internal static void Reroot(GameObject go) { if (go.inScene) roots.Add(go); }
        internal static void SetRootIndex(GameObject go, int i) { roots.Remove(go); roots.Insert(Math.Max(0, Math.Min(i, roots.Count)), go); }
        internal static void SetInScene(GameObject go, bool inScene)
        {
            foreach (var t in go.transform.SelfAndDescendants()) t.go.inScene = inScene;
            if (!inScene) roots.Remove(go);
        }
        public static IEnumerable<GameObject> Roots() { return roots.ToList(); }
        public static IEnumerable<GameObject> SceneObjects() { return roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject); }

        /// <summary>Takes an object out of the scene as a prefab asset: it stays active but gets no messages.</summary>
        public static GameObject Prefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            SetInScene(go, false);
            return go;
        }

        /// <summary>While a scene is being built, messages wait until EndLoad, as in a scene load.</summary>
        public static void BeginLoad() { loading = true; }
        public static void EndLoad()
        {
            loading = false;
            foreach (var go in SceneObjects().ToList()) if (go.activeInHierarchy) Activated(go, false);
            Time.levelLoadTime = Time.time;
        }

        internal static void Activated(GameObject go, bool recurse = true)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awakened) { mb.awakened = true; Call(mb, "Awake"); }
                if (mb.enabled && go.activeInHierarchy) Call(mb, "OnEnable");
            }
            if (recurse) foreach (var ch in go.transform.children.ToList()) if (ch.go.activeSelf) Activated(ch.go);
        }
        internal static void Deactivated(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants())
                foreach (var c in t.go.components.ToList())
                    if (c is MonoBehaviour mb && mb.awakened)
                    {
                        StopAllCoroutines(mb);
                        if (mb.enabled) Call(mb, "OnDisable");
                    }
        }

        public static MethodInfo FindMessage(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            lock (messages)
            {
                if (messages.TryGetValue(key, out var m)) return m;
                for (var ty = t; m == null && ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                    m = ty.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
                return m;
            }
        }

        /// <summary>Sends a message; an IEnumerator Start runs as a coroutine. Exceptions are logged, as Unity does.</summary>
        public static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMessage(mb.GetType(), name);
            // Any message whose method returns IEnumerator becomes a coroutine here, Update
            // included. Unity runs Start this way but reports an error for an Update written as a
            // coroutine.
            if (m != null) Guard(() => { if (m.Invoke(mb, null) is IEnumerator e) StartCoroutine(mb, e); });
        }
        public static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var go in SceneObjects().ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.enabled && mb.awakened && !mb.destroyed && go.activeInHierarchy) yield return mb;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            // Each frame advances time by this fixed step, however much wall-clock time passed. In
            // Unity deltaTime comes from the real frame time.
            Time.Advance(FrameSeconds);
            Context.Pump();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime; // as Unity gives inside FixedUpdate
                foreach (var mb in LiveBehaviours()) if (mb.started) Call(mb, "FixedUpdate"); // Start comes first, as in Unity
            }
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            foreach (var mb in LiveBehaviours().ToList())
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            Guard(Pointer.Track); // the event system's raycast, before the scripts' Update
            foreach (var mb in LiveBehaviours()) if (mb.started) Call(mb, "Update");
            RunInvokes();
            StepCoroutines(false);
            foreach (var mb in LiveBehaviours()) if (mb.started) Call(mb, "LateUpdate");
            StepCoroutines(true);
            Context.Pump();
            Guard(() => EndOfFrame?.Invoke());
            FlushDestroy();
            Input.EndFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && c.root == routine).ToList()) Finish(co);
        }
        internal static void StopCoroutine(Coroutine co) { if (co != null) Finish(co); }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) Finish(co);
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds ws) return Time.time >= co.since + ws.seconds;
            if (w is Coroutine c) return c.done;
            return co.frame < Time.frameCount;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Resume(co);
            }
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.since = Time.time;
                co.frame = Time.frameCount;
                return;
            }
        }

        // ---- Invoke ----
        class Pending { public float at; public MonoBehaviour owner; public string method; }
        static readonly List<Pending> invokes = new List<Pending>();
        internal static void Invoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Pending { at = Time.time + delay, owner = mb, method = method });
        }
        static void RunInvokes()
        {
            foreach (var p in invokes.Where(p => p.at <= Time.time).ToList())
            {
                invokes.Remove(p);
                // If the behaviour has no method of that name, Call finds nothing and the Invoke
                // passes silently. Unity logs an error that the method couldn't be called.
                if (p.owner != null) Call(p.owner, p.method);
            }
        }

        // ---- destroy and scenes ----
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyComponent(c);
                else o.destroyed = true;
            }
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awakened)
            {
                StopAllCoroutines(mb);
                if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
        static void DestroyNow(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().Reverse().ToList())
            {
                foreach (var c in t.go.components.ToList())
                    if (c is MonoBehaviour mb && mb.awakened)
                    {
                        StopAllCoroutines(mb);
                        // Only OnDestroy is sent here, so an object destroyed whole, or unloaded
                        // with its scene, gets no OnDisable. Unity sends OnDisable to the enabled
                        // behaviours of an active object before OnDestroy.
                        Call(mb, "OnDestroy");
                    }
                foreach (var c in t.go.components) c.destroyed = true;
                t.go.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static void LoadScene(string name) { pendingScene = name; }
        static void LoadNow(string name)
        {
            foreach (var r in roots.ToList()) if (!r.dontDestroy) DestroyNow(r);
            BeginLoad();
            // Every loaded scene reports build index 0. In Unity the index is the scene's place in
            // the build settings.
            SceneManager.activeScene = new Scene { name = name, buildIndex = 0 };
            SceneBuilder?.Invoke(name);
            EndLoad();
        }

        public static void Quit()
        {
            foreach (var go in SceneObjects().ToList())
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.awakened) Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
    }

    /// <summary>The main thread's SynchronizationContext: posts run on the next frame, as Unity's does.</summary>
    public class MainThreadContext : SynchronizationContext
    {
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state)); }
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Engine.IsMainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }
        public void Pump()
        {
            int n;
            lock (queue) n = queue.Count;
            for (int i = 0; i < n; i++)
            {
                KeyValuePair<SendOrPostCallback, object> item;
                lock (queue) item = queue.Dequeue();
                Engine.Guard(() => item.Key(item.Value));
            }
        }
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float since;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
