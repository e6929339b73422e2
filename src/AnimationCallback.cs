using System;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class AnimationCallback : MonoBehaviour
    {
        public UnityEvent CallbackEvent => throw new NotImplementedException();
    }
}
