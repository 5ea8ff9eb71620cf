using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The typed commands, one a line: "object.Method args" (a button or an animation event; object is a name or
    /// the end of a path; "object.value 0.5" moves a slider), "wait seconds", "pause", "resume", "sleep seconds",
    /// "key KeyCode", "show", "quit".
    /// After each it prints the objects shown or hidden and the visible texts whose value the player has not
    /// seen yet, as "path: value"; the stand-ins' lines are printed as they happen.
    /// </summary>
    public class Host
    {
        readonly TextWriter output;
        // Per object: active in the hierarchy, active itself, the text last shown to the player, and its path.
        Dictionary<GameObject, (bool active, bool self, string text, string path)> seen = new Dictionary<GameObject, (bool, bool, string, string)>();

        /// <summary>Set once "quit" has run: OnApplicationQuit sent and the prefs written.</summary>
        public bool Ended { get; private set; }

        public Host(TextWriter output)
        {
            this.output = output;
            Engine.Log = output.WriteLine;
            Look(false);
            Forget();
        }

        public void Execute(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Run(Number(words[1])); break;
                    case "pause": Engine.Pause(true); break;
                    case "resume": Engine.Pause(false); break;
                    case "sleep": Engine.Sleep(Number(words[1])); break;
                    case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1], true)); Engine.Step(); break;
                    case "quit": Engine.Quit(); Ended = true; break;
                    case "show": Forget(); break;
                    default: Call(words); Engine.Step(); break;
                }
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                output.WriteLine("error: " + (e is CommandException ? e.Message : $"{e.GetType().Name}: {e.Message} ({e.StackTrace?.Split('\n')[0].Trim()})"));
            }
            Look(true);
        }

        // "show": every visible text counts as not shown yet.
        void Forget() => seen = seen.ToDictionary(p => p.Key, p => (p.Value.active, p.Value.self, (string)null, p.Value.path));

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        void Print(string path, string value) => output.WriteLine(path + ": " + value.Replace("\n", "\\n"));

        /// <summary>
        /// Prints what changed since the last look: the objects shown or hidden (or destroyed) by themselves, not
        /// along with their parent, then the
        /// visible texts whose value differs from the one last shown. An object rebuilt by a scene load under
        /// the same path counts as the one it replaces.
        /// </summary>
        void Look(bool print)
        {
            var live = Engine.Objects.ToList();
            var alive = new HashSet<GameObject>(live);
            var old = seen.Where(p => !alive.Contains(p.Key)).GroupBy(p => p.Value.path).ToDictionary(g => g.Key, g => g.First().Value);
            var before = new Dictionary<GameObject, (bool active, bool self, string text, string path)>();
            foreach (var g in live)
                if (seen.TryGetValue(g, out var was) || old.Remove(Path(g), out was)) before[g] = was;
            var now = new Dictionary<GameObject, (bool active, bool self, string text, string path)>();
            var lines = new List<string>();
            foreach (var g in live)
            {
                bool had = before.TryGetValue(g, out var was), active = g.activeInHierarchy;
                string text = g.GetComponent<Text>()?.text ?? "", path = Path(g);
                now[g] = (active, g.activeSelf, active ? text : had ? was.text : null, path);
                var parent = g.transform.parent?.gameObject;
                bool parentSame = parent == null || (before.TryGetValue(parent, out var p) && p.active) == parent.activeInHierarchy;
                if ((had && was.active) != active && (parentSame || had && was.self != g.activeSelf)) lines.Add(path + (active ? ": shown" : ": hidden"));
            }
            foreach (var o in old.Values)
                if (o.active && !(o.path.Contains('/') && old.TryGetValue(o.path.Substring(0, o.path.LastIndexOf('/')), out var p) && p.active))
                    lines.Insert(0, o.path + ": hidden");
            if (print)
            {
                // Copies of a prefab shown or hidden together are one line.
                for (int i = 0; i < lines.Count; i++)
                {
                    int n = 1;
                    while (i + n < lines.Count && lines[i + n] == lines[i]) n++;
                    output.WriteLine(lines[i] + (n > 1 ? " (x" + n + ")" : ""));
                    i += n - 1;
                }
                foreach (var g in live)
                    if (now[g].active && now[g].text != "" && (!before.TryGetValue(g, out var was) || was.text != now[g].text))
                        Print(now[g].path, now[g].text);
            }
            seen = now;
        }

        static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

        /// <summary>
        /// Calls the method on a script of the object, as a button or an animation event does: any visibility, the
        /// words converted to its parameters (int, float, double, bool, string, enum); a coroutine is started. A
        /// slider's value or a toggle's isOn is set the same way.
        /// </summary>
        void Call(string[] words)
        {
            int dot = words[0].LastIndexOf('.');
            if (dot < 1) throw new CommandException("unknown command " + words[0]);
            string spec = words[0].Substring(0, dot), name = words[0].Substring(dot + 1);
            var go = Engine.Objects.Where(g => g.name == spec || Path(g) == spec || Path(g).EndsWith("/" + spec))
                .OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault() ?? throw new CommandException("no object " + spec);
            if (!go.activeInHierarchy) throw new CommandException(Path(go) + " is hidden");
            string[] args = words.Skip(1).ToArray();
            // A slider dragged or a toggle tapped: "soundSlider.value 0.5" (its handler is a command of its own).
            foreach (var s in go.GetComponents<Selectable>())
                if (s.GetType().GetProperty(name) is PropertyInfo p && p.DeclaringType != typeof(Selectable) && args.Length == 1)
                {
                    p.SetValue(s, Convert(args[0], p.PropertyType));
                    return;
                }
            foreach (var c in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(GameManager).Assembly))
                foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name))
                {
                    var ps = m.GetParameters();
                    if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
                    object[] values;
                    try { values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                    catch (Exception) { continue; }
                    if (m.Invoke(c, values) is IEnumerator routine) c.StartCoroutine(routine);
                    return;
                }
            throw new CommandException("no method " + name + " with " + args.Length + " argument(s) on " + Path(go));
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(string) || t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(bool))
                return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            throw new ArgumentException();
        }

        class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }
    }
}
