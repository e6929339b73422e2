/*
 * Fires once the given state machine enters the state whose type name equals StateClassName, then
 * stops listening.
 */
namespace game
{
    public class CharacterStateEventTrigger : GameEventTrigger
    {
        public CharacterStateMachine StateMachine;
        public string StateClassName;

        public override void Init()
        {
            StateMachine.OnStateChanged.AddListener(OnCharacterStateChanged);
            // Checking at once covers a machine that is already in that state when Init runs,
            // since no change event would follow.
            OnCharacterStateChanged();
        }

        private void OnCharacterStateChanged()
        {
            if (StateMachine.CurrentState != null && StateMachine.CurrentState.GetType().ToString() == StateClassName)
            {
                StateMachine.OnStateChanged.RemoveListener(OnCharacterStateChanged);
                Trigger();
            }
        }
    }
}
