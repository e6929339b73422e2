using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Where workers unload bags of the accepted resources into the level's stock.
    /// </summary>
    public class ResourcesDropPoint : MonoBehaviour
    {
        public List<Sprite> AcceptedResources = new List<Sprite>();

        /// <summary>
        /// The road point nearest to this object.
        /// </summary>
        public Point Point => CWaypoints.Instance.GetNearPoint(transform.position);

        public void DropResources(ResourceList resources)
        {
            CLevelController.Instance.AddResources(resources);
        }
    }
}
