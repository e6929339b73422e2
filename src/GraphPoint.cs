/*
 * A single route point; Graph keeps a list of these in its local space.
 */
using System;
using UnityEngine;

namespace game
{
    [Serializable]
    public class GraphPoint
    {
        public Vector3 Point;
    }
}
