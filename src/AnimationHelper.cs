using System;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class AnimationHelper : MonoBehaviour
    {
        public UnityEvent AnimationSync => throw new NotImplementedException();
    }
}
