using UnityEngine;

namespace game
{
    /// <summary>
    /// A place for one sheep, at the road point nearest to it.
    /// </summary>
    public class SheepPaddock : MonoBehaviour
    {
        public Point Position => CWaypoints.Instance.GetNearPoint(transform.position);
        public bool WouldBeOccupied { get; set; }
    }
}
