using System;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class PointerInterface : MonoBehaviour
    {
        public UnityEvent<GameObject> PointerEnter => throw new NotImplementedException();
        public UnityEvent<GameObject> PointerExit => throw new NotImplementedException();
    }
}
