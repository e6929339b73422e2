using System;
using UnityEngine;

namespace game
{
    public class Interpolation : MonoBehaviour
    {
        public bool isActiv => throw new NotImplementedException();
        public Vector3 CurentPosition => throw new NotImplementedException();
        public Vector3 CurentSpeed => throw new NotImplementedException();
        public void StartInterpolating(Vector3[] points, float[] speeds)
        {
            throw new NotImplementedException();
        }
    }
}
