using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// Passes the pointer entering and leaving this object on, with the object.
    /// </summary>
    public class PointerInterface : MonoBehaviour
    {
        private readonly UnityEvent<GameObject> _pointerEnter = new UnityEvent<GameObject>();
        private readonly UnityEvent<GameObject> _pointerExit = new UnityEvent<GameObject>();

        public UnityEvent<GameObject> PointerEnter => _pointerEnter;
        public UnityEvent<GameObject> PointerExit => _pointerExit;

        public void OnPointerEnter()
        {
            _pointerEnter.Invoke(gameObject);
        }

        public void OnPointerExit()
        {
            _pointerExit.Invoke(gameObject);
        }
    }
}
