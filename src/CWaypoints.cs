using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class CWaypoints : MonoBehaviour
    {
        public static CWaypoints Instance => throw new NotImplementedException();
        public List<Point> GetPath(Point from, Point to) => throw new NotImplementedException();
        public List<Point> GetPath(Vector3 from, Point to) => throw new NotImplementedException();
        public List<Point> GetPath(Vector3 from, Vector3 to) => throw new NotImplementedException();
        public Point GetRoadDangerousPoint(Point from, Point to, bool flag = true) => throw new NotImplementedException();
        public Point GetNearPoint(Vector3 position) => throw new NotImplementedException();
        public Point GetRandomFreePoint(Point from) => throw new NotImplementedException();
    }
}
