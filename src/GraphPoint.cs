using UnityEngine;

namespace game
{
    public class GraphPoint
    {
        public Vector3 Point;
    }
}
