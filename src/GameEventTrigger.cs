/*
 * Base for tutorial triggers. Subclasses hook events in Init and call Trigger, which latches
 * IsTriggered and raises OnTriggerActivated only on the first call while latched. HideTrigger
 * sorts a trigger into a hint's show or hide list, and DynamicObject carries an optional object
 * for arrows to point at.
 */
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public abstract class GameEventTrigger : MonoBehaviour
    {
        [HideInInspector]
        public UnityEvent OnTriggerActivated = new UnityEvent();
        
        public bool HideTrigger;
        protected GameObject DynamicObject;

        protected bool IsTriggered { get; set; }

        protected void Trigger()
        {
            if (IsTriggered)
            {
                return;
            }
            
            IsTriggered = true;
            OnTriggerActivated.Invoke();
        }

        public virtual bool CheckIfTriggered()
        {
            return IsTriggered;
        }

        public virtual void Init()
        {
            
        }

        public virtual GameObject GetDynamicObject()
        {
            return DynamicObject;
        }
    }
}
