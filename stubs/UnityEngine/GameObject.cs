// Stand-in for the Unity engine: UnityEngine.GameObject, only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform _tr;
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _active = true, _asset, _keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            _name = name;
            _tr = new Transform();
            Attach(_tr);
            Engine._all.Add(this);
        }

        public Transform transform => _tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string can be set as a tag here, and tags are compared as plain strings; Unity
        /// throws when a tag that is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (_tr._parent is null || _tr._parent._go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy && Engine.Live(this)) Engine.Activate(this, value);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (var c in _comps) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in _comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, bool inactive, List<T> l)
        {
            foreach (var c in g._comps) if (c is T t) l.Add(t);
            foreach (var ch in g._tr._children) if (inactive || ch._go._active) Collect(ch._go, inactive, l);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = _tr; t is not null; t = t._parent)
                if (includeInactive || t._go.activeInHierarchy)
                    foreach (var c in t._go._comps) if (c is T r) return r;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!_comps.Exists(c => r.Type.IsInstanceOfType(c))) AddComponent(r.Type);
            if (type == typeof(RectTransform))
                return _tr as RectTransform ?? ReplaceTransform(new RectTransform());
            var comp = (Component)Engine.InitFields(Activator.CreateInstance(type, true));
            Attach(comp);
            if (Engine.Live(this) && activeInHierarchy)
            {
                Engine.Awake(comp);
                if (comp is Behaviour b && b._enabled && !comp._destroyed) Engine.Send(b, "OnEnable");
            }
            return comp;
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _comps.Add(c);
        }

        // Unity replaces the Transform when a RectTransform is added.
        internal RectTransform ReplaceTransform(RectTransform n)
        {
            var old = _tr;
            Engine.CopyFields(old, n, null);
            n._go = this;
            n._parent = old._parent;
            n._children.AddRange(old._children);
            foreach (var ch in n._children) ch._parent = n;
            if (n._parent is not null) n._parent._children[n._parent._children.IndexOf(old)] = n;
            _comps[_comps.IndexOf(old)] = n;
            _tr = n;
            old._destroyed = true;
            return n;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine._all.FindAll(g => Engine.Live(g) && g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
