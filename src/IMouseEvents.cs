using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    /// <summary>
    /// The mouse interaction of a clickable object (see MouseEvents).
    /// </summary>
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
