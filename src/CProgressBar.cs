using System;
using UnityEngine;

namespace game
{
    public class CProgressBar : MonoBehaviour
    {
        public void FillPercentAmount(float amount)
        {
            throw new NotImplementedException();
        }
    }
}
