// Stand-in for the Unity engine: the one static world, its frame loop in simulated time, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    /// <summary>As Unity's: the wait starts when first asked and resets when over, so one instance can be yielded again.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTime + waitTime;
                bool wait = Time.unscaledTime < until;
                if (!wait) Reset();
                return wait;
            }
        }
        public override void Reset() { until = -1; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// progress is only ever 0 or 1 here; in Unity it also reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
        public int priority;
        /// <summary>
        /// A handler added after Complete has run is never called here; in Unity, a handler added
        /// to an operation that is already done is called at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal string methodName;
        internal Func<bool> waiting;
        internal int phase;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal bool Started(IEnumerator e) { return stack.Contains(e); }
    }

    /// <summary>The host's side of the engine: reset the world, run frames, register scenes.</summary>
    public static partial class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static (int index, AsyncOperation op)? pendingScene;
        /// <summary>Every message Debug wrote, and the errors (exceptions in scripts) apart.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>When set, Debug output is also written to the console.</summary>
        public static bool Echo;

        internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        /// <summary>Empties the world: no objects, scenes, prefabs, prefs or time.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            scenes.Clear(); pendingScene = null; Log.Clear(); Errors.Clear();
            Resources.registry.Clear(); PlayerPrefs.prefs.Clear(); Input.ResetAll();
            Time.Reset();
            UnityEngine.SceneManagement.SceneManager.active = new UnityEngine.SceneManagement.Scene { buildIndex = -1, name = "" };
            ResetHooks?.Invoke();
            ResetPage();
        }
        /// <summary>Called by Reset, so other parts of the stand-in can clear their static state.</summary>
        public static event Action ResetHooks;

        public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }
        public static void LoadScene(int index) { UnityEngine.SceneManagement.SceneManager.LoadScene(index); }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (pendingScene != null)
            {
                var (index, op) = pendingScene.Value;
                pendingScene = null;
                UnityEngine.SceneManagement.SceneManager.DoLoad(index);
                op?.Complete();
            }
            Time.Advance();
            FrameHooks?.Invoke();
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.started) continue;
                b.started = true;
                Message(b, "Start", null);
            }
            // FixedUpdate runs exactly once per Step here, and physics advances by that frame's
            // deltaTime; Unity runs FixedUpdate zero or more times per frame on its own fixed
            // timestep.
            foreach (var b in Live()) if (b.isActiveAndEnabled && b.started) Message(b, "FixedUpdate", null);
            Physics2D.Simulate(Time.deltaTime);
            RunCoroutines(2);
            foreach (var b in Live()) if (b.isActiveAndEnabled && b.started) Message(b, "Update", null);
            RunCoroutines(0);
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (inv.target != null && inv.target.gameObject.activeInHierarchy) Message(inv.target, inv.method, null);
            }
            foreach (var b in Live()) if (b.isActiveAndEnabled && b.started) Message(b, "LateUpdate", null);
            RunCoroutines(1);
            Input.EndFrame();
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Time.frameCount++;
        }

        static List<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToList();
        }

        /// <summary>Runs frames for that many simulated seconds.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            do Step(); while (Time.unscaledTime < end);
        }

        /// <summary>Runs frames until the condition holds; false if it didn't within the simulated seconds given.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Step();
            }
            return true;
        }

        internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c, false);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c.destroyed) return;
            if (c is Transform && alone) return;
            if (alone && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) b.GoDisabled();
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.target == (object)mb);
                if (mb.awoken) Message(mb, "OnDestroy", null);
            }
            c.destroyed = true;
            if (alone) c.gameObject.components.Remove(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message method by name, as Unity does; exceptions are logged, not thrown. False when there is none.</summary>
        internal static bool Message(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target.gameObject.activeInHierarchy) StartCoroutine(target, e);
            }
            catch (TargetInvocationException ex) { Exception(ex.InnerException); }
            return true;
        }

        internal static void Exception(Exception ex)
        {
            string text = ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace;
            Errors.Add(text);
            Debug.Write("Exception", text);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { StopCoroutine(owner, c => true); }
        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c))) c.done = true;
        }

        static void RunCoroutines(int phase)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.phase != phase) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waiting != null && co.waiting()) continue;
                co.waiting = null;
                Advance(co);
            }
        }

        /// <summary>Runs a coroutine to its next yield and decides when it goes on.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Exception(ex); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.phase = 0;
                switch (y)
                {
                    case null: return;
                    case WaitForEndOfFrame _: co.phase = 1; return;
                    case WaitForFixedUpdate _: co.phase = 2; return;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        co.waiting = () => Time.time < until;
                        return;
                    case Coroutine other:
                        co.waiting = () => !other.done;
                        if (other.done) continue;
                        return;
                    case AsyncOperation op:
                        co.waiting = () => !op.isDone;
                        if (op.isDone) continue;
                        return;
                    case CustomYieldInstruction c:
                        co.waiting = () => c.keepWaiting;
                        if (!c.keepWaiting) continue;
                        return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
        }
    }
}
