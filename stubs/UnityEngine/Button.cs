// Stand-in for the Unity engine: UnityEngine.UI.Button, only the members the game calls.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Hosts click it by calling onClick.Invoke().</summary>
    public class Button : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public bool interactable { get => _interactable; set => _interactable = value; }
        public ButtonClickedEvent onClick => _onClick;

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }
}
