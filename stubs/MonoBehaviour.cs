// Stand-in for UnityEngine's MonoBehaviour: Unity messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, OnApplicationPause, OnApplicationQuit) found by reflection, coroutines, Invoke; and the yield
// instructions (WaitForSeconds, WaitForFixedUpdate, Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method declared on the script's class or a base class of it (any visibility), by name and arity.
        static MethodInfo Find(Type type, string name, int arity)
        {
            var key = (type, name, arity);
            lock (methods)
            {
                if (methods.TryGetValue(key, out var found)) return found;
                for (var t = type; found is null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
                return methods[key] = found;
            }
        }

        /// <summary>Calls the named method; returns Engine.Missing if there is none. Exceptions are logged.</summary>
        internal object Call(string name, object[] args)
        {
            var m = Find(GetType(), name, args.Length);
            if (m is null) return Engine.Missing;
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e, this, name); return null; }
        }

        internal override void Message(string message, params object[] args)
        {
            if (Call(message, args) is IEnumerator routine) StartCoroutine(routine);
        }

        /// <summary>Runs the routine's first step now, the rest on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        /// <summary>Calls the named method and runs the IEnumerator it returns; StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            if (Find(GetType(), methodName, 0) is null)
            {
                Engine.Say($"error: coroutine '{methodName}' couldn't be started: {GetType().Name} has no such method");
                return null;
            }
            return Call(methodName, new object[0]) is IEnumerator routine ? Begin(routine, methodName) : null;
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Engine.Say($"error: coroutine couldn't be started because the game object '{name}' is inactive");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            Engine.routines.Add(c);
            c.Resume();
            return c;
        }

        /// <summary>Stops this behaviour's coroutines that were started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.routines)
                if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.routines)
                if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        /// <summary>Calls the named method after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes on the next frame (there is no separate physics step here).</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string method;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int frame = -1;
        double until;
        object waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner;
            this.method = method;
            stack.Push(routine);
        }

        internal void Tick()
        {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (frame == Engine.Frame || Engine.time + 1e-6 < until) return;
            if (waitOn is Coroutine c && !c.done || waitOn is AsyncOperation a && !a.isDone) return;
            Resume();
        }

        // Runs until the next yield: null and WaitForFixedUpdate wait a frame, WaitForSeconds waits game time,
        // a nested IEnumerator runs inside this one, a Coroutine or AsyncOperation is waited for.
        internal void Resume()
        {
            frame = Engine.Frame;
            until = 0;
            waitOn = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e, owner, method ?? "coroutine"); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: until = Engine.time + w.seconds; return;
                    case Coroutine c: waitOn = c; return;
                    case AsyncOperation a: waitOn = a; return;
                    default: return;
                }
            }
        }
    }
}
