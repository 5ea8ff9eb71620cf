// Stand-in for the Unity player itself, plus the host API that player/ and tests/ drive it with: the engine
// clock, the frame loop (Start/Update, coroutines, Invoke timers, tweens, Destroy timers, scene loads), key
// presses, the one-line log every stand-in writes to, and the registry of live GameObjects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where every stand-in's line (and Debug.Log) goes.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>The host's scene builder; SceneManager.LoadSceneAsync(index) calls it to rebuild a scene.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>The engine clock (UnbiasedTime reads it). Starts at the real time; frames and Sleep move it.</summary>
        public static DateTime Now { get; set; } = DateTime.Now;
        /// <summary>Frames run since the last Reset.</summary>
        public static int Frame { get; private set; }
        /// <summary>Set by Application.Quit (and by Quit()).</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>The PlayerPrefs file. Setting it drops the prefs in memory and loads the file if present.</summary>
        public static string PrefsPath { get => PlayerPrefs.path; set => PlayerPrefs.Load(value); }

        internal static double time;
        internal static bool inFrame;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        internal static readonly List<LTDescr> tweens = new List<LTDescr>();
        internal static readonly List<(int index, AsyncOperation op)> loads = new List<(int, AsyncOperation)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();

        /// <summary>Every live GameObject in the scene (roots and children; prefabs excluded).</summary>
        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed && !g.IsAsset).ToArray();
        /// <summary>The live scene objects that have no parent.</summary>
        public static IEnumerable<GameObject> Roots => Objects.Where(g => g.transform.parentT is null).ToArray();

        /// <summary>
        /// A prefab: a GameObject kept outside the scene (not in Objects, never awoken or updated, kept across
        /// scene loads) for Instantiate to clone. Objects parented under it belong to it.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt = 0.1f)
        {
            Frame++;
            inFrame = true;
            Time.deltaTime = dt;
            time += dt;
            Now = Now.AddSeconds(dt);
            (keysDown, keysNext) = (keysNext, keysDown);
            keysNext.Clear();
            try
            {
                var pending = loads.ToArray();
                loads.Clear();
                foreach (var (index, op) in pending)
                {
                    foreach (var root in Roots) if (!root.kept) DestroyNow(root);
                    SceneBuilder?.Invoke(index);
                    op.isDone = true;
                }
                var behaviours = all.Where(g => !g.destroyed && !g.IsAsset).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
                foreach (var b in behaviours)
                    if (!b.started && b.Live) { b.started = true; b.Message("Start"); }
                foreach (var b in behaviours)
                    if (b.started && b.Live) b.Message("Update");
                foreach (var r in routines.ToArray()) r.Tick();
                routines.RemoveAll(r => r.done);
                foreach (var inv in invokes.ToArray())
                    if (inv.due <= time + 1e-6)
                    {
                        invokes.Remove(inv);
                        if (!inv.owner.destroyed && inv.owner.Call(inv.method, new object[0]) == Missing)
                            Say($"error: Invoke couldn't call {inv.owner.GetType().Name}.{inv.method}");
                    }
                foreach (var tw in tweens.ToArray())
                    if (tw.Tick(dt)) tweens.Remove(tw);
                foreach (var d in doomed.ToArray())
                    if (d.due <= time + 1e-6) { doomed.Remove(d); DestroyNow(d.target); }
            }
            finally
            {
                keysDown.Clear();
                inFrame = false;
            }
        }

        /// <summary>Frames of dt until that much game time has passed (the last frame may be shorter).</summary>
        public static void Run(float seconds, float dt = 0.1f)
        {
            if (dt <= 0) throw new ArgumentException("dt must be positive", nameof(dt));
            double end = time + seconds;
            while (end - time > 1e-6) Step((float)Math.Min(dt, end - time));
        }

        /// <summary>The clock moves without frames (the app is in the background or closed).</summary>
        public static void Sleep(float seconds) => Now = Now.AddSeconds(seconds);

        /// <summary>Sends OnApplicationPause(paused) to every behaviour on an active object.</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        /// <summary>Sends OnApplicationQuit to every behaviour on an active object, writes PlayerPrefs, marks quit.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysNext.Add(key);

        /// <summary>Forgets every object, coroutine, timer, tween, scene load and in-memory pref (and the prefs path).</summary>
        public static void Reset()
        {
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
            all.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); tweens.Clear(); loads.Clear();
            keysDown.Clear(); keysNext.Clear();
            PlayerPrefs.Load(null);
            Now = DateTime.Now;
            time = 0;
            Frame = 0;
            Time.deltaTime = 0;
            inFrame = false;
            QuitRequested = false;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            UnityEngine.Purchasing.Store.Pays = false;
            AdsControl.instance = null;
            Assets.SimpleAndroidNotifications.NotificationManager.lastId = 0;
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList())
                if (!b.destroyed && b.awoken) b.Message(message, args);
        }

        internal static readonly object Missing = new object();

        internal static void Say(string line) => Log?.Invoke(line);

        /// <summary>An exception in game code is logged and the frame goes on, as in Unity.</summary>
        internal static void Report(Exception e, object where, string method)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Say($"exception: {e.GetType().Name}: {e.Message} (in {where?.GetType().Name}.{method}; {at})");
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.Tree().ToList();
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray()) Kill(c);
                g.transform.Link(null);
                foreach (var x in tree) { x.destroyed = true; all.Remove(x); }
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { Kill(c); c.go.comps.Remove(c); }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; b.Message("OnDisable"); }
                if (b.awoken) b.Message("OnDestroy");
                (b as MonoBehaviour)?.StopAllCoroutines();
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        /// <summary>Seconds the current frame advanced.</summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        // There is no pointer on this machine: it stays at the origin and is never pressed.
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        /// <summary>True during the frame after the host's Engine.PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
