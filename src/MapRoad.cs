using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The road between the map's levels: its children are the road's dots in order, shown up
    /// to a point.
    /// </summary>
    public class MapRoad : MonoBehaviour
    {
        public void ClearRoadPoints()
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the dots from the start to the one nearest the point.
        /// </summary>
        public void ShowToPoint(Vector3 point)
        {
            for (var i = 0; i <= NearestDot(point); i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the dots between the ones nearest the two points one by one over the time.
        /// </summary>
        public IEnumerator ShowFromPointToPoint(Vector3 from, Vector3 to, float time)
        {
            var first = NearestDot(from);
            var last = NearestDot(to);
            for (var i = first; i <= last; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                yield return new WaitForSeconds(time / (last - first + 1));
            }
        }

        private int NearestDot(Vector3 point)
        {
            var nearest = -1;
            var nearestDistance = float.MaxValue;
            for (var i = 0; i < transform.childCount; i++)
            {
                var distance = (transform.GetChild(i).position - point).sqrMagnitude;
                if (distance < nearestDistance)
                {
                    nearest = i;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }
    }
}
