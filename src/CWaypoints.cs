using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The level's road: points with two-way links, shortest ways and road danger.
    /// </summary>
    public class CWaypoints : MonoBehaviour
    {
        public static CWaypoints Instance { get; private set; }

        public List<Point> Points = new List<Point>();

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Shortest way along the links by distance, both ends included; empty when there is none.
        /// </summary>
        public List<Point> GetPath(Point from, Point to)
        {
            var path = new List<Point>();
            if (from == null || to == null)
            {
                return path;
            }

            Dictionary<Point, Point> previous = GetPreviousPoints(from);
            if (to != from && !previous.ContainsKey(to))
            {
                return path;
            }

            for (Point p = to; p != from; p = previous[p])
            {
                path.Add(p);
            }

            path.Add(from);
            path.Reverse();
            return path;
        }

        public List<Point> GetPath(Vector3 from, Point to)
        {
            return GetPath(GetNearPoint(from), to);
        }

        public List<Point> GetPath(Vector3 from, Vector3 to)
        {
            return GetPath(GetNearPoint(from), GetNearPoint(to));
        }

        /// <summary>
        /// The first dangerous point strictly between from and to on the shortest way, or null;
        /// ignoreEnemies false also counts the points where active enemies stand.
        /// </summary>
        public Point GetRoadDangerousPoint(Point from, Point to, bool ignoreEnemies = true)
        {
            List<Point> path = GetPath(from, to);
            return path.Skip(1).Take(path.Count - 2).FirstOrDefault(p => IsDangerous(p, ignoreEnemies));
        }

        /// <summary>
        /// The nearest point in the XY plane.
        /// </summary>
        public Point GetNearPoint(Vector3 position)
        {
            position.z = 0f;
            return Points.OrderBy(p => Vector3.Distance(new Vector3(p.Position.x, p.Position.y, 0f), position))
                .FirstOrDefault();
        }

        /// <summary>
        /// A random other point, itself clear, reached from this one with no danger on the way; or null.
        /// </summary>
        public Point GetRandomFreePoint(Point from)
        {
            Dictionary<Point, Point> previous = GetPreviousPoints(from);
            List<Point> free = previous.Keys.Where(p => !IsDangerous(p, true) && !IsWayDangerous(previous, from, p)).ToList();
            return free.Count == 0 ? null : free[Random.Range(0, free.Count)];
        }

        /// <summary>
        /// For each point reached from this one, the point before it on the shortest way.
        /// </summary>
        private Dictionary<Point, Point> GetPreviousPoints(Point from)
        {
            Dictionary<Point, List<Point>> links = GetLinks();
            var distance = new Dictionary<Point, float> { [from] = 0f };
            var previous = new Dictionary<Point, Point>();
            var open = new List<Point> { from };
            while (open.Count > 0)
            {
                Point current = open.OrderBy(p => distance[p]).First();
                open.Remove(current);
                foreach (Point next in links[current])
                {
                    float d = distance[current] + Vector3.Distance(current.Position, next.Position);
                    if (distance.TryGetValue(next, out float known) && known <= d)
                    {
                        continue;
                    }

                    distance[next] = d;
                    previous[next] = current;
                    if (!open.Contains(next))
                    {
                        open.Add(next);
                    }
                }
            }

            return previous;
        }

        private static bool IsWayDangerous(Dictionary<Point, Point> previous, Point from, Point to)
        {
            for (Point p = previous[to]; p != from; p = previous[p])
            {
                if (IsDangerous(p, true))
                {
                    return true;
                }
            }

            return false;
        }

        private Dictionary<Point, List<Point>> GetLinks()
        {
            var links = Points.ToDictionary(p => p, p => new List<Point>());
            foreach (Point p in Points)
            {
                foreach (int i in p.Links)
                {
                    links[p].Add(Points[i]);
                    links[Points[i]].Add(p);
                }
            }

            return links;
        }

        private static bool IsDangerous(Point point, bool ignoreEnemies)
        {
            if (point.Objects.Exists(o => o.DangerWeight > 0))
            {
                return true;
            }

            return !ignoreEnemies &&
                   CUnitController.Instance.ActiveEnemies.Exists(e => e.CharacterController.CurrentRoadPoint == point);
        }
    }
}
