using System;
using System.Collections.Generic;
using UnityEngine;
using Interactable;

namespace game
{
    /// <summary>
    /// A road point: its position, a property string ("portal_point") and two-way links to the
    /// other points by their index in CWaypoints.Points.
    /// </summary>
    [Serializable]
    public class Point
    {
        public Vector3 Position;
        public string Property;
        public List<int> Links = new List<int>();

        /// <summary>
        /// The interactables standing on this point (they add themselves).
        /// </summary>
        [NonSerialized]
        public List<InteractableObject> Objects = new List<InteractableObject>();
    }
}
