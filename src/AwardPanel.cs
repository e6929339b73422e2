using System;
using System.Collections;
using UnityEngine;

namespace game
{
    public class AwardPanel : MonoBehaviour
    {
        public void SetAward(AwardInfo info)
        {
            throw new NotImplementedException();
        }
        public IEnumerator Show() => throw new NotImplementedException();
        public IEnumerator Hide() => throw new NotImplementedException();
    }
}
