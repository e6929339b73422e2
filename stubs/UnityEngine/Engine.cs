// Stand-in for the Unity engine: the frame loop Unity runs itself (Engine is stand-in only, not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs frames for the host: Step, Run, Reset and CreatePrefab.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> _all = new List<GameObject>();
        internal static readonly List<Object> _dead = new List<Object>();
        internal static readonly List<Coroutine> _routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static GameObject _hover;

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.Latch();
            foreach (var m in Behaviours())
            {
                if (m._started || !Runs(m)) continue;
                m._started = true;
                if (Send(m, "Start") is IEnumerator e) m.StartCoroutine(e);
            }
            var started = Behaviours().FindAll(m => m._started);
            Mouse();
            // No FixedUpdate or physics step runs in this frame loop, while Unity calls
            // FixedUpdate on its fixed timestep before Update.
            Each(started, "Update");
            foreach (var co in _routines.ToArray()) co.Tick();
            _routines.RemoveAll(co => co._done);
            foreach (var g in Active())
                foreach (var c in g._comps.ToArray())
                    if (c is Animator a && a._enabled && !a._destroyed) a.Tick();
            Each(started, "LateUpdate");
            // OnGUI is sent once a frame here; Unity calls it once per GUI event, which is usually
            // several times a frame.
            Each(started, "OnGUI");
            Flush();
            SceneManager.EndFrame();
            Input.Clear();
        }

        /// <summary>Steps until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6; t += deltaTime) Step(deltaTime);
        }

        /// <summary>Unloads everything (live objects, kept ones, prefabs) and resets clocks, input, scenes.</summary>
        public static void Reset()
        {
            foreach (var g in _all.ToArray())
                if (g._tr._parent is null) Kill(g);
            _all.Clear();
            _dead.Clear();
            _routines.Clear();
            _hover = null;
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1920, 1080, true);
            Application.IsQuitting = false;
            Random.InitState(0);
        }

        /// <summary>A GameObject that is an asset: not live, found by no Find, sent no messages; Instantiate gives live clones.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { _asset = true };

        internal static bool Live(GameObject g) => !g._asset && !g._destroyed;

        static List<GameObject> Active() => _all.FindAll(g => Live(g) && g.activeInHierarchy);

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in Active())
                foreach (var c in g._comps)
                    if (c is MonoBehaviour m) l.Add(m);
            return l;
        }

        static bool Runs(MonoBehaviour m) => !m._destroyed && m._enabled && Live(m._go) && m._go.activeInHierarchy;

        static void Each(List<MonoBehaviour> l, string message)
        {
            foreach (var m in l)
                if (Runs(m)) Send(m, message);
        }

        // A message is a parameterless method of that name, any visibility, most-derived first.
        internal static object Send(Object target, string message)
        {
            var type = target.GetType();
            if (!_messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _messages[(type, message)] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, null); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Awake(Component c)
        {
            if (c._awoken) return;
            c._awoken = true;
            Send(c, "Awake");
        }

        // The subtree of g whose activeInHierarchy just changed: Awake/OnEnable, or OnDisable and coroutines stopped.
        internal static void Activate(GameObject g, bool on)
        {
            foreach (var c in g._comps.ToArray())
            {
                if (c._destroyed) continue;
                if (on)
                {
                    Awake(c);
                    if (c is Behaviour b && b._enabled) Send(b, "OnEnable");
                }
                else
                {
                    (c as MonoBehaviour)?.StopAllCoroutines();
                    Disable(c, true);
                }
            }
            foreach (var ch in g._tr._children.ToArray())
                if (ch._go._active) Activate(ch._go, on);
        }

        static void Disable(Component c, bool active)
        {
            if (active && c._awoken && c is Behaviour b && b._enabled) Send(b, "OnDisable");
        }

        internal static void Flush()
        {
            while (_dead.Count > 0)
            {
                var l = _dead.ToArray();
                _dead.Clear();
                foreach (var o in l) Kill(o);
            }
        }

        internal static void Kill(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject g)
            {
                KillTree(g, Live(g) && g.activeInHierarchy);
                g._tr._parent?._children.Remove(g._tr);
            }
            else if (o is Component c)
            {
                // A Transform is silently kept here; Unity also refuses to destroy it, but logs an
                // error.
                if (c is Transform) return;
                Disable(c, Live(c._go) && c._go.activeInHierarchy);
                Destroyed(c);
                c._go._comps.Remove(c);
                c._destroyed = true;
            }
            else o._destroyed = true;
        }

        static void KillTree(GameObject g, bool active)
        {
            active &= g._active;
            foreach (var c in g._comps.ToArray()) Disable(c, active);
            foreach (var c in g._comps.ToArray()) Destroyed(c);
            foreach (var ch in g._tr._children.ToArray()) KillTree(ch._go, active);
            g._destroyed = true;
            foreach (var c in g._comps) c._destroyed = true;
            _all.Remove(g);
        }

        static void Destroyed(Component c)
        {
            (c as MonoBehaviour)?.StopAllCoroutines();
            if (c._awoken) Send(c, "OnDestroy");
        }

        // Mouse messages to the nearest (lowest z) active object whose enabled collider is under the mouse.
        static void Mouse()
        {
            // Hits come from collider bounds in XY instead of a physics raycast, and only Enter,
            // Exit, Over and Down are sent; Unity also sends OnMouseUp, OnMouseDrag and
            // OnMouseUpAsButton.
            var cam = Camera.main;
            GameObject hit = null;
            if (cam != null)
            {
                var p = cam.ScreenToWorldPoint(Input.mousePosition);
                float best = float.PositiveInfinity;
                foreach (var g in Active())
                    foreach (var c in g._comps)
                        if (c is Collider col && col._enabled && col.Contains(p, out var z) && z < best)
                        {
                            best = z;
                            hit = g;
                        }
            }
            if (_hover != hit)
            {
                if (_hover) SendAll(_hover, "OnMouseExit");
                _hover = hit;
                if (hit is not null) SendAll(hit, "OnMouseEnter");
            }
            if (hit is null) return;
            SendAll(hit, "OnMouseOver");
            if (Input.GetMouseButtonDown(0)) SendAll(hit, "OnMouseDown");
        }

        static void SendAll(GameObject g, string message)
        {
            foreach (var c in g._comps.ToArray())
                if (c is MonoBehaviour m && Runs(m)) Send(m, message);
        }

        // Instantiate as Unity does: new component instances, serialized fields copied, inner references remapped.
        internal static Object Clone(Object original, Transform parent, bool hasParent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? (original as Component)?._go;
            if (src is null)
            {
                var o = (Object)New(original.GetType());
                CopyFields(original, o, map);
                o._name = original._name + "(Clone)";
                return o;
            }
            var root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            root._name += "(Clone)";
            parent = hasParent && parent ? parent : null;
            bool asset = parent is not null && parent._go._asset;
            foreach (var v in map.Values)
                if (v is GameObject g) g._asset = asset;
            if (parent is not null)
            {
                root._tr._parent = parent;
                parent._children.Add(root._tr);
            }
            else
            {
                root._tr._lp = src._tr.position;
                root._tr._lr = src._tr.rotation;
            }
            if (!asset && root.activeInHierarchy) Activate(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src._name) { _asset = true, _active = src._active, tag = src.tag };
            if (src._tr is RectTransform) g.ReplaceTransform(new RectTransform());
            map[src] = g;
            map[src._tr] = g._tr;
            foreach (var c in src._comps)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in src._tr._children)
            {
                var cg = CloneTree(ch._go, map);
                cg._tr._parent = g._tr;
                g._tr._children.Add(cg._tr);
            }
            return g;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);

        // Serialized fields: public or [SerializeField], not [NonSerialized], not readonly, of a type Unity serializes.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType)) continue;
                    // A cloned UnityEvent gets the instance the new component was built with, or a
                    // fresh one, so no listener is copied from the original; Unity drops listeners
                    // added in code too, but copies those set in the inspector.
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        var et = f.GetValue(src)?.GetType() ?? f.FieldType;
                        if (f.GetValue(dst) is null && !et.IsAbstract) f.SetValue(dst, New(et));
                    }
                    else f.SetValue(dst, Copy(f.GetValue(src), map));
                }
        }

        // As Unity's serializer, a new component or asset has no null serialized string, list, array or [Serializable] class.
        internal static object InitFields(object o, int depth = 0)
        {
            for (var t = o.GetType(); depth < 8 && t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(ft)
                        || ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || f.GetValue(o) != null) continue;
                    var v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : New(ft);
                    f.SetValue(o, v);
                    if (!(v is IEnumerable)) InitFields(v, depth + 1);
                }
            return o;
        }

        static bool Serialized(Type t)
        {
            // Jagged arrays and lists of lists pass here, since only the element type is checked;
            // Unity does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t)) return false;
            // Every value type counts as serialized here, while Unity skips custom structs that
            // lack [Serializable].
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || !(t.Namespace ?? "").StartsWith("System") && (t.IsDefined(typeof(SerializableAttribute), false) || typeof(IDictionary).IsAssignableFrom(t));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IDictionary d:
                    var nd = (IDictionary)New(v.GetType());
                    foreach (DictionaryEntry e in d) nd[Copy(e.Key, map)] = Copy(e.Value, map);
                    return nd;
                case IList l:
                    var nl = (IList)New(v.GetType());
                    foreach (var e in l) nl.Add(Copy(e, map));
                    return nl;
            }
            if (v.GetType().IsValueType) return v;
            var n = New(v.GetType());
            CopyFields(v, n, map);
            return n;
        }
    }
}
