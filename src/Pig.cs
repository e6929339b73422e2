using Interactable;

namespace game
{
    /// <summary>
    /// Pig work target; unless it is an enchanted worker, the worker who finishes it carries it
    /// home.
    /// </summary>
    public class Pig : CharacterController
    {
        public bool IsEnchantedWorker;
        public InteractableObject InteractableObject => GetComponent<InteractableObject>();

        private void Start()
        {
            StateMachine.SetState(new StandIdleState(this));
        }
    }
}
