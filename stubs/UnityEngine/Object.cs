// Stand-in for the Unity engine: UnityEngine.Object, only the members the game calls.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool _destroyed;

        public string name
        {
            get => this is Component c ? c._go?._name : _name;
            set { if (this is Component c) c._go._name = value; else _name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj is not null) Engine._dead.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true);

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var list = new System.Collections.Generic.List<T>();
            foreach (var g in Engine._all.ToArray())
            {
                if (!Engine.Live(g) || !includeInactive && !g.activeInHierarchy) continue;
                if (g is T t) list.Add(t);
                foreach (var c in g._comps) if (c is T tc) list.Add(tc);
            }
            return list.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?._go;
            if (g is null) return;
            // For a child object, this stub walks up and marks the root, so the whole hierarchy is
            // kept; Unity keeps only root objects and just logs a warning for others.
            var t = g._tr;
            while (t._parent is not null) t = t._parent;
            t._go._keep = true;
        }

        // Unity's fake null: a destroyed object compares equal to null.
        static bool Dead(Object o) => o is null || o._destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !Dead(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && _destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => _destroyed ? "null" : $"{name} ({GetType().FullName})";
    }
}
