// Stand-in for the Unity engine: UnityEngine.EventSystems.PointerEventData, only the members the game calls.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
