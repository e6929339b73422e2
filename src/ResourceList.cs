using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class ResourceList : Dictionary<Sprite, int>
    {
        public bool IsEmpty() => throw new NotImplementedException();
        public ResourceList Copy() => throw new NotImplementedException();
    }
}
