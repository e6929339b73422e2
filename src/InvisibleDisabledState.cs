/*
 * While active, hides the character and disables its controller component, so that component's
 * Update stops running. Leaving the state restores both.
 */
namespace game
{
    public class InvisibleDisabledState : BaseState
    {
        private readonly CharacterController _movingCharacterController;
        
        public InvisibleDisabledState(CharacterController movingCharacterController)
        {
            _movingCharacterController = movingCharacterController;
        }

        public override void OnStateEnter()
        {
            _movingCharacterController.IsVisible = false;
            // Disabling the component stops Update on the controller but not coroutines already
            // running on it.
            _movingCharacterController.enabled = false;
        }
        
        public override void OnStateExit()
        {
            _movingCharacterController.IsVisible = true;
            _movingCharacterController.enabled = true;
        }
    }
}
