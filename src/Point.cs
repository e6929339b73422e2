using System;
using System.Collections.Generic;
using UnityEngine;
using Interactable;

namespace game
{
    public class Point
    {
        public Vector3 Position => throw new NotImplementedException();
        public string Property => throw new NotImplementedException();
        public List<InteractableObject> Objects => throw new NotImplementedException();
    }
}
