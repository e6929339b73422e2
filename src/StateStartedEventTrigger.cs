/*
 * Fires as soon as the object starts a transition into the named state, without waiting for it to
 * finish.
 */
using Interactable;

namespace game
{
    public class StateStartedEventTrigger : GameEventTrigger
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
                Trigger();
            }
        }
    }
}
