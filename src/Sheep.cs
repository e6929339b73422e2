using System;
using Interactable;

namespace game
{
    public class Sheep : CharacterController
    {
        public InteractableObject InteractableObject => throw new NotImplementedException();
    }
}
