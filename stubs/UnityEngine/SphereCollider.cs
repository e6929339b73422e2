// Stand-in for the Unity engine: UnityEngine.SphereCollider, only the members the game calls.
using System;

namespace UnityEngine
{
    public sealed class SphereCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f;

        public Vector3 center { get => _center; set => _center = value; }
        public float radius { get => _radius; set => _radius = value; }
        internal override Vector3 Center => transform.TransformPoint(_center);

        internal override Vector3 Extents
        {
            get
            {
                var s = transform.lossyScale;
                float r = _radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
    }
}
