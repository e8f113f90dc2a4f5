// Stand-in for Unity's engine: the frame loop on simulated time, the script messages, coroutines, Invoke,
// Time, the yield instructions and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal const float FrameTime = 1f / 60;
        internal static int frameCount;
        internal static double clock, fixedClock, unscaledClock;
        internal static float delta;
        internal static bool inFixed;
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode> (), keysNext = new HashSet<KeyCode> ();
        internal static List<Coroutine> routines = new List<Coroutine> ();
        internal static List<Invocation> invokes = new List<Invocation> ();
        internal static List<(Animator animator, double due, string method)> animEvents = new List<(Animator, double, string)> ();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        public static void Run (float seconds)
        {
            double end = unscaledClock + seconds - 1e-6;
            while (unscaledClock < end) Frame ();
        }

        public static void Frame ()
        {
            if (pendingScene >= 0) LoadPending ();
            frameCount++;
            delta = FrameTime * Time.timeScale;
            unscaledClock += FrameTime;
            clock += delta;
            (keysNow, keysNext) = (keysNext, keysNow);
            keysNext.Clear ();
            Starts ();
            while (fixedClock + Time.fixedDeltaTime <= clock + 1e-9) {
                fixedClock += Time.fixedDeltaTime;
                inFixed = true;
                Send ("FixedUpdate");
                Physics.Step (Time.fixedDeltaTime);
                inFixed = false;
                Starts ();
            }
            Send ("Update");
            RunInvokes ();
            RunRoutines ();
            foreach (var e in animEvents.Where (e => e.due <= clock).ToList ()) {
                animEvents.Remove (e);
                if (e.animator && e.animator.gameObject.activeInHierarchy) e.animator.gameObject.SendMessage (e.method);
            }
            Starts ();
            Send ("LateUpdate");
            GuiLabels.Clear ();
            Send ("OnGUI");
            FlushDestroyed ();
            if (pendingScene >= 0) LoadPending ();
        }

        static void Starts ()
        {
            foreach (var m in behaviours.ToArray ())
                if (!m.started && m.live && !m.destroyed) {
                    m.started = true;
                    if (Call (m, "Start", null) is IEnumerator e) StartCoroutine (m, e);
                }
        }

        static void Send (string method)
        {
            foreach (var m in behaviours.ToArray ())
                if (m.started && m.live && !m.destroyed) Call (m, method, null);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

        static MethodInfo Method (Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue (key, out var found)) return found;
            for (Type t = type; found == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
                var all = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where (m => m.Name == name).ToList ();
                found = all.FirstOrDefault (m => m.GetParameters ().Length == argc) ?? all.FirstOrDefault (m => m.GetParameters ().Length == 0);
            }
            return methods[key] = found;
        }

        internal static object Call (MonoBehaviour m, string name, object[] args)
        {
            MethodInfo mi = Method (m.GetType (), name, args?.Length ?? 0);
            if (mi == null) return null;
            try {
                return mi.Invoke (m, mi.GetParameters ().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                Debug.LogException (e.InnerException);
            } catch (ArgumentException e) {
                Debug.LogException (e);
            }
            return null;
        }

        static void RunInvokes ()
        {
            invokes.RemoveAll (i => i.owner.destroyed);
            foreach (var i in invokes.ToList ()) {
                if (i.due > clock || i.owner.destroyed) continue;
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove (i);
                Call (i.owner, i.method, null);
            }
        }

        internal static Coroutine StartCoroutine (MonoBehaviour m, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!m.gameObject.activeInHierarchy) {
                Debug.LogError ("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, routine = routine };
            routines.Add (c);
            Step (c);
            return c;
        }

        static void Step (Coroutine c)
        {
            bool more;
            try {
                more = c.routine.MoveNext ();
            } catch (Exception ex) {
                Debug.LogException (ex);
                more = false;
            }
            if (more) {
                c.wait = c.routine.Current;
                c.frame = frameCount;
                if (c.wait is WaitForSeconds w) c.until = clock + w.seconds;
                return;
            }
            routines.Remove (c);
        }

        static void RunRoutines ()
        {
            foreach (var c in routines.ToList ()) {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
                    routines.Remove (c);
                    continue;
                }
                // Only WaitForSeconds and WWW are waited on here. Any other yielded value,
                // including another Coroutine, resumes on the next frame, whereas Unity waits for
                // a yielded Coroutine to finish.
                bool ready = c.frame < frameCount && c.wait switch {
                    WaitForSeconds _ => clock >= c.until - 1e-9,
                    WWW w => w.isDone,
                    _ => true
                };
                if (ready) Step (c);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        static float scale = 1;
        public static float deltaTime => EngineHost.inFixed ? fixedDeltaTime : EngineHost.delta;
        /// <summary>
        /// This is always the fixed simulated frame length, whereas Unity reports the real duration
        /// of the last frame.
        /// </summary>
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        public static float time => (float)(EngineHost.inFixed ? EngineHost.fixedClock : EngineHost.clock);
        /// <summary>
        /// This reads the simulated unscaled clock, which advances only by one FrameTime per Frame
        /// call, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineHost.unscaledClock;
        public static float timeScale { get => scale; set => scale = Math.Max (0, value); }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => EngineHost.frameCount;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene (string sceneName) => EngineHost.RequestScene (sceneName);
        public static void LoadScene (int sceneBuildIndex) => EngineHost.RequestScene (sceneBuildIndex);
        public static Scene GetActiveScene () => new Scene { name = EngineHost.SceneName (EngineHost.sceneIndex) };
    }
}
