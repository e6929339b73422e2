using game;

namespace Interactable
{
    public class StatePrice
    {
        public ResourceList Resources;
    }
}
