using System;
using System.Collections;
using UnityEngine;

namespace game
{
    public class MapRoad : MonoBehaviour
    {
        public void ClearRoadPoints()
        {
            throw new NotImplementedException();
        }
        public void ShowToPoint(Vector3 point)
        {
            throw new NotImplementedException();
        }
        public IEnumerator ShowFromPointToPoint(Vector3 from, Vector3 to, float time) => throw new NotImplementedException();
    }
}
