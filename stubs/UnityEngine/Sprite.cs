// Stand-in for the Unity engine: UnityEngine.Sprite, only the members the game calls.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Vector2 _pivotFraction;

        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot => new Vector2(_pivotFraction.x * rect.width, _pivotFraction.y * rect.height);

        /// <summary>Size in world units, centred so that the pivot sits at the origin.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                return new Bounds((rect.size / 2f - pivot) / pixelsPerUnit, new Vector3(size.x, size.y, 0.2f));
            }
        }

        /// <summary>pivot is a fraction of the rect (0.5, 0.5 = centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, _pivotFraction = pivot, pixelsPerUnit = pixelsPerUnit };
    }
}
