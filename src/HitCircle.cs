using System;
using UnityEngine;

namespace game
{
    public class HitCircle : MonoBehaviour
    {
        public void Show(bool flag)
        {
            throw new NotImplementedException();
        }
        public void Hide()
        {
            throw new NotImplementedException();
        }
    }
}
