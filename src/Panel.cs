using System;
using UnityEngine;

namespace game
{
    public class Panel : MonoBehaviour
    {
        public bool IsCurrent => throw new NotImplementedException();
        public void Open()
        {
            throw new NotImplementedException();
        }
        public void Close()
        {
            throw new NotImplementedException();
        }
    }
}
