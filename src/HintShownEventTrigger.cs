/*
 * Fires when the target hint completes, through its OnHintCompletedEvent.
 */
namespace game
{
    public class HintShownEventTrigger : GameEventTrigger
    {
        public CTutorialHint TargetHint;

        public override void Init()
        {
            TargetHint.OnHintCompletedEvent.AddListener(Trigger);
        }
    }
}
