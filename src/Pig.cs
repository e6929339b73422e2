using System;
using Interactable;

namespace game
{
    public class Pig : CharacterController
    {
        public bool IsEnchantedWorker => throw new NotImplementedException();
        public InteractableObject InteractableObject => throw new NotImplementedException();
    }
}
