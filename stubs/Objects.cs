// Stand-in for UnityEngine's object model: Object (name, Instantiate, Destroy, DontDestroyOnLoad, and the rule
// that a destroyed object equals null), GameObject (components, active state), Component, Transform and
// RectTransform (parent/child tree, positions), Behaviour (enabled) and the SerializeField attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().Name})";

        /// <summary>Clones a GameObject (or a component's GameObject) with its children, components and field values.</summary>
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent);

        /// <summary>Destroys at the end of the current frame (at once when no frame is running), or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            // When no frame is running, this stub destroys the object at once, so it equals null
            // on the next line; Unity always delays destruction until after the current Update
            // loop.
            if (t <= 0 && !Engine.inFrame) Engine.DestroyNow(obj);
            else Engine.doomed.Add((obj, Engine.time + Math.Max(0, t)));
        }

        /// <summary>Keeps a root GameObject through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g is null) return;
            if (!(g.transform.parentT is null))
                Engine.Say($"warning: DontDestroyOnLoad only works for root GameObjects; '{g.name}' has a parent and is not kept");
            else g.kept = true;
        }

        static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.go;
            if (source is null) throw new ArgumentException("Instantiate clones GameObjects and components only");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.Link(parent);
            if (parent is null) { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
            copy.SyncTree();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { activeSelfFlag = source.activeSelfFlag };
            map[source] = g;
            foreach (var c in source.comps)
            {
                Component k;
                if (c is Transform) { if (c is RectTransform) g.UseRect(); k = g.transform; }
                else { k = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(k); }
                map[c] = k;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.go, map).transform.Link(g.transform);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every field not marked NonSerialized is copied, private ones included, with or
            // without SerializeField; Unity copies only public fields and fields marked
            // SerializeField when it instantiates, so private plain fields keep their initial
            // values there.
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        // Unity objects inside the cloned tree are remapped to their clones; arrays, lists and [Serializable]
        // classes are copied by value (as Unity serializes them); anything else is shared.
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v is null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || depth > 10) return v;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                for (var bt = t; bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(Fields)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true, kept, asset;
        [NonSerialized] Transform tr;

        public GameObject() : this("New Game Object") { }

        /// <summary>An active root object, with the given components added.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.all.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy =>
            !destroyed && activeSelfFlag && (tr.parentT is null ? !asset : tr.parentT.go.activeInHierarchy);
        internal bool IsAsset => tr.parentT is null ? asset : tr.parentT.go.IsAsset;

        /// <summary>Runs Awake/OnEnable or OnDisable on every behaviour whose object changes activeInHierarchy.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            activeSelfFlag = value;
            SyncTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; on an active object its Awake then OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) { UseRect(); return tr; }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            (c as Behaviour)?.Sync();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>Depth-first from this object; inactive objects are skipped unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                var own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (var child in tr.children)
            {
                var found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Tree()) yield return g;
        }

        internal void SyncTree()
        {
            foreach (var g in Tree().ToList())
                foreach (var c in g.comps.ToArray()) (c as Behaviour)?.Sync();
        }

        internal void UseRect()
        {
            if (tr is RectTransform) return;
            var r = new RectTransform { go = this, parentT = tr.parentT, children = tr.children };
            r.localPosition = tr.localPosition;
            r.lr = tr.lr;
            if (!(tr.parentT is null)) tr.parentT.children[tr.parentT.children.IndexOf(tr)] = r;
            foreach (var child in r.children) child.parentT = r;
            comps[comps.IndexOf(tr)] = r;
            tr = r;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    }

    /// <summary>
    /// Positions and rotations are local to the parent; the world position adds the parent's position
    /// (parent rotation and scale are not applied to children here).
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 lp;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 position
        {
            get => parentT is null ? lp : parentT.position + lp;
            set => lp = parentT is null ? value : value - parentT.position;
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var p = position;
            var r = rotation;
            Link(parent);
            if (worldPositionStays) { position = p; rotation = r; }
            go.SyncTree();
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.go.name == part)) is null) return null;
            return t;
        }

        internal void Link(Transform parent)
        {
            parentT?.children.Remove(this);
            parentT = parent is null || parent.destroyed ? null : parent;
            parentT?.children.Add(this);
        }
    }

    /// <summary>A UI transform; its rect is centred on its position with the size sizeDelta.</summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 size;
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) this.size.x = size;
            else this.size.y = size;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool awoken, onEnabled, started;

        /// <summary>A disabled behaviour gets no Start/Update; changing it runs OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Sync(); }
        }

        internal bool Live => !destroyed && isEnabled && awoken && go.activeInHierarchy;

        internal virtual void Message(string message, params object[] args) { }

        // Brings the Unity messages up to date with the object's state: Awake once when first active,
        // OnEnable/OnDisable when "active and enabled" changes; coroutines stop when the object goes inactive.
        internal void Sync()
        {
            if (destroyed || go is null) return;
            if (!awoken && go.activeInHierarchy) { awoken = true; Message("Awake"); }
            bool want = !destroyed && isEnabled && go.activeInHierarchy;
            if (want && !onEnabled) { onEnabled = true; Message("OnEnable"); }
            else if (!want && onEnabled) { onEnabled = false; Message("OnDisable"); }
            if (!go.activeInHierarchy) (this as MonoBehaviour)?.StopAllCoroutines();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
