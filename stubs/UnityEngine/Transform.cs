// Stand-in for the Unity engine: UnityEngine.Transform, only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] internal Vector3 _lp;
        [SerializeField] internal Quaternion _lr = Quaternion.identity;
        [SerializeField] internal Vector3 _ls = Vector3.one;

        internal Transform() { }

        public Vector3 position
        {
            get => _parent is null ? _lp : _parent.TransformPoint(_lp);
            set => _lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 localPosition { get => _lp; set => _lp = value; }

        public Quaternion rotation
        {
            get => _parent is null ? _lr : _parent.rotation * _lr;
            set => _lr = _parent is null ? value : Inverse(_parent.rotation) * value;
        }

        public Quaternion localRotation { get => _lr; set => _lr = value; }
        public Vector3 localScale { get => _ls; set => _ls = value; }
        /// <summary>
        /// Multiplies scales component by component and ignores rotation, where Unity's lossyScale
        /// also folds in rotated parents.
        /// </summary>
        public Vector3 lossyScale => _parent is null ? _ls : Mul(_parent.lossyScale, _ls);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Transform parent => _parent;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// A root's index counts only roots in Engine._all with the same asset flag, while Unity
        /// counts the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => _parent is null
            ? Engine._all.FindAll(g => g._tr._parent is null && g._asset == _go._asset).IndexOf(_go)
            : _parent._children.IndexOf(this);

        /// <summary>Direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t._children.Find(c => c._go._name == part)) is null) return null;
            return t;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = _lp + _lr * Mul(_ls, position);
            return _parent is null ? p : _parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = _parent is null ? position : _parent.InverseTransformPoint(position);
            return Div(Inverse(_lr) * (p - _lp), _ls);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = _go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                _ls = parent is null ? ws : Div(ws, parent.lossyScale);
            }
            if (parent is not null && parent._go._asset) MakeAsset(this);
            if (Engine.Live(_go) && was != _go.activeInHierarchy) Engine.Activate(_go, !was);
        }

        // Children put under a prefab become part of that asset.
        static void MakeAsset(Transform t)
        {
            t._go._asset = true;
            foreach (var c in t._children) MakeAsset(c);
        }

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }
}
