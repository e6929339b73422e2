/*
 * Fires only when a caller invokes ActivateTrigger.
 */
namespace game
{
    public class ManualEventTrigger : GameEventTrigger
    {
        public void ActivateTrigger()
        {
            Trigger();
        }
    }
}
