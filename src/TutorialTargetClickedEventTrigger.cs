/*
 * Used as a show trigger, it fires on a left mouse press on any of its hint's pointed objects and
 * then unsubscribes from all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Interactable;

namespace game
{
    public class TutorialTargetClickedEventTrigger : GameEventTrigger
    {
        private IEnumerable<IMouseEvents> objectsToClick = new List<IMouseEvents>();
        
        public override void Init()
        {
            if (HideTrigger)
            {
                return;
            }
            
            var hint = GetComponent<CTutorialHint>();
            // Select is lazy: the source list is fixed here, but GetComponent reruns on each
            // enumeration, including the removal loop. Objects without an InteractableObject yield
            // null and are skipped.
            objectsToClick = hint.ObjectsToPoint.Select(o => o.GetComponent<InteractableObject>()?.MouseEvents);
            foreach (var mouseEvents in objectsToClick)
            {
                mouseEvents?.OnMouseLeftDownInteraction.AddListener(OnMouseLeftDown);
            }
        }

        private void OnMouseLeftDown()
        {
            Trigger();
            foreach (var mouseEvents in objectsToClick)
            {
                mouseEvents?.OnMouseLeftDownInteraction.RemoveListener(OnMouseLeftDown);
            }
        }
    }
}
