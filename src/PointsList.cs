using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class PointsList : MonoBehaviour
    {
        public List<Vector3> Points => throw new NotImplementedException();
    }
}
