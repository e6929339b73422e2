using System;
using UnityEngine;

namespace game
{
    public class YankeeBuilding : MonoBehaviour
    {
        public ResourcesDropPoint ResourcesDropPoint => throw new NotImplementedException();
        public bool IsBlocked => throw new NotImplementedException();
        public void BlockBuilding()
        {
            throw new NotImplementedException();
        }
        public void FreeBuilding()
        {
            throw new NotImplementedException();
        }
    }
}
