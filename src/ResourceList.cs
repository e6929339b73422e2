using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Resource sprite to count: a price, a bag or the level's stock.
    /// </summary>
    [Serializable]
    public class ResourceList : Dictionary<Sprite, int>
    {
        public bool IsEmpty() => Values.All(v => v == 0);

        public ResourceList Copy()
        {
            var copy = new ResourceList();
            foreach (var pair in this)
            {
                copy[pair.Key] = pair.Value;
            }

            return copy;
        }
    }
}
