using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    public interface IMouseEvents
    {
        UnityEvent OnMouseLeftDownInteraction { get; }
        UnityEvent OnMouseRightDownInteraction { get; }
        UnityEvent OnMouseEnterInteraction { get; }
        UnityEvent OnMouseExitInteraction { get; }
        bool IsInteractionDisabled { get; set; }
        bool InteractionLock { get; set; }
    }
}
