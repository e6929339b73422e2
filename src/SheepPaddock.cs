using System;
using UnityEngine;

namespace game
{
    public class SheepPaddock : MonoBehaviour
    {
        public Point Position => throw new NotImplementedException();
        public bool WouldBeOccupied { get; set; }
    }
}
