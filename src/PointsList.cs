using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A plain list of positions (the camel road's rest points).
    /// </summary>
    public class PointsList : MonoBehaviour
    {
        public List<Vector3> Points = new List<Vector3>();
    }
}
