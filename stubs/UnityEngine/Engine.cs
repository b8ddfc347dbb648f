// Stand-in for the Unity engine's player loop (no Unity here). Engine is the host's side, which
// Unity itself does: the example and the tests load a scene with Engine.Load and play it with
// Engine.Play. Also the engine's Time, Debug, Application, coroutines, WWW and Physics2D, with
// only the members that the scripts, the example and the other stand-ins use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed frame step, in milliseconds.</summary>
        public const int step = 20;
        internal static long now;
        internal static bool building;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>
        /// Loads a scene as the host does: the objects that build makes are its assets, which get
        /// no Awake, Start, Update or physics; the root that build returns is then cloned into the
        /// scene, in place of the scene before it.
        /// </summary>
        public static GameObject Load(System.Func<GameObject> build)
        {
            foreach (var go in scene.Where(go => go.transform.parent == null).ToList()) go.Remove();
            building = true;
            GameObject root;
            try { root = build(); } finally { building = false; }
            var clone = Object.Instantiate(root);
            clone.name = root.name;
            return clone;
        }

        /// <summary>Plays the scene for the given seconds, in frames of the fixed step.</summary>
        public static void Play(float seconds)
        {
            for (long end = now + Ms(seconds); now < end;) Frame();
        }

        private static void Frame()
        {
            now += step;
            var behaviours = scene.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started && b.gameObject.inScene))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.enabled && b.gameObject.inScene)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.stopped || c.owner != null && !c.owner.gameObject.inScene) coroutines.Remove(c);
                else if (now >= c.wakeAt && (c.request == null || c.request.isDone) && !Resume(c)) coroutines.Remove(c);
        }

        internal static long Ms(float seconds) => (long)System.Math.Round(seconds * 1000.0);

        /// <summary>Runs the routine to its first yield at once, then on in the player loop.</summary>
        internal static Coroutine Run(Component owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Resume(c)) coroutines.Add(c);
            return c;
        }

        private static bool Resume(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            var wait = c.routine.Current as WaitForSeconds;
            c.wakeAt = now + (wait == null ? 1 : Ms(wait.seconds));
            c.request = c.routine.Current as WWW;
            return true;
        }

        internal static void Later(float delay, System.Action action) => Run(null, After(delay, action));

        private static IEnumerator After(float delay, System.Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>Stops the coroutines that owner runs (the tweens of a Transform).</summary>
        internal static void StopAll(Component owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.stopped = true;
        }

        /// <summary>Calls the component's own method of that name, as the engine's messages do.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public sealed class Coroutine
    {
        internal Component owner;
        internal IEnumerator routine;
        internal long wakeAt;
        internal WWW request;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime => Engine.step / 1000f;
    }

    /// <summary>
    /// No network call leaves this machine: a request is logged, kept in requests, and done on
    /// the next frame, with an error while offline is set (by the example or a test).
    /// </summary>
    public sealed class WWW
    {
        public static bool offline;
        public static readonly List<string> requests = new List<string>();
        private readonly long made = Engine.now;
        public readonly string url;
        public readonly string error;

        public WWW(string url)
        {
            this.url = url;
            error = offline ? "Cannot resolve destination host" : null;
            requests.Add(url);
            Debug.Log("WWW " + url);
        }

        public bool isDone => Engine.now > made;
    }

    public enum LogType { Error, Log }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Send(object message, LogType type)
        {
            System.Console.WriteLine(message);
            logMessageReceived?.Invoke(message?.ToString(), "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Send(message, LogType.Log);
        public static void LogError(object message) => Application.Send(message, LogType.Error);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only a zero distance is played: the first collider in the scene whose position lies
        /// inside the box (angle 0) and whose layer is in the mask.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c =>
                    (layerMask & 1 << c.gameObject.layer) != 0
                    && System.Math.Abs(c.transform.position.x - origin.x) <= size.x / 2
                    && System.Math.Abs(c.transform.position.y - origin.y) <= size.y / 2)
            };
        }
    }
}
