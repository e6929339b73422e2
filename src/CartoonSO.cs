using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class CartoonSO : ScriptableObject
    {
        public List<CartoonFrame> Frames;
        public GameObject AnimationPrefab;
    }
}
