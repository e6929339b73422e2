// Stand-in for the Unity engine: UnityEngine.RectTransform, only the members the game calls.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 _size = new Vector2(100, 100);
        [SerializeField] internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        // Anchors sit at the parent's centre, so anchoredPosition is localPosition's x and y.
        public Vector2 anchoredPosition { get => new Vector2(_lp.x, _lp.y); set => _lp = new Vector3(value.x, value.y, _lp.z); }
        public Rect rect => new Rect(-_pivot.x * _size.x, -_pivot.y * _size.y, _size.x, _size.y);
        public Vector2 sizeDelta { get => _size; set => _size = value; }
        public Vector2 pivot { get => _pivot; set => _pivot = value; }
        public void ForceUpdateRectTransforms() { }
    }
}
