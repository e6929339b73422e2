using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A cartoon: the animated prefab its frames' triggers play, and the frames in order.
    /// </summary>
    [CreateAssetMenu(fileName = "Cartoon", menuName = "Cartoon")]
    public class CartoonSO : ScriptableObject
    {
        public List<CartoonFrame> Frames = new List<CartoonFrame>();
        public GameObject AnimationPrefab;
    }
}
