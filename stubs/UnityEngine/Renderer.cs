// Stand-in for the Unity engine: UnityEngine.Renderer, only the members the game calls.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material _material;
        private bool _ownsMaterial;

        public bool enabled { get => _enabled; set => _enabled = value; }

        public Material sharedMaterial
        {
            get => _material;
            set { _material = value; _ownsMaterial = false; }
        }

        /// <summary>On first read, the shared material is replaced by a copy of its own, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!_ownsMaterial && _material != null)
                    _material = new Material(_material) { name = _material.name + " (Instance)" };
                _ownsMaterial = true;
                return _material;
            }
            set { _material = value; _ownsMaterial = true; }
        }
    }
}
