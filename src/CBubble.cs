using System;
using UnityEngine;

namespace game
{
    public class CBubble : MonoBehaviour
    {
        public void ShowBubble(BubbleInfo info)
        {
            throw new NotImplementedException();
        }
        public void HideBubble()
        {
            throw new NotImplementedException();
        }
    }
}
