using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    /// <summary>
    /// Turns the engine's mouse messages on this object's collider into interaction events; none
    /// while interaction is disabled or locked.
    /// </summary>
    public class MouseEvents : MonoBehaviour, IMouseEvents
    {
        private bool _isInteractionDisabled;
        private bool _interactionLock;
        private bool _hovered;

        public UnityEvent OnMouseLeftDownInteraction { get; } = new UnityEvent();
        public UnityEvent OnMouseRightDownInteraction { get; } = new UnityEvent();
        public UnityEvent OnMouseEnterInteraction { get; } = new UnityEvent();
        public UnityEvent OnMouseExitInteraction { get; } = new UnityEvent();

        public bool IsInteractionDisabled
        {
            get => _isInteractionDisabled;
            set
            {
                _isInteractionDisabled = value;
                ExitIfBlocked();
            }
        }

        public bool InteractionLock
        {
            get => _interactionLock;
            set
            {
                _interactionLock = value;
                ExitIfBlocked();
            }
        }

        private bool IsBlocked => _isInteractionDisabled || _interactionLock;

        private void OnMouseEnter()
        {
            if (IsBlocked)
            {
                return;
            }

            _hovered = true;
            OnMouseEnterInteraction.Invoke();
        }

        private void OnMouseExit()
        {
            if (_hovered)
            {
                _hovered = false;
                OnMouseExitInteraction.Invoke();
            }
        }

        /// <summary>
        /// The right button has no message of its own, so it is read while the mouse is over.
        /// </summary>
        private void OnMouseOver()
        {
            if (!IsBlocked && Input.GetMouseButtonDown(1))
            {
                OnMouseRightDownInteraction.Invoke();
            }
        }

        private void OnMouseDown()
        {
            if (!IsBlocked)
            {
                OnMouseLeftDownInteraction.Invoke();
            }
        }

        /// <summary>
        /// Blocking under the mouse ends the hover, so what the enter showed is hidden again.
        /// </summary>
        private void ExitIfBlocked()
        {
            if (IsBlocked)
            {
                OnMouseExit();
            }
        }
    }
}
