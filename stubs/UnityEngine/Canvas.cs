// Stand-in for the Unity engine: UnityEngine.Canvas, only the members the game calls.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private int _sortingOrder;

        public int sortingOrder { get => _sortingOrder; set => _sortingOrder = value; }
    }
}
