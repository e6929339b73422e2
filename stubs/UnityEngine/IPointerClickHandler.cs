// Stand-in for the Unity engine: UnityEngine.EventSystems.IPointerClickHandler, only the members the game calls.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
