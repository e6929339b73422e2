// Stand-in for the Unity engine: UnityEngine.Collider, only the members the game calls.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] internal bool _enabled = true;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public Bounds bounds => new Bounds(Center, Extents * 2);
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Extents => Vector3.zero;

        // The world bounds contain p in XY; z is the bounds' centre depth.
        internal bool Contains(Vector3 p, out float z)
        {
            Vector3 c = Center, e = Extents;
            z = c.z;
            return Math.Abs(p.x - c.x) <= e.x && Math.Abs(p.y - c.y) <= e.y;
        }
    }
}
