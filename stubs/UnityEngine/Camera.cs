// Stand-in for the Unity engine: UnityEngine.Camera, only the members the game calls.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float _size = 5f;

        /// <summary>The first enabled, live camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Engine._all)
                    if (Engine.Live(g) && g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g._comps)
                            if (c is Camera cam && cam._enabled) return cam;
                return null;
            }
        }

        public bool orthographic => true;
        public float orthographicSize { get => _size; set => _size = value; }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        // Orthographic, unrotated: z of the input is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            float h = _size, w = _size * Screen.width / Screen.height;
            return new Vector3(c.x + (position.x - 0.5f) * 2 * w, c.y + (position.y - 0.5f) * 2 * h, c.z + position.z);
        }
    }
}
