/*
 * Fires once the level can afford the price of the target object's current state, then
 * unsubscribes.
 */
namespace game
{
    public class EnoughResourcesForStateEventTrigger : GameEventTrigger
    {
        public Interactable.InteractableObject TargetObject;
        public string StateName;
        private CLevelController _levelController;

        public override void Init()
        {
            _levelController = CLevelController.Instance;
            _levelController.OnResourceCountChange.AddListener(OnResourceCountChange);
        }

        private void OnResourceCountChange()
        {
            // && binds tighter than ||, so the check is skipped when there is no state data, or
            // when StateName is set and differs. An empty StateName accepts any state.
            if (TargetObject.CurrentStateData == null || !string.IsNullOrEmpty(StateName) &&
                TargetObject.CurrentStateData.StateName != StateName)
            {
                return;
            }

            var resources = TargetObject.CurrentStateData.Price.Resources;
            
            if (_levelController.EnoughResources(resources))
            {
                Trigger();
                _levelController.OnResourceCountChange.RemoveListener(OnResourceCountChange);
            }
        }
    }
}
