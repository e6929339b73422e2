using System;
using UnityEngine;

namespace game
{
    public class ResourcesDropPoint : MonoBehaviour
    {
        public Point Point => throw new NotImplementedException();
        public void DropResources(ResourceList resources)
        {
            throw new NotImplementedException();
        }
    }
}
