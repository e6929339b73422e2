/*
 * Fires when a transition into the named state on the object finishes, not when it starts.
 */
using Interactable;

namespace game
{
    public class StateFinishedEventTrigger : GameEventTrigger
    {
        public InteractableObject Object;
        public string StateName;

        public override void Init()
        {
            Object.StatesApi.OnStateTransitionStarted.AddListener(OnStateTransitionStarted);
        }

        private void OnStateTransitionStarted(StateTransition transition)
        {
            if (transition.State.StateName == StateName)
            {
                // A finish listener is attached to each matching transition, so every started
                // transition can fire on its own finish.
                transition.OnTransitionFinished.AddListener(data => { Trigger(); });
            }
        }
    }
}
