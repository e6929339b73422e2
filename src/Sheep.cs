using Interactable;

namespace game
{
    /// <summary>
    /// Sheep that, on its interactable's next state, walks to a free paddock and stays there.
    /// </summary>
    public class Sheep : CharacterController
    {
        public InteractableObject InteractableObject => GetComponent<InteractableObject>();

        private void Start()
        {
            InteractableObject.StatesApi.OnNewCurrentState.AddListener(OnNewState);
            StateMachine.SetState(new StandIdleState(this));
        }

        private void OnNewState(StateInfo state)
        {
            if (StateMachine.CurrentState.GetType() != typeof(StandIdleState))
                return;
            var paddock = System.Array.Find(FindObjectsOfType<SheepPaddock>(), p => !p.WouldBeOccupied);
            if (paddock != null)
            {
                StateMachine.SetState(new SheepMoveToPaddockState(this, paddock));
            }
        }
    }
}
