/*
 * Fires when the level holds enough of the listed resources. If asked, it also points at the cell
 * of the list's first resource.
 */
using System.Linq;

namespace game
{
    public class EnoughResourcesEventTrigger : GameEventTrigger
    {
        public ResourceList ResourceList;
        public bool SetDynamicPointerObject;
        private CLevelController _levelController;

        public override void Init()
        {
            _levelController = CLevelController.Instance;
            _levelController.OnResourceCountChange.AddListener(OnResourceCountChange);
        }

        private void OnResourceCountChange()
        {
            if (_levelController.EnoughResources(ResourceList))
            {
                if (SetDynamicPointerObject)
                {
                    DynamicObject = _levelController.GetResourceCell(this.ResourceList.First().Key);    
                }
                
                Trigger();
            }
            else
            {
                // Clearing the latch makes CheckIfTriggered report false once resources drop, and
                // lets the trigger fire again on the next sufficient count.
                IsTriggered = false;
            }
        }
    }
}
