using System;
using game;

namespace Interactable
{
    /// <summary>
    /// What a click on a state costs; paid all or nothing, refunded on cancel.
    /// </summary>
    [Serializable]
    public class StatePrice
    {
        public ResourceList Resources = new ResourceList();
    }
}
