/*
 * Fires when the target hint completes, and takes that hint's first dynamic object as its own, or
 * null if the hint has none.
 */
using System.Linq;

namespace game
{
    public class DynamicHintChainEventTrigger : GameEventTrigger
    {
        public CTutorialHint TargetHint;

        public override void Init()
        {
            TargetHint.OnHintCompletedEvent.AddListener(() =>
            {
                DynamicObject = TargetHint.GetDynamicObjects().FirstOrDefault();
                Trigger();
            });
        }
    }
}
