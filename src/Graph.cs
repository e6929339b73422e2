using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Points in the local space of this object (a patrol or move route).
    /// </summary>
    public class Graph : MonoBehaviour
    {
        public List<GraphPoint> Points = new List<GraphPoint>();
    }
}
