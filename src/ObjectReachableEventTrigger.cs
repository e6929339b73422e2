/*
 * Fires the first time, after a road danger change, that the unit controller reports the object's
 * road point as reachable.
 */
using Interactable;

namespace game
{
    public class ObjectReachableEventTrigger : GameEventTrigger
    {
        public InteractableObject InteractableObject;

        public override void Init()
        {
            CLevelController.Instance.OnRoadDangerChange.AddListener(OnRoadDangerChange);
        }

        private void OnRoadDangerChange()
        {
            // Once the trigger has fired, or when no object is assigned, further changes are
            // ignored.
            if (IsTriggered || InteractableObject == null)
            {
                return;
            }
            
            var isReachable = CLevelController.Instance.GetUnitController().IsPointReachable(InteractableObject.RoadPoint);
            if (isReachable)
            {
                Trigger();
            }
        }
    }
}
