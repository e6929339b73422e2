using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class Graph : MonoBehaviour
    {
        public List<GraphPoint> Points => throw new NotImplementedException();
    }
}
